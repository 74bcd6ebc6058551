/*
 * Designer-placeable WinForms input controls that carry field-mapping settings (field name,
 * reference field, return and copy flags, query connection type) alongside their normal value. The
 * editable controls share one pattern: setting StateAdd, StateUpdate or OperationState recomputes
 * Enabled through InputCommon.Editable, and setting DefaultValue applies it at once through
 * ResumeDefaultValue, which a caller can invoke again later to reset the control. Controls with
 * MoveFocus pass each key press and that control name to InputCommon.MoveFocus after the normal
 * key handling. GroupRadioButton reads and writes its value through the MyRadioButton controls it
 * directly contains.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IXVIDEX.Win.UserControl
{
	/// <summary>
	/// 复选框: 默认值为1或True时选中
	/// </summary>
	public class InputCheckBox : CheckBox
	{
		private string _FieldName = string.Empty;
		private string _ReferenceFieldName = string.Empty;
		private bool _ReturnData = false;
		private bool _CopyData = false;
		private int _QueryConnectionType = 0;
		private string _MoveFocus = string.Empty;
		/// <summary>
		/// The default is kept as text whatever the control type; assigning null to DefaultValue
		/// makes the Trim call in ResumeDefaultValue throw NullReferenceException.
		/// </summary>
		private string _DefaultValue = string.Empty;
		private bool _StateAdd = false;
		private bool _StateUpdate = false;
		/// <summary>
		/// Held as a plain int and read only through InputCommon.Editable; it stays 0 until a
		/// caller assigns it.
		/// </summary>
		private int _OperationState = 0;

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
		[Category("新增"), Description("回车后焦点移到的控件")]
		public string MoveFocus { get { return _MoveFocus; } set { _MoveFocus = value; } }
		/// <summary>
		/// Each of the three state setters calls ApplyState, so Enabled reflects all three current
		/// values whatever order a designer or caller assigns them in.
		/// </summary>
		[Category("新增"), Description("新增状态可编辑")]
		public bool StateAdd { get { return _StateAdd; } set { _StateAdd = value; ApplyState(); } }
		[Category("新增"), Description("修改状态可编辑")]
		public bool StateUpdate { get { return _StateUpdate; } set { _StateUpdate = value; ApplyState(); } }
		[Category("新增"), Description("操作状态: 1新增 2修改 3浏览")]
		public int OperationState { get { return _OperationState; } set { _OperationState = value; ApplyState(); } }
		/// <summary>
		/// Assigning DefaultValue changes Checked immediately, so a value set in the designer also
		/// becomes the box's initial state.
		/// </summary>
		[Category("新增"), Description("默认值(1或True为选中)")]
		public string DefaultValue { get { return _DefaultValue; } set { _DefaultValue = value; ResumeDefaultValue(); } }

		public void ResumeDefaultValue()
		{
			// After trimming, only "1" or "true" in any letter case checks the box: " True "
			// checks it, while "yes", "0" or an empty default clears it.
			this.Checked = _DefaultValue.Trim() == "1" || _DefaultValue.Trim().ToLower() == "true";
		}

		private void ApplyState()
		{
			// Enabled is recomputed from all three values on every call; the control keeps no
			// separate editable flag.
			this.Enabled = InputCommon.Editable(_OperationState, _StateAdd, _StateUpdate);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// The base call runs first so KeyDown subscribers see the key before focus handling;
			// the target is passed as a control name string, not a reference.
			base.OnKeyDown(e);
			InputCommon.MoveFocus(this, _MoveFocus, e);
		}
	}

	/// <summary>
	/// 单选按钮, value为其代表的值
	/// </summary>
	public class MyRadioButton : RadioButton
	{
		/// <summary>
		/// Starts as string.Empty, so a button never given a value matches a group value of null or
		/// "", since both compare as the empty string in GroupRadioButton.
		/// </summary>
		private object _value = string.Empty;
		private string _MoveFocus = string.Empty;

		[Category("新增"), Description("按钮代表的值")]
		public object value { get { return _value; } set { _value = value; } }
		[Category("新增"), Description("回车后焦点移到的控件")]
		public string MoveFocus { get { return _MoveFocus; } set { _MoveFocus = value; } }

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			InputCommon.MoveFocus(this, _MoveFocus, e);
		}
	}

	/// <summary>
	/// 单选按钮组: value为选中按钮的值
	/// </summary>
	public class GroupRadioButton : GroupBox
	{
		/// <summary>
		/// Last value assigned to the group; the getter returns it only while no button is checked,
		/// and it may name a value no button has.
		/// </summary>
		private object _value = null;
		private string _FieldName = string.Empty;
		private string _ReferenceFieldName = string.Empty;
		private bool _ReturnData = false;
		private bool _CopyData = false;
		private int _QueryConnectionType = 0;
		private string _DefaultValue = string.Empty;
		private bool _StateAdd = false;
		private bool _StateUpdate = false;
		private int _OperationState = 0;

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
		[Category("新增"), Description("新增状态可编辑")]
		public bool StateAdd { get { return _StateAdd; } set { _StateAdd = value; ApplyState(); } }
		[Category("新增"), Description("修改状态可编辑")]
		public bool StateUpdate { get { return _StateUpdate; } set { _StateUpdate = value; ApplyState(); } }
		[Category("新增"), Description("操作状态: 1新增 2修改 3浏览")]
		public int OperationState { get { return _OperationState; } set { _OperationState = value; ApplyState(); } }
		[Category("新增"), Description("默认选中的值")]
		public string DefaultValue { get { return _DefaultValue; } set { _DefaultValue = value; ResumeDefaultValue(); } }

		/// <summary>
		/// 选中按钮的值; 赋值时选中值相同的按钮
		/// </summary>
		[Category("新增"), Description("选中按钮的值")]
		public object value
		{
			// The checked button wins over the stored value, so after the user clicks a button the
			// getter reports that button's value even if a different one was assigned.
			get
			{
				MyRadioButton rb = CheckedButton();
				return rb != null ? rb.value : _value;
			}
			set
			{
				_value = value;
				// Values are matched by their ToString text, so a button whose value is the int 2
				// matches a group value of "2"; this is how the string DefaultValue can select
				// buttons holding values of other types.
				string sValue = value == null ? string.Empty : value.ToString();
				// Only direct children are scanned; a MyRadioButton nested in another container
				// inside the group is neither set here nor found by CheckedButton.
				foreach (Control c in this.Controls)
				{
					MyRadioButton rb = c as MyRadioButton;
					// Every button is written, so a value no button matches leaves all of them
					// unchecked; a button whose value is null is never checked.
					if (rb != null) rb.Checked = rb.value != null && rb.value.ToString() == sValue;
				}
			}
		}

		/// <summary>
		/// 选中按钮的文字
		/// </summary>
		public string GetItemText()
		{
			MyRadioButton rb = CheckedButton();
			// Empty when no button is checked, the same result as a checked button with empty
			// Text.
			return rb != null ? rb.Text : string.Empty;
		}

		public void ResumeDefaultValue()
		{
			// Goes through the value setter, so an empty default checks any button still holding
			// its initial empty value and unchecks the rest.
			this.value = _DefaultValue;
		}

		private MyRadioButton CheckedButton()
		{
			// Returns the first checked direct child in Controls order, or null when none is
			// checked.
			foreach (Control c in this.Controls)
			{
				MyRadioButton rb = c as MyRadioButton;
				if (rb != null && rb.Checked) return rb;
			}
			return null;
		}

		private void ApplyState()
		{
			this.Enabled = InputCommon.Editable(_OperationState, _StateAdd, _StateUpdate);
		}
	}

	/// <summary>
	/// 标签: 由CommonProcess填写和打印
	/// </summary>
	public class HLabel : Label
	{
		/// <summary>
		/// Labels carry only the field-mapping settings; there is no default value or editable
		/// state to apply.
		/// </summary>
		private string _FieldName = string.Empty;
		private string _ReferenceFieldName = string.Empty;
		private bool _ReturnData = false;

		[Category("新增"), Description("字段名")]
		public string FieldName { get { return _FieldName; } set { _FieldName = value; } }
		[Category("新增"), Description("引用字段名")]
		public string ReferenceFieldName { get { return _ReferenceFieldName; } set { _ReferenceFieldName = value; } }
		[Category("新增"), Description("是否返回数据")]
		public bool ReturnData { get { return _ReturnData; } set { _ReturnData = value; } }
	}

	/// <summary>
	/// 数字微调框
	/// </summary>
	public class HNumericUpDown : NumericUpDown
	{
		private string _FieldName = string.Empty;
		private string _ReferenceFieldName = string.Empty;
		private bool _ReturnData = false;
		private bool _CopyData = false;
		private int _QueryConnectionType = 0;
		private string _MoveFocus = string.Empty;
		private string _DefaultValue = string.Empty;
		private bool _StateAdd = false;
		private bool _StateUpdate = false;
		private int _OperationState = 0;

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
		[Category("新增"), Description("回车后焦点移到的控件")]
		public string MoveFocus { get { return _MoveFocus; } set { _MoveFocus = value; } }
		[Category("新增"), Description("新增状态可编辑")]
		public bool StateAdd { get { return _StateAdd; } set { _StateAdd = value; ApplyState(); } }
		[Category("新增"), Description("修改状态可编辑")]
		public bool StateUpdate { get { return _StateUpdate; } set { _StateUpdate = value; ApplyState(); } }
		[Category("新增"), Description("操作状态: 1新增 2修改 3浏览")]
		public int OperationState { get { return _OperationState; } set { _OperationState = value; ApplyState(); } }
		[Category("新增"), Description("默认值")]
		public string DefaultValue { get { return _DefaultValue; } set { _DefaultValue = value; ResumeDefaultValue(); } }

		/// <summary>
		/// 恢复默认值(空或超出范围时取最近的界限)
		/// </summary>
		public void ResumeDefaultValue()
		{
			decimal d;
			// TryParse uses the current culture; text that does not parse, including an empty
			// default, falls back to Minimum.
			if (!decimal.TryParse(_DefaultValue.Trim(), out d)) d = this.Minimum;
			// Clamping is needed because NumericUpDown.Value throws ArgumentOutOfRangeException
			// outside Minimum..Maximum. With Minimum 0 and Maximum 100: "150" gives 100, "-5"
			// gives 0, "abc" gives 0, "42.5" gives 42.5.
			if (d < this.Minimum) d = this.Minimum;
			if (d > this.Maximum) d = this.Maximum;
			// The range is read at the moment of the call, so a DefaultValue assigned before
			// Maximum is raised is clamped to the old Maximum; call ResumeDefaultValue again after
			// changing the range.
			this.Value = d;
		}

		private void ApplyState()
		{
			this.Enabled = InputCommon.Editable(_OperationState, _StateAdd, _StateUpdate);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			InputCommon.MoveFocus(this, _MoveFocus, e);
		}
	}

	/// <summary>
	/// 按钮: 按状态规则可用, 浏览状态看StateBrowse
	/// </summary>
	public class XPButton : Button
	{
		/// <summary>
		/// Shape and style are only stored; nothing in this class reads them.
		/// </summary>
		private emunType.BtnShape _BtnShape = emunType.BtnShape.Rectangle;
		private emunType.XPStyle _BtnStyle = emunType.XPStyle.Default;
		private bool _StateAdd = false;
		private bool _StateUpdate = false;
		private bool _StateBrowse = false;
		private int _OperationState = 0;

		[Category("新增"), Description("按钮形状")]
		public emunType.BtnShape BtnShape { get { return _BtnShape; } set { _BtnShape = value; } }
		[Category("新增"), Description("按钮风格")]
		public emunType.XPStyle BtnStyle { get { return _BtnStyle; } set { _BtnStyle = value; } }
		[Category("新增"), Description("新增状态可用")]
		public bool StateAdd { get { return _StateAdd; } set { _StateAdd = value; ApplyState(); } }
		[Category("新增"), Description("修改状态可用")]
		public bool StateUpdate { get { return _StateUpdate; } set { _StateUpdate = value; ApplyState(); } }
		[Category("新增"), Description("浏览状态可用")]
		public bool StateBrowse { get { return _StateBrowse; } set { _StateBrowse = value; ApplyState(); } }
		[Category("新增"), Description("操作状态: 1新增 2修改 3浏览")]
		public int OperationState { get { return _OperationState; } set { _OperationState = value; ApplyState(); } }

		private void ApplyState()
		{
			// State 3 is decided by StateBrowse alone; every other state, including 0, goes
			// through InputCommon.Editable with StateAdd and StateUpdate, so a button can be
			// usable while browsing even when it is not usable in add or update.
			this.Enabled = _OperationState == 3 ? _StateBrowse : InputCommon.Editable(_OperationState, _StateAdd, _StateUpdate);
		}
	}
}
