/*
 * Builds a form's input controls at run time from rows of layout metadata, then walks the
 * resulting control tree to reset, check, fill, read back, re-state, query, print and chart them.
 * InputControlInitialize runs first: it keeps the styles DataSet and creates one control per row,
 * in row order, under a named parent or the root. It wires each input control's events to private
 * handlers that re-raise them as this class's public events. Most walks match a control's exact
 * runtime type against the type* template fields, handle that control directly, and recurse only
 * into controls they do not recognise. The shared flags ReferenceDataOperation, CopyOperation,
 * Print and CreateQueryConditionType change what these walks read or write, and the print path
 * turns Print on around its call to GetData.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;

using Crownwood.Magic.Controls;


using C1.Win.C1FlexGrid;
using IXVIDEX.Win.Common;
using IXVIDEX.Win.UserControl;
using IXVIDEX.Win.Reporting.Basics;
using IXVIDEX.Win.Reporting.Export;
using IXVIDEX.Win.Chart;

using TabControl = Crownwood.Magic.Controls.TabControl;
using TabPage = Crownwood.Magic.Controls.TabPage;


namespace IXVIDEX.Win.Frm
{
	/// <summary>
	/// 通用功能模块
	/// </summary>
	public class CommonProcess{
		/// <summary>
		/// Root control handed to the latest InputControlInitialize call; it is set there together
		/// with StylesData.
		/// </summary>
		private Control FormControl = null;
		public bool bDesign = false;                                            //设计状态

		/// <summary>
		/// Template instances used only for type comparison. Each public walk creates fresh
		/// instances, and the recursive helper compares obj.GetType() with them. While a matched
		/// control is being handled, the helper reuses the same field as a working reference to
		/// that control. The recursive helpers therefore depend on their public entry method having
		/// run first.
		/// </summary>
		private MyInputText typeMyInputText;
		private GroupRadioButton typeGroupRadioButton;
		private InputCheckBox typeInputCheckBox;
		private GridInput typeGridInput;
		private InputComboBox typeInputComboBox;
		private HLabel typeHLabel;
		private HNumericUpDown typeHNumericUpDown;
		private TabControl typeTabControl;

		//2016-8-9添加用以保存从控件获取的数据
		Hashtable htGetData;
		/// <summary>
		/// htGetData and htGetDataCode are parallel tables keyed by visit index. The first holds a
		/// control's value and the second holds that control's field name, so GetData can rebuild
		/// the columns in the order the controls were visited. htGetDataIndex is the next free key
		/// and goes up by one per stored control.
		/// </summary>
		Hashtable htGetDataCode;
		int htGetDataIndex = 0;

		/// <summary>
		/// When true, BrowseData and BrowseRowData look up each control's ReferenceFieldName
		/// instead of its usual key, and every GridInput they meet receives the flag.
		/// </summary>
		private bool _ReferenceDataOperation = false;                           //引用数据操作
		/// <summary>
		/// When true, BrowseData skips any header control whose CopyData is false, so that control
		/// keeps its current value; GridInputs receive the flag and handle it themselves.
		/// </summary>
		private bool _CopyOperation = false;									//复制操作
		/// <summary>
		/// Set by InputControlInitialize. An InputComboBox row reads its list from a table named
		/// after the item ID plus "data". While this is null, combo boxes are created without any
		/// data source, period lists included.
		/// </summary>
		private System.Data.DataSet _StylesData = null;
		/// <summary>
		/// Only the value 3 has an effect here. HLabels then keep their default anchor instead of
		/// top, auto-created grids dock to fill their parent, and in design mode the grid is moved
		/// to child index 0.
		/// </summary>
		private int _GroupInputType;
		/// <summary>
		/// Changes GetData. Visible HLabels with a ReferenceFieldName are collected, and ReturnData
		/// is ignored. Combo boxes and radio groups give their display text instead of their value,
		/// and field names that are empty or repeated do not create columns.
		/// </summary>
		private bool _Print = false;											//打印调用状态
		/// <summary>
		/// 0 limits query conditions to controls whose ReturnData is set. 2 makes combo boxes and
		/// radio groups give their display text. Any value other than 1 or 2 splits a YearAndPeriod
		/// combo box into separate year and period rows.
		/// </summary>
		private int _CreateQueryConditionType = 0;								//创建查询条件规则
        /// <summary>
        /// Running tab-order counter. An input text that is editable, visible and enabled takes its
        /// current value, as does every check box and every newly created button, and the counter
        /// then goes up by one. Controls therefore tab in metadata row order, continuing across
        /// calls until a caller resets it.
        /// </summary>
        private int _TabIndex = 0;
        /// <summary>
        /// Detail grid read by GetMergeDataColumn when a ReferenceMerge text box is read; while it
        /// is null, merging yields an empty string.
        /// </summary>
        private GridInput _BillGridInput = null;
		/// <summary>
		/// When true, InputControlResume resets only text inputs whose ShowDefaultValue is set. It
		/// also stops at every other control without descending into it, so text inputs nested
		/// inside containers are not reached.
		/// </summary>
		private bool _QueryConditionForm = false;                               //查询条件窗体
		/// <summary>
		/// When set, both print paths use this DataSet as report data instead of collecting it from
		/// the form through GetData.
		/// </summary>
		private DataSet _PrintDataSource = null;								//打印数据源
		#region 公共属性定义模块
		/// <summary>
		/// 引用数据操作
		/// </summary>
		[Description("引用数据操作")]
		[Category("新增")]
		public bool ReferenceDataOperation{
			get{
				return _ReferenceDataOperation;
			}
			set{
				_ReferenceDataOperation=value;
			}
		}

		/// <summary>
		/// 复制操作
		/// </summary>
		[Description("复制操作")]
		[Category("新增")]
		public bool CopyOperation
		{
			get{
				return _CopyOperation;
			}
			set{
				_CopyOperation=value;
			}
		}

		/// <summary>
		/// InputControl的样式DataSet
		/// </summary>
		public System.Data.DataSet StylesData
		{
			get{
				return _StylesData;
			}
			set{
				_StylesData=value;
			}
		}

		/// <summary>
		/// 设置分组控件类型
		/// </summary>
		public int GroupInputType
		{
			get{
				return _GroupInputType;
			}
			set{
				_GroupInputType=value;
			}
		}

		/// <summary>
		/// 创建查询条件规则
		/// </summary>
		public int CreateQueryConditionType
		{
			get{
				return _CreateQueryConditionType;
			}
			set{
				_CreateQueryConditionType=value;
			}
		}

		/// <summary>
		/// 连续操作的次序
		/// </summary>
		public int TabIndex
		{
			get{
				return _TabIndex;
			}
			set{
				_TabIndex=value;
			}
		}

		/// <summary>
		/// 打印调用状态
		/// </summary>
		public bool Print
		{
			get{
				return _Print;
			}
			set{
				_Print=value;
			}
		}

		/// <summary>
		/// 单据按钮表体
		/// </summary>
		public GridInput BillGridInput
		{
			get{
				return _BillGridInput;
			}
			set{
				_BillGridInput=value;
			}

		}

		/// <summary>
		/// 查询条件窗体
		/// </summary>
		[Description("查询条件窗体")]
		[Category("新增")]
		public bool QueryConditionForm
		{
			get{
				return  _QueryConditionForm;
			}
			set{
				_QueryConditionForm = value;
			}
		}

		/// <summary>
		/// 打印数据源
		/// </summary>
		[Description("查询条件窗体")]
		[Category("新增")]
		public DataSet PrintDataSource
		{
			get{
				return _PrintDataSource;
			}
			set{
				_PrintDataSource = value;
			}
		}
		#endregion



		/// <summary>
		/// 把列进行合并输出
		/// </summary>
		/// <param name="sDataColumnName"></param>
		/// <param name="sPristineText"></param>
		/// <returns></returns>
		private string GetMergeDataColumn(string sDataColumnName, string sPristineText)
		{
			// With no detail grid or no field name the result is empty, and GetData then stores
			// that empty string as the text box's value.
			if(this.BillGridInput==null) return string.Empty;
			if(sDataColumnName==string.Empty) return string.Empty;
			// The scan starts at column 1, so iCol stays 0 when no column's FieldsName matches.
			// That 0 is the signal to return the original text unchanged.
			int iCol=0,iColCount=this.BillGridInput.Cols.Count;
			for(int i=1;i<iColCount;i++)
			{
				if(this.BillGridInput.Colmns[this.BillGridInput.Cols[i].Name].FieldsName==sDataColumnName)
				{
					iCol=i;
					break;
				}
			}
			if(iCol==0) return sPristineText;

			int iRowCount=this.BillGridInput.Rows.Count;
			int iRowFixedCount=this.BillGridInput.Rows.Fixed;
			string sMergeText=string.Empty;
			// Reads data rows from the first non-fixed row and stops at the first row whose
			// editing is disabled, so only the leading editable block contributes.
			for(int i=iRowFixedCount;i<iRowCount;i++)
			{
				if(!this.BillGridInput.Rows[i].AllowEditing) break;
				if(this.BillGridInput[i,iCol] != null)
				{
					string sText=this.BillGridInput[i,iCol].ToString();
					if(sText!=string.Empty)
					{
						// A cell value is appended only when CommonFunction.GetStringValue returns
						// empty for it against the list built so far. The first accepted value
						// starts the list and later ones are joined with a comma. For example,
						// accepting "A" and then "B" gives "A,B".
						if(IXVIDEX.Win.Common.CommonFunction.GetStringValue(sText,sMergeText,',')==string.Empty)
						{
							if(sMergeText!="")
							{
								sMergeText=sMergeText+","+sText;
							}
							else
							{
								sMergeText=sText;
							}
						}
					}
				}
			}
			return sMergeText;
		}







		#region 窗体控件初始化模块

		/// <summary>
		/// 创建会计期下拉列表
		/// </summary>
		/// <param name="bInsertEmptyRow"></param>
		/// <returns></returns>
		private DataTable CreatePeriodTable(bool bInsertEmptyRow)
		{
			// Builds the period choices for a combo box. Name and Value both hold the year of
			// StaticVariable.NewDateTime, a dot and a two-digit month, giving twelve rows. With
			// bInsertEmptyRow a row of nulls is placed first so a blank choice exists.
			System.Data.DataTable dtPeriodTable = new System.Data.DataTable("PeriodTable");
			dtPeriodTable.Columns.Add("Name");
			dtPeriodTable.Columns.Add("Value");

			if(bInsertEmptyRow)
			{
				System.Data.DataRow dataRow = dtPeriodTable.NewRow();
				dataRow["Name"] =null;
				dataRow["Value"] =null;
				dtPeriodTable.Rows.Add(dataRow);
			}

			string sYear = IXVIDEX.Win.Common.StaticVariable.NewDateTime.Year.ToString();
			for(int i = 1;i <= 12;i++)
			{
				// Pads single-digit months, so month 3 becomes "03" and that row reads the year
				// followed by ".03".
				string sMonth = i.ToString();
				if(sMonth.Length == 1)
					sMonth = "0" + sMonth;
				System.Data.DataRow dataRow = dtPeriodTable.NewRow();
				dataRow["Name"] = sYear + "." + sMonth;
				dataRow["Value"] = sYear + "." + sMonth;
				dtPeriodTable.Rows.Add(dataRow);
			}
			return dtPeriodTable;
		}




		/// <summary>
		/// 输入控件初始化
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="TextData"></param>
		/// <param name="OperationState"></param>
		/// <param name="OutDataSet"></param>
		public void InputControlInitialize(Control obj,System.Data.DataTable TextData, int OperationState, System.Data.DataSet OutDataSet)
		{
			// Keeps the styles DataSet for combo box lookups and then builds controls in row
			// order. The order matters: a row naming a Parent finds only controls created by
			// earlier rows, and TabIndex advances in the same order. TextData must contain every
			// column that InputControlInitializeList reads.
			StylesData = OutDataSet;
            FormControl = obj;
			for(int i=0; i<TextData.Rows.Count; i++)
			{
				this.InputControlInitializeList(obj,TextData.Rows[i],OperationState);
			}
		}

		/// <summary>
		/// Creates or repositions one control from a metadata row. Every column is parsed up front,
		/// so a missing column, or a value that int.Parse, bool.Parse or decimal.Parse rejects,
		/// throws before any control is touched. ControlType selects at most one branch, since the
		/// codes are tested one after another and only one can match. Each control that takes an
		/// OperationState gets the row's OperationState plus one.
		/// </summary>
		public void InputControlInitializeList(Control obj,System.Data.DataRow drBillList, int OperationState)
		{
			int iControlType = int.Parse(drBillList["ControlType"].ToString());
			string sItemID = drBillList["ItemID"].ToString().Trim();
			string sItemName = drBillList["ItemName"].ToString().Trim();
			int iItemTop = int.Parse(drBillList["ItemTop"].ToString());
			int iItemLeft = int.Parse(drBillList["ItemLeft"].ToString());
			int iItemWidth = int.Parse(drBillList["ItemWidth"].ToString());
			int iItemHeight = int.Parse(drBillList["ItemHeight"].ToString());

			int iItemType = int.Parse(drBillList["DataType"].ToString());
			int iItemAnchor = int.Parse(drBillList["Anchor"].ToString());

			bool bHelpFlag = bool.Parse(drBillList["HelpFlag"].ToString());
			string sHelpCode = drBillList["HelpCode"].ToString().Trim();
			string sJudgeCode = drBillList["JudgeCode"].ToString().Trim();

			int iInputlength = int.Parse(drBillList["Inputlength"].ToString());
			int iInputIntlength = int.Parse(drBillList["InputIntlength"].ToString());
			int iInputDeciLength = int.Parse(drBillList["InputDeciLength"].ToString());

			int  iQueryConnectionType = int.Parse(drBillList["QueryConnectionType"].ToString());
			bool bNotAllowEmptyType = bool.Parse(drBillList["NotAllowEmptyType"].ToString());
			bool bVisible = bool.Parse(drBillList["Visible"].ToString());
			bool bStateUpdate = bool.Parse(drBillList["StateUpdate"].ToString());
			bool bStateAdd = bool.Parse(drBillList["StateAdd"].ToString());
			bool bStateBrowse = bool.Parse(drBillList["StateBrowse"].ToString());

			bool bNotAutoCreated = bool.Parse(drBillList["NotAutoCreated"].ToString());

			bool bMultiline = bool.Parse(drBillList["Multiline"].ToString());

			bool bReturnNull = bool.Parse(drBillList["ReturnNull"].ToString());
			bool bInputAllChar = bool.Parse(drBillList["InputAllChar"].ToString());
			bool bReturnData = bool.Parse(drBillList["ReturnData"].ToString());

			bool bReadOnly = bool.Parse(drBillList["ReadOnly"].ToString());
			bool bCopyData=bool.Parse(drBillList["CopyData"].ToString());
			bool bInsertEmptyRow=bool.Parse(drBillList["InsertEmptyRow"].ToString());
			bool bInsertPeriod= bool.Parse(drBillList["InsertPeriod"].ToString());
			bool bReferenceMerge= bool.Parse(drBillList["ReferenceMerge"].ToString());
			bool bPositive= bool.Parse(drBillList["Positive"].ToString());
			bool bShowValidityMessage= bool.Parse(drBillList["ShowValidityMessage"].ToString());
			bool bZeroClear= bool.Parse(drBillList["ZeroClear"].ToString());
			bool bResume= bool.Parse(drBillList["Resume"].ToString());

            bool bYearAndPeriod = bool.Parse(drBillList["YearAndPeriod"].ToString());
			bool bShowDefaultValue= bool.Parse(drBillList["ShowDefaultValue"].ToString());

			bool bSpecialHelp= bool.Parse(drBillList["SpecialHelp"].ToString());

			string sExpressionCode=drBillList["ExpressionCode"].ToString().Trim();
			string sFieldName=drBillList["FieldName"].ToString().Trim();
			string sReferenceFieldName=drBillList["ReferenceFieldName"].ToString().Trim();
			string sMoveFocus = drBillList["MoveFocus"].ToString().Trim();
			string sDefaultValue=drBillList["DefaultValue"].ToString().Trim();

			// In design mode the help and validity SQL columns are not read, and the created text
			// boxes and combo boxes get empty SQL.
			string sHelpSql = string.Empty;
			string sJudgeSql = string.Empty;
			if(!bDesign)
			{
				sHelpSql = drBillList["HelpSql"].ToString().Trim();	//帮助键功能执行时语句
				sJudgeSql = drBillList["JudgeSql"].ToString().Trim();	//有效性检查的语句
			}

			//文本的
			string sFontName = drBillList["FontName"].ToString().Trim();
			float iFontSize = float.Parse(drBillList["FontSize"].ToString());
			bool bFontBold = bool.Parse(drBillList["FontBold"].ToString());
			// The font is built for every row, but only the HLabel branch (type 7) applies it.
			Font font;
			if(bFontBold)	//是否加粗
				font = new System.Drawing.Font(sFontName, iFontSize, System.Drawing.FontStyle.Bold);
			else
				font = new System.Drawing.Font(sFontName, iFontSize);

			string sGridStylesCode = drBillList["GridStylesCode"].ToString().Trim();

			string sErrorMessageName = drBillList["ErrorMessageName"].ToString().Trim();

			//数值型数值范围
			int iMaxLimit = int.Parse(drBillList["MaxLimit"].ToString());
			int iMinlimit = int.Parse(drBillList["Minlimit"].ToString());
			decimal iMaxValue =decimal.Parse( drBillList["MaxValue"].ToString());
			decimal iMinValue =decimal.Parse( drBillList["MinValue"].ToString());

			//特殊帮助窗口代码
			string sSpecialHelpWindowCode = drBillList["SpecialHelpWindowCode"].ToString().Trim();

			// Name of a container created earlier. Most branches fall back to the root control
			// when it is blank or FindControl returns null. TabPage and MyRadioButton rows are not
			// added at all when their parent is missing.
			string sParent=drBillList["Parent"].ToString().Trim();

			//TabControl
			if(iControlType == 0)
			{
				// Type 0 creates a tab strip that later type 1 rows can name as their Parent.
				Crownwood.Magic.Controls.TabControl groupTab = new TabControl();
				groupTab.Name = sItemID;
				groupTab.Visible = bVisible;
				groupTab.Location = new System.Drawing.Point(iItemLeft,iItemTop);
				groupTab.Size = new System.Drawing.Size(iItemWidth,iItemHeight);
				groupTab.Appearance=Crownwood.Magic.Controls.TabControl.VisualAppearance.MultiDocument;
				groupTab.ShowClose=false;
				groupTab.ShowArrows=false;
				groupTab.IDEPixelArea=true;
				groupTab.IDEPixelBorder=true;
				groupTab.BackColor=Color.FromArgb(230,230,230);
				if(sParent.Trim()!="")
				{
					Control c=CommonFunction.FindControl(obj,sParent);
					if(c!=null)
						c.Controls.Add(groupTab);
					else
						obj.Controls.Add(groupTab);
				}
				else
				{
					obj.Controls.Add(groupTab);
				}
			}


			//TabPage
			if(iControlType == 1)
			{
				Crownwood.Magic.Controls.TabPage tabPage=new TabPage();
				tabPage.Name = sItemID;
				tabPage.Title = sItemName;
				// The parent is cast to TabControl. If FindControl returns null the new page is
				// simply not added.
				TabControl cTab=(TabControl)CommonFunction.FindControl(obj,sParent);
				if(cTab!=null)
				{
					cTab.TabPages.Add(tabPage);
				}
				cTab=null;
				tabPage=null;
			}

			//GroupBox
			if(iControlType == 2)
			{
				// For NotAutoCreated rows at run time, the form already holds a control with this
				// name, so only its bounds and visibility are applied. If no such control exists
				// the row does nothing.
				if(bNotAutoCreated && !bDesign)
				{
					Control c=CommonFunction.FindControl(obj,sItemID);
					if(c!=null)
					{
						c.Top = iItemTop;
						c.Left = iItemLeft;
						c.Width = iItemWidth;
						c.Height = iItemHeight;
						c.Visible = bVisible;
					}
				}
				else
				{
					GroupBox groupBox = new System.Windows.Forms.GroupBox();
					groupBox.Name = sItemID;
					groupBox.Text = sItemName;
					groupBox.Top = iItemTop;
					groupBox.Left = iItemLeft;
					groupBox.Width = iItemWidth;
					groupBox.Height = iItemHeight;
					groupBox.Visible = bVisible;
					groupBox.Anchor = (AnchorStyles.Top);
					if(sParent.Trim()!="")
					{
						Control c=CommonFunction.FindControl(obj,sParent);
						if(c!=null)
							c.Controls.Add(groupBox);
						else
							obj.Controls.Add(groupBox);
					}
					else
					{
						obj.Controls.Add(groupBox);
					}
					// Copies the parent's background. This must follow Controls.Add, because
					// Parent is only set once the control is attached.
					groupBox.BackColor=groupBox.Parent.BackColor;
				}
			}

			//MyInputText
			if(iControlType == 3)
			{
				IXVIDEX.Win.UserControl.MyInputText myInputText = new IXVIDEX.Win.UserControl.MyInputText();
				myInputText.Enter += new System.EventHandler(InputItem_Enter);
				myInputText.Leave += new System.EventHandler(InputItem_Leave);
				myInputText.TextBoxKeyDown += new KeyEventHandler(myInputText_TextBoxKeyDown);
				myInputText.TextBoxKeyPress += new KeyPressEventHandler(myInputText_TextBoxKeyPress);
				myInputText.HelpButtonClick += new System.EventHandler(myInputText_HelpButtonClick);
				myInputText.BeforeShowConsult += new System.EventHandler(myInputText_BeforeShowConsult);
				myInputText.BeforeValidityCheck += new System.EventHandler(myInputText_BeforeValidityCheck);
				myInputText.TextChangedLeave+=new System.EventHandler(myInputText_TextChangedLeave);
				// Anchor code 1 anchors to the top and 2 to the bottom; any other code leaves the
				// control's default anchor.
				if(iItemAnchor == 1)
					myInputText.Anchor = (AnchorStyles.Top);
				if(iItemAnchor == 2)
					myInputText.Anchor = (AnchorStyles.Bottom);
				myInputText.BorderColor=Color.FromArgb(125,147,175);
				myInputText.BorderStyle=ButtonBorderStyle.Solid;


				myInputText.Name = sItemID;
				myInputText.Multiline=bMultiline;
				myInputText.FieldName=sFieldName;
				myInputText.ReferenceFieldName=sReferenceFieldName;
				myInputText.ReturnData=bReturnData;
				myInputText.LabelText = sItemName;
				myInputText.Top = iItemTop;
				myInputText.Left = iItemLeft;
				myInputText.HelpButton = bHelpFlag;
				myInputText.ConsultCode = sHelpCode;
				myInputText.ValidityCheckCode = sJudgeCode;
				myInputText.IntLength = iInputIntlength;
				myInputText.MaxLimit = iMaxLimit;
				myInputText.MinLimit = iMinlimit;
				myInputText.MaxValue = iMaxValue;
				myInputText.MinValue = iMinValue;
				myInputText.NotAllowEmpty = bNotAllowEmptyType;
				myInputText.MoveFocus=sMoveFocus;
				myInputText.QueryConnectionType = iQueryConnectionType;
				myInputText.Size = new System.Drawing.Size(iItemWidth, iItemHeight);
				myInputText.Positive=bPositive;
				myInputText.ShowValidityMessage=bShowValidityMessage;
				myInputText.Visible= bVisible;
				myInputText.ReturnNull = bReturnNull;
				myInputText.MaxLength = iInputlength;
				myInputText.ConsultSql = sHelpSql;
				myInputText.ValidityCheckSql = sJudgeSql;
				myInputText.ExpressionCode = sExpressionCode;
				myInputText.CopyData = bCopyData;

				myInputText.ReferenceMerge=bReferenceMerge;
				myInputText.Resume = bResume;
				myInputText.ErrorMessageName = sErrorMessageName;
				myInputText.StateAdd = bStateAdd;
				myInputText.StateUpdate = bStateUpdate;
				myInputText.InputAllChar = bInputAllChar;
				// The control's state is the form's OperationState plus one, the same offset that
				// ControlOperationState applies later; for example, form state 0 is stored as 1.
				myInputText.OperationState = OperationState+1;
				myInputText.DefaultValue=sDefaultValue;
				myInputText.ZeroClear = bZeroClear;
				myInputText.ShowDefaultValue = bShowDefaultValue;
				myInputText.SpecialHelp = bSpecialHelp;
				myInputText.SpecialHelpWindowCode = sSpecialHelpWindowCode;
				// Only a text input that is editable, visible and enabled at this point consumes a
				// tab slot, so a hidden one does not shift the numbering.
				if(!myInputText.ReadOnly && myInputText.Visible && myInputText.Enabled)
				{
					myInputText.TabIndex=this.TabIndex;
					this.TabIndex+=1;
				}
				// Data type codes: 0 is text, 1 integer, 2 decimal with the row's decimal length,
				// and 3 date. Codes 4 to 6 (quantity, unit price, amount) all become decimal, with
				// integer and decimal digit counts from StaticVariable that override the row's
				// lengths. Code 7 becomes data type 4, and any other code leaves the control's
				// default.
				switch(iItemType)
				{
					case 0://字符型
						myInputText.DataType = 0;
						break;
					case 1://整数型
						myInputText.DataType = 1;
						break;
					case 2://小数型
						myInputText.DataType = 2;
						myInputText.DecimalLength = iInputDeciLength;
						break;
					case 3://日期型
						myInputText.DataType = 3;
						break;
					case 4://数量型
						myInputText.DataType = 2;
						myInputText.IntLength = StaticVariable.NumberIntDigits;
						myInputText.DecimalLength = StaticVariable.NumberDecimalDigits;
						break;
					case 5://单价型
						myInputText.DataType = 2;
						myInputText.IntLength  = StaticVariable.UnitPriceIntDigits;
						myInputText.DecimalLength = StaticVariable.UnitPriceDecimalDigits;
						break;
					case 6://金额型
						myInputText.DataType = 2;
						myInputText.IntLength  = StaticVariable.MoneyIntDigits;
						myInputText.DecimalLength = StaticVariable.MoneyDecimalDigits;
						break;
					case 7://下拉型
						myInputText.DataType = 4;
						break;
				}

				if(sParent.Trim()!="")
				{
					Control c=CommonFunction.FindControl(obj,sParent);
					if(c!=null)
						c.Controls.Add(myInputText);
					else
						obj.Controls.Add(myInputText);
				}
				else
				{
					obj.Controls.Add(myInputText);
				}
				// Set after attaching, since Parent is null before Controls.Add.
				myInputText.BackColor=myInputText.Parent.BackColor;
			}


			//InputCheckBox
			if(iControlType == 4)
			{
				IXVIDEX.Win.UserControl.InputCheckBox inputCheckBox = new IXVIDEX.Win.UserControl.InputCheckBox();
				inputCheckBox.CheckedChanged+=new EventHandler(InputCheckBox_CheckedChanged);
				inputCheckBox.Enter += new System.EventHandler(InputItem_Enter);
				inputCheckBox.Leave += new System.EventHandler(InputItem_Leave);
				inputCheckBox.Anchor = (AnchorStyles.Top);
				inputCheckBox.FlatStyle=FlatStyle.System;
				inputCheckBox.Name = sItemID;
				inputCheckBox.FieldName=sFieldName;
				inputCheckBox.ReferenceFieldName=sReferenceFieldName;
				inputCheckBox.ReturnData=bReturnData;
				inputCheckBox.Text = sItemName;
				inputCheckBox.Top = iItemTop;
				inputCheckBox.Left = iItemLeft;
				inputCheckBox.Width = iItemWidth;
				inputCheckBox.Height = iItemHeight;
				inputCheckBox.Visible = bVisible;
				inputCheckBox.StateAdd = bStateAdd;
				inputCheckBox.StateUpdate = bStateUpdate;
				inputCheckBox.OperationState = OperationState+1;
				inputCheckBox.DefaultValue = sDefaultValue;
				inputCheckBox.MoveFocus=sMoveFocus;
				inputCheckBox.QueryConnectionType = iQueryConnectionType;
				inputCheckBox.CopyData=bCopyData;
				// Unlike text inputs, every check box takes a tab slot whatever its visibility.
				inputCheckBox.TabIndex=this.TabIndex;
				TabIndex += 1;
				if(sParent.Trim()!="")
				{
					Control c=CommonFunction.FindControl(obj,sParent);
					if(c!=null)
						c.Controls.Add(inputCheckBox);
					else
						obj.Controls.Add(inputCheckBox);
				}
				else
				{
					obj.Controls.Add(inputCheckBox);
				}
				inputCheckBox.BackColor=inputCheckBox.Parent.BackColor;
			}

			//GroupRadioButton
			if(iControlType == 5)
			{
				IXVIDEX.Win.UserControl.GroupRadioButton groupRadioButton = new IXVIDEX.Win.UserControl.GroupRadioButton();
				groupRadioButton.Enter += new System.EventHandler(InputItem_Enter);
				groupRadioButton.Leave += new System.EventHandler(InputItem_Leave);
				groupRadioButton.Anchor = (AnchorStyles.Top);
				groupRadioButton.Name = sItemID;
				groupRadioButton.FieldName=sFieldName;
				groupRadioButton.ReferenceFieldName=sReferenceFieldName;
				groupRadioButton.ReturnData = bReturnData;
				groupRadioButton.Text = sItemName;
				groupRadioButton.Top = iItemTop;
				groupRadioButton.Left = iItemLeft;
				groupRadioButton.Width = iItemWidth;
				groupRadioButton.Height = iItemHeight;
				groupRadioButton.Visible = bVisible;
				groupRadioButton.StateAdd = bStateAdd;
				groupRadioButton.StateUpdate = bStateUpdate;
				groupRadioButton.OperationState = OperationState+1;
				groupRadioButton.DefaultValue = sDefaultValue;
				groupRadioButton.QueryConnectionType = iQueryConnectionType;
				groupRadioButton.CopyData=bCopyData;
				if(sParent.Trim()!="")
				{
					Control c=CommonFunction.FindControl(obj,sParent);
					if(c!=null)
						c.Controls.Add(groupRadioButton);
					else
						obj.Controls.Add(groupRadioButton);
				}
				else
				{
					obj.Controls.Add(groupRadioButton);
				}
				groupRadioButton.BackColor=groupRadioButton.Parent.BackColor;
			}


			//MyRadioButton
			if(iControlType == 6)
			{
				IXVIDEX.Win.UserControl.MyRadioButton myRadioButton = new IXVIDEX.Win.UserControl.MyRadioButton();
				myRadioButton.CheckedChanged+=new EventHandler(MyRadioButton_CheckedChanged);
				myRadioButton.Name = sItemID;
				myRadioButton.Text = sItemName;
				myRadioButton.Top = iItemTop;
				myRadioButton.Left = iItemLeft;
				myRadioButton.Width = iItemWidth;
				myRadioButton.Height = iItemHeight;
				myRadioButton.Visible = bVisible;
				// The radio button's value is the row's DefaultValue. It starts checked when that
				// value equals, as text, the group's current value. The group must come from an
				// earlier row, or the button is never added.
				myRadioButton.value=sDefaultValue;
				myRadioButton.MoveFocus=sMoveFocus;
				myRadioButton.FlatStyle=FlatStyle.System;
				IXVIDEX.Win.UserControl.GroupRadioButton groupRadioButton = (IXVIDEX.Win.UserControl.GroupRadioButton)CommonFunction.FindControl(obj,sParent);
				if(groupRadioButton!=null)
				{
					if(groupRadioButton.value!=null)
					{
						if(groupRadioButton.value.ToString()==myRadioButton.value.ToString())
							myRadioButton.Checked=true;
					}
					groupRadioButton.Controls.Add(myRadioButton);
					myRadioButton.BackColor=groupRadioButton.BackColor;
				}
			}


			//HLabel
			if(iControlType == 7)
			{
				HLabel hLabel = new HLabel();
				// Labels are top-anchored unless GroupInputType is 3. They size themselves,
				// because AutoSize is on and no width or height is applied.
				if(GroupInputType!=3)
				{
					hLabel.Anchor = (AnchorStyles.Top);
				}
				hLabel.BackColor=Color.Transparent;
				hLabel.Name = sItemID;
				hLabel.Text = sItemName;
				hLabel.Top = iItemTop;
				hLabel.Left = iItemLeft;
				hLabel.AutoSize=true;
				hLabel.Visible = bVisible;
				hLabel.Font=font;
				hLabel.FieldName=sFieldName;
				hLabel.ReferenceFieldName=sReferenceFieldName;
				hLabel.ReturnData=bReturnData;
				if(sParent.Trim()!="")
				{
					Control c=CommonFunction.FindControl(obj,sParent);
					if(c!=null)
						c.Controls.Add(hLabel);
					else
						obj.Controls.Add(hLabel);
				}
				else
				{
					obj.Controls.Add(hLabel);
				}
			}

			//GridInput
			if(iControlType == 8)
			{
				GridInput gridInput=null;

				// For an existing control of this name, a GridQuery or GridQueryPagination only
				// has its styles fetched and its StylesInitialize called. An existing GridInput
				// goes through the full setup below but keeps its current parent.
				if(bNotAutoCreated && !bDesign)
				{
					Control c=CommonFunction.FindControl(obj,sItemID);
					if(c.GetType()==typeof(GridQuery))
					{
						GridStylesInitialize(sGridStylesCode,c);
						GridQuery gridQuery=(GridQuery)c;
						gridQuery.StylesInitialize();
					}

					if(c.GetType()==typeof(GridQueryPagination))
					{
						GridStylesInitialize(sGridStylesCode,c);
						GridQueryPagination gridQueryPagination=(GridQueryPagination)c;
						gridQueryPagination.Grid.StylesInitialize();
					}

					if(c.GetType()==typeof(GridInput))
					{
						gridInput=(GridInput)c;
					}
				}
				else
				{
					gridInput=new IXVIDEX.Win.UserControl.GridInput();
				}


				if(gridInput!=null)
				{
					// Each grid event is routed to a private handler that re-raises it through the
					// matching public event of this class, so a form subscribes once here instead
					// of once per grid.
					gridInput.RowEditChange += new GridInput.RowChangeEventHandler(GridInput_RowEditChange);
					gridInput.CellEditChange+=new GridInput.RowChangeEventHandler(GridInput_CellEditChange);
					gridInput.BeforeCellShowConsult+=new GridInput.CellEditEventHandler(GridInput_BeforeCellShowConsult);
					gridInput.BeforeCellValidityCheck += new GridInput.CellEditEventHandler(GridInput_BeforeCellValidityCheck);
					gridInput.RowColChange += new System.EventHandler(GridInput_RowColChange);
					gridInput.AfterEdit += new RowColEventHandler(GridInput_AfterEdit);
					gridInput.AfterRowColChange += new RangeEventHandler(GridInput_AfterRowColChange);
					gridInput.BeforeRowColChange += new RangeEventHandler(GridInput_BeforeRowColChange);
					//增加事件
					gridInput.BeforeDeleteRow += new GridInput.RowEventHandler(GridInput_BeforeDeleteRow);
					gridInput.BeforeInsertRow += new GridInput.RowEventHandler(GridInput_BeforeInsertRow);
					gridInput.Enter += new System.EventHandler(InputItem_Enter);
					gridInput.Leave += new System.EventHandler(InputItem_Leave);
					gridInput.Name = sItemID;
					gridInput.GridStylesCode = sGridStylesCode;
					gridInput.SumGridBackColor=Color.FromArgb(91,122,159);
					gridInput.Styles.Highlight.BackColor=Color.White;
					gridInput.Styles.Highlight.ForeColor=Color.Black;
					gridInput.ReturnData=bReturnData;
					gridInput.Top = iItemTop;
					gridInput.Left = iItemLeft;
					gridInput.Width = iItemWidth;
					gridInput.Height = iItemHeight;
					gridInput.Visible = bVisible;
					gridInput.Resume = bResume;
					gridInput.OperationState = OperationState+1;
					gridInput.Styles.EmptyArea.BackColor=Color.White;
					gridInput.Styles.Fixed.BackColor=Color.FromArgb(223,223,223);
					gridInput.Styles.Fixed.WordWrap=true;
					gridInput.Styles.Normal.WordWrap=true;

					// When GroupInputType is 3, grids created here dock to fill their parent.
					// Otherwise design mode anchors them top-left, and run mode stretches newly
					// created grids on all four sides while an existing grid keeps its anchor.
					if(GroupInputType==3)
					{
						if(!(bNotAutoCreated&&!bDesign))
							gridInput.Dock=DockStyle.Fill;
					}
					else
					{
						if(bDesign)
						{
							gridInput.Anchor = AnchorStyles.Top|AnchorStyles.Left;
						}
						else
						{
							if(!bNotAutoCreated)
								gridInput.Anchor = AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;
						}
					}

					// The style tables are fetched from the web service before GridInitialize
					// runs; column dragging is turned off only at run time.
					GridStylesInitialize(sGridStylesCode,gridInput);
					if(!bDesign)
						gridInput.AllowDragging = AllowDraggingEnum.None;
					gridInput.GridInitialize();

					// Only newly created grids are attached here; an existing GridInput is already
					// on the form.
					if(!(bNotAutoCreated&&!bDesign))
					{
						if(sParent.Trim()!="")
						{
							Control c=CommonFunction.FindControl(obj,sParent);
							if(c!=null)
								c.Controls.Add(gridInput);
							else
								obj.Controls.Add(gridInput);
						}
						else
						{
							obj.Controls.Add(gridInput);
						}
					}

					// Moving the Fill-docked grid to child index 0 puts it at the front of the
					// z-order. WinForms lays out docked controls in reverse z-order, so the grid
					// is sized last and takes the space the other docked siblings leave.
					if(bDesign && GroupInputType==3)
					{
						gridInput.Parent.Controls.SetChildIndex(gridInput,0);
					}
				}
			}


			//XPButton
			if(iControlType == 9)
			{
				// An existing button gets new bounds, visibility and parent, plus state flags when
				// it is exactly an XPButton. Its Click is not connected to ButtonClick here.
				if(bNotAutoCreated && !bDesign)
				{
					Control c=CommonFunction.FindControl(obj,sItemID);
					if(c!=null)
					{
						c.Top = iItemTop;
						c.Left = iItemLeft;
						c.Width = iItemWidth;
						c.Height = iItemHeight;
						c.Visible = bVisible;
						if(c.GetType()==typeof(XPButton))
						{
							XPButton cxpButton=(XPButton)c;
							cxpButton.StateAdd = bStateAdd;
							cxpButton.StateUpdate = bStateUpdate;
							cxpButton.StateBrowse = bStateBrowse;
							cxpButton.OperationState = OperationState+1;
						}
						if(sParent.Trim()!="")
						{
							Control cParent=CommonFunction.FindControl(obj,sParent);
							if(cParent!=null)
								c.Parent=cParent;
						}

					}
				}
				else
				{
					// New buttons raise ButtonClick through Button_Click. Their add, update and
					// browse flags and OperationState are set only at run time.
					XPButton xpButton = new XPButton();
					xpButton.Click += new System.EventHandler(Button_Click);
					xpButton.Name = sItemID;
					xpButton.FlatStyle = FlatStyle.Popup;
					xpButton.Text = sItemName;
					xpButton.Top = iItemTop;
					xpButton.Left = iItemLeft;
					xpButton.Width = iItemWidth;
					xpButton.Height = iItemHeight;
					xpButton.Visible = bVisible;
					xpButton.TabIndex=TabIndex;
					if(!bDesign)
					{
						xpButton.StateAdd = bStateAdd;
						xpButton.StateUpdate = bStateUpdate;
						xpButton.StateBrowse = bStateBrowse;
						xpButton.OperationState = OperationState+1;
					}
					TabIndex += 1;
					if(sParent.Trim()!="")
					{
						Control c=CommonFunction.FindControl(obj,sParent);
						if(c!=null)
							c.Controls.Add(xpButton);
						else
							obj.Controls.Add(xpButton);
					}
					else
					{
						obj.Controls.Add(xpButton);
					}
				}
			}

			//InputComboBox
			if(iControlType == 10)
			{
				// At run time a working InputComboBox is built. In design mode an
				// InputComboBoxDesign placeholder gets only name, bounds and visibility.
				if(!bDesign)
				{
					IXVIDEX.Win.UserControl.InputComboBox inputComboBox = new IXVIDEX.Win.UserControl.InputComboBox();
					inputComboBox.Anchor = (AnchorStyles.Top);
					inputComboBox.SelectedIndexChanged+=new EventHandler(InputComboBox_SelectedIndexChanged);
					inputComboBox.Enter += new System.EventHandler(InputItem_Enter);
					inputComboBox.Leave += new System.EventHandler(InputItem_Leave);
					inputComboBox.Name = sItemID;
					inputComboBox.Caption=sItemName;
					inputComboBox.FieldName=sFieldName;
					inputComboBox.ReferenceFieldName=sReferenceFieldName;
					inputComboBox.ReturnData = bReturnData;
					inputComboBox.Text = sItemName;
					inputComboBox.Top = iItemTop;
					inputComboBox.Left = iItemLeft;
					inputComboBox.Width = iItemWidth;
					inputComboBox.Height = iItemHeight;
					inputComboBox.Visible = bVisible;
					inputComboBox.StateAdd = bStateAdd;
					inputComboBox.StateUpdate = bStateUpdate;
					inputComboBox.OperationState = OperationState+1;
					inputComboBox.DefaultValue = sDefaultValue;
					inputComboBox.QueryConnectionType = iQueryConnectionType;
					inputComboBox.ReturnNull = bReturnNull;
					inputComboBox.MoveFocus=sMoveFocus;
					inputComboBox.NotAllowEmpty = bNotAllowEmptyType;
					inputComboBox.ValidityCheckCode = sJudgeCode;
					inputComboBox.ValidityCheckSql = sJudgeSql;
					inputComboBox.CopyData=bCopyData;
                    inputComboBox.YearAndPeriod = bYearAndPeriod;

					// DropDownList stops the user from typing free text, so only listed entries
					// can be chosen.
					if(bReadOnly)
					{
						inputComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
					}

					// InsertPeriod takes precedence and binds the period list from
					// CreatePeriodTable. Otherwise the list is the styles table named after the
					// item ID plus "data"; for example, item cboType reads table "cboTypedata". A
					// missing table leaves the box unbound. Both choices are skipped while
					// StylesData is null.
					if(StylesData != null)
					{
						if(bInsertPeriod)
						{
							DataTable dtPeriodTable = CreatePeriodTable( bInsertEmptyRow );
							inputComboBox.DataSource = dtPeriodTable.DefaultView;
							inputComboBox.DisplayMember="Name";
							inputComboBox.ValueMember="Value";
						}
						else
						{
							System.Data.DataTable InputComboBoxDT = StylesData.Tables[sItemID+"data"];
							if(InputComboBoxDT != null)
							{
								inputComboBox.DataSource = InputComboBoxDT.DefaultView;
								inputComboBox.DisplayMember="Name";
								inputComboBox.ValueMember="Value";
							}
						}
					}



					if(sParent.Trim()!="")
					{
						Control c=CommonFunction.FindControl(obj,sParent);
						if(c!=null)
							c.Controls.Add(inputComboBox);
						else
							obj.Controls.Add(inputComboBox);
					}
					else
					{
						obj.Controls.Add(inputComboBox);
					}
				}
				else
				{
					InputComboBoxDesign inputComboBox = new InputComboBoxDesign();
					inputComboBox.Name = sItemID;
					inputComboBox.Top = iItemTop;
					inputComboBox.Left = iItemLeft;
					inputComboBox.Width = iItemWidth;
					inputComboBox.Height = iItemHeight;
					inputComboBox.Visible = bVisible;

					if(sParent.Trim()!="")
					{
						Control c=CommonFunction.FindControl(obj,sParent);
						if(c!=null)
							c.Controls.Add(inputComboBox);
						else
							obj.Controls.Add(inputComboBox);
					}
					else
					{
						obj.Controls.Add(inputComboBox);
					}
				}
			}

			//PictrueBox
			if(iControlType == 11)
			{
				// Type 11 is always docked to the top, so only its height and visibility matter
				// for an existing control; the left, top and width values are overridden by
				// docking.
				if(bNotAutoCreated && !bDesign)
				{
					Control c=CommonFunction.FindControl(obj,sItemID);
					if(c!=null)
					{
						c.Dock=DockStyle.Top;
						c.Height = iItemHeight;
						c.Visible = bVisible;
					}
				}
				else
				{
					PictureBox inputPictrueBox = new PictureBox();
					inputPictrueBox.Dock=DockStyle.Top;
					inputPictrueBox.Name = sItemID;
					inputPictrueBox.Top = iItemTop;
					inputPictrueBox.Left = iItemLeft;
					inputPictrueBox.Width = iItemWidth;
					inputPictrueBox.Height = iItemHeight;
					inputPictrueBox.BorderStyle = BorderStyle.Fixed3D;
					inputPictrueBox.Visible=bVisible;
					if(sParent.Trim()!="")
					{
						Control c=CommonFunction.FindControl(obj,sParent);
						if(c!=null)
							c.Controls.Add(inputPictrueBox);
						else
							obj.Controls.Add(inputPictrueBox);
					}
					else
					{
						obj.Controls.Add(inputPictrueBox);
					}
					// Index 0 puts the picture box at the front of the z-order, which also decides
					// where WinForms places it among its top-docked siblings.
					inputPictrueBox.Parent.Controls.SetChildIndex(inputPictrueBox,0);
				}
			}

			//HNumericUpDown
			if(iControlType == 12)
			{
				// At run time the up-down control takes the decimal bounds as Maximum and Minimum.
				// In design mode an HNumericUpDownDesign placeholder is built with bounds only.
				if(!bDesign)
				{
					HNumericUpDown hNumericUpDown = new IXVIDEX.Win.UserControl.HNumericUpDown();
					hNumericUpDown.Anchor = AnchorStyles.Top;
					hNumericUpDown.Name = sItemID;
					hNumericUpDown.Top = iItemTop;
					hNumericUpDown.Left = iItemLeft;
					hNumericUpDown.Width = iItemWidth;
					hNumericUpDown.Height = iItemHeight;
					hNumericUpDown.Visible = bVisible;
					hNumericUpDown.FieldName=sFieldName;
					hNumericUpDown.ReferenceFieldName=sReferenceFieldName;
					hNumericUpDown.ReturnData=bReturnData;
					hNumericUpDown.StateAdd = bStateAdd;
					hNumericUpDown.StateUpdate = bStateUpdate;
					hNumericUpDown.OperationState = OperationState+1;
					hNumericUpDown.DefaultValue = sDefaultValue;
					hNumericUpDown.QueryConnectionType = iQueryConnectionType;
					hNumericUpDown.MoveFocus=sMoveFocus;
					hNumericUpDown.CopyData=bCopyData;
					hNumericUpDown.Maximum=iMaxValue;
					hNumericUpDown.Minimum=iMinValue;

					AddtoParentControl(obj,hNumericUpDown,sParent);
				}
				else
				{
					HNumericUpDownDesign hNumericUpDown = new HNumericUpDownDesign();
					hNumericUpDown.Name = sItemID;
					hNumericUpDown.Top = iItemTop;
					hNumericUpDown.Left = iItemLeft;
					hNumericUpDown.Width = iItemWidth;
					hNumericUpDown.Height = iItemHeight;
					hNumericUpDown.Visible = bVisible;

					AddtoParentControl(obj,hNumericUpDown,sParent);
				}
			}

			//HDateTimePicker
			if(iControlType == 13)
			{
				// The date picker gets no height from the row, and it is top-anchored only at run
				// time; Design tells the control which mode it is in.
				HDateTimePicker dateTimePicker = new IXVIDEX.Win.UserControl.HDateTimePicker();
				if(!bDesign)	dateTimePicker.Anchor = AnchorStyles.Top;
				dateTimePicker.Design=bDesign;
				dateTimePicker.Name = sItemID;
				dateTimePicker.Top = iItemTop;
				dateTimePicker.Left = iItemLeft;
				dateTimePicker.Width = iItemWidth;
				dateTimePicker.Visible = bVisible;
				dateTimePicker.FieldName=sFieldName;
				dateTimePicker.ReferenceFieldName=sReferenceFieldName;
				dateTimePicker.ReturnData=bReturnData;
				dateTimePicker.StateAdd = bStateAdd;
				dateTimePicker.StateUpdate = bStateUpdate;
				dateTimePicker.OperationState = OperationState+1;
				dateTimePicker.DefaultValue = sDefaultValue;
				dateTimePicker.QueryConnectionType = iQueryConnectionType;
				dateTimePicker.MoveFocus=sMoveFocus;
				dateTimePicker.CopyData=bCopyData;

				AddtoParentControl(obj,dateTimePicker,sParent);

			}

			//HPictureBox
			if(iControlType == 14)
			{
				HPictureBox pictrueBox = new IXVIDEX.Win.UserControl.HPictureBox();
				if(!bDesign)		pictrueBox.Anchor = AnchorStyles.Top;
				pictrueBox.Design=bDesign;
				pictrueBox.Name = sItemID;
				pictrueBox.Top = iItemTop;
				pictrueBox.Left = iItemLeft;
				pictrueBox.Width = iItemWidth;
				pictrueBox.Height = iItemHeight;
				pictrueBox.Visible = bVisible;
				pictrueBox.FieldName=sFieldName;
				pictrueBox.ReferenceFieldName=sReferenceFieldName;
				pictrueBox.ReturnData=bReturnData;
				pictrueBox.StateAdd = bStateAdd;
				pictrueBox.StateUpdate = bStateUpdate;
				pictrueBox.OperationState = OperationState+1;
				pictrueBox.DefaultValue = sDefaultValue;
				pictrueBox.QueryConnectionType = iQueryConnectionType;
				pictrueBox.MoveFocus=sMoveFocus;
				pictrueBox.CopyData=bCopyData;

				AddtoParentControl(obj,pictrueBox,sParent);
			}
		}

		/// <summary>
		/// 把控件添加进父控件集合
		/// </summary>
		/// <param name="cMainControl"></param>
		/// <param name="cControl"></param>
		/// <param name="sParent"></param>
		public void AddtoParentControl(Control cMainControl, Control cControl,string sParent)
		{
			// A blank parent name, or one that CommonFunction.FindControl cannot resolve, attaches
			// the control to cMainControl; otherwise the control goes into the named container.
			if(sParent.Trim()!="")
			{
				Control c=CommonFunction.FindControl(cMainControl,sParent);
				if(c!=null)
					c.Controls.Add(cControl);
				else
					cMainControl.Controls.Add(cControl);
			}
			else
			{
				cMainControl.Controls.Add(cControl);
			}
		}


		/// <summary>
		/// 控件初始化后的事件定义
		/// </summary>
		#region 增加事件

		#region MyInputText事件

		private event KeyEventHandler inputTextKeyDown;
		/// <summary>
		/// MyInputText控件KeyDown事件
		/// </summary>
		[Description("MyInputText控件KeyDown事件")]
		[Category("新增")]
		public event KeyEventHandler InputTextKeyDown
		{
			// The public event keeps subscribers in the private delegate through Delegate.Combine
			// and Delegate.Remove. Each created MyInputText calls the private handler below, which
			// passes on the original sender, so subscribers receive the text box itself.
			add
			{
				inputTextKeyDown=(KeyEventHandler) System.Delegate.Combine(inputTextKeyDown,value);
			}
			remove
			{
				inputTextKeyDown=(KeyEventHandler)System.Delegate.Remove(inputTextKeyDown,value);
			}
		}

		/// <summary>
		/// Without subscribers the delegate is null, so the check prevents calling an empty
		/// delegate; the key arguments are passed through unchanged, so a subscriber can mark them
		/// handled.
		/// </summary>
		private void myInputText_TextBoxKeyDown(object sender, KeyEventArgs e)
		{
			if(inputTextKeyDown != null)
			{
				inputTextKeyDown(sender, e);
			}
		}

		private event KeyPressEventHandler inputTextKeyPress;
		/// <summary>
		/// MyInputText控件KeyPress事件
		/// </summary>
		[Description("MyInputText控件KeyDown事件")]
		[Category("新增")]
		public event KeyPressEventHandler InputTextKeyPress
		{
			add
			{
				inputTextKeyPress=(KeyPressEventHandler) System.Delegate.Combine(inputTextKeyPress,value);
			}
			remove
			{
				inputTextKeyPress=(KeyPressEventHandler)System.Delegate.Remove(inputTextKeyPress,value);
			}
		}

		private void myInputText_TextBoxKeyPress(object sender, KeyPressEventArgs e)
		{
			if(inputTextKeyPress != null)
			{
				inputTextKeyPress(sender, e);
			}
		}



		/// <summary>
		/// The help button of every created text box reaches subscribers through this one event;
		/// sender tells them which text box it came from.
		/// </summary>
		private event EventHandler inputTextHelpButtonClick;
		/// <summary>
		/// MyInputText控件HelpButtonClick事件
		/// </summary>
		[Description("MyInputText控件HelpButtonClick事件")]
		[Category("新增")]
		public event EventHandler InputTextHelpButtonClick
		{
			add
			{
				inputTextHelpButtonClick=(EventHandler)System.Delegate.Combine(inputTextHelpButtonClick,value);
			}
			remove
			{
				inputTextHelpButtonClick=(EventHandler)System.Delegate.Remove(inputTextHelpButtonClick,value);
			}
		}

		private void myInputText_HelpButtonClick(object sender, EventArgs e)
		{
			if(inputTextHelpButtonClick != null)
			{
				inputTextHelpButtonClick(sender, e);
			}
		}

		private event EventHandler inputTextTextChangedLeave;
		/// <summary>
		/// MyInputText控件TextChangedLeave事件
		/// </summary>
		[Description("MyInputText控件TextChangedLeave事件")]
		[Category("新增")]
		public event EventHandler InputTextTextChangedLeave
		{
			add
			{
				inputTextTextChangedLeave=(EventHandler) System.Delegate.Combine(inputTextTextChangedLeave,value);
			}
			remove
			{
				inputTextTextChangedLeave=(EventHandler)System.Delegate.Remove(inputTextTextChangedLeave,value);
			}
		}

		private void myInputText_TextChangedLeave(object sender, EventArgs e)
		{
			if(inputTextTextChangedLeave != null)
			{
				inputTextTextChangedLeave(sender, e);
			}
		}

		/// <summary>
		/// Raised from each created text box's BeforeShowConsult and forwarded with the text box as
		/// sender.
		/// </summary>
		private event EventHandler inputTextBeforeShowConsult;
		/// <summary>
		/// MyInputText控件BeforeShowConsult事件
		/// </summary>
		[Description("MyInputText控件BeforeShowConsult事件")]
		[Category("新增")]
		public event EventHandler InputTextBeforeShowConsult
		{
			add
			{
				inputTextBeforeShowConsult=(EventHandler) System.Delegate.Combine(inputTextBeforeShowConsult,value);
			}
			remove
			{
				inputTextBeforeShowConsult=(EventHandler)System.Delegate.Remove(inputTextBeforeShowConsult,value);
			}
		}

		private void myInputText_BeforeShowConsult(object sender, EventArgs e)
		{
			if(inputTextBeforeShowConsult != null)
			{
				inputTextBeforeShowConsult(sender, e);
			}
		}

		/// <summary>
		/// Its backing delegate is named inputBeforeValidityCheck, but subscribers attach through
		/// InputTextBeforeValidityCheck.
		/// </summary>
		private event EventHandler inputBeforeValidityCheck;
		/// <summary>
		/// MyInputText控件BeforeValidityCheck事件
		/// </summary>
		[Description("MyInputText控件BeforeValidityCheck事件")]
		[Category("新增")]
		public event EventHandler InputTextBeforeValidityCheck
		{
			add
			{
				inputBeforeValidityCheck=(EventHandler) System.Delegate.Combine(inputBeforeValidityCheck,value);
			}
			remove
			{
				inputBeforeValidityCheck=(EventHandler)System.Delegate.Remove(inputBeforeValidityCheck,value);
			}
		}

		private void myInputText_BeforeValidityCheck(object sender, EventArgs e)
		{
			if(inputBeforeValidityCheck != null)
			{
				inputBeforeValidityCheck(sender, e);
			}
		}


		#endregion

		#region InputCheckBox事件

		/// <summary>
		/// Forwards CheckedChanged from every check box created by InputControlInitializeList,
		/// including changes made by BrowseData and BrowseRowData when they set Checked.
		/// </summary>
		private event EventHandler inputCheckBoxCheckedChanged;
		/// <summary>
		/// InputCheckBox控件InputCheckBoxCheckedChanged事件
		/// </summary>
		[Description("InputCheckBox控件InputCheckBoxCheckedChanged事件")]
		[Category("新增")]
		public event EventHandler InputCheckBoxCheckedChanged
		{
			add
			{
				inputCheckBoxCheckedChanged=(EventHandler) System.Delegate.Combine(inputCheckBoxCheckedChanged,value);
			}
			remove
			{
				inputCheckBoxCheckedChanged=(EventHandler)System.Delegate.Remove(inputCheckBoxCheckedChanged,value);
			}
		}

		private void InputCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if(inputCheckBoxCheckedChanged != null)
			{
				inputCheckBoxCheckedChanged(sender, e);
			}
		}

		#endregion

		#region MyRadioButton事件

		/// <summary>
		/// Raised for the individual radio buttons of a group, not for the group control, so sender
		/// is the MyRadioButton whose state changed.
		/// </summary>
		private event EventHandler radioButtonCheckedChanged;
		/// <summary>
		/// MyRadioButton控件RadioButtonCheckedChanged事件
		/// </summary>
		[Description("MyRadioButton控件RadioButtonCheckedChanged事件")]
		[Category("新增")]
		public event EventHandler RadioButtonCheckedChanged
		{
			add
			{
				radioButtonCheckedChanged=(EventHandler) System.Delegate.Combine(radioButtonCheckedChanged,value);
			}
			remove
			{
				radioButtonCheckedChanged=(EventHandler)System.Delegate.Remove(radioButtonCheckedChanged,value);
			}
		}

		private void MyRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if(radioButtonCheckedChanged != null)
			{
				radioButtonCheckedChanged(sender, e);
			}
		}


		#endregion

		#region GridInput事件

		/// <summary>
		/// Grid backing stores are plain delegate fields rather than field-like events. The add and
		/// remove accessors of the public events still combine and remove subscribers in the same
		/// way.
		/// </summary>
		private GridInput.RowChangeEventHandler inputGridRowEditChange;
		/// <summary>
		/// GridInput控件RowEditChange事件
		/// </summary>
		[Description("GridInput控件RowEditChange事件")]
		[Category("新增")]
		public event GridInput.RowChangeEventHandler InputGridRowEditChange
		{
			add
			{
				inputGridRowEditChange=(GridInput.RowChangeEventHandler) System.Delegate.Combine(inputGridRowEditChange,value);
			}
			remove
			{
				inputGridRowEditChange=(GridInput.RowChangeEventHandler)System.Delegate.Remove(inputGridRowEditChange,value);
			}
		}

		private void GridInput_RowEditChange(object sender, GridInput.RowChangeEventArgs e)
		{
			if(inputGridRowEditChange != null)
			{
				inputGridRowEditChange(sender, e);
			}
		}

		private GridInput.RowChangeEventHandler inputGridCellEditChange;
		/// <summary>
		/// GridInput控件CellEditChange事件
		/// </summary>
		[Description("GridInput控件CellEditChange事件")]
		[Category("新增")]
		public event GridInput.RowChangeEventHandler InputGridCellEditChange
		{
			add
			{
				inputGridCellEditChange=(GridInput.RowChangeEventHandler) System.Delegate.Combine(inputGridCellEditChange,value);
			}
			remove
			{
				inputGridCellEditChange=(GridInput.RowChangeEventHandler)System.Delegate.Remove(inputGridCellEditChange,value);
			}
		}

		private void GridInput_CellEditChange(object sender, GridInput.RowChangeEventArgs e)
		{
			if(inputGridCellEditChange != null)
			{
				inputGridCellEditChange(sender, e);
			}
		}

		private GridInput.CellEditEventHandler inputGridBeforeCellShowConsult;
		/// <summary>
		/// GridInput控件BeforeCellShowConsult事件
		/// </summary>
		[Description("GridInput控件BeforeCellShowConsult事件")]
		[Category("新增")]
		public event GridInput.CellEditEventHandler InputGridBeforeCellShowConsult
		{
			add
			{
				inputGridBeforeCellShowConsult=(GridInput.CellEditEventHandler) System.Delegate.Combine(inputGridBeforeCellShowConsult,value);
			}
			remove
			{
				inputGridBeforeCellShowConsult=(GridInput.CellEditEventHandler)System.Delegate.Remove(inputGridBeforeCellShowConsult,value);
			}
		}

		/// <summary>
		/// The grid calls this handler with RowChangeEventArgs, which it passes on unchanged to
		/// subscribers of the CellEditEventHandler event.
		/// </summary>
		private void GridInput_BeforeCellShowConsult(object sender, GridInput.RowChangeEventArgs e)
		{
			if(inputGridBeforeCellShowConsult != null)
			{
				inputGridBeforeCellShowConsult(sender, e);
			}
		}

		private GridInput.CellEditEventHandler inputGridBeforeCellValidityCheck;
		/// <summary>
		/// GridInput控件BeforeCellValidityCheck事件
		/// </summary>
		[Description("GridInput控件BeforeCellValidityCheck事件")]
		[Category("新增")]
		public event GridInput.CellEditEventHandler InputGridBeforeCellValidityCheck
		{
			add
			{
				inputGridBeforeCellValidityCheck=(GridInput.CellEditEventHandler) System.Delegate.Combine(inputGridBeforeCellValidityCheck,value);
			}
			remove
			{
				inputGridBeforeCellValidityCheck=(GridInput.CellEditEventHandler)System.Delegate.Remove(inputGridBeforeCellValidityCheck,value);
			}
		}

		private void GridInput_BeforeCellValidityCheck(object sender, GridInput.RowChangeEventArgs e)
		{
			if(inputGridBeforeCellValidityCheck != null)
			{
				inputGridBeforeCellValidityCheck(sender, e);
			}
		}

		private EventHandler inputGridRowColChange;
		/// <summary>
		/// GridInput控件RowColChange事件
		/// </summary>
		[Description("GridInput控件RowColChange事件")]
		[Category("新增")]
		public event EventHandler InputGridRowColChange
		{
			add
			{
				inputGridRowColChange=(EventHandler) System.Delegate.Combine(inputGridRowColChange,value);
			}
			remove
			{
				inputGridRowColChange=(EventHandler)System.Delegate.Remove(inputGridRowColChange,value);
			}
		}

		private void GridInput_RowColChange(object sender, EventArgs e)
		{
			if(inputGridRowColChange != null)
			{
				inputGridRowColChange(sender, e);
			}
		}

		private RowColEventHandler inputGridAfterEdit;

		/// <summary>
		/// GridInput控件AfterEdit事件
		/// </summary>
		[Description("GridInput控件AfterEdit事件")]
		[Category("新增")]
		public event RowColEventHandler InputGridAfterEdit
		{
			add
			{
				inputGridAfterEdit=(RowColEventHandler) System.Delegate.Combine(inputGridAfterEdit,value);
			}
			remove
			{
				inputGridAfterEdit=(RowColEventHandler)System.Delegate.Remove(inputGridAfterEdit,value);
			}
		}

		/// <summary>
		/// Forwards the grid's AfterEdit with its row and column arguments unchanged.
		/// </summary>
		private void GridInput_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			if(inputGridAfterEdit != null)
			{
				inputGridAfterEdit(sender, e);
			}
		}

		private RangeEventHandler inputGridAfterRowColChange;
		/// <summary>
		/// GridInput控件AfterRowColChange 事件
		/// </summary>
		[Description("GridInput控件AfterRowColChange 事件")]
		[Category("新增")]
		public event RangeEventHandler InputGridAfterRowColChange
		{
			add
			{
				inputGridAfterRowColChange=(RangeEventHandler) System.Delegate.Combine(inputGridAfterRowColChange,value);
			}
			remove
			{
				inputGridAfterRowColChange=(RangeEventHandler)System.Delegate.Remove(inputGridAfterRowColChange,value);
			}
		}

		private void GridInput_AfterRowColChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
		{
			if(inputGridAfterRowColChange != null)
			{
				inputGridAfterRowColChange(sender, e);
			}
		}

		private RangeEventHandler inputGridBeforeRowColChange;
		/// <summary>
		/// GridInput控件BeforeRowColChange 事件
		/// </summary>
		[Description("GridInput控件BeforeRowColChange 事件")]
		[Category("新增")]
		public event RangeEventHandler InputGridBeforeRowColChange
		{
			add
			{
				inputGridBeforeRowColChange=(RangeEventHandler) System.Delegate.Combine(inputGridBeforeRowColChange,value);
			}
			remove
			{
				inputGridBeforeRowColChange=(RangeEventHandler)System.Delegate.Remove(inputGridBeforeRowColChange,value);
			}
		}

		/// <summary>
		/// Forwards the grid's BeforeRowColChange range arguments unchanged to subscribers.
		/// </summary>
		private void GridInput_BeforeRowColChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
		{
			if(inputGridBeforeRowColChange != null)
			{
				inputGridBeforeRowColChange(sender, e);
			}
		}

		/// <summary>
		/// The delete and insert notices come from GridInput's own BeforeDeleteRow and
		/// BeforeInsertRow events and are forwarded with the grid as sender.
		/// </summary>
		private GridInput.RowEventHandler inputGridBeforeDeleteRow;
		/// <summary>
		/// 删除行之前产生
		/// </summary>
		[Description("删除行之前产生")]
		[Category("新增")]
		public event GridInput.RowEventHandler InputGridBeforeDeleteRow
		{
			add
			{
				inputGridBeforeDeleteRow=(GridInput.RowEventHandler) System.Delegate.Combine(inputGridBeforeDeleteRow,value);
			}
			remove
			{
				inputGridBeforeDeleteRow=(GridInput.RowEventHandler)System.Delegate.Remove(inputGridBeforeDeleteRow,value);
			}
		}

		private void GridInput_BeforeDeleteRow(object sender, GridInput.RowChangeEventArgs e)
		{
			if(inputGridBeforeDeleteRow != null)
			{
				inputGridBeforeDeleteRow(sender, e);
			}
		}

		private GridInput.RowEventHandler inputGridBeforeInsertRow;
		/// <summary>
		/// 插入行之前产生
		/// </summary>
		[Description("插入行之前产生")]
		[Category("新增")]
		public event GridInput.RowEventHandler InputGridBeforeInsertRow
		{
			add
			{
				inputGridBeforeInsertRow=(GridInput.RowEventHandler) System.Delegate.Combine(inputGridBeforeInsertRow,value);
			}
			remove
			{
				inputGridBeforeInsertRow=(GridInput.RowEventHandler)System.Delegate.Remove(inputGridBeforeInsertRow,value);
			}
		}

		private void GridInput_BeforeInsertRow(object sender, GridInput.RowChangeEventArgs e)
		{
			if(inputGridBeforeInsertRow != null)
			{
				inputGridBeforeInsertRow(sender, e);
			}
		}


		#endregion

		#region Button事件

		private event EventHandler buttonClick;
		/// <summary>
		/// Button控件Click事件
		/// </summary>
		[Description("Button控件Click事件")]
		[Category("新增")]
		public event EventHandler ButtonClick
		{
			add
			{
				buttonClick=(EventHandler) System.Delegate.Combine(buttonClick,value);
			}
			remove
			{
				buttonClick=(EventHandler)System.Delegate.Remove(buttonClick,value);
			}
		}

		/// <summary>
		/// Only buttons created by InputControlInitializeList are wired to this handler.
		/// </summary>
		private void Button_Click(object sender, EventArgs e)
		{
			if(buttonClick != null)
			{
				buttonClick(sender, e);
			}
		}


		#endregion

		#region InputComboBox事件

		private event EventHandler inputComboBoxSelectedIndexChanged;
		/// <summary>
		/// InputComboBox控件SelectedIndexChange事件
		/// </summary>
		[Description("InputComboBox控件SelectedIndexChange事件")]
		[Category("新增")]
		public event EventHandler InputComboBoxSelectedIndexChanged
		{
			add
			{
				inputComboBoxSelectedIndexChanged=(EventHandler) System.Delegate.Combine(inputComboBoxSelectedIndexChanged,value);
			}
			remove
			{
				inputComboBoxSelectedIndexChanged=(EventHandler)System.Delegate.Remove(inputComboBoxSelectedIndexChanged,value);
			}
		}

		/// <summary>
		/// Forwards SelectedIndexChanged from run-time combo boxes. Design placeholders are not
		/// wired.
		/// </summary>
		private void InputComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(inputComboBoxSelectedIndexChanged != null)
			{
				inputComboBoxSelectedIndexChanged(sender, e);
			}
		}


		#endregion

		#region 输入控件进入事件

		/// <summary>
		/// Shared by text inputs, check boxes, radio groups, grids and run-time combo boxes, so one
		/// subscriber sees focus entering any of them; sender identifies which control.
		/// </summary>
		private event EventHandler inputItemEnter;

		/// <summary>
		/// 输入控件Enter事件
		/// </summary>
		[Description("输入控件Enter事件")]
		[Category("新增")]
		public event EventHandler InputItemEnter
		{
			add
			{
				inputItemEnter=(EventHandler) System.Delegate.Combine(inputItemEnter,value);
			}
			remove
			{
				inputItemEnter=(EventHandler)System.Delegate.Remove(inputItemEnter,value);
			}
		}

		private void InputItem_Enter(object sender, EventArgs e)
		{
			if(inputItemEnter != null)
			{
				inputItemEnter(sender, e);
			}
		}
		#endregion

		
		#region 输入控件退出事件

		/// <summary>
		/// The counterpart of InputItemEnter, wired to the same set of control types.
		/// </summary>
		private event EventHandler inputItemLeave;

		/// <summary>
		/// 输入控件Leave事件
		/// </summary>
		[Description("输入控件Leave事件")]
		[Category("新增")]
		public event EventHandler InputItemLeave
		{
			add
			{
				inputItemLeave=(EventHandler) System.Delegate.Combine(inputItemLeave,value);
			}
			remove
			{
				inputItemLeave=(EventHandler)System.Delegate.Remove(inputItemLeave,value);
			}
		}

		private void InputItem_Leave(object sender, EventArgs e)
		{
			if(inputItemLeave != null)
			{
				inputItemLeave(sender, e);
			}
		}
		#endregion

		#endregion

		/// <summary>
		/// 初始化表体网格
		/// </summary>
		/// <param name="sGridInputStylesCode">样式代码</param>
		/// <param name="cGrid">网格控件</param>
		public void GridStylesInitialize(string sGridInputStylesCode,Control cGrid)
		{

			// Sends a request DataSet with one InParameter row, holding the styles code,
			// StylesType "1" and return table name "BillGrid", through the web service. On success
			// the returned BillGrid table becomes the grid's StylesData and BillGridList its
			// column styles.
			DataSet dsStyles=new AccessDataSet().CreatInDataSet("StylesInfo");
			System.Data.DataTable dtInParameter=new System.Data.DataTable("InParameter");
			dtInParameter.Columns.Add("StylesCode");
			dtInParameter.Columns.Add("StylesType");
			dtInParameter.Columns.Add("ReturnDataTableName");
			System.Data.DataRow drInParameter=dtInParameter.NewRow();
			drInParameter["StylesCode"]=sGridInputStylesCode;
			drInParameter["StylesType"]="1";
			drInParameter["ReturnDataTableName"]="BillGrid";
			dtInParameter.Rows.Add(drInParameter);
			dsStyles.Tables.Add(dtInParameter);

			DataSet dsClientStyles=null;
			if(StaticVariable.sIXVIDEXWebService.Execute(dsStyles,ref dsClientStyles))
			{
				System.Data.DataTable dtBillGridList=dsClientStyles.Tables["BillGridList"];
				System.Data.DataTable dtBillGrid=dsClientStyles.Tables["BillGrid"];

				// The exact type decides which grid gets the tables, and only a GridInput also
				// receives the whole returned DataSet. Any control that is neither GridInput nor
				// GridQuery is cast to GridQueryPagination, so callers must pass one of these
				// three types.
				if(cGrid.GetType()==typeof(GridInput))
				{
					GridInput grid=(GridInput)cGrid;
					grid.StylesData = dtBillGrid;
					grid.StylesDataColmns=dtBillGridList;
					grid.StylesDatas=dsClientStyles;
				}
				else if(cGrid.GetType()==typeof(GridQuery))
				{
					GridQuery grid=(GridQuery)cGrid;
					grid.StylesData = dtBillGrid;
					grid.StylesDataColmns=dtBillGridList;
				}
				else
				{
					GridQueryPagination grid=(GridQueryPagination)cGrid;
					grid.Grid.StylesData = dtBillGrid;
					grid.Grid.StylesDataColmns=dtBillGridList;
				}
			}
			else
			{
				// On failure the first row of the first returned table supplies the message shown
				// to the user.
				MessageWindow.Show(dsClientStyles.Tables[0].Rows[0]["Message"].ToString(),"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			dsClientStyles=null;
		}

		#endregion

		#region 窗体控件复位模块
		/// <summary>
		/// 输入控件恢复
		/// </summary>
		public void InputControlResume(Control obj)
		{
			// Fresh templates are made for the type tests in the recursive walk, which starts at
			// each direct child of obj.
			typeMyInputText=new IXVIDEX.Win.UserControl.MyInputText();
			typeInputCheckBox=new IXVIDEX.Win.UserControl.InputCheckBox();
			typeGroupRadioButton=new IXVIDEX.Win.UserControl.GroupRadioButton();
			typeGridInput=new IXVIDEX.Win.UserControl.GridInput();
			typeInputComboBox=new IXVIDEX.Win.UserControl.InputComboBox();
			typeHNumericUpDown=new IXVIDEX.Win.UserControl.HNumericUpDown();
			typeTabControl=new TabControl();

			for(int i=0;i<obj.Controls.Count;i++)
			{
				GetRecursiveInputControlResume(obj.Controls[i]);
			}
		}

		/// <summary>
		/// 递归查询所有输入控建进行还原
		/// </summary>
		/// <param name="obj"></param>
		private void GetRecursiveInputControlResume(Control obj)
		{
			if(obj.GetType() == typeMyInputText.GetType())
			{
				typeMyInputText = (IXVIDEX.Win.UserControl.MyInputText)obj;
				// On a query-condition form, text inputs without ShowDefaultValue keep whatever
				// the user typed.
				if(QueryConditionForm && !typeMyInputText.ShowDefaultValue) return;
				// Only a text input whose Resume flag is set is restored, and its pending validity
				// message is cleared with it, so DataValidity will not report a message left over
				// from before the reset.
				if(typeMyInputText.Resume)
				{
					typeMyInputText.ResumeDefaultValue();
					typeMyInputText.ValidityValue = string.Empty;
				}
			}
			else
			{
				// On a query-condition form the walk stops here, so non-text controls are neither
				// reset nor descended into.
				if(QueryConditionForm) return;
				if(obj.GetType() == typeGroupRadioButton.GetType())
				{
					typeGroupRadioButton = (IXVIDEX.Win.UserControl.GroupRadioButton)obj;
					typeGroupRadioButton.ResumeDefaultValue();
				}
				else if(obj.GetType() == typeInputComboBox.GetType())
				{
					typeInputComboBox = (IXVIDEX.Win.UserControl.InputComboBox)obj;
					typeInputComboBox.ResumeDefaultValue();
				}
				else if(obj.GetType() == typeInputCheckBox.GetType())
				{
					typeInputCheckBox = (IXVIDEX.Win.UserControl.InputCheckBox)obj;
					typeInputCheckBox.ResumeDefaultValue();
				}
				else if(obj.GetType() == typeGridInput.GetType())
				{
					this.typeGridInput = (IXVIDEX.Win.UserControl.GridInput)obj;
					if(this.typeGridInput.Resume)
					{
						typeGridInput.GridResume();
					}
				}
				else if(obj.GetType() == typeHNumericUpDown.GetType())
				{
					typeHNumericUpDown = (IXVIDEX.Win.UserControl.HNumericUpDown)obj;
					typeHNumericUpDown.ResumeDefaultValue();
				}
				else if(obj is IXVIDEX.Win.Common.IUserControl)
				{
					IXVIDEX.Win.Common.IUserControl typeIUserControl = (IXVIDEX.Win.Common.IUserControl)obj;
					typeIUserControl.ResumeDefaultValue();
				}
				else
				{
					// A tab control goes back to its first page. Then, as for any unrecognised
					// container, its children are reset recursively.
					if(obj.GetType() == typeTabControl.GetType())
					{
						typeTabControl = (TabControl)obj;
						typeTabControl.SelectedIndex=0;
					}
					int iItemCount = obj.Controls.Count;
					for(int i=0; i<iItemCount; i++)
					{
						this.GetRecursiveInputControlResume(obj.Controls[i]);
					}
				}
			}
		}
		#endregion

		#region 窗体数据合法性检查模块
		/// <summary>
		/// Checks each input control depth first and stops at the first failure, which has already
		/// shown its message and moved focus. It returns true only when the whole tree passes. The
		/// check box template is not recreated because no check box branch exists in this walk.
		/// </summary>
		public bool DataValidity(Control obj)
		{
			typeMyInputText=new IXVIDEX.Win.UserControl.MyInputText();
			typeGroupRadioButton=new IXVIDEX.Win.UserControl.GroupRadioButton();
			typeGridInput=new IXVIDEX.Win.UserControl.GridInput();
			typeInputComboBox=new IXVIDEX.Win.UserControl.InputComboBox();

			foreach(Control c in obj.Controls)
			{
				if(!this.GetRecursiveDataValidity(c))return false;
			}
			return true;
		}


		/// <summary>
		/// 递归查询所有输入控建的合法性
		/// </summary>
		/// <param name="obj"></param>
		private bool GetRecursiveDataValidity(Control obj)
		{
			// A radio group passes at once, and its children are not visited.
			if(obj.GetType() == typeGroupRadioButton.GetType())
			{
				return true;
			}
			else if(obj.GetType() == typeMyInputText.GetType())
			{
				typeMyInputText = (IXVIDEX.Win.UserControl.MyInputText)obj;
				//数据有效性检查
				if(!typeMyInputText.ShowValidityMessage) return true;

				//是否允许为空
				if(typeMyInputText.NotAllowEmpty)
				{
					// Empty text counts as missing. For integer (DataType 1) and decimal (DataType
					// 2) fields zero also counts, so "0" or "0.00" fails a NotAllowEmpty field. A
					// numeric field holding text that int.Parse or decimal.Parse rejects throws
					// instead of failing.
					if(typeMyInputText.TextBoxText.Trim()=="" 
						||(typeMyInputText.DataType==1 && int.Parse(typeMyInputText.TextBoxText.Trim())==0)
						||(typeMyInputText.DataType==2 && decimal.Parse(typeMyInputText.TextBoxText.Trim())==0))
					{
						// The field's name in the message comes from the label with colons
						// removed, so "Amount:" becomes "Amount". A blank label falls back to
						// ErrorMessageName.
						string sColumnName=typeMyInputText.LabelText.Replace(":","");
						if(sColumnName.Trim()==string.Empty)
							sColumnName=typeMyInputText.ErrorMessageName.Trim();
						if(typeMyInputText.DataType==1 || typeMyInputText.DataType==2)
							MessageWindow.Show("\""+ sColumnName+"\"不能为空或为零！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
						else
						{
							MessageWindow.Show("\""+ sColumnName+"\"不能为空！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
						}
						// A new TabPage is used only to compare types. If the control sits
						// directly on a tab page, that page is selected before focusing so the
						// user sees the field. Only the immediate parent is tested.
						TabPage ctp=new TabPage();
						if(ctp.GetType()==typeMyInputText.Parent.GetType())
						{
							ctp=(TabPage)typeMyInputText.Parent;
							ctp.Selected=true;
						}
						typeMyInputText.Focus();
						ctp=null;
						return false;
					}
				}
				// A non-empty ValidityValue holds an error text recorded earlier and is shown as
				// it is, even when the empty check passed.
				if(typeMyInputText.ValidityValue != string.Empty)
				{
					MessageWindow.Show(typeMyInputText.ValidityValue,StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
					TabPage ctp=new TabPage();
					if(ctp.GetType()==typeMyInputText.Parent.GetType())
					{
						ctp=(TabPage)typeMyInputText.Parent;
						ctp.Selected=true;
					}
					typeMyInputText.Focus();
					ctp=null;
					return false;
				}
			}
			else if(obj.GetType() == typeInputComboBox.GetType())
			{
				typeInputComboBox = (IXVIDEX.Win.UserControl.InputComboBox)obj;
				//是否允许为空
				if(typeInputComboBox.NotAllowEmpty)
				{
					// A NotAllowEmpty combo box fails when its Value is an empty string; its
					// caption, with colons removed, names the field.
					if(typeInputComboBox.Value == "")
					{
						string sColumnName=typeInputComboBox.Caption.Replace(":","");
						MessageWindow.Show("\""+ sColumnName + "\"不能为空！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
						TabPage ctp=new TabPage();
						if(ctp.GetType()==typeInputComboBox.Parent.GetType())
						{
							ctp=(TabPage)typeInputComboBox.Parent;
							ctp.Selected=true;
						}
						typeInputComboBox.Focus();
						ctp=null;
						return false;
					}
				}
				if(typeInputComboBox.ValidityValue != string.Empty)
				{
					MessageWindow.Show(typeInputComboBox.ValidityValue,StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
					TabPage ctp=new TabPage();
					if(ctp.GetType()==typeInputComboBox.Parent.GetType())
					{
						ctp=(TabPage)typeInputComboBox.Parent;
						ctp.Selected=true;
					}
					typeInputComboBox.Focus();
					ctp=null;
					return false;
				}

			}
			else if(obj.GetType() == typeGridInput.GetType())
			{
				typeGridInput = (IXVIDEX.Win.UserControl.GridInput)obj;
				// The grid's own DataValidity decides. Nothing is shown here; on failure only the
				// tab page and focus are adjusted.
				if(!typeGridInput.DataValidity())
				{
					TabPage ctp=new TabPage();
					if(ctp.GetType()==typeGridInput.Parent.GetType())
					{
						ctp=(TabPage)typeGridInput.Parent;
						ctp.Selected=true;
					}
					typeGridInput.Focus();
					ctp=null;
					return false;
				}
			}

			// Controls that passed, and unrecognised containers alike, are descended, so inputs
			// nested inside a passing control are checked too.
			int iItemCount = obj.Controls.Count;
			for(int i=0; i<iItemCount; i++)
			{
				if(!GetRecursiveDataValidity(obj.Controls[i]))
				{
					return false;
				}
			}
			return true;
		}
		#endregion

		#region 窗体控件加载数据模块
		/// <summary>
		/// 查询输出显示输入项赋值
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="sMainTableName"></param>
		/// <param name="dsBillData"></param>
		public void BrowseData(Control obj, string sMainTableName, System.Data.DataSet dsBillData)
		{
		// Fills header controls from the first row of the main table and binds each GridInput to
		// the table named by its DataTableName. When the main table is missing or empty,
		// drBillMain is null: header controls return unchanged, but grids are still loaded.
		typeMyInputText=new IXVIDEX.Win.UserControl.MyInputText();
		typeInputCheckBox=new IXVIDEX.Win.UserControl.InputCheckBox();
		typeGroupRadioButton=new IXVIDEX.Win.UserControl.GroupRadioButton();
		typeInputComboBox=new IXVIDEX.Win.UserControl.InputComboBox();
		typeGridInput=new IXVIDEX.Win.UserControl.GridInput();
			typeHNumericUpDown=new IXVIDEX.Win.UserControl.HNumericUpDown();

			System.Data.DataRow drBillMain;
			if(dsBillData.Tables[sMainTableName] == null || dsBillData.Tables[sMainTableName].Rows.Count==0)
			{
				drBillMain = null;
			}
			else
			{
				drBillMain = dsBillData.Tables[sMainTableName].Rows[0];
			}

			int iItemCount = obj.Controls.Count;
			for(int i=0; i<iItemCount; i++)
			{
				this.GetRecursiveBrowseData(obj.Controls[i],drBillMain,dsBillData,dsBillData.Tables[sMainTableName]);
			}
		}

		/// <summary>
		/// 递归查询所有输入控建赋值
		/// </summary>
		/// <param name="obj"></param>
		private void GetRecursiveBrowseData(Control obj, System.Data.DataRow drBillMain,System.Data.DataSet dsBillData, System.Data.DataTable dtBillMain)
		{
			// The try is per call, so an exception stops work on this control and its children
			// only. The caller's loop then goes on with the next sibling.
			try
			{
				// Text inputs are matched with typeof rather than the template; the result is the
				// same exact-type test.
				if(obj.GetType() == typeof(IXVIDEX.Win.UserControl.MyInputText))
				{
					if(drBillMain == null) return;
					typeMyInputText = (IXVIDEX.Win.UserControl.MyInputText)obj;
					// In a copy operation, controls that do not opt in through CopyData keep their
					// current contents.
					if(this.CopyOperation)
					{
						
							if(!typeMyInputText.CopyData)
							return;
					}
					string sItemName;
					if(this.ReferenceDataOperation)
					{
						sItemName= typeMyInputText.ReferenceFieldName.Trim();
					}
					else
					{
						sItemName = typeMyInputText.FieldName.Trim();
					}
					if(sItemName.Trim() != "")
					{
						// A field name that is not a column of the main row leaves the control
						// unchanged.
						if(drBillMain.Table.Columns.Contains(sItemName))
						{
							string sItemValue = drBillMain[sItemName].ToString().Trim();
							// ReferenceMerge joins this column across every row of the main table
							// instead of taking the first row, with the same append rule as
							// GetMergeDataColumn. For example, rows holding "A" and "B" give
							// "A,B".
							if (typeMyInputText.ReferenceMerge)
							{
								string sText = string.Empty;
								foreach(DataRow dr in dtBillMain.Rows)
								{
									string sItemValue02 = dr[sItemName].ToString().Trim();
									if(sItemValue02!=string.Empty)
									{
										if(CommonFunction.GetStringValue(sItemValue02,sText,',')==string.Empty)
										{
											if(sText!="")
											{
												sText=sText+","+sItemValue02;
											}
											else
											{
												sText=sItemValue02;
											}
										}
									}
								}
							typeMyInputText.TextBoxText = sText;
							}
							else
							{
								typeMyInputText.TextBoxText = sItemValue;
							}
							// The loaded text starts as unchanged and with no pending validity
							// message, which DataValidity would otherwise report.
							typeMyInputText.bTextChanged = false;
							typeMyInputText.ValidityValue = string.Empty;
						}
					}
				}
				else if(obj.GetType() == typeInputComboBox.GetType())
				{
					if(drBillMain == null) return;
					typeInputComboBox = (IXVIDEX.Win.UserControl.InputComboBox)obj;
					if(this.CopyOperation)
					{
						if(!typeInputComboBox.CopyData)
							return;
					}
					string sItemName;
					if(this.ReferenceDataOperation)
					{
						sItemName= typeInputComboBox.ReferenceFieldName.Trim();
					}
					else
					{
						sItemName = typeInputComboBox.FieldName.Trim();
					}
					if(sItemName.Trim() != "")
					{
						if(drBillMain.Table.Columns.Contains(sItemName))
						{
							// The bSelectedIndexChanged flag is false while Value is assigned and
							// is set to true afterwards, whatever it was before.
							typeInputComboBox.bSelectedIndexChanged = false;
							typeInputComboBox.Value = drBillMain[sItemName].ToString().Trim();
							typeInputComboBox.bSelectedIndexChanged = true;
						}
					}
				}
				else if(obj.GetType() == typeHNumericUpDown.GetType())
				{
					if(drBillMain == null) return;
					typeHNumericUpDown = (IXVIDEX.Win.UserControl.HNumericUpDown)obj;
					if(this.CopyOperation)
					{
						if(!typeHNumericUpDown.CopyData)
							return;
					}
					string sItemName;
					if(this.ReferenceDataOperation)
					{
						sItemName= typeHNumericUpDown.ReferenceFieldName.Trim();
					}
					else
					{
						sItemName = typeHNumericUpDown.FieldName.Trim();
					}
					if(sItemName.Trim() != "")
					{
						if(drBillMain.Table.Columns.Contains(sItemName))
						{
							// An empty field sets the control to its Minimum; any other text goes
							// through decimal.Parse, and a failure there is absorbed by the catch.
							if(drBillMain[sItemName].ToString().Trim() == "")
								typeHNumericUpDown.Value = typeHNumericUpDown.Minimum;
							else
								typeHNumericUpDown.Value = decimal.Parse(drBillMain[sItemName].ToString().Trim());
						}
					}
				}

				else if(obj is IXVIDEX.Win.Common.IUserControl)
				{
					if(drBillMain == null) return;
					IXVIDEX.Win.Common.IUserControl typeIUserControl = (IXVIDEX.Win.Common.IUserControl)obj;
					if(this.CopyOperation)
					{
						if(!typeIUserControl.CopyData)
							return;
					}
					string sItemName;
					if(this.ReferenceDataOperation)
					{
						sItemName= typeIUserControl.ReferenceFieldName.Trim();
					}
					else
					{
						sItemName = typeIUserControl.FieldName.Trim();
					}
					if(sItemName.Trim() != "")
					{
						if(drBillMain.Table.Columns.Contains(sItemName))
						{
							// The value is passed to DataValue untrimmed, unlike the other header
							// branches.
							typeIUserControl.DataValue = drBillMain[sItemName].ToString();
						}
					}
				}
				else if(obj.GetType() == typeInputCheckBox.GetType())
				{
					if(drBillMain == null) return;
					typeInputCheckBox = (IXVIDEX.Win.UserControl.InputCheckBox)obj;
					if(this.CopyOperation)
					{
						if(!typeInputCheckBox.CopyData)
							return;
					}
					string sItemName;
					if(this.ReferenceDataOperation)
					{
						sItemName= typeInputCheckBox.ReferenceFieldName.Trim();
					}
					else
					{
						sItemName = typeInputCheckBox.FieldName.Trim();
					}
					if(sItemName.Trim() != "")
					{
						if(drBillMain.Table.Columns.Contains(sItemName))
						{
							// Only "0" and "False" uncheck the box; any other value, an empty one
							// included, checks it.
							if(drBillMain[sItemName].ToString().Trim() == "0"
								|| drBillMain[sItemName].ToString().Trim() == "False")
							typeInputCheckBox.Checked = false;
						else
							typeInputCheckBox.Checked = true;
						}
					}
				}
				else if(obj.GetType() == typeGroupRadioButton.GetType())
				{
					if(drBillMain == null) return;
					typeGroupRadioButton = (IXVIDEX.Win.UserControl.GroupRadioButton)obj;
					if(this.CopyOperation)
					{
						if(!typeGroupRadioButton.CopyData)
							return;
					}
					string sItemName;
					if(this.ReferenceDataOperation)
					{
						sItemName= typeGroupRadioButton.ReferenceFieldName.Trim();
					}
					else
					{
						sItemName = typeGroupRadioButton.FieldName.Trim();
					}
					if(sItemName.Trim() != "")
					{
						if(drBillMain.Table.Columns.Contains(sItemName))
						{
							typeGroupRadioButton.value = drBillMain[sItemName].ToString().Trim();
						}
					}
				}
				else if(obj.GetType() == typeGridInput.GetType())
				{
					// The grid receives both flags before binding. A DataTableName not found in
					// the DataSet binds null.
					typeGridInput = (IXVIDEX.Win.UserControl.GridInput)obj;
					typeGridInput.ReferenceDataOperation=this.ReferenceDataOperation;
					typeGridInput.CopyOperation=this.CopyOperation;
					if(typeGridInput.DataTableName.Trim() != "")
					{
						typeGridInput.GridDataSource = dsBillData.Tables[typeGridInput.DataTableName];
					}
				}
				else
				{
					int iItemCount = obj.Controls.Count;
					for(int i=0; i<iItemCount; i++)
					{
						GetRecursiveBrowseData(obj.Controls[i],drBillMain,dsBillData,dtBillMain);
					}
				}
			}
			catch
			{
			}
		}
		#endregion




		#region 窗体控件获得数据模块

		/// <summary>
		/// 获得输入数据
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public DataSet GetData(Control obj,string sMainTableName)
		{
			// Returns a DataSet with a copy of each returning GridInput's data, each GridQuery's
			// source, and finally a one-row table named sMainTableName. That table's columns are
			// the header controls' field names in visit order.
			System.Data.DataSet ds = new System.Data.DataSet();

			typeMyInputText=new IXVIDEX.Win.UserControl.MyInputText();
			typeInputCheckBox=new IXVIDEX.Win.UserControl.InputCheckBox();
			typeGroupRadioButton=new IXVIDEX.Win.UserControl.GroupRadioButton();
			typeGridInput=new IXVIDEX.Win.UserControl.GridInput();
			typeInputComboBox=new IXVIDEX.Win.UserControl.InputComboBox();
			typeHNumericUpDown=new IXVIDEX.Win.UserControl.HNumericUpDown();

			#region 2016-8-9修改代码实现有序输出引用及查询查找窗体需要的内容
			// The collection tables are rebuilt on every call, so values from an earlier call
			// never carry over.
			htGetData=new Hashtable();
			htGetDataCode=new Hashtable();
			htGetDataIndex=0;
			#endregion

			// The header table is created now but added to the DataSet only after the walk, so it
			// follows the grid tables.
			System.Data.DataTable dtBillMain=new System.Data.DataTable(sMainTableName);

			int iItemCount = obj.Controls.Count;
			for(int i=0; i<iItemCount; i++)
			{
				this.GetRecursiveGetData(obj.Controls[i],ds);
			}

			#region 2016-8-9修改代码实现有序输出引用及查询查找窗体需要的内容
			int iHashTableCount=htGetDataCode.Count;
			for(int i=0;i<iHashTableCount;i++)
			{
				// Print mode takes every control, so an empty or repeated field name is left out.
				if(Print && (htGetDataCode[i].ToString()==string.Empty || dtBillMain.Columns.Contains(htGetDataCode[i].ToString()))) continue;
				dtBillMain.Columns.Add(htGetDataCode[i].ToString());
			}
			// Each value is written to the column named by the same index in htGetDataCode. With a
			// repeated field name in Print mode, only one column exists and the later control's
			// value overwrites the earlier one.
			System.Data.DataRow drBillMain=dtBillMain.NewRow();
			int iHashTableDataCount=htGetData.Count;
			for(int i=0;i<iHashTableDataCount;i++)
			{
				if(Print && htGetDataCode[i].ToString()==string.Empty) continue;
				drBillMain[htGetDataCode[i].ToString()]=htGetData[i];
			}
			dtBillMain.Rows.Add(drBillMain);
			ds.Tables.Add(dtBillMain);
			#endregion
			return ds;
		}

		/// <summary>
		/// 递归查询所有输入控建（不包括表体网格）
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="ds"></param>
		private void GetRecursiveGetData(Control obj,DataSet ds)
		{
			// In Print mode a visible HLabel with a ReferenceFieldName contributes its caption
			// under that name. Any HLabel stops the walk there.
			if(Print)
			{
				if(obj.GetType() == typeof(HLabel))
				{
					HLabel label=(HLabel)obj;
					if(label.Visible )
					{
						if(label.ReferenceFieldName.Trim()!=string.Empty)
						{
							htGetData.Add(htGetDataIndex,label.Text);
							htGetDataCode.Add(htGetDataIndex,label.ReferenceFieldName);
							htGetDataIndex++;
						}
					}
					return;
				}
			}
			if(obj.GetType() == typeMyInputText.GetType())
			{
				typeMyInputText = (IXVIDEX.Win.UserControl.MyInputText)obj;
				// Outside Print mode, only controls with ReturnData set contribute, and controls
				// that do not are skipped without recursion.
				if(!typeMyInputText.ReturnData && !Print) return;
				// The merged list is written back into the text box as well as stored, and it is
				// stored untrimmed; the other text values are trimmed.
				if(typeMyInputText.ReferenceMerge && !Print)
				{
					typeMyInputText.TextBoxText = this.GetMergeDataColumn(typeMyInputText.FieldName,typeMyInputText.TextBoxText);
					htGetData.Add(htGetDataIndex,typeMyInputText.TextBoxText);
				}
				else
				{
					htGetData.Add(htGetDataIndex,typeMyInputText.TextBoxText.Trim());
				}
				htGetDataCode.Add(htGetDataIndex,typeMyInputText.FieldName);
				htGetDataIndex++;
			}
			else if(obj.GetType() == typeInputComboBox.GetType())
			{
				typeInputComboBox = (IXVIDEX.Win.UserControl.InputComboBox)obj;
				if(!typeInputComboBox.ReturnData && !Print) return;
				if(Print)
				{
				htGetData.Add(htGetDataIndex,typeInputComboBox.Text);
				}
				else
				{
				htGetData.Add(htGetDataIndex,typeInputComboBox.Value);
				}
				htGetDataCode.Add(htGetDataIndex,typeInputComboBox.FieldName);
				htGetDataIndex++;
			}
			else if(obj.GetType() == typeHNumericUpDown.GetType())
			{
				typeHNumericUpDown = (IXVIDEX.Win.UserControl.HNumericUpDown)obj;
				if(!typeHNumericUpDown.ReturnData && !Print) return;
				// The up-down value is rounded to a whole number through its "0" format and stored
				// as an int, so 2.6 becomes 3.
				htGetData.Add(htGetDataIndex,int.Parse(typeHNumericUpDown.Value.ToString("0")));
				htGetDataCode.Add(htGetDataIndex,typeHNumericUpDown.FieldName);
				htGetDataIndex++;
			}
			else if(obj.GetType() == typeInputCheckBox.GetType())
			{
				typeInputCheckBox = (IXVIDEX.Win.UserControl.InputCheckBox)obj;
				if(!typeInputCheckBox.ReturnData && !Print) return;
				// Check boxes contribute 1 when checked and 0 otherwise.
				htGetData.Add(htGetDataIndex,typeInputCheckBox.Checked?1:0);
				htGetDataCode.Add(htGetDataIndex,typeInputCheckBox.FieldName);
				htGetDataIndex++;
			}
			else if(obj.GetType() == typeGroupRadioButton.GetType())
			{
				typeGroupRadioButton = (IXVIDEX.Win.UserControl.GroupRadioButton)obj;
				if(!typeGroupRadioButton.ReturnData && !Print) return;
				if(Print)
				{
					htGetData.Add(htGetDataIndex,typeGroupRadioButton.GetItemText());
				}
				else
				{
					htGetData.Add(htGetDataIndex,typeGroupRadioButton.value);
				}
				htGetDataCode.Add(htGetDataIndex,typeGroupRadioButton.FieldName);
				htGetDataIndex++;
			}
			else if(obj is IXVIDEX.Win.Common.IUserControl)
			{
				IXVIDEX.Win.Common.IUserControl typeIUserControl = (IXVIDEX.Win.Common.IUserControl)obj;
				if(!typeIUserControl.ReturnData && !Print) return;
				htGetData.Add(htGetDataIndex,typeIUserControl.DataValue.ToString());
				htGetDataCode.Add(htGetDataIndex,typeIUserControl.FieldName);
				htGetDataIndex++;
			}
			else if(obj.GetType() == typeGridInput.GetType())
			{
				// The grid is told about Print mode before its table is copied. The copy is needed
				// because a DataTable can belong to only one DataSet, and the grid's table already
				// has an owner.
				typeGridInput = (IXVIDEX.Win.UserControl.GridInput)obj;
				if(!typeGridInput.ReturnData && !Print) return;
				typeGridInput.Print=Print;
				ds.Tables.Add(typeGridInput.GridDataSource.Copy());
			}
			else if(obj.GetType() == typeof(GridQuery))
			{
				GridQuery typeGridQuery = (GridQuery)obj;
				ds.Tables.Add(typeGridQuery.GetGridDataSource());
			}
			else
			{
				int iItemCount = obj.Controls.Count;
				for(int i=0; i<iItemCount; i++)
				{
					this.GetRecursiveGetData(obj.Controls[i],ds);
				}
			}
		}
		#endregion

		#region 窗体控件状态规则模块
		/// <summary>
		/// Pushes a form state to every input control and to XPButtons, stored one higher as at
		/// creation; for example, state 2 becomes 3.
		/// </summary>
		public void ControlOperationState(Control obj,int iOperationState)
		{
			typeMyInputText=new IXVIDEX.Win.UserControl.MyInputText();
			typeInputCheckBox=new IXVIDEX.Win.UserControl.InputCheckBox();
			typeGroupRadioButton=new IXVIDEX.Win.UserControl.GroupRadioButton();
			typeGridInput=new IXVIDEX.Win.UserControl.GridInput();
			typeInputComboBox=new IXVIDEX.Win.UserControl.InputComboBox();
			typeHNumericUpDown=new IXVIDEX.Win.UserControl.HNumericUpDown();

			int iItemCount = obj.Controls.Count;
			for(int i=0; i<iItemCount; i++)
			{
				this.GetRecursiveControlOperationState(obj.Controls[i],iOperationState);
			}
		}

		/// <summary>
		/// 递归设置所有输入控件的操作状态
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="iOperationState"></param>
		public void GetRecursiveControlOperationState(Control obj,int iOperationState)
		{
			// Matched controls are not descended; only unrecognised containers are. Call
			// ControlOperationState instead of this method directly, since only that method
			// creates the type templates used here.
			if(obj.GetType() == typeMyInputText.GetType())
			{
				typeMyInputText = (IXVIDEX.Win.UserControl.MyInputText)obj;
				typeMyInputText.OperationState = iOperationState+1;
			}
			else if(obj.GetType() == typeInputCheckBox.GetType())
			{
				typeInputCheckBox = (IXVIDEX.Win.UserControl.InputCheckBox)obj;
				typeInputCheckBox.OperationState = iOperationState+1;
			}
			else if(obj.GetType() == typeGroupRadioButton.GetType())
			{
				typeGroupRadioButton = (IXVIDEX.Win.UserControl.GroupRadioButton)obj;
				typeGroupRadioButton.OperationState = iOperationState+1;
			}
			else if(obj.GetType() == typeInputComboBox.GetType())
			{
				typeInputComboBox = (IXVIDEX.Win.UserControl.InputComboBox)obj;
				typeInputComboBox.OperationState = iOperationState+1;
			}
			else if(obj.GetType() == typeHNumericUpDown.GetType())
			{
				typeHNumericUpDown = (IXVIDEX.Win.UserControl.HNumericUpDown)obj;
				typeHNumericUpDown.OperationState = iOperationState+1;
			}
			else if(obj is IXVIDEX.Win.Common.IUserControl)
			{
				IXVIDEX.Win.Common.IUserControl typeIUserControl = (IXVIDEX.Win.Common.IUserControl)obj;
				typeIUserControl.OperationState = iOperationState+1;
			}
			else if(obj.GetType() == typeGridInput.GetType())
			{
				typeGridInput = (IXVIDEX.Win.UserControl.GridInput)obj;
				typeGridInput.OperationState = iOperationState+1;
			}
			else if(obj.GetType() == typeof(XPButton))
			{
				XPButton typeXPButton = (XPButton)obj;
				typeXPButton.OperationState = iOperationState+1;
			}
			else
			{
				int iItemCount = obj.Controls.Count;
				for(int i=0; i<iItemCount; i++)
				{
					this.GetRecursiveControlOperationState(obj.Controls[i],iOperationState);
				}
			}
		}

		#endregion


		#region 创建查询条件模块
		/// <summary>
		/// 创建查询条件DataSet
		/// </summary>
		/// <param name="obj">窗体控件</param>
		public System.Data.DataSet CreateQueryCondition(Control obj)
		{
			// Returns a DataSet holding a copy of each returning GridInput's data plus a
			// QueryCondition table. That table has one row per contributing control: control Name,
			// Value, FieldName, a DataType code and QueryConnectionType. QueryCondition is added
			// last.
			typeMyInputText = new IXVIDEX.Win.UserControl.MyInputText();
			typeInputComboBox = new IXVIDEX.Win.UserControl.InputComboBox();
			typeInputCheckBox = new IXVIDEX.Win.UserControl.InputCheckBox();
			typeGroupRadioButton = new IXVIDEX.Win.UserControl.GroupRadioButton();
			typeHNumericUpDown = new IXVIDEX.Win.UserControl.HNumericUpDown();
			typeGridInput=new IXVIDEX.Win.UserControl.GridInput();


			System.Data.DataTable dtQueryCondition = new System.Data.DataTable("QueryCondition");
			dtQueryCondition.Columns.Add("Name");
			dtQueryCondition.Columns.Add("Value");
			dtQueryCondition.Columns.Add("FieldName");
			dtQueryCondition.Columns.Add("DataType");
			dtQueryCondition.Columns.Add("QueryConnectionType");

			System.Data.DataSet dsPopupGridInput=new DataSet();

			for(int i=0;i<obj.Controls.Count;i++)
			{
				GetRecursiveCreateQueryCondition(obj.Controls[i],dtQueryCondition,dsPopupGridInput);
			}
			dsPopupGridInput.Tables.Add(dtQueryCondition);


			return dsPopupGridInput;
		}

		/// <summary>
		/// 递归查询所有输入控建创建查询条件
		/// </summary>
		/// <param name="obj">窗体控件</param>
		/// <param name="dtQueryCondition">创建查询条件DataTable</param>
		private void GetRecursiveCreateQueryCondition(Control obj,System.Data.DataTable dtQueryCondition,DataSet ds)
		{
			
			if(obj.GetType() == typeMyInputText.GetType())
			{
				typeMyInputText = (IXVIDEX.Win.UserControl.MyInputText)obj;
				// With CreateQueryConditionType 0 only controls that have ReturnData set
				// contribute; any other value includes every recognised input.
				if(CreateQueryConditionType==0 && !typeMyInputText.ReturnData) return;
				System.Data.DataRow drClone = dtQueryCondition.NewRow();
				drClone["Name"] = typeMyInputText.Name;
				// The text "null" in an integer or decimal box becomes an empty condition value.
				if((typeMyInputText.DataType == 2 || typeMyInputText.DataType == 1) && typeMyInputText.TextBoxText == "null")
				{
					drClone["Value"] = String.Empty;
				}
				else
				{
					drClone["Value"] = typeMyInputText.TextBoxText.Trim();
				}
				drClone["FieldName"] = typeMyInputText.FieldName;
				drClone["DataType"] = typeMyInputText.DataType;
				drClone["QueryConnectionType"] = typeMyInputText.QueryConnectionType;
				dtQueryCondition.Rows.Add(drClone);
			}
			else if(obj.GetType() == typeHNumericUpDown.GetType())
			{
				typeHNumericUpDown = (IXVIDEX.Win.UserControl.HNumericUpDown)obj;
				if(CreateQueryConditionType==0 && !typeHNumericUpDown.ReturnData) return;
				System.Data.DataRow drClone = dtQueryCondition.NewRow();
				drClone["Name"] = typeHNumericUpDown.Name;
				// The "###" format drops a zero value entirely: 0 gives an empty string and 12
				// gives "12". The row always reports DataType 1.
				drClone["Value"] = typeHNumericUpDown.Value.ToString("###");
				drClone["FieldName"] = typeHNumericUpDown.FieldName;
				drClone["DataType"] = 1;
				drClone["QueryConnectionType"] = typeHNumericUpDown.QueryConnectionType;
				dtQueryCondition.Rows.Add(drClone);
			}
			else if(obj.GetType() == typeInputComboBox.GetType())
			{
				typeInputComboBox = (IXVIDEX.Win.UserControl.InputComboBox)obj;
				if(CreateQueryConditionType==0 && !typeInputComboBox.ReturnData) return;
				// The single-row path is taken unless the box is YearAndPeriod and the rule is
				// neither 1 nor 2. In that case a value in CreatePeriodTable's form, four year
				// digits, a dot and two month digits, yields a year row and a period row. A
				// non-empty value shorter than seven characters makes Substring throw.
				if(!(typeInputComboBox.YearAndPeriod && CreateQueryConditionType!=1 && CreateQueryConditionType!=2))
				{
				System.Data.DataRow drClone = dtQueryCondition.NewRow();
				drClone["Name"] = typeInputComboBox.Name;
				if(CreateQueryConditionType==2)
					drClone["Value"] = typeInputComboBox.Text;
				else
					drClone["Value"] = typeInputComboBox.Value;
				drClone["FieldName"] = typeInputComboBox.FieldName;
				drClone["DataType"] = 0;
				drClone["QueryConnectionType"] = typeInputComboBox.QueryConnectionType;
				dtQueryCondition.Rows.Add(drClone);
				}
				else
				{
					DataRow drCloneYear = dtQueryCondition.NewRow();
					drCloneYear["Name"] = typeInputComboBox.Name;
					if(typeInputComboBox.Value.Trim()==string.Empty)
					{
						drCloneYear["Value"] = "";
					}
					else
					{
					drCloneYear["Value"] = typeInputComboBox.Value.Substring(0,4);
					}
					drCloneYear["FieldName"] = typeInputComboBox.FieldName;
					drCloneYear["DataType"] = 0;
					drCloneYear["QueryConnectionType"] = typeInputComboBox.QueryConnectionType;
					dtQueryCondition.Rows.Add(drCloneYear);
					
					System.Data.DataRow drClonePeriod = dtQueryCondition.NewRow();
					drClonePeriod["Name"] = typeInputComboBox.Name+"_Period";
					if(typeInputComboBox.Value.Trim()==string.Empty)
					{
						drClonePeriod["Value"] = "";
					}
					else
					{
					drClonePeriod["Value"] = typeInputComboBox.Value.Substring(5,2);;
					}
					// The period row is named after the control plus "_Period" and uses
					// ReferenceFieldName as its field, so that property holds the period column.
					drClonePeriod["FieldName"] = typeInputComboBox.ReferenceFieldName;
					drClonePeriod["DataType"] = 0;
					drClonePeriod["QueryConnectionType"] = typeInputComboBox.QueryConnectionType;
					dtQueryCondition.Rows.Add(drClonePeriod);
				}
			}
			else if(obj.GetType() == typeInputCheckBox.GetType())
			{
				typeInputCheckBox = (IXVIDEX.Win.UserControl.InputCheckBox)obj;
				if(CreateQueryConditionType==0 && !typeInputCheckBox.ReturnData) return;
				System.Data.DataRow drClone = dtQueryCondition.NewRow();
				drClone["Name"] = typeInputCheckBox.Name;
				// Check boxes contribute 1 or 0, with DataType 1.
				drClone["Value"] = typeInputCheckBox.Checked?1:0;
				drClone["FieldName"] = typeInputCheckBox.FieldName;
				drClone["DataType"] = 1;
				drClone["QueryConnectionType"] = typeInputCheckBox.QueryConnectionType;
				dtQueryCondition.Rows.Add(drClone);
			}
			else if(obj.GetType() == typeGroupRadioButton.GetType())
			{
				typeGroupRadioButton = (IXVIDEX.Win.UserControl.GroupRadioButton)obj;
				if(CreateQueryConditionType==0 && !typeGroupRadioButton.ReturnData) return;
				System.Data.DataRow drClone = dtQueryCondition.NewRow();
				drClone["Name"] = typeGroupRadioButton.Name;
				if(CreateQueryConditionType==2)
					drClone["Value"] = typeGroupRadioButton.GetItemText();
				else
					drClone["Value"] = typeGroupRadioButton.value;
				drClone["FieldName"] = typeGroupRadioButton.FieldName;
				drClone["DataType"] = 0;
				drClone["QueryConnectionType"] = typeGroupRadioButton.QueryConnectionType;
				dtQueryCondition.Rows.Add(drClone);
			}
			else if(obj.GetType() == typeof(GridInput))
			{
				typeGridInput=(GridInput)obj;
				if(!typeGridInput.ReturnData) return;
				ds.Tables.Add(typeGridInput.GridDataSource.Copy());
			}
			else
			{
				for(int i=0; i<obj.Controls.Count; i++)
				{
					this.GetRecursiveCreateQueryCondition(obj.Controls[i],dtQueryCondition,ds);
				}
			}
		}

		/// <summary>
		/// Refreshes one row of a query grid in place from a changed DataRow.
		/// BrowseRowQueryCondition holds one or two Name/Value key pairs, as built by
		/// UpdateListBrowseRowQueryCondition; any other count does nothing. The key field names are
		/// first turned into grid column names. The first row whose key cells match is then
		/// overwritten column by column from e.Row, using each column's FieldsName, and the scan
		/// stops.
		/// </summary>
		public void UpdateQueryGridRow(GridQuery cGridQuery,DataTable BrowseRowQueryCondition,DataRowChangeEventArgs e)
		{
			if(cGridQuery==null) return;
			int iQueryConditionRow=BrowseRowQueryCondition.Rows.Count;
			if(iQueryConditionRow==1 || iQueryConditionRow==2)
			{
				string sName=BrowseRowQueryCondition.Rows[0]["Name"].ToString();
				string sValue=BrowseRowQueryCondition.Rows[0]["Value"].ToString().Trim();
				string sNam2=string.Empty;
				string sValue2=string.Empty;
				if(iQueryConditionRow>1)
				{
					sNam2=BrowseRowQueryCondition.Rows[1]["Name"].ToString();
					sValue2=BrowseRowQueryCondition.Rows[1]["Value"].ToString().Trim();
				}



				int iColCount=cGridQuery.Cols.Count;
				int iFixedCol=cGridQuery.Cols.Fixed;
				int iRowCount=cGridQuery.Rows.Count;
				int iFixedRow=cGridQuery.Rows.Fixed;

				// If no column carries a key field, its name stays as given and is then used
				// directly as a column name.
				for(int j=iFixedCol;j<iColCount;j++)
				{
					string sColName=cGridQuery.Cols[j].Name;
					if(cGridQuery.Colmns[sColName].FieldsName==sName)
					{
						sName=cGridQuery.Cols[sColName].Name;
					}
					if(iQueryConditionRow>1)
					{
						if(cGridQuery.Colmns[sColName].FieldsName==sNam2)
						{
							sNam2=cGridQuery.Cols[sColName].Name;
						}
					}
				}
				for(int i=iFixedRow;i<iRowCount;i++)
				{
					if(iQueryConditionRow>1)
					{
						// Cells are compared as text with the trimmed key values, so both keys
						// must match the same row exactly.
						if(cGridQuery[i,sName].ToString()==sValue && cGridQuery[i,sNam2].ToString()==sValue2)
						{
							for(int j=iFixedCol;j<iColCount;j++)
							{
								int iDataType = cGridQuery.Colmns[cGridQuery.Cols[j].Name].DataType;
								// On the two-key path string cells drop only trailing spaces; the
								// one-key path below trims both ends.
								if(iDataType==ColumnDataType.String)
								{
									cGridQuery[i,j]=e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName].ToString().TrimEnd();
								}
								else if(iDataType==ColumnDataType.Integer || iDataType==ColumnDataType.Decimal)
								{
									// With ZeroClear a numeric zero is shown as an empty cell:
									// 0.00 becomes null and 5 stays 5. An empty numeric value
									// matches neither inner branch, so the cell keeps its previous
									// content.
									if(cGridQuery.ZeroClear)
									{
										if(e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName].ToString().Trim()!="")
											if(decimal.Parse(e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName].ToString())==0)
										{
											cGridQuery[i,j]=null;
										}
										else
										cGridQuery[i,j]=e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName];
									}
									else
										cGridQuery[i,j]=e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName];
								}
								else
								{
									// For other column types an empty value clears the cell;
									// anything else is copied as it is.
									if(e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName].ToString().Trim()=="")
										cGridQuery[i,j]=null;
									else
										cGridQuery[i,j]=e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName];
								}
							}
							break;
						}
					}
					else
					{
						if(cGridQuery[i,sName].ToString()==sValue)
						{
							for(int j=iFixedCol;j<iColCount;j++)
							{
								int iDataType = cGridQuery.Colmns[cGridQuery.Cols[j].Name].DataType;
								if(iDataType==ColumnDataType.String)
								{
									cGridQuery[i,j]=e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName].ToString().Trim();
								}
								else if(iDataType==ColumnDataType.Integer || iDataType==ColumnDataType.Decimal)
								{
									if(cGridQuery.ZeroClear)
									{
										if(e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName].ToString().Trim()!="")
											if(decimal.Parse(e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName].ToString())==0)
										{
											cGridQuery[i,j]=null;
										}
										else
										cGridQuery[i,j]=e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName];
									}
									else
										cGridQuery[i,j]=e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName];
								}
								else
								{
									if(e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName].ToString().Trim()=="")
										cGridQuery[i,j]=null;
									else
										cGridQuery[i,j]=e.Row[cGridQuery.Colmns[cGridQuery.Cols[j].Name].FieldsName];
								}
							}
							break;
						}
					}
				}

			}
		}

		/// <summary>
		/// Rebuilds the key table from the grid's current row: one row for the main key column and,
		/// when a second column code is given, one for it. Name holds the column's FieldsName and
		/// Value the trimmed cell text. The table must already have Name and Value columns.
		/// </summary>
		public void UpdateListBrowseRowQueryCondition(GridQuery cGridQuery,DataTable BrowseRowQueryCondition,string BrowseQueryConditionColmnsCode,string BrowseQueryConditionComColmnsCode)
		{
			BrowseRowQueryCondition.Clear();
			DataRow dr;
			// The table is left empty when the grid has no data rows or the cursor sits on the
			// last fixed row.
			if(cGridQuery.Rows.Count == cGridQuery.Rows.Fixed ||
				cGridQuery.Row == cGridQuery.Rows.Fixed - 1 )
			{
				return;
			}
			// A null key cell in either column leaves the table empty, so UpdateQueryGridRow later
			// finds no one- or two-row key and does nothing.
			if(cGridQuery[cGridQuery.Row,BrowseQueryConditionColmnsCode]==null)
			{
				BrowseRowQueryCondition.Clear();
				return;
			}
			dr = BrowseRowQueryCondition.NewRow();
			dr["Name"]=cGridQuery.Colmns[BrowseQueryConditionColmnsCode].FieldsName;
			dr["Value"]=cGridQuery[cGridQuery.Row,BrowseQueryConditionColmnsCode].ToString().Trim();
			BrowseRowQueryCondition.Rows.Add(dr);
			if(BrowseQueryConditionComColmnsCode.Trim()!="")
			{
				if(cGridQuery[cGridQuery.Row,BrowseQueryConditionComColmnsCode]==null)
				{
					BrowseRowQueryCondition.Clear();
					return;
				}
				dr = BrowseRowQueryCondition.NewRow();
				dr["Name"]=cGridQuery.Colmns[BrowseQueryConditionComColmnsCode].FieldsName;
				dr["Value"]=cGridQuery[cGridQuery.Row,BrowseQueryConditionComColmnsCode].ToString().Trim();
				BrowseRowQueryCondition.Rows.Add(dr);
			}
		}
		#endregion


		#region 行数据查询模块

		/// <summary>
		/// 查询输出显示输入项赋值
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="sMainTableName"></param>
		/// <param name="dsData"></param>
		public void BrowseRowData(Control obj, string sMainTableName, System.Data.DataSet dsData)
		{
			// Fills header controls from a Name/Value table. Each control finds the row whose Name
			// equals its control name, or its ReferenceFieldName in reference mode, and takes that
			// row's Value. Grids bind to the table named by DataTableName. A missing main table
			// leaves header controls unchanged.
			typeMyInputText=new IXVIDEX.Win.UserControl.MyInputText();
			typeInputCheckBox=new IXVIDEX.Win.UserControl.InputCheckBox();
			typeGroupRadioButton=new IXVIDEX.Win.UserControl.GroupRadioButton();
			typeInputComboBox=new IXVIDEX.Win.UserControl.InputComboBox();
			typeHLabel=new HLabel();
			typeHNumericUpDown=new IXVIDEX.Win.UserControl.HNumericUpDown();
			typeGridInput=new IXVIDEX.Win.UserControl.GridInput();

			System.Data.DataTable dtMainTableName=dsData.Tables[sMainTableName];

			int iItemCount = obj.Controls.Count;
			for(int i=0; i<iItemCount; i++)
			{
				this.GetRecursiveBrowseRowData(obj.Controls[i],dtMainTableName,dsData);
			}
		}

		/// <summary>
		/// 递归查询关联数据赋值
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="dtMainTableName"></param>
		/// <param name="dsData"></param>
		private void GetRecursiveBrowseRowData(Control obj, System.Data.DataTable dtMainTableName,System.Data.DataSet dsData)
		{
			string sItemName;
			System.Data.DataRow[] drskArray;
			if(obj.GetType() == typeHLabel.GetType())
			{
				if(dtMainTableName != null)
				{
					sItemName = string.Empty;
					typeHLabel = (IXVIDEX.Win.UserControl.HLabel)obj;
					if(this.ReferenceDataOperation)
						sItemName = typeHLabel.ReferenceFieldName.Trim();
					else
						sItemName = obj.Name;
					if(sItemName == string.Empty) return;
					// Only the first matching row is used; with no match the label keeps its text.
					drskArray=dtMainTableName.Select("Name='"+ sItemName+"'");
					if(drskArray.Length>0)
					{
						typeHLabel.Text = drskArray[0]["Value"].ToString();
					}
				}

			}
			else if(obj.GetType() == typeInputComboBox.GetType())
			{
				if(dtMainTableName != null)
				{
					sItemName = string.Empty;
					typeInputComboBox = (IXVIDEX.Win.UserControl.InputComboBox)obj;
					if(this.ReferenceDataOperation)
						sItemName = typeInputComboBox.ReferenceFieldName.Trim();
					else
						sItemName = obj.Name;
					if(sItemName == string.Empty) return;
					drskArray=dtMainTableName.Select("Name='"+ sItemName+"'");
					if(drskArray.Length>0)
					{
						typeInputComboBox.bSelectedIndexChanged = false;
						typeInputComboBox.Value = drskArray[0]["Value"].ToString();
						typeInputComboBox.bSelectedIndexChanged = true;
					}
				}
			}
			else if(obj.GetType() == typeHNumericUpDown.GetType())
			{
				if(dtMainTableName != null)
				{
					sItemName = string.Empty;
					typeHNumericUpDown = (IXVIDEX.Win.UserControl.HNumericUpDown)obj;
					if(this.ReferenceDataOperation)
						sItemName = typeHNumericUpDown.ReferenceFieldName.Trim();
					else
						sItemName = obj.Name;
					if(sItemName == string.Empty) return;
					drskArray=dtMainTableName.Select("Name='"+ sItemName+"'");
					if(drskArray.Length>0)
					{
						if(drskArray[0]["Value"].ToString()=="")
							typeHNumericUpDown.Value = typeHNumericUpDown.Minimum;
						else
							typeHNumericUpDown.Value = decimal.Parse(drskArray[0]["Value"].ToString());
					}
				}
			}
			else if(obj.GetType() == typeMyInputText.GetType())
			{
				if(dtMainTableName != null)
				{
					sItemName = string.Empty;
					typeMyInputText = (IXVIDEX.Win.UserControl.MyInputText)obj;
					// Text inputs that show a default value are skipped, so they keep it.
					if(typeMyInputText.ShowDefaultValue) return;
					if(this.ReferenceDataOperation)
						sItemName = typeMyInputText.ReferenceFieldName.Trim();
					else
						sItemName = obj.Name;
					if(sItemName == string.Empty) return;
					drskArray=dtMainTableName.Select("Name='"+ sItemName+"'");
					if(drskArray.Length>0)
					{
						typeMyInputText.Text = drskArray[0]["Value"].ToString();
					}
				}
			}
			else if(obj.GetType() == typeInputCheckBox.GetType())
			{
				if(dtMainTableName != null)
				{
					sItemName = string.Empty;
					typeInputCheckBox = (IXVIDEX.Win.UserControl.InputCheckBox)obj;
					if(this.ReferenceDataOperation)
						sItemName = typeInputCheckBox.ReferenceFieldName.Trim();
					else
						sItemName = obj.Name;
					if(sItemName == string.Empty) return;
					drskArray=dtMainTableName.Select("Name='"+ sItemName+"'");
					if(drskArray.Length>0)
					{
						// As in BrowseData, only "0" and "False" uncheck the box.
						typeInputCheckBox.Checked=(drskArray[0]["Value"].ToString()=="0" || drskArray[0]["Value"].ToString()=="False")?false:true;
					}
				}
			}
			else if(obj.GetType() == typeGroupRadioButton.GetType())
			{
				if(dtMainTableName != null)
				{
					sItemName = string.Empty;
					typeGroupRadioButton = (IXVIDEX.Win.UserControl.GroupRadioButton)obj;
					if(this.ReferenceDataOperation)
						sItemName = typeGroupRadioButton.ReferenceFieldName.Trim();
					else
						sItemName = obj.Name;
					if(sItemName == string.Empty) return;
					drskArray=dtMainTableName.Select("Name='"+ sItemName+"'");
					if(drskArray.Length>0)
					{
						typeGroupRadioButton.value = drskArray[0]["Value"].ToString();
					}
				}
			}
			else if(obj.GetType() == typeGridInput.GetType())
			{
				// Only the reference flag is pushed here; CopyOperation is not passed to the grid
				// on this path.
				typeGridInput = (IXVIDEX.Win.UserControl.GridInput)obj;
				typeGridInput.ReferenceDataOperation=this.ReferenceDataOperation;
				if(typeGridInput.DataTableName.Trim() != "")
				{
					typeGridInput.GridDataSource = dsData.Tables[typeGridInput.DataTableName];
				}
			}
			else
			{
				int iItemCount = obj.Controls.Count;
				for(int i=0; i<iItemCount; i++)
				{
					GetRecursiveBrowseRowData(obj.Controls[i],dtMainTableName,dsData);
				}
			}
		}

		#endregion

		#region 打印和导出模块
		/// <summary>
		/// 预览打印
		/// </summary>
		/// <param name="dtReportTemplate">表格模版</param>
		/// <param name="sInputControlsStylesCode">输入样式代码</param>
		/// <param name="obj">窗口控件</param>
		/// <param name="bShowPrintPreview">是否执行预览</param>
		/// <param name="cGrid">表体网格</param>
		/// <returns></returns>
		public System.Data.DataTable ShowPrint(System.Data.DataTable dtReportTemplate,string sInputControlsStylesCode,Control obj,bool bShowPrintPreview,Control cGrid)
		{
			// Shows the print dialog whenever the preview is not used.
			return ShowPrint( dtReportTemplate, sInputControlsStylesCode, obj, bShowPrintPreview, true,cGrid);
		}

		/// <summary>
		/// 预览打印
		/// </summary>
		/// <param name="dtReportTemplate">表格模版</param>
		/// <param name="sInputControlsStylesCode">输入样式代码</param>
		/// <param name="obj">窗口控件</param>
		/// <param name="bShowPrintPreview">是否执行预览</param>
		/// <param name="bShowPrintDialog">是否显示打印对话框</param>
		/// <param name="cGrid">表体网格</param>
		/// <returns></returns>
		public System.Data.DataTable ShowPrint(System.Data.DataTable dtReportTemplate,string sInputControlsStylesCode,Control obj,bool bShowPrintPreview,bool bShowPrintDialog,Control cGrid)
		{
			// A given template is used as it is, and sInputControlsStylesCode is then ignored.
			// Without one, the "System_Report" table of StaticVariable.dsReportData is used, and
			// every row's GroupInputCode is first set to the styles code. Those rows belong to the
			// shared static data, so the change stays for later callers. The table used is
			// returned, or null when no report data exists.
			if(dtReportTemplate!=null)
			{
				if(bShowPrintPreview)
				{
					ShowPrintPreviewDialog(dtReportTemplate,obj,cGrid);
				}
				else
				{
					ShowPrintDialog(dtReportTemplate,obj,cGrid,bShowPrintDialog);
				}
				return dtReportTemplate;			
			}
			else
			{
					DataSet dsDataReport = StaticVariable.dsReportData;
					if (dsDataReport != null && dsDataReport.Tables.Count > 0)
					{
						DataTable dtReport = dsDataReport.Tables["System_Report"];
						foreach (DataRow dr in dtReport.Rows)
						{
							dr["GroupInputCode"] = sInputControlsStylesCode;
						}
						if (bShowPrintPreview)
					{
						ShowPrintPreviewDialog(dtReport,obj,cGrid);
					}
					else
					{
						ShowPrintDialog(dtReport,obj,cGrid,bShowPrintDialog);
					}
					return dtReport;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// 预览打印
		/// </summary>
		/// <param name="sReportCode"></param>
		/// <param name="obj"></param>
		/// <param name="cGrid"></param>
		/// <param name="bShowPrintPreview"></param>
		/// <param name="bShowPrintDialog"></param>
		public System.Data.DataTable ShowPrint(string sReportCode,Control obj,Control cGrid,bool bShowPrintPreview,bool bShowPrintDialog)
		{
			// Uses the shared "System_Report" table as it stands, without stamping GroupInputCode,
			// and returns it or null.
			DataSet dsDataReport = StaticVariable.dsReportData;
			if (dsDataReport != null && dsDataReport.Tables.Count > 0)
			{
				DataTable dtReport = dsDataReport.Tables["System_Report"];
				if(bShowPrintPreview)
				{
					ShowPrintPreviewDialog(dtReport,obj,cGrid);
				}
				else
				{
					ShowPrintDialog(dtReport,obj,cGrid,bShowPrintDialog);
				}
				return dtReport;
			}
			else
			{
				return null;
			}
		}


		/// <summary>
		/// 预览打印
		/// </summary>
		/// <param name="dtReports"></param>
		/// <param name="obj"></param>
		/// <param name="cGrid"></param>
		private void ShowPrintPreviewDialog(System.Data.DataTable dtReports,Control obj,Control cGrid)
		{
			// Only the first row of the report table is read, and an empty ReportFile does
			// nothing.
			if(dtReports==null) return;
			if(dtReports.Rows.Count==0) return;
			if(dtReports.Rows[0]["ReportFile"].ToString() != string.Empty)
			{
				try
				{
					// With no printer installed, or no paper size reported for the default
					// printer, a message is shown and nothing is previewed.
					if(System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count==0)
					{
						MessageWindow.Show("没有安装打印机！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
						return;
					}
					
					System.Drawing.Printing.PrintDocument aPrintDoc = new System.Drawing.Printing.PrintDocument();
					System.Collections.IEnumerator myEnumerator;
					myEnumerator = aPrintDoc.PrinterSettings.PaperSizes.GetEnumerator();
					myEnumerator.MoveNext();
					if(myEnumerator.Current == null)
					{
						MessageWindow.Show("当前打印机不可用！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
						return;
					}

					string sInputControlsStylesCode = dtReports.Rows[0]["GroupInputCode"].ToString().Trim();
					// ReportFile holds the report template as Base64 text of DataSet XML. It is
					// decoded in memory, and its detail section is then matched to the current
					// grid.
					System.IO.MemoryStream m = new System.IO.MemoryStream(System.Convert.FromBase64String(dtReports.Rows[0]["ReportFile"].ToString()));
					DataSet dsReport = new System.Data.DataSet();
					dsReport.ReadXml(m);
					CreateDetailsTemplateCurrentlyGrid(dsReport,cGrid);

					IXVIDEX.Win.Reporting.Export.PrintPreviewDialog cPrintPreview=new IXVIDEX.Win.Reporting.Export.PrintPreviewDialog();
					System.Data.DataSet dsData;
					if(PrintDataSource!=null)
						dsData=PrintDataSource;
					else
					{
						// Print is switched on only for this GetData call, so the header data
						// includes visible labels and display texts, in a table named
						// "PageHeaderDataSource".
						Print=true;
						dsData=GetData(obj,"PageHeaderDataSource");
						Print=false;
					}
					IXVIDEX.Win.Reporting.Export.ExportPrinterDocument cExportPrinterDocument=new IXVIDEX.Win.Reporting.Export.ExportPrinterDocument();
					IXVIDEX.Win.Reporting.Export.PrintPreviewDialog cPrintPreviewDialog=new IXVIDEX.Win.Reporting.Export.PrintPreviewDialog();
					cExportPrinterDocument.ReportTemplate=dsReport;
					cExportPrinterDocument.DataSource=dsData;
					cPrintPreviewDialog.Document=cExportPrinterDocument;
					cPrintPreviewDialog.StartPosition=System.Windows.Forms.FormStartPosition.CenterScreen;
					cPrintPreviewDialog.ShowDialog();
					cPrintPreviewDialog.Dispose();
					cPrintPreview.Dispose();
				}
				catch(Exception e)
				{
					// Any failure while building or showing the preview is reported as a message
					// instead of reaching the caller.
					MessageWindow.Show(e.Message,StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
					return;
				}
				return;
			}
		}

		/// <summary>
		/// 直接打印
		/// </summary>
		/// <param name="dtReportTemplate"></param>
		/// <param name="obj"></param>
		/// <param name="cGrid"></param>
		/// <param name="bShowPrintDialog">是否显示打印对话框</param>
		private void ShowPrintDialog(System.Data.DataTable dtReportTemplate,Control obj,Control cGrid,bool bShowPrintDialog)
		{
			// The same template loading as the preview. Decoding and GetData run outside the try,
			// so their exceptions reach the caller; only printing errors are shown here.
			if(dtReportTemplate==null) return;
			if(dtReportTemplate.Rows.Count==0) return;
			if(dtReportTemplate.Rows[0]["ReportFile"].ToString() != string.Empty)
			{
				System.IO.MemoryStream m = new System.IO.MemoryStream(System.Convert.FromBase64String(dtReportTemplate.Rows[0]["ReportFile"].ToString()));
				DataSet dsReport = new System.Data.DataSet();
				dsReport.ReadXml(m);
				CreateDetailsTemplateCurrentlyGrid(dsReport,cGrid);

				System.Data.DataSet dsData;
				if(PrintDataSource!=null)
					dsData=PrintDataSource;
				else
				{
					Print=true;
					dsData=GetData(obj,"PageHeaderDataSource");
					Print=false;
				}
				IXVIDEX.Win.Reporting.Export.ExportPrinterDocument cExportPrinterDocument=new IXVIDEX.Win.Reporting.Export.ExportPrinterDocument();
				cExportPrinterDocument.ReportTemplate=dsReport;
				cExportPrinterDocument.DataSource=dsData;
				try
				{
					// With the dialog, the page range starts as 1 to AllPageNumber. On OK the
					// chosen range, pages and print-to-file choice are copied into the document's
					// default settings before printing, and cancelling prints nothing. Without the
					// dialog the document prints at once.
					if(bShowPrintDialog)
					{
						System.Windows.Forms.PrintDialog cPrintDialog=new System.Windows.Forms.PrintDialog();
						cPrintDialog.Document=cExportPrinterDocument;
						cPrintDialog.Document.PrinterSettings.MaximumPage=cExportPrinterDocument.AllPageNumber;
						cPrintDialog.Document.PrinterSettings.MinimumPage=1;
						cPrintDialog.Document.PrinterSettings.FromPage=1;
						cPrintDialog.Document.PrinterSettings.ToPage=cExportPrinterDocument.AllPageNumber;
						cPrintDialog.AllowSomePages=true;
						cPrintDialog.PrinterSettings.PrintRange=System.Drawing.Printing.PrintRange.AllPages;
						if(cPrintDialog.ShowDialog()==DialogResult.OK)
						{
							cExportPrinterDocument.DefaultPageSettings.PrinterSettings.MaximumPage=cExportPrinterDocument.AllPageNumber;
							cExportPrinterDocument.DefaultPageSettings.PrinterSettings.MinimumPage=1;
							cExportPrinterDocument.DefaultPageSettings.PrinterSettings.PrintRange=cPrintDialog.PrinterSettings.PrintRange;
							cExportPrinterDocument.DefaultPageSettings.PrinterSettings.FromPage=cPrintDialog.Document.PrinterSettings.FromPage;
							cExportPrinterDocument.DefaultPageSettings.PrinterSettings.ToPage=cPrintDialog.Document.PrinterSettings.ToPage;
							cExportPrinterDocument.DefaultPageSettings.PrinterSettings.PrintToFile=cPrintDialog.Document.PrinterSettings.PrintToFile;
							cExportPrinterDocument.Print();
						}
					}
					else
					{
						cExportPrinterDocument.Print();
					}
				}
				catch(Exception e)
				{
					MessageBox.Show(e.Message,StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
			}
		}

		#endregion



		#region 设置单据表体网格的展示

		/// <summary>
		/// 表格模版左边当前网格状态
		/// </summary>
		/// <param name="dsReportTemplate"></param>
		/// <param name="cGrid"></param>
		private void CreateDetailsTemplateCurrentlyGrid(System.Data.DataSet dsReportTemplate,Control cGrid)
		{
			// When the template's ReportTemplate table flags DetailsTemplateCurrentlyGrid in its
			// first row, this describes the grid's visible columns in a table. That table goes,
			// with the fixed-row count and the caption and data row heights, to
			// TemplateStructure.CreateDetailsTemplateCurrentlyGrid together with the template
			// DataSet.
			if(cGrid==null) return;
			if(dsReportTemplate!=null)
			{
				bool bDetailsTemplateCurrentlyGrid = false;
				System.Data.DataTable dtReportTemplate = dsReportTemplate.Tables["ReportTemplate"];
				if(dtReportTemplate!=null)
				{
					bDetailsTemplateCurrentlyGrid=bool.Parse(dtReportTemplate.Rows[0]["DetailsTemplateCurrentlyGrid"].ToString());
				}
				if(bDetailsTemplateCurrentlyGrid)
				{
					// Fallback layout of one fixed row, a 20-high caption and 16-high data rows.
					// It is used when the grid has no data rows, or entirely when the grid is
					// neither GridQuery nor GridInput, in which case the column table stays empty.
					int iRowFixed=1;
					int iCaptionRowHeight=20;
					int iRowHeight=16;

					System.Data.DataTable dtReportTemplateCurrentlyGrid = new DataTable();
					dtReportTemplateCurrentlyGrid.Columns.Add("ColumnId");
					dtReportTemplateCurrentlyGrid.Columns.Add("HeaderText1");
					dtReportTemplateCurrentlyGrid.Columns.Add("HeaderText2");
					dtReportTemplateCurrentlyGrid.Columns.Add("HeaderText3");
					dtReportTemplateCurrentlyGrid.Columns.Add("FieldsName");
					dtReportTemplateCurrentlyGrid.Columns.Add("ColumnWidth");
					dtReportTemplateCurrentlyGrid.Columns.Add("DataType");
					dtReportTemplateCurrentlyGrid.Columns.Add("ColumnAlignment");
					dtReportTemplateCurrentlyGrid.Columns.Add("DataFormat");

					if(cGrid.GetType()==typeof(GridQuery))
					{
					GridQuery cGridQuery = (GridQuery)cGrid;
					int iColCount=cGridQuery.Cols.Count;
					iRowFixed=cGridQuery.Rows.Fixed;

					// The caption height comes from row 0 and the data row height from the first
					// non-fixed row, when one exists.
					iCaptionRowHeight=cGridQuery.Rows[0].Height;
					if(cGridQuery.Rows.Count>iRowFixed)
						iRowHeight=cGridQuery.Rows[iRowFixed].Height;
					// Column 0 and hidden columns are skipped. Up to three header texts are taken,
					// one from each fixed row that exists.
					for(int i=1;i<iColCount;i++)
					{
						if(!cGridQuery.Cols[i].Visible) continue;
						string sColName=cGridQuery.Cols[i].Name;
						System.Data.DataRow drReportTemplateCurrentlyGridClone = dtReportTemplateCurrentlyGrid.NewRow();
						drReportTemplateCurrentlyGridClone["ColumnId"] = sColName;
						drReportTemplateCurrentlyGridClone["HeaderText1"] = cGridQuery[0,i].ToString();
						if(iRowFixed>1)
							drReportTemplateCurrentlyGridClone["HeaderText2"] = cGridQuery[1,i].ToString();
						if(iRowFixed>2)
							drReportTemplateCurrentlyGridClone["HeaderText3"] = cGridQuery[2,i].ToString();
						drReportTemplateCurrentlyGridClone["FieldsName"] = cGridQuery.Colmns[sColName].FieldsName;
						drReportTemplateCurrentlyGridClone["ColumnWidth"] = cGridQuery.Cols[i].Width;
						// Boolean columns are reported with type code 7; other types pass their
						// own code through.
						if(cGridQuery.Colmns[sColName].DataType == ColumnDataType.Boolean)
						{
							drReportTemplateCurrentlyGridClone["DataType"] = 7;
						}
						else
						{
							drReportTemplateCurrentlyGridClone["DataType"] = cGridQuery.Colmns[sColName].DataType;
						}
						if(cGridQuery.Colmns[sColName].DataType == ColumnDataType.Decimal)
							drReportTemplateCurrentlyGridClone["DataFormat"] = cGridQuery.Cols[i].Format;
						// Left, center and right alignment map to 0, 1 and 2; any other alignment
						// leaves ColumnAlignment empty.
						switch(cGridQuery.Cols[i].TextAlign)
						{
							case C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter:
								drReportTemplateCurrentlyGridClone["ColumnAlignment"] = 0;
								break;
							case C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter:
								drReportTemplateCurrentlyGridClone["ColumnAlignment"] = 1;
								break;
							case C1.Win.C1FlexGrid.TextAlignEnum.RightCenter:
								drReportTemplateCurrentlyGridClone["ColumnAlignment"] = 2;
								break;
						}
						dtReportTemplateCurrentlyGrid.Rows.Add(drReportTemplateCurrentlyGridClone);
					}
					}
					else if(cGrid.GetType()==typeof(GridInput))
					{
						GridInput cgridInput = (GridInput)cGrid;
						int iColCount=cgridInput.Cols.Count;
						iRowFixed=cgridInput.Rows.Fixed;

						iCaptionRowHeight=cgridInput.Rows[0].Height;
						if(cgridInput.Rows.Count>iRowFixed)
							iRowHeight=cgridInput.Rows[iRowFixed].Height;
						for(int i=1;i<iColCount;i++)
						{
							if(!cgridInput.Cols[i].Visible) continue;
							string sColName=cgridInput.Cols[i].Name;
							System.Data.DataRow drReportTemplateCurrentlyGridClone = dtReportTemplateCurrentlyGrid.NewRow();
							drReportTemplateCurrentlyGridClone["ColumnId"] = sColName;
							drReportTemplateCurrentlyGridClone["HeaderText1"] = cgridInput[0,i].ToString();
							if(iRowFixed>1)
								drReportTemplateCurrentlyGridClone["HeaderText2"] = cgridInput[1,i].ToString();
							if(iRowFixed>2)
								drReportTemplateCurrentlyGridClone["HeaderText3"] = cgridInput[2,i].ToString();
							drReportTemplateCurrentlyGridClone["FieldsName"] = cgridInput.Colmns[sColName].FieldsName;
							int iDataType = cgridInput.Colmns[sColName].DataType;
							drReportTemplateCurrentlyGridClone["ColumnWidth"] = cgridInput.Cols[i].Width;
							// Besides the Boolean mapping, GridInput reports Double columns as
							// type 0.
							if(iDataType == ColumnDataType.Boolean)
							{
								drReportTemplateCurrentlyGridClone["DataType"] = 7;
							}
							else if(iDataType == ColumnDataType.Double)
							{
								drReportTemplateCurrentlyGridClone["DataType"] = 0;
							}
							else
							{
								drReportTemplateCurrentlyGridClone["DataType"] = cgridInput.Colmns[sColName].DataType;
							}
							if(cgridInput.Colmns[sColName].DataType == ColumnDataType.Decimal)
								drReportTemplateCurrentlyGridClone["DataFormat"] = cgridInput.Cols[i].Format;
							switch(cgridInput.Cols[i].TextAlign)
							{
								case C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter:
									drReportTemplateCurrentlyGridClone["ColumnAlignment"] = 0;
									break;
								case C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter:
									drReportTemplateCurrentlyGridClone["ColumnAlignment"] = 1;
									break;
								case C1.Win.C1FlexGrid.TextAlignEnum.RightCenter:
									drReportTemplateCurrentlyGridClone["ColumnAlignment"] = 2;
									break;
							}
							dtReportTemplateCurrentlyGrid.Rows.Add(drReportTemplateCurrentlyGridClone);
						}
					}
					TemplateStructure cTemplateStructure=new TemplateStructure();
					cTemplateStructure.CreateDetailsTemplateCurrentlyGrid(dsReportTemplate,dtReportTemplateCurrentlyGrid,iRowFixed,iCaptionRowHeight,iRowHeight);
				}
			}
		}
		#endregion



		#region 显示统计图表

		/// <summary>
		/// 显示统计图表
		/// </summary>
		/// <param name="cGrid"></param>
		public void ShowChart(Control cGrid,string sTitle)
		{
			// Uses chart type 0.
			ShowChart(cGrid,sTitle,0);
		}

		/// <summary>
		/// 显示统计图表
		/// </summary>
		/// <param name="cGrid"></param>
		public void ShowChart(Control cGrid,string sTitle,int iChartType)
		{
			DataTable dtColumnTitle;
			DataTable dtRowsTitle;
			DataTable dtDataSource;
			// Builds column titles, row titles and data from the grid, then shows them in the
			// chart dialog.
			CreateChartData(cGrid,out dtColumnTitle,out dtRowsTitle,out dtDataSource);
			ShowChart(dtColumnTitle,dtRowsTitle,sTitle,dtDataSource,iChartType);
		}




		/// <summary>
		/// 显示统计图表
		/// </summary>
		/// <param name="dtColumnTitle">列标题</param>
		/// <param name="dtRowsTitle">横坐标标题</param>
		/// <param name="sTitle">化表标题</param>
		/// <param name="dtDataSource">数据源</param>
		public void ShowChart(DataTable dtColumnTitle,DataTable dtRowsTitle,string sTitle,DataTable dtDataSource,int iChartType)
		{
			// The chart dialog is shown modally, so this call returns only after the user closes
			// it.
			ChartDialog cChartForm=new ChartDialog();
			cChartForm.ColumnTitle=dtColumnTitle;
			cChartForm.ChartType=iChartType;
			cChartForm.RowsTitle=dtRowsTitle;
			cChartForm.Text=sTitle;
			cChartForm.DataSource=dtDataSource;
			cChartForm.ShowDialog();
		}


		/// <summary>
		/// 生成报表数据
		/// </summary>
		/// <param name="cGrid">网格控件</param>
		/// <param name="dtColumnTitle">列表题</param>
		/// <param name="dtRowsTitle">横坐标标题</param>
		/// <param name="dtDataSource">数据</param>
		private void CreateChartData(Control cGrid,out DataTable dtColumnTitle,out DataTable dtRowsTitle,out DataTable dtDataSource)
		{
			// All three outputs stay null unless the control is exactly a GridQuery, and
			// ChartDialog then receives nulls.
			dtColumnTitle=null;
			dtRowsTitle=null;
			dtDataSource=null;
			if(cGrid.GetType()==typeof(GridQuery))
			{
				GridQuery cGridQuery=(GridQuery)cGrid;
				int FixedRows=cGridQuery.Rows.Fixed;
				int iColCount=cGridQuery.Cols.Count;
				int iRowCount=cGridQuery.Rows.Count;
				dtColumnTitle=new DataTable();
				dtColumnTitle.Columns.Add("Name");
				dtColumnTitle.Columns.Add("Key");
				dtColumnTitle.Columns.Add("Select");
				dtColumnTitle.Columns["Select"].DefaultValue=false;

				for(int i=1;i<iColCount;i++)
				{
					string sColName=cGridQuery.Cols[i].Name;
					if(cGridQuery.Cols[i].Visible)
					{	
						if(sColName!=string.Empty)
						{
							// ChartAnalyse above 1 makes a visible column a selectable series, and
							// the value 3 preselects it. The value 1 marks columns whose cells
							// form the row labels.
							int iChartAnalyse = cGridQuery.Colmns[sColName].ChartAnalyse;
							if(iChartAnalyse>1)
							{
								string sColTitle=string.Empty;
								if(FixedRows>0)
								{
									// The series title joins the fixed header cells with "/", so
									// header rows "Sales" and "Q1" give "Sales/Q1".
									sColTitle=cGridQuery.Rows[0][i].ToString();
								}
								if(FixedRows>1)
								{
									sColTitle=sColTitle+"/"+cGridQuery.Rows[1][i].ToString();
								}
								if(FixedRows>2)
								{
									sColTitle=sColTitle+"/"+cGridQuery.Rows[2][i].ToString();
								}
								DataRow dtCXLeftClone=dtColumnTitle.NewRow();
								dtCXLeftClone["Name"]=sColTitle;
								dtCXLeftClone["Key"]=cGridQuery.Colmns[cGridQuery.Cols[i].Name].FieldsName;
								if(iChartAnalyse==3)
									dtCXLeftClone["Select"]=true;
								dtColumnTitle.Rows.Add(dtCXLeftClone);
							}
						}
					}
				}
				dtRowsTitle=new DataTable();
				dtRowsTitle.Columns.Add("Name");
				dtRowsTitle.Columns.Add("Key");
				dtRowsTitle.Columns.Add("Select");
				dtRowsTitle.Columns["Select"].DefaultValue=true;
				// Each data row gets a label made from its non-empty label-column cells joined
				// with "/", whether those columns are visible or not. Key is the zero-based data
				// row index, so with one fixed row, grid row 1 has key 0. Rows start selected.
				for(int i=FixedRows;i<iRowCount;i++)
				{
					string sRowName=string.Empty;
					for(int j=1;j<iColCount;j++)
					{
						string sColName=cGridQuery.Cols[j].Name;
						int iChartAnalyse = cGridQuery.Colmns[sColName].ChartAnalyse;
						if(iChartAnalyse==1)
						{
							if(cGridQuery[i,j]!=null)
							{
								if(cGridQuery[i,j].ToString().Trim()!=string.Empty)
								{
									if(sRowName!=string.Empty)
										sRowName=sRowName+"/"+cGridQuery[i,j].ToString();
									else
										sRowName=cGridQuery[i,j].ToString();
								}
							}
						}
					}
					DataRow drHZDataClone=dtRowsTitle.NewRow();
					drHZDataClone["Name"]=sRowName;
					drHZDataClone["Key"]=i-FixedRows;
					dtRowsTitle.Rows.Add(drHZDataClone);
				}
				// The chart data is the grid's own data source, taken from GetGridDataSource.
				dtDataSource=cGridQuery.GetGridDataSource();
			}
		}
		#endregion
	}
}
