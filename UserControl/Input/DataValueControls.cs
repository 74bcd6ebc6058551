/*
 * Two bindable value controls that share one property set and pass their data as text through
 * DataValue. The date picker shows and returns yyyy-MM-dd. It maps text it cannot parse to
 * StaticVariable.NewDateTime, and it is enabled by InputCommon.Editable unless Design is on, in
 * which case WndProc drops its input instead. The picture box keeps the raw bytes it last loaded
 * and exchanges them as Base64; whether a click opens the file dialog is decided by Design and the
 * operation state at the moment of the click.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using IXVIDEX.Win.Common;

namespace IXVIDEX.Win.UserControl
{
	/// <summary>
	/// 日期选择控件: DataValue为yyyy-MM-dd文本
	/// </summary>
	public class HDateTimePicker : DateTimePicker, IUserControl
	{
		private bool _Design = false;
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

		public HDateTimePicker()
		{
			this.Format = DateTimePickerFormat.Custom;
			this.CustomFormat = "yyyy-MM-dd";
		}

		/// <summary>
		/// In design state the picker stays enabled so it draws normally, but TabStop is turned off
		/// and WndProc discards its input.
		/// </summary>
		[Category("新增"), Description("设计状态(不响应输入)")]
		public bool Design { get { return _Design; } set { _Design = value; this.TabStop = !value; ApplyState(); } }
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
		/// The new default is applied at once. An empty default fails to parse, so the picker shows
		/// NewDateTime.
		/// </summary>
		[Category("新增"), Description("默认日期, 空为业务日期")]
		public string DefaultValue { get { return _DefaultValue; } set { _DefaultValue = value; ResumeDefaultValue(); } }
		[Category("新增"), Description("新增状态可编辑")]
		public bool StateAdd { get { return _StateAdd; } set { _StateAdd = value; ApplyState(); } }
		[Category("新增"), Description("修改状态可编辑")]
		public bool StateUpdate { get { return _StateUpdate; } set { _StateUpdate = value; ApplyState(); } }
		[Category("新增"), Description("操作状态: 1新增 2修改 3浏览")]
		public int OperationState { get { return _OperationState; } set { _OperationState = value; ApplyState(); } }

		/// <summary>
		/// 日期文本; 不能识别的文本取业务日期
		/// </summary>
		[Category("新增"), Description("日期文本")]
		public object DataValue
		{
			// The text is always produced from Value, so it is never empty.
			get { return this.Value.ToString("yyyy-MM-dd"); }
			set
			{
				DateTime dt;
				// Null, blank or unparseable text, such as "abc", all become NewDateTime rather
				// than leaving the previous date in place.
				if (value == null || !DateTime.TryParse(value.ToString().Trim(), out dt)) dt = StaticVariable.NewDateTime;
				this.Value = dt;
			}
		}

		public void ResumeDefaultValue()
		{
			this.DataValue = _DefaultValue;
		}

		private void ApplyState()
		{
			// Design overrides the operation state, so a picker in design state is enabled even in
			// browse state 3.
			this.Enabled = _Design || InputCommon.Editable(_OperationState, _StateAdd, _StateUpdate);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			InputCommon.MoveFocus(this, _MoveFocus, e);
		}

		/// <summary>
		/// 设计状态下吞掉鼠标按键和键盘消息
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			// Returning before base.WndProc drops the message completely, so the picker neither
			// opens nor changes value. Messages outside the two ranges still reach the base.
			if (_Design && ((m.Msg >= 0x100 && m.Msg <= 0x109) || (m.Msg >= 0x201 && m.Msg <= 0x209))) return;
			base.WndProc(ref m);
		}
	}

	/// <summary>
	/// 图片控件: DataValue为图片的Base64文本, 可编辑时单击选择图片文件
	/// </summary>
	public class HPictureBox : PictureBox, IUserControl
	{
		/// <summary>
		/// DataValue encodes these stored bytes rather than the displayed Image, so a loaded file
		/// round-trips byte for byte.
		/// </summary>
		private byte[] _ImageData = null;
		private bool _Design = false;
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

		public HPictureBox()
		{
			this.SizeMode = PictureBoxSizeMode.Zoom;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		}

		/// <summary>
		/// Here the flag is only stored. OnClick reads it, and unlike the date picker, TabStop is
		/// not changed.
		/// </summary>
		[Category("新增"), Description("设计状态(不响应输入)")]
		public bool Design { get { return _Design; } set { _Design = value; } }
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
		[Category("新增"), Description("默认值(恢复时为无图片)")]
		public string DefaultValue { get { return _DefaultValue; } set { _DefaultValue = value; } }
		/// <summary>
		/// These state setters only store their values; the state is evaluated when the box is
		/// clicked.
		/// </summary>
		[Category("新增"), Description("新增状态可编辑")]
		public bool StateAdd { get { return _StateAdd; } set { _StateAdd = value; } }
		[Category("新增"), Description("修改状态可编辑")]
		public bool StateUpdate { get { return _StateUpdate; } set { _StateUpdate = value; } }
		[Category("新增"), Description("操作状态: 1新增 2修改 3浏览")]
		public int OperationState { get { return _OperationState; } set { _OperationState = value; } }

		/// <summary>
		/// 图片的Base64文本, 无图片为空
		/// </summary>
		[Category("新增"), Description("图片的Base64文本")]
		public object DataValue
		{
			get { return _ImageData == null ? string.Empty : Convert.ToBase64String(_ImageData); }
			set
			{
				string s = value == null ? string.Empty : value.ToString().Trim();
				// Blank text becomes null and clears the picture. Any other text goes to
				// Convert.FromBase64String, which throws FormatException if it is not valid
				// Base64.
				SetImageData(s == string.Empty ? null : Convert.FromBase64String(s));
			}
		}

		public void ResumeDefaultValue()
		{
			SetImageData(null);
		}

		private void SetImageData(byte[] data)
		{
			// The old image is kept until the replacement is in place and is disposed last.
			Image imgOld = this.Image;
			this.Image = null;
			if (data != null)
			{
				using (MemoryStream ms = new MemoryStream(data))
				using (Image img = Image.FromStream(ms))
				{
					// An image created from a stream needs that stream to stay open. Copying it
					// into a new Bitmap lets both the stream and the temporary image be disposed
					// here.
					this.Image = new Bitmap(img);
				}
			}
			_ImageData = data;
			if (imgOld != null) imgOld.Dispose();
		}

		/// <summary>
		/// 可编辑时选择图片文件
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			// In design state, or when the state is not editable, a click only raises the base
			// Click event.
			if (_Design || !InputCommon.Editable(_OperationState, _StateAdd, _StateUpdate)) return;
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = "图片|*.bmp;*.jpg;*.jpeg;*.png;*.gif|所有文件|*.*";
				// The whole file is read into memory, and its bytes become both the picture and
				// the DataValue.
				if (dlg.ShowDialog() == DialogResult.OK) SetImageData(File.ReadAllBytes(dlg.FileName));
			}
		}
	}
}
