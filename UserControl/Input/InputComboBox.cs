/*
 * A combo box whose Value is the selected item's value as text, plus two look-alike controls
 * painted for design state. Setting Value searches the items by trimmed text and clears any
 * earlier check error. A user commit runs the server check through ValidityCheck.ServerCheck and
 * leaves the result in ValidityValue before the committed event reaches handlers. Editability
 * comes from InputCommon.Editable, and Enter moves focus only while the list is closed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IXVIDEX.Win.Common;

namespace IXVIDEX.Win.UserControl
{
	/// <summary>
	/// 下拉列表: Value为选中项的值
	/// </summary>
	public class InputComboBox : ComboBox
	{
		/// <summary>
		/// While this is false, a selection change made by any means raises no
		/// SelectedIndexChanged; SelectionChangeCommitted is not affected.
		/// </summary>
		public bool bSelectedIndexChanged = true;			//为假时选择不引发SelectedIndexChanged

		private string _Caption = string.Empty;
		private string _FieldName = string.Empty;
		private string _ReferenceFieldName = string.Empty;
		private bool _ReturnData = false;
		private bool _CopyData = false;
		private int _QueryConnectionType = 0;
		private bool _ReturnNull = false;
		private string _MoveFocus = string.Empty;
		private bool _NotAllowEmpty = false;
		private string _ValidityCheckCode = string.Empty;
		private string _ValidityCheckSql = string.Empty;
		/// <summary>
		/// This is cleared when Value is set or when the user commits a selection, and it is filled
		/// only by a failed server check.
		/// </summary>
		private string _ValidityValue = string.Empty;
		private bool _YearAndPeriod = false;
		private string _DefaultValue = string.Empty;
		private bool _StateAdd = false;
		private bool _StateUpdate = false;
		private int _OperationState = 0;

		public InputComboBox()
		{
			// 自带绑定上下文: 放在未选中的页上时列表也立即绑定
			this.BindingContext = new BindingContext();
		}

		[Category("新增"), Description("名称(用于提示信息)")]
		public string Caption { get { return _Caption; } set { _Caption = value; } }
		[Category("新增"), Description("字段名")]
		public string FieldName { get { return _FieldName; } set { _FieldName = value; } }
		[Category("新增"), Description("引用字段名")]
		public string ReferenceFieldName { get { return _ReferenceFieldName; } set { _ReferenceFieldName = value; } }
		[Category("新增"), Description("是否返回数据")]
		public bool ReturnData { get { return _ReturnData; } set { _ReturnData = value; } }
		[Category("新增"), Description("复制时是否复制数据")]
		public bool CopyData { get { return _CopyData; } set { _CopyData = value; } }
		[Category("新增"), Description("查询连接类型")]
		public int QueryConnectionType { get { return _QueryConnectionType; } set { _QueryConnectionType = value; } }
		[Category("新增"), Description("为空时返回null")]
		public bool ReturnNull { get { return _ReturnNull; } set { _ReturnNull = value; } }
		[Category("新增"), Description("回车后焦点移到的控件")]
		public string MoveFocus { get { return _MoveFocus; } set { _MoveFocus = value; } }
		[Category("新增"), Description("不允许为空")]
		public bool NotAllowEmpty { get { return _NotAllowEmpty; } set { _NotAllowEmpty = value; } }
		[Category("新增"), Description("有效性检查代码")]
		public string ValidityCheckCode { get { return _ValidityCheckCode; } set { _ValidityCheckCode = value; } }
		[Category("新增"), Description("有效性检查语句")]
		public string ValidityCheckSql { get { return _ValidityCheckSql; } set { _ValidityCheckSql = value; } }
		/// <summary>
		/// ValidityValue has no setter, so only the control itself changes it.
		/// </summary>
		[Category("新增"), Description("有效性检查的错误信息, 空为通过")]
		public string ValidityValue { get { return _ValidityValue; } }
		[Category("新增"), Description("会计年度期间(yyyy.MM)")]
		public bool YearAndPeriod { get { return _YearAndPeriod; } set { _YearAndPeriod = value; } }
		/// <summary>
		/// The new default is applied immediately by selecting the matching item.
		/// </summary>
		[Category("新增"), Description("默认值")]
		public string DefaultValue { get { return _DefaultValue; } set { _DefaultValue = value; ResumeDefaultValue(); } }
		[Category("新增"), Description("新增状态可编辑")]
		public bool StateAdd { get { return _StateAdd; } set { _StateAdd = value; ApplyState(); } }
		[Category("新增"), Description("修改状态可编辑")]
		public bool StateUpdate { get { return _StateUpdate; } set { _StateUpdate = value; ApplyState(); } }
		[Category("新增"), Description("操作状态: 1新增 2修改 3浏览")]
		public int OperationState { get { return _OperationState; } set { _OperationState = value; ApplyState(); } }

		/// <summary>
		/// 选中项的值, 未选中为空; 赋值时选中该值的项
		/// </summary>
		[Category("新增"), Description("选中项的值")]
		public string Value
		{
			get
			{
				if (this.SelectedIndex < 0) return string.Empty;
				// With no ValueMember the item itself is the value; with one, the bound
				// SelectedValue is used.
				object o = this.ValueMember == string.Empty ? this.SelectedItem : this.SelectedValue;
				return o == null ? string.Empty : o.ToString();
			}
			set
			{
				string sValue = value == null ? string.Empty : value.Trim();
				int iIndex = -1;
				// The loop condition skips the search for an empty value, so iIndex stays -1 and
				// nothing is selected. Both sides are compared trimmed, so an item value "01 "
				// matches "01". With duplicate values the first match wins.
				for (int i = 0; i < this.Items.Count && sValue != string.Empty; i++)
				{
					// FilterItemOnProperty reads the ValueMember property of each item, which is
					// the same value SelectedValue would give for it.
					object o = this.ValueMember == string.Empty ? this.Items[i] : FilterItemOnProperty(this.Items[i], this.ValueMember);
					if (o != null && o.ToString().Trim() == sValue)
					{
						iIndex = i;
						break;
					}
				}
				// Setting a value in code drops any earlier check error and runs no server check.
				_ValidityValue = string.Empty;
				this.SelectedIndex = iIndex;
				if (iIndex < 0) this.SelectedIndex = -1;	//绑定数据时第一次设-1可能回到第0项
				// Editable styles keep their typed text after deselecting, so it is cleared here.
				// DropDownList has no free text to clear.
				if (iIndex < 0 && this.DropDownStyle != ComboBoxStyle.DropDownList) this.Text = string.Empty;
			}
		}

		public void ResumeDefaultValue()
		{
			this.Value = _DefaultValue;
		}

		private void ApplyState()
		{
			// Unlike the date picker, there is no Design override here.
			this.Enabled = InputCommon.Editable(_OperationState, _StateAdd, _StateUpdate);
		}

		/// <summary>
		/// bSelectedIndexChanged为假时不引发SelectedIndexChanged
		/// </summary>
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			if (bSelectedIndexChanged) base.OnSelectedIndexChanged(e);
		}

		/// <summary>
		/// 用户选择后做服务器有效性检查
		/// </summary>
		protected override void OnSelectionChangeCommitted(EventArgs e)
		{
			// This runs only for user commits.
			_ValidityValue = string.Empty;
			string sValue = this.Value;
			// An empty value or a blank statement skips the server check. For example, Caption
			// "Dept:" with item "Sales" that fails the check gives a message naming "Dept" and
			// "Sales" with the colon stripped.
			if (_ValidityCheckSql.Trim() != string.Empty && sValue != string.Empty
				&& !ValidityCheck.ServerCheck(_ValidityCheckCode, _ValidityCheckSql, sValue))
			{
				_ValidityValue = "\"" + _Caption.Replace(":", "").Replace("：", "") + "\"的值\"" + this.GetItemText(this.SelectedItem) + "\"无效！";
			}
			// The check runs before the base call, so SelectionChangeCommitted handlers already
			// see the new ValidityValue.
			base.OnSelectionChangeCommitted(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// While the list is open, Enter is left to the list rather than moving focus.
			if (!this.DroppedDown) InputCommon.MoveFocus(this, _MoveFocus, e);
		}
	}

	/// <summary>
	/// 设计状态下的下拉列表外观(不响应输入)
	/// </summary>
	public class InputComboBoxDesign : Control
	{
		public InputComboBoxDesign()
		{
			this.SetStyle(ControlStyles.Selectable, false);
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
			this.Size = new Size(120, 21);
			this.BackColor = SystemColors.Window;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle r = this.ClientRectangle;
			// The button is 18 pixels wide, or the full width if the control is narrower. Its
			// height is clamped to at least 1 so a tiny control still draws.
			int iButton = Math.Min(18, r.Width);
			ControlPaint.DrawComboButton(e.Graphics, r.Right - iButton - 1, r.Top + 1, iButton, Math.Max(r.Height - 2, 1), ButtonState.Normal);
			ControlPaint.DrawBorder(e.Graphics, r, SystemColors.ControlDark, ButtonBorderStyle.Solid);
		}
	}

	/// <summary>
	/// 设计状态下的数字微调框外观(不响应输入)
	/// </summary>
	public class HNumericUpDownDesign : Control
	{
		public HNumericUpDownDesign()
		{
			this.SetStyle(ControlStyles.Selectable, false);
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
			this.Size = new Size(120, 21);
			this.BackColor = SystemColors.Window;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle r = this.ClientRectangle;
			int iButton = Math.Min(16, r.Width);
			// For a height of 21, iHalf is 9: the up arrow spans y 1 to 10 and the down arrow
			// spans 10 to 19.
			int iHalf = Math.Max((r.Height - 2) / 2, 1);
			ControlPaint.DrawScrollButton(e.Graphics, r.Right - iButton - 1, r.Top + 1, iButton, iHalf, ScrollButton.Up, ButtonState.Normal);
			ControlPaint.DrawScrollButton(e.Graphics, r.Right - iButton - 1, r.Top + 1 + iHalf, iButton, iHalf, ScrollButton.Down, ButtonState.Normal);
			ControlPaint.DrawBorder(e.Graphics, r, SystemColors.ControlDark, ButtonBorderStyle.Solid);
		}
	}
}
