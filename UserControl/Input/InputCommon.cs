/*
 * Two helpers that all the input controls call: the operation-state rule that decides editability,
 * and the Enter-key jump to a control named in MoveFocus.
 */
using System;
using System.Windows.Forms;
using IXVIDEX.Win.Common;

namespace IXVIDEX.Win.UserControl
{
	/// <summary>
	/// 输入控件共用的规则
	/// </summary>
	internal class InputCommon
	{
		/// <summary>
		/// 状态规则: 1新增看StateAdd, 2修改看StateUpdate, 3浏览只读, 未设置时可编辑
		/// </summary>
		internal static bool Editable(int iOperationState, bool bStateAdd, bool bStateUpdate)
		{
			// For example, state 1 with StateAdd false is read-only, while 0 or any other value
			// not listed is editable.
			switch (iOperationState)
			{
				case 1: return bStateAdd;
				case 2: return bStateUpdate;
				case 3: return false;
				default: return true;
			}
		}

		/// <summary>
		/// 回车时把焦点移到MoveFocus指定的控件
		/// </summary>
		internal static bool MoveFocus(Control cFrom, string sMoveFocus, KeyEventArgs e)
		{
			// The method returns true only when focus actually moved. Keys other than Enter, a
			// blank name or a name that is not found all return false and leave the key unhandled.
			if (e.KeyCode != Keys.Enter || sMoveFocus == null || sMoveFocus.Trim() == string.Empty) return false;
			Control cRoot = cFrom.FindForm();
			// When the control is not on a form, the search starts from its top-level control.
			if (cRoot == null) cRoot = cFrom.TopLevelControl;
			if (cRoot == null) return false;
			Control cTarget = CommonFunction.FindControl(cRoot, sMoveFocus.Trim());
			if (cTarget == null) return false;
			cTarget.Focus();
			// Marking the key handled stops the Enter from being processed any further.
			e.Handled = true;
			return true;
		}
	}

	/// <summary>
	/// 按钮外观类型
	/// </summary>
	public class emunType
	{
		public enum BtnShape { Rectangle }
		public enum XPStyle { Default }
	}
}
