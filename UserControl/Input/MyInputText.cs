/*
 * A composite input made of a label, a borderless TextBox and an optional help button, placed by
 * OnLayout and framed by OnPaint. Keystrokes are filtered by AllowText according to DataType. On
 * Leave, changed text is reformatted, text that does not parse is replaced with _OldText, and
 * parseable text goes to CheckAndNotify. CheckAndNotify runs the range and server checks, stores
 * any message in ValidityValue and raises TextChangedLeave. The help button shows ConsultWindow
 * and sends the chosen row's first column through the same path. bTextChanged and _OldText are the
 * state shared by these steps.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using IXVIDEX.Win.Common;

namespace IXVIDEX.Win.UserControl
{
	/// <summary>
	/// 文本输入控件: 标签 + 文本框 + 帮助按钮
	/// </summary>
	public class MyInputText : System.Windows.Forms.UserControl
	{
		private Label lblCaption;
		private TextBox txtInput;
		private Button btnHelp;

		/// <summary>
		/// Any TextChanged sets this flag, including assignments made in code. It is cleared by
		/// ResumeDefaultValue, by CheckAndNotify and when Leave restores the old text.
		/// </summary>
		public bool bTextChanged = false;					//文本已改变,离开时检查
		/// <summary>
		/// This holds the last assigned or accepted text.
		/// </summary>
		private string _OldText = string.Empty;				//最后接受的文本,离开时不能解析则还原

		private Color _BorderColor = Color.Gray;
		private ButtonBorderStyle _BorderStyle = ButtonBorderStyle.Solid;
		private bool _HelpButton = false;
		/// <summary>
		/// Values outside 1 to 3, including 4, fall into the default cases: any character is
		/// allowed and no formatting is applied.
		/// </summary>
		private int _DataType = 0;
		private int _IntLength = 0;
		private int _DecimalLength = 0;
		private int _MaxLength = 0;
		private int _MaxLimit = 0;
		private int _MinLimit = 0;
		private decimal _MaxValue = 0;
		private decimal _MinValue = 0;
		private bool _Positive = false;
		private bool _InputAllChar = false;
		private bool _ZeroClear = false;
		private bool _ReturnNull = false;
		private string _MoveFocus = string.Empty;
		private string _ConsultCode = string.Empty;
		private string _ConsultSql = string.Empty;
		private string _ValidityCheckCode = string.Empty;
		private string _ValidityCheckSql = string.Empty;
		private string _ValidityValue = string.Empty;
		private bool _ShowValidityMessage = false;
		private string _ErrorMessageName = string.Empty;
		private bool _SpecialHelp = false;
		private string _SpecialHelpWindowCode = string.Empty;
		private string _DefaultValue = string.Empty;
		private bool _ShowDefaultValue = false;
		private bool _Resume = true;
		private bool _ReferenceMerge = false;
		private bool _CopyData = false;
		private string _ExpressionCode = string.Empty;
		private string _FieldName = string.Empty;
		private string _ReferenceFieldName = string.Empty;
		private bool _ReturnData = false;
		private int _QueryConnectionType = 0;
		private bool _NotAllowEmpty = false;
		private bool _StateAdd = false;
		private bool _StateUpdate = false;
		private int _OperationState = 0;

		public event EventHandler HelpButtonClick;
		public event EventHandler BeforeShowConsult;
		public event EventHandler BeforeValidityCheck;
		public event EventHandler TextChangedLeave;
		public event KeyEventHandler TextBoxKeyDown;
		public event KeyPressEventHandler TextBoxKeyPress;

		public MyInputText()
		{
			lblCaption = new Label();
			lblCaption.TextAlign = ContentAlignment.MiddleLeft;
			txtInput = new TextBox();
			txtInput.BorderStyle = System.Windows.Forms.BorderStyle.None;
			txtInput.TextChanged += new EventHandler(txtInput_TextChanged);
			txtInput.KeyDown += new KeyEventHandler(txtInput_KeyDown);
			txtInput.KeyPress += new KeyPressEventHandler(txtInput_KeyPress);
			this.Leave += new EventHandler(MyInputText_Leave);
			btnHelp = new Button();
			btnHelp.Text = "...";
			btnHelp.TabStop = false;
			btnHelp.Visible = false;
			btnHelp.Click += new EventHandler(btnHelp_Click);
			this.Controls.Add(lblCaption);
			this.Controls.Add(txtInput);
			this.Controls.Add(btnHelp);
			this.Size = new Size(200, 22);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
		}

		#region 属性
		[Category("新增"), Description("标签文字")]
		public string LabelText { get { return lblCaption.Text; } set { lblCaption.Text = value; PerformLayout(); } }
		[Category("新增"), Description("边框颜色")]
		public Color BorderColor { get { return _BorderColor; } set { _BorderColor = value; Invalidate(); } }
		[Category("新增"), Description("边框样式")]
		public new ButtonBorderStyle BorderStyle { get { return _BorderStyle; } set { _BorderStyle = value; Invalidate(); } }
		[Category("新增"), Description("显示帮助按钮")]
		public bool HelpButton { get { return _HelpButton; } set { _HelpButton = value; btnHelp.Visible = value; PerformLayout(); } }
		[Category("新增"), Description("多行")]
		public bool Multiline { get { return txtInput.Multiline; } set { txtInput.Multiline = value; PerformLayout(); } }
		/// <summary>
		/// A value of 0 or less lifts the limit to 32767.
		/// </summary>
		[Category("新增"), Description("最大输入长度")]
		public int MaxLength { get { return _MaxLength; } set { _MaxLength = value; txtInput.MaxLength = value > 0 ? value : 32767; } }
		/// <summary>
		/// The read-only flag also disables the help button and the tab stop. ApplyState works
		/// entirely through this setter.
		/// </summary>
		[Category("新增"), Description("只读")]
		public bool ReadOnly { get { return txtInput.ReadOnly; } set { txtInput.ReadOnly = value; btnHelp.Enabled = !value; TabStop = !value; Invalidate(); } }
		[Category("新增"), Description("数据类型: 0文本 1整数 2小数 3日期 4下拉")]
		public int DataType { get { return _DataType; } set { _DataType = value; } }
		[Category("新增"), Description("整数位数")]
		public int IntLength { get { return _IntLength; } set { _IntLength = value; } }
		[Category("新增"), Description("小数位数")]
		public int DecimalLength { get { return _DecimalLength; } set { _DecimalLength = value; } }
		[Category("新增"), Description("整数上限")]
		public int MaxLimit { get { return _MaxLimit; } set { _MaxLimit = value; } }
		[Category("新增"), Description("整数下限")]
		public int MinLimit { get { return _MinLimit; } set { _MinLimit = value; } }
		[Category("新增"), Description("小数上限")]
		public decimal MaxValue { get { return _MaxValue; } set { _MaxValue = value; } }
		[Category("新增"), Description("小数下限")]
		public decimal MinValue { get { return _MinValue; } set { _MinValue = value; } }
		[Category("新增"), Description("只允许正数")]
		public bool Positive { get { return _Positive; } set { _Positive = value; } }
		[Category("新增"), Description("文本可输入任意字符")]
		public bool InputAllChar { get { return _InputAllChar; } set { _InputAllChar = value; } }
		[Category("新增"), Description("零显示为空")]
		public bool ZeroClear { get { return _ZeroClear; } set { _ZeroClear = value; } }
		[Category("新增"), Description("数值为空时返回null")]
		public bool ReturnNull { get { return _ReturnNull; } set { _ReturnNull = value; } }
		[Category("新增"), Description("回车后焦点移到的控件")]
		public string MoveFocus { get { return _MoveFocus; } set { _MoveFocus = value; } }
		[Category("新增"), Description("参照代码")]
		public string ConsultCode { get { return _ConsultCode; } set { _ConsultCode = value; } }
		[Category("新增"), Description("参照语句")]
		public string ConsultSql { get { return _ConsultSql; } set { _ConsultSql = value; } }
		[Category("新增"), Description("有效性检查代码")]
		public string ValidityCheckCode { get { return _ValidityCheckCode; } set { _ValidityCheckCode = value; } }
		[Category("新增"), Description("有效性检查语句")]
		public string ValidityCheckSql { get { return _ValidityCheckSql; } set { _ValidityCheckSql = value; } }
		[Category("新增"), Description("有效性检查的错误信息, 空为通过")]
		public string ValidityValue { get { return _ValidityValue; } set { _ValidityValue = value; } }
		[Category("新增"), Description("立即显示有效性信息")]
		public bool ShowValidityMessage { get { return _ShowValidityMessage; } set { _ShowValidityMessage = value; } }
		[Category("新增"), Description("错误信息中的名称")]
		public string ErrorMessageName { get { return _ErrorMessageName; } set { _ErrorMessageName = value; } }
		[Category("新增"), Description("特殊帮助(宿主打开窗口)")]
		public bool SpecialHelp { get { return _SpecialHelp; } set { _SpecialHelp = value; } }
		[Category("新增"), Description("特殊帮助窗口代码")]
		public string SpecialHelpWindowCode { get { return _SpecialHelpWindowCode; } set { _SpecialHelpWindowCode = value; } }
		[Category("新增"), Description("默认值")]
		public string DefaultValue { get { return _DefaultValue; } set { _DefaultValue = value; ResumeDefaultValue(); } }
		[Category("新增"), Description("显示默认值")]
		public bool ShowDefaultValue { get { return _ShowDefaultValue; } set { _ShowDefaultValue = value; } }
		[Category("新增"), Description("恢复时还原默认值")]
		public bool Resume { get { return _Resume; } set { _Resume = value; } }
		[Category("新增"), Description("引用时合并多行")]
		public bool ReferenceMerge { get { return _ReferenceMerge; } set { _ReferenceMerge = value; } }
		[Category("新增"), Description("复制时是否复制数据")]
		public bool CopyData { get { return _CopyData; } set { _CopyData = value; } }
		[Category("新增"), Description("表达式代码")]
		public string ExpressionCode { get { return _ExpressionCode; } set { _ExpressionCode = value; } }
		[Category("新增"), Description("字段名")]
		public string FieldName { get { return _FieldName; } set { _FieldName = value; } }
		[Category("新增"), Description("引用字段名")]
		public string ReferenceFieldName { get { return _ReferenceFieldName; } set { _ReferenceFieldName = value; } }
		[Category("新增"), Description("是否返回数据")]
		public bool ReturnData { get { return _ReturnData; } set { _ReturnData = value; } }
		[Category("新增"), Description("查询连接类型")]
		public int QueryConnectionType { get { return _QueryConnectionType; } set { _QueryConnectionType = value; } }
		[Category("新增"), Description("不允许为空")]
		public bool NotAllowEmpty { get { return _NotAllowEmpty; } set { _NotAllowEmpty = value; } }
		[Category("新增"), Description("新增状态可编辑")]
		public bool StateAdd { get { return _StateAdd; } set { _StateAdd = value; ApplyState(); } }
		[Category("新增"), Description("修改状态可编辑")]
		public bool StateUpdate { get { return _StateUpdate; } set { _StateUpdate = value; ApplyState(); } }
		[Category("新增"), Description("操作状态: 1新增 2修改 3浏览")]
		public int OperationState { get { return _OperationState; } set { _OperationState = value; ApplyState(); } }

		/// <summary>
		/// 文本框的值; 空的数值读作0, ReturnNull时读作null
		/// </summary>
		[Category("新增"), Description("文本框的值")]
		public string TextBoxText
		{
			get
			{
				string s = txtInput.Text;
				// An empty numeric box reads as "0", or as the four-letter text "null" when
				// ReturnNull is set. FormatValue turns "null" back into empty text.
				if ((_DataType == 1 || _DataType == 2) && s.Trim() == string.Empty)
					return _ReturnNull ? "null" : "0";
				return s;
			}
			set
			{
				txtInput.Text = FormatValue(value);
				// This records the new text as the restore point for Leave.
				_OldText = txtInput.Text;
			}
		}

		/// <summary>
		/// 与TextBoxText相同(公式和窗体读写Text)
		/// </summary>
		public override string Text
		{
			// The null check covers any call made before the constructor has created txtInput.
			get { return txtInput == null ? base.Text : TextBoxText; }
			set { if (txtInput == null) base.Text = value; else TextBoxText = value; }
		}
		#endregion

		public void ResumeDefaultValue()
		{
			TextBoxText = _DefaultValue;
			// The assignment above raises TextChanged when the text differs, and clearing the flag
			// stops the default from being checked on Leave.
			bTextChanged = false;
		}

		private void ApplyState()
		{
			this.ReadOnly = !InputCommon.Editable(_OperationState, _StateAdd, _StateUpdate);
		}

		/// <summary>
		/// 数值按位数格式化, ZeroClear时零为空; 日期取yyyy-MM-dd
		/// </summary>
		private string FormatValue(string sValue)
		{
			if (sValue == null) return string.Empty;
			if (_DataType == 1 || _DataType == 2)
			{
				decimal d;
				if (sValue.Trim() == "null") return string.Empty;
				// Unparseable text is returned unchanged, and Parses then rejects it on Leave.
				// NumberStyles.Number accepts thousands separators, so "1,234.5" parses.
				if (!decimal.TryParse(sValue.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out d)) return sValue;
				if (d == 0 && _ZeroClear) return string.Empty;
				// Math.Round rounds halves to even by default, so "2.5" becomes "2" and "3.5"
				// becomes "4".
				if (_DataType == 1) return Math.Round(d, 0).ToString("0", CultureInfo.InvariantCulture);
				// With DecimalLength 2, "3.456" becomes "3.46" and "7" becomes "7.00".
				return Math.Round(d, _DecimalLength).ToString("F" + _DecimalLength, CultureInfo.InvariantCulture);
			}
			if (_DataType == 3)
			{
				DateTime dt;
				// A date that does not parse falls through and is returned unchanged.
				if (DateTime.TryParse(sValue.Trim(), out dt)) return dt.ToString("yyyy-MM-dd");
			}
			return sValue;
		}

		/// <summary>
		/// 按数据类型判断输入后的文本是否允许
		/// </summary>
		private bool AllowText(string s, char c)
		{
			// s is the whole text as it would read after the keystroke, and c is the typed
			// character.
			switch (_DataType)
			{
				case 0:
					// Quote characters are refused unless InputAllChar is set.
					return _InputAllChar || (c != '\'' && c != '"');
				case 1:
				case 2:
					if (c != '-' && c != '.' && !char.IsDigit(c)) return false;
					// A minus sign is allowed only as the first character, and not at all when
					// Positive is set.
					if (s.LastIndexOf('-') > 0 || (s.StartsWith("-") && _Positive)) return false;
					string sNumber = s.TrimStart('-');
					int iDot = sNumber.IndexOf('.');
					// A dot is refused for integers, when DecimalLength is 0 or less, or when it
					// would be a second dot.
					if (iDot >= 0 && (_DataType == 1 || _DecimalLength <= 0 || sNumber.IndexOf('.', iDot + 1) >= 0)) return false;
					string sInt = iDot >= 0 ? sNumber.Substring(0, iDot) : sNumber;
					if (_IntLength > 0 && sInt.Length > _IntLength) return false;
					// With IntLength 3 and DecimalLength 2, "123.45" passes, "1234" fails at the
					// integer-length test and "1.234" fails here.
					return iDot < 0 || sNumber.Length - iDot - 1 <= _DecimalLength;
				case 3:
					// Only digits and '-' can be typed into a date.
					return char.IsDigit(c) || c == '-';
				default:
					return true;
			}
		}

		private void txtInput_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (!char.IsControl(e.KeyChar))
			{
				string s = txtInput.Text;
				int iStart = txtInput.SelectionStart;
				// The candidate replaces the selection with the typed character. For example, with
				// "12" fully selected, typing 5 gives "5".
				s = s.Substring(0, iStart) + e.KeyChar + s.Substring(iStart + txtInput.SelectionLength);
				if (!AllowText(s, e.KeyChar)) e.Handled = true;
			}
			else if (e.KeyChar == '\r' && !txtInput.Multiline)
			{
				// Enter is swallowed here in single-line mode; focus is moved in KeyDown.
				e.Handled = true;
			}
			// This is raised after filtering, so the handler sees Handled already set and may
			// change it.
			if (TextBoxKeyPress != null) TextBoxKeyPress(this, e);
		}

		private void txtInput_KeyDown(object sender, KeyEventArgs e)
		{
			if (TextBoxKeyDown != null) TextBoxKeyDown(this, e);
			// If a TextBoxKeyDown handler sets Handled, the focus move is skipped. In multiline
			// mode Enter is kept for new lines.
			if (!e.Handled && !txtInput.Multiline) InputCommon.MoveFocus(this, _MoveFocus, e);
		}

		private void txtInput_TextChanged(object sender, EventArgs e)
		{
			bTextChanged = true;
		}

		private void MyInputText_Leave(object sender, EventArgs e)
		{
			// Leaving without a change does nothing, so an unchanged value is not checked again.
			if (!bTextChanged) return;
			txtInput.Text = FormatValue(txtInput.Text);
			// Pasted text bypasses the KeyPress filter, so it is tested here. A numeric "1.2.3"
			// fails, the old text comes back and no event is raised.
			if (!Parses(txtInput.Text.Trim()))
			{
				txtInput.Text = _OldText;
				bTextChanged = false;
				return;
			}
			CheckAndNotify();
		}

		/// <summary>
		/// 有效性检查, 然后引发TextChangedLeave
		/// </summary>
		private void CheckAndNotify()
		{
			// Handlers run before CheckValue, so they can still change the check settings or the
			// text.
			if (BeforeValidityCheck != null) BeforeValidityCheck(this, EventArgs.Empty);
			_ValidityValue = CheckValue();
			// Parseable text becomes the new _OldText even when the check fails; the failure shows
			// only in ValidityValue.
			bTextChanged = false;
			_OldText = txtInput.Text;
			if (_ValidityValue != string.Empty && _ShowValidityMessage)
				MessageWindow.Show(_ValidityValue, StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			// This event is raised whether or not the check passed.
			if (TextChangedLeave != null) TextChangedLeave(this, EventArgs.Empty);
		}

		/// <summary>
		/// 数值和日期的文本能否解析, 空可以
		/// </summary>
		private bool Parses(string s)
		{
			decimal d;
			DateTime dt;
			if (s == string.Empty) return true;
			if (_DataType == 1 || _DataType == 2) return decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d);
			if (_DataType == 3) return DateTime.TryParse(s, out dt);
			return true;
		}

		/// <summary>
		/// 返回错误信息, 通过时为空
		/// </summary>
		private string CheckValue()
		{
			string sValue = txtInput.Text.Trim();
			// Empty text skips both the range and server checks; NotAllowEmpty is not checked
			// here.
			if (sValue == string.Empty) return string.Empty;
			// The name used in messages is the label text without colons, falling back to
			// ErrorMessageName.
			string sName = lblCaption.Text.Replace(":", "").Replace("：", "").Trim();
			if (sName == string.Empty) sName = _ErrorMessageName.Trim();
			decimal d;
			if ((_DataType == 1 || _DataType == 2) && decimal.TryParse(sValue, NumberStyles.Number, CultureInfo.InvariantCulture, out d))
			{
				// A range applies only when the maximum exceeds the minimum, so leaving both at 0
				// disables it. With MinLimit 1 and MaxLimit 10, "12" returns the range message.
				if (_DataType == 1 && _MaxLimit > _MinLimit && (d < _MinLimit || d > _MaxLimit))
					return "\"" + sName + "\"必须在" + _MinLimit + "与" + _MaxLimit + "之间！";
				if (_DataType == 2 && _MaxValue > _MinValue && (d < _MinValue || d > _MaxValue))
					return "\"" + sName + "\"必须在" + _MinValue + "与" + _MaxValue + "之间！";
			}
			// The server check runs only after the range check has passed.
			if (_ValidityCheckSql.Trim() != string.Empty && !ValidityCheck.ServerCheck(_ValidityCheckCode, _ValidityCheckSql, sValue))
				return "\"" + sName + "\"的值\"" + sValue + "\"无效！";
			return string.Empty;
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			// HelpButtonClick is raised first, even under special help, when read-only or when
			// there is no statement.
			if (HelpButtonClick != null) HelpButtonClick(this, EventArgs.Empty);
			if (_SpecialHelp || _ConsultSql.Trim() == string.Empty || txtInput.ReadOnly) return;
			if (BeforeShowConsult != null) BeforeShowConsult(this, EventArgs.Empty);
			DataRow dr = ConsultWindow.ShowConsult(_ConsultCode, _ConsultSql, lblCaption.Text.Replace(":", "").Replace("：", ""));
			if (dr != null)
			{
				// The assignment uses the chosen row's first column and marks the text changed;
				// CheckAndNotify then validates it and clears the flag.
				TextBoxText = dr[0].ToString().Trim();
				CheckAndNotify();
			}
			// After a cancel, the box only gets focus back.
			txtInput.Focus();
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			if (txtInput == null) return;
			// The label width is the measured caption plus 4, or 0 when the caption is empty.
			int iLabel = lblCaption.Text == string.Empty ? 0 : TextRenderer.MeasureText(lblCaption.Text, this.Font).Width + 4;
			int iButton = _HelpButton ? 24 : 0;
			lblCaption.SetBounds(0, 0, iLabel, this.Height);
			btnHelp.SetBounds(this.Width - iButton, 0, iButton, this.Height);
			// For example, with Width 200, a label width of 44 and the button at 24, the box is
			// 126 wide at x 47.
			int iBoxWidth = Math.Max(this.Width - iLabel - iButton - 6, 1);
			// Multiline fills the height less a 3-pixel margin. Single-line is centred vertically,
			// at least 2 pixels from the top.
			if (txtInput.Multiline)
				txtInput.SetBounds(iLabel + 3, 3, iBoxWidth, Math.Max(this.Height - 6, 1));
			else
				txtInput.SetBounds(iLabel + 3, Math.Max((this.Height - txtInput.Height) / 2, 2), iBoxWidth, txtInput.Height);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// The label width used here was set by OnLayout.
			int iLabel = lblCaption.Width;
			Rectangle rBox = new Rectangle(iLabel, 0, this.Width - iLabel - (_HelpButton ? 24 : 0), this.Height);
			using (SolidBrush brush = new SolidBrush(txtInput.BackColor))
			{
				// The area right of the label, excluding the help button, is painted in the text
				// box colour and then bordered, so the borderless text box appears inside the
				// frame.
				e.Graphics.FillRectangle(brush, rBox);
			}
			ControlPaint.DrawBorder(e.Graphics, rBox, _BorderColor, _BorderStyle);
		}
	}
}
