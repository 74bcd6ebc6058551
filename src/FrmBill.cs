/*
 * Bill entry form: it shows one bill at a time, has a toolbar with print and preview, and makes
 * server calls through StaticVariable.sIXVIDEXWebService.Execute. Each call sends a request
 * DataSet built by AccessDataSet.CreatInDataSet plus a Name/Value table named "QueryCondition".
 * The form keeps shared state between calls: QueryCondition holds the key of the current bill, and
 * QueryData holds the list that HeadPage, EndPage, TopPage and DownPage step through by rewriting
 * those key values. Call order matters: BillInitialize, run from the Load handler, sets
 * bInitialize, which turns on the control-state side effects of OperationState and the GetBillData
 * result. SaveOperation moves the caller's tables into its request and afterwards rebuilds
 * QueryCondition from the key controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IXVIDEX.Win.UserControl;
using IXVIDEX.Win.Common;

namespace IXVIDEX.Win.Frm
{
	/// <summary>
	/// Callers set the object-code and control-name properties below. The public methods then send
	/// requests and copy the replies into the form's controls, QueryCondition and QueryData.
	/// </summary>
	public class FrmBill : IXVIDEX.Win.Frm.FrmBaseInput
	{
		/// <summary>
		/// Zero-size button. BillDataValidity moves focus onto it before validating, so the input
		/// control being edited loses focus first.
		/// </summary>
		private System.Windows.Forms.Button FocusButton;
		/// <summary>
		/// Background picture docked to fill the client area. BillInitialize moves it to the last
		/// child index so it stays behind the other controls.
		/// </summary>
		private System.Windows.Forms.PictureBox pbBackGround;
		/// <summary>
		/// Images for the toolbar at 20x20. The print and preview buttons use image indexes 14 and
		/// 15 from this list.
		/// </summary>
		public System.Windows.Forms.ImageList imageListBase;
		private System.Windows.Forms.Panel panel1;
		public System.Windows.Forms.ToolBar toolBarBase;
		public System.Windows.Forms.ToolBarButton PrintButton;
		public System.Windows.Forms.ToolBarButton PrintViewButton;
		public System.Windows.Forms.ToolBarButton SeparatorButton1;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Stays false until CommonlyInputInitialize returns in BillInitialize. If that call
		/// throws, it stays false. While false, setting OperationState does not apply control
		/// states or raise OperationStateChange, and GetBillData returns null.
		/// </summary>
		private bool bInitialize = false;	//FrmLoad 是否标志.          

		/// <summary>
		/// 0 means new, 1 means modify, 2 means browse. Any other value is stored but leaves the
		/// title unchanged.
		/// </summary>
		private int _OperationState;
		/// <summary>
		/// Raised every time OperationState is assigned after initialization, even when the value
		/// is unchanged.
		/// </summary>
		[Description("OperationState改变时产生"),Category("新增")]
		public event EventHandler OperationStateChange;

		/// <summary>
		/// Holds the form title as it was right after CommonlyInputInitialize in BillInitialize.
		/// </summary>
		private string sText = "";
		/// <summary>
		/// Suffix appended to the title in BillInitialize. Nothing in this class assigns it another
		/// value.
		/// </summary>
		private string StateText = "";

        private string _InputTextStylesCode = "";


        /// <summary>
        /// Name of the bill header table used by GetBillData, BillBrowseData and the
        /// accounting-period columns added in SaveOperation.
        /// </summary>
        private string _MainTableName = "BillMainDataTable";
        /// <summary>
        /// Name of the reply table that QueryOperation stores in BillConsignDataTable.
        /// </summary>
        private string _ConsignDataTableName = "";


        /// <summary>
        /// Control name of the detail grid. GetBillData, the detail check in SaveOperation and both
        /// print paths look it up.
        /// </summary>
        private string _GridInputName = "Grid";
        private string _BillIdNumberCode = "";			//单据ID、编号设置代码
		/// <summary>
		/// Passed to CommonProcess as CopyOperation when BillBrowseData loads a bill.
		/// </summary>
		private bool _Copy = false;

		#region ServerOperationObjectCode
		/// <summary>
		/// The methods in this class take the object code as a parameter and do not read these
		/// fields. They are only kept for callers.
		/// </summary>
		private string _ServerQueryOperationObjectCode = "";
		private string _ServerInsertOperationObjectCode = "";
        private string _ServerUpdateOperationObjectCode = "";
        private string _ServerDelOperationObjectCode = "";
        private string _ServerCheckOperationObjectCode = "";
        private string _ServerAbandonCheckOperationObjectCode = "";


		#endregion ServerOperationObjectCode

		/// <summary>
		/// Name of an input control. After a successful save, its FieldName and trimmed TextBoxText
		/// become the first key row of QueryCondition.
		/// </summary>
		private string _QueryConditionObjectCode= "";
		/// <summary>
		/// Same as QueryConditionObjectCode, but supplies the second key row.
		/// </summary>
		private string _QueryConditionComObjectCode = "";

		/// <summary>
		/// Name of the control holding the bill date. When it is not blank, SaveOperation asks the
		/// server for the accounting year and period before saving.
		/// </summary>
		private string _GetKyYearPeriodDateObjectCode ="";
		/// <summary>
		/// Name of the control that receives the BillCode returned by a save.
		/// </summary>
		private string _BillCodeObjectCode ="";
		/// <summary>
		/// Name of the control that receives the BillId returned by a save. Its FieldName and Text
		/// also stamp every relation row sent with the save.
		/// </summary>
		private string _BillIDObjectCode ="";
		private string _CheckObjectCode ="";


		/// <summary>
		/// When true, SaveOperation skips the check that the detail grid's table has rows.
		/// </summary>
		private bool _NotBillList = false;
		/// <summary>
		/// Name/Value rows that identify the current bill. The paging methods rewrite only the
		/// Value column, and every Name must be a column of QueryData.
		/// </summary>
		private DataTable _QueryCondition;
		/// <summary>
		/// List of bills the form can page through. DelQueryDataRow removes rows from it after a
		/// delete.
		/// </summary>
		private DataTable  _QueryData;

        /// <summary>
        /// Relation rows taken from the last query reply. SaveOperation overwrites their bill-ID
        /// column and sends a copy. BillInputControlResume clears it.
        /// </summary>
        private DataTable _BillConsignDataTable;

		public FrmBill()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// Designer layout: a 43-pixel panel docked at the top holds the toolbar, and the
		/// background fills the rest. ButtonClick is wired to the print handler and Load is wired
		/// to FrmBill_Load.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmBill));
			this.FocusButton = new System.Windows.Forms.Button();
			this.pbBackGround = new System.Windows.Forms.PictureBox();
			this.imageListBase = new System.Windows.Forms.ImageList(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolBarBase = new System.Windows.Forms.ToolBar();
			this.PrintButton = new System.Windows.Forms.ToolBarButton();
			this.PrintViewButton = new System.Windows.Forms.ToolBarButton();
			this.SeparatorButton1 = new System.Windows.Forms.ToolBarButton();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// FocusButton
			// 
			this.FocusButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.FocusButton.Location = new System.Drawing.Point(234, 0);
			this.FocusButton.Name = "FocusButton";
			this.FocusButton.Size = new System.Drawing.Size(0, 0);
			this.FocusButton.TabIndex = 1;
			this.FocusButton.Text = "FocusButton";
			// 
			// pbBackGround
			// 
			this.pbBackGround.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(230)), ((System.Byte)(230)), ((System.Byte)(230)));
			this.pbBackGround.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pbBackGround.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pbBackGround.Location = new System.Drawing.Point(0, 43);
			this.pbBackGround.Name = "pbBackGround";
			this.pbBackGround.Size = new System.Drawing.Size(680, 360);
			this.pbBackGround.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbBackGround.TabIndex = 0;
			this.pbBackGround.TabStop = false;
			// 
			// imageListBase
			// 
			this.imageListBase.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageListBase.ImageSize = new System.Drawing.Size(20, 20);
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			this.imageListBase.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(221)), ((System.Byte)(231)));
			// 
			// panel1
			// 
			this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
			this.panel1.Controls.Add(this.toolBarBase);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(680, 43);
			this.panel1.TabIndex = 13;
			// 
			// toolBarBase
			// 
			this.toolBarBase.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.toolBarBase.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						   this.PrintButton,
																						   this.PrintViewButton,
																						   this.SeparatorButton1});
			this.toolBarBase.Divider = false;
			this.toolBarBase.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBarBase.DropDownArrows = true;
			this.toolBarBase.ImageList = this.imageListBase;
			this.toolBarBase.Location = new System.Drawing.Point(10, 1);
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.ShowToolTips = true;
			this.toolBarBase.Size = new System.Drawing.Size(678, 43);
			this.toolBarBase.TabIndex = 12;
			this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarBase_ButtonClick);
			// 
			// PrintButton
			// 
			this.PrintButton.ImageIndex = 14;
			this.PrintButton.Tag = "PrintButton";
			this.PrintButton.Text = "打印";
			this.PrintButton.ToolTipText = "单据打印";
			// 
			// PrintViewButton
			// 
			this.PrintViewButton.ImageIndex = 15;
			this.PrintViewButton.Tag = "PrintViewButton";
			this.PrintViewButton.Text = "预览";
			this.PrintViewButton.ToolTipText = "单据打印预览";
			// 
			// SeparatorButton1
			// 
			this.SeparatorButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// FrmBill
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(230)), ((System.Byte)(230)), ((System.Byte)(230)));
			this.ClientSize = new System.Drawing.Size(680, 403);
			this.Controls.Add(this.pbBackGround);
			this.Controls.Add(this.FocusButton);
			this.Controls.Add(this.panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FrmBill";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "FrmBill";
			this.Load += new System.EventHandler(this.FrmBill_Load);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region 属性
		[Description("Server端进行查询操作的对象代码"),Category("新增")]
		public string ServerQueryOperationObjectCode
		{
            get
            {
                return _ServerQueryOperationObjectCode;
            }
            set
            {
                _ServerQueryOperationObjectCode = value;
            }
        }

		[Description("Server端进行插入操作的对象代码"),Category("新增")]
		public string ServerInsertOperationObjectCode
		{
            get
            {
                return _ServerInsertOperationObjectCode;
            }
            set
            {
                _ServerInsertOperationObjectCode = value;
            }
        }

		[Category("新增"),Description("Server端进行修改操作的对象代码")]
		public string ServerUpdateOperationObjectCode
		{
            get
            {
                return _ServerUpdateOperationObjectCode;
            }
            set
            {
                _ServerUpdateOperationObjectCode = value;
            }
        }

		[Category("新增"),Description("Server端进行删除操作的对象代码")]
		public string ServerDelOperationObjectCode
		{
            get
            {
                return _ServerDelOperationObjectCode;
            }
            set
            {
                _ServerDelOperationObjectCode = value;
            }
        }

		[Description("Server端进行审核操作的对象代码"),Category("新增")]
		public string ServerCheckOperationObjectCode
		{
            get
            {
                return _ServerCheckOperationObjectCode;
            }
            set
            {
                _ServerCheckOperationObjectCode = value;
            }
        }

		[Category("新增"),Description("Server端进行审核操作的对象代码")]
		public string ServerAbandonCheckOperationObjectCode
		{
            get
            {
                return _ServerAbandonCheckOperationObjectCode;
            }
            set
            {
                _ServerAbandonCheckOperationObjectCode = value;
            }
        }

		[Category("新增"),Description("查询条件对象代码")]
		public string QueryConditionObjectCode
		{
            get
            {
                return _QueryConditionObjectCode;
            }
            set
            {
                _QueryConditionObjectCode = value;
            }
        }

		[Description("查询条件联合对象代码"),Category("新增")]
		public string QueryConditionComObjectCode
		{
            get
            {
                return _QueryConditionComObjectCode;
            }
            set
            {
                _QueryConditionComObjectCode = value;
            }
        }

		[Browsable(false)]
		[Description("操作状态:0-新增  1-修改  2-浏览"),Category("新增")]
		public int OperationState
		{
            get
            {
                return this._OperationState;
            }
            // The value is stored before the title and control updates run, so the helpers called
            // below read the new state.
            set
            {
                this._OperationState = value;

                //======================================================================
                if(this._Text == "") this._Text = this.Text;
                switch(this.OperationState)
                {
                    case 0:	//新增
                        this.Text = this._Text + "---新增";

                        // Only the new state resets the input controls and moves focus. This runs
                        // even before initialization, and a DefaultFocus name that matches no
                        // control is ignored.
                        CommonProcess sysTool = new CommonProcess();
                        sysTool.InputControlResume(this);

                        if(this.DefaultFocus != "")
                        {
                            Control tempControl = FindControl(this.DefaultFocus);
                            if(tempControl != null) tempControl.Focus();
                        }
                        break;
                    case 1:	//修改
                        this.Text = this._Text + "---修改";
                        break;
                    case 2:	//浏览
                        this.Text = this._Text + "---浏览";
                        break;
                }
                //======================================================================

                if(this.bInitialize == true)
                {
                    CommonProcess sysTool1 = new CommonProcess();
                    sysTool1.ControlOperationState(this,_OperationState);

                    // 产生一个事件,用于通知外部包装层：操作状态：_OperationState 已改变
                    if (OperationStateChange != null)
                    {
                        OperationStateChange(this, EventArgs.Empty);
                    }
                }
            }
        }

        [Description("InputText外观编码"),Category("新增")]
        public string InputTextStylesCode
        {
            get
            {
                return _InputTextStylesCode;
            }
            set
            {
                _InputTextStylesCode = value;
            }
        }

        [Category("新增"),Description("输入网格名称")]
        public string GridInputName
        {
            get
            {
                return _GridInputName;
            }
            set
            {
                _GridInputName = value;
            }
        }

		[Browsable(false)]
        [Description("修改时的查询条件"),Category("新增")]
        public DataTable QueryCondition
        {
            get
            {
                return this._QueryCondition;
            }
            set
            {
                this._QueryCondition = value;
            }
        }

		[Browsable(false)]
        [Description("查询的数据"),Category("新增")]
        public DataTable  QueryData
        {
            get
            {
                return this._QueryData;
            }
            set
            {
                this._QueryData = value;
            }
        }


        //单据主数据表名称
        [Category("新增"),Description("主数据表名称")]
        public string MainTableName
        {
            get
            {
                return _MainTableName;
            }
            set
            {
                _MainTableName = value;
            }
        }

        //单据关联数据表名称
        [Category("新增"),Description("关系数据表名称")]
        public string ConsignDataTableName
        {
            get
            {
                return _ConsignDataTableName;
            }
            set
            {
                _ConsignDataTableName = value;
            }
        }

		[Category("新增"),Description("单据数据")]
		[Browsable(false)]
		public DataSet GetBillData
		{
			get
			{
				// Each read builds a new CommonProcess and collects the current control values
				// into a DataSet. Before initialization it returns null.
				if(this.bInitialize == true)
				{
					CommonProcess clsCom = new CommonProcess();

                    Control tempControl = FindControl(this.GridInputName);
                    // The grid is attached only when the found control's exact type is GridInput.
                    // A subclass of GridInput fails this check.
                    if (tempControl != null && tempControl.GetType() == typeof(GridInput))
                    {
                        clsCom.BillGridInput = (GridInput)tempControl;
                    }
  
					return clsCom.GetData(this, this.MainTableName);
				}
				else
				{
					return null;
				}
			}
		}

        [Category("新增"),Browsable(false),Description("单据关系数据表")]
        public DataTable BillConsignDataTable
        {
            get
            {
                return this._BillConsignDataTable;
            }
            set
            {
                this._BillConsignDataTable = value;
            }
        }

        [Browsable(false),Description("复制"),Category("新增")]
        public bool Copy
        {
            get
            {
                return _Copy;
            }
            set
            {
                _Copy = value;
            }
        }

        [Description("单据ID、编号设置代码"),Category("新增")]
        public string BillIdNumberCode
        {
            get
            {
                return _BillIdNumberCode;
            }
            set
            {
                _BillIdNumberCode = value;
            }
        }

		[Description("得到会计年月的日期对象代码"),Category("新增")]
		public string GetKyYearPeriodDateObjectCode
		{
            get
            {
                return this._GetKyYearPeriodDateObjectCode;
            }
            set
            {
                this._GetKyYearPeriodDateObjectCode = value;
            }
        }



		[Category("新增"),Description("单据ID对象代码")]
		public string BillIDObjectCode
		{
            get
            {
                return this._BillIDObjectCode;
            }
            set
            {
                this._BillIDObjectCode = value;
            }
        }


		[Category("新增"),Description("单据编号对象代码")]
		public string BillCodeObjectCode
		{
            get
            {
                return this._BillCodeObjectCode;
            }
            set
            {
                this._BillCodeObjectCode = value;
            }
        }
		

		[Category("新增"),Description("审核对象代码")]
		public string CheckObjectCode
		{
            get
            {
                return this._CheckObjectCode;
            }
            set
            {
                this._CheckObjectCode = value;
            }
        }

		[Category("新增"),Description("没有单据明细,可以保存"),DefaultValue(false)]
		public bool NotBillList
		{
            get
            {
                return this._NotBillList;
            }
            set
            {
                this._NotBillList = value;
            }
        }

		#endregion 属性

		#region 方法
		public Control FindControl(string ControlName)
		{
			// Searches for the named control starting from this form as the root.
			return CommonFunction.FindControl(this,ControlName);
		}

		public void BillInputControlResume()
		{
            CommonProcess clsCom = new CommonProcess();
            // Resets the input controls and drops the relation rows, so the next save does not
            // send rows that belong to the previously shown bill.
            clsCom.InputControlResume(this);
            this.BillConsignDataTable = null;
		}	

		public void BillBrowseData(DataSet OutDataSet, bool bReferenceDataOperation)
		{
			// Fills the form from OutDataSet under MainTableName. The copy and reference flags
			// must be set on the helper before BrowseData runs.
			CommonProcess sysTool = new CommonProcess();

            sysTool.CopyOperation = this.Copy;
            sysTool.ReferenceDataOperation = bReferenceDataOperation;
                
            sysTool.BrowseData(this,this.MainTableName,OutDataSet);

        }

		public void BillInitialize()
		{
			try
			{
				// Runs with the current OperationState. Only if this returns does the form count
				// as initialized.
				this.CommonlyInputInitialize(this._InputTextStylesCode, this.OperationState);

				this.bInitialize =true;

				// The title captured here is the one after base initialization, which may differ
				// from the designer text.
				this.sText = this.Text;
				this.Text = this.sText + this.StateText;	//叠加窗口的标题状态描述

				//BackPictureBox 有时会在最前面
				this.Controls.SetChildIndex(this.pbBackGround,this.Controls.Count-1);
			}
			catch(Exception se)
			{
				// Initialization errors are shown to the user and not rethrown, so Load continues
				// with bInitialize still false.
				MessageWindow.Show(se.Message, StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand );
			}
		}

        public bool BillDataValidity()
        {
            // Focus must move to the hidden button before DataValidity reads the controls.
            FocusButton.Focus();
            CommonProcess clsCom = new CommonProcess();
            return clsCom.DataValidity(this);
        }

		/// <summary>
		/// 得到单据ID、编号。
		/// </summary>
		/// <param name="BillCode">单据编号</param>
		/// <param name="BillDate">单据日期</param>
		/// <param name="ItemCode">单据类别</param>
		/// <param name="Option">为True 时,只取得单据ID,其它不处理;为False 时,取得单据ID 和 取得单据编号</param>
		/// <param name="outsBillId">变化后的单据ID</param>
		/// <param name="outsBillCode">变化后的单据编号</param>
		/// <returns>True 成功</returns>
		public bool GetBillIdCode(string BillCode,string BillDate,string ItemCode,bool Option,out string outsBillId,out string outsBillCode)
		{
			// Both outputs start empty so they are defined when the call fails.
			outsBillId = "";
			outsBillCode ="";

			// Request rows in order: BillCode, BillDate, ItemCode, and Option sent as "1" or "0".
			DataTable dtQueryCondition = new DataTable("QueryCondition");
			dtQueryCondition.Columns.Add("Name");
			dtQueryCondition.Columns.Add("Value");
			DataRow drRow = dtQueryCondition.NewRow();

			drRow["Name"] = "BillCode";
			drRow["Value"] = BillCode;
			dtQueryCondition.Rows.Add(drRow);

			drRow = dtQueryCondition.NewRow();
			drRow["Name"] = "BillDate";
			drRow["Value"] = BillDate;
			dtQueryCondition.Rows.Add(drRow);
			
			drRow = dtQueryCondition.NewRow();
			drRow["Name"] = "ItemCode";
			drRow["Value"] = ItemCode;
			dtQueryCondition.Rows.Add(drRow);

			drRow = dtQueryCondition.NewRow();
			drRow["Name"] = "Option";
			drRow["Value"] = Option==true ? "1":"0";
			dtQueryCondition.Rows.Add(drRow);

			AccessDataSet AccDs = new AccessDataSet();

			DataSet dsDataSet=AccDs.CreatInDataSet("GetBillIdCode ");
			dsDataSet.Tables.Add(dtQueryCondition);

			DataSet dsOutDataSet=null;
			if (StaticVariable.sIXVIDEXWebService.Execute(  dsDataSet,ref dsOutDataSet) ==true)
			{
				// Only the first row of the first reply table is read. BillCode is trimmed but
				// BillId is not.
				outsBillCode = dsOutDataSet.Tables[0].Rows[0]["BillCode"].ToString().Trim();
				outsBillId = dsOutDataSet.Tables[0].Rows[0]["BillId"].ToString();

				// The table is removed before Dispose on both paths, so it is no longer part of
				// the disposed request.
				dsDataSet.Tables.Remove(dtQueryCondition);
				dsDataSet.Dispose();

				return true;
			}
			else
			{
				dsDataSet.Tables.Remove(dtQueryCondition);
				dsDataSet.Dispose();

				// On failure, the server's message is read from the first reply row and the form
				// switches to browse mode, which raises OperationStateChange if initialized.
				MessageWindow.Show(dsOutDataSet.Tables[0].Rows[0]["Message"].ToString(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand );
				this.OperationState = 2;

				return false;
			}		
		}

        /// <summary>
        /// Same as the overload above, except that a CompanyID row is sent first.
        /// </summary>
        public bool GetBillIdCode(string CompanyID, string BillCode, string BillDate, string ItemCode, bool Option, out string outsBillId, out string outsBillCode)
        {
            outsBillId = "";
            outsBillCode = "";

            DataTable dtQueryCondition = new DataTable("QueryCondition");
            dtQueryCondition.Columns.Add("Name");
            dtQueryCondition.Columns.Add("Value");
            DataRow drRow = dtQueryCondition.NewRow();

            drRow["Name"] = "CompanyID";
            drRow["Value"] = CompanyID;
            dtQueryCondition.Rows.Add(drRow);

            drRow = dtQueryCondition.NewRow();
            drRow["Name"] = "BillCode";
            drRow["Value"] = BillCode;
            dtQueryCondition.Rows.Add(drRow);

            drRow = dtQueryCondition.NewRow();
            drRow["Name"] = "BillDate";
            drRow["Value"] = BillDate;
            dtQueryCondition.Rows.Add(drRow);

            drRow = dtQueryCondition.NewRow();
            drRow["Name"] = "ItemCode";
            drRow["Value"] = ItemCode;
            dtQueryCondition.Rows.Add(drRow);

            drRow = dtQueryCondition.NewRow();
            drRow["Name"] = "Option";
            drRow["Value"] = Option == true ? "1" : "0";
            dtQueryCondition.Rows.Add(drRow);

            AccessDataSet AccDs = new AccessDataSet();

            DataSet dsDataSet = AccDs.CreatInDataSet("GetBillIdCode ");
            dsDataSet.Tables.Add(dtQueryCondition);

            DataSet dsOutDataSet = null;
            if (StaticVariable.sIXVIDEXWebService.Execute(dsDataSet, ref dsOutDataSet) == true)
            {
                outsBillCode = dsOutDataSet.Tables[0].Rows[0]["BillCode"].ToString().Trim();
                outsBillId = dsOutDataSet.Tables[0].Rows[0]["BillId"].ToString();

                dsDataSet.Tables.Remove(dtQueryCondition);
                dsDataSet.Dispose();

                return true;
            }
            else
            {
                dsDataSet.Tables.Remove(dtQueryCondition);
                dsDataSet.Dispose();

                MessageWindow.Show(dsOutDataSet.Tables[0].Rows[0]["Message"].ToString(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.OperationState = 2;

                return false;
            }
        }

		public bool QueryOperation(string ObjectCode,out DataSet OutDataSet)
		{
			// A null or empty condition returns false with no server call.
			if(this.QueryCondition == null)
			{
				OutDataSet = null;
				return false;
			}
			
			if(this.QueryCondition.Rows.Count < 1)
			{
				OutDataSet = null;
				return false;
			}
			
			// The name is forced because the server request and the Remove calls below both find
			// the table by "QueryCondition".
			this.QueryCondition.TableName = "QueryCondition";

			AccessDataSet AccDs = new AccessDataSet();
			DataSet dsDataSet=AccDs.CreatInDataSet(ObjectCode);

			// QueryCondition is the form's own table. It is removed again on both paths, because a
			// DataTable can belong to only one DataSet and it must be free for the next request.
			dsDataSet.Tables.Add(this.QueryCondition);

			OutDataSet = null;
			if(StaticVariable.sIXVIDEXWebService.Execute( dsDataSet,ref OutDataSet) == true)
			{
				//关联数据
                BillConsignDataTable = OutDataSet.Tables[ConsignDataTableName];

				dsDataSet.Tables.Remove("QueryCondition");
				dsDataSet.Dispose();

				return true;
			}
			else
			{
				dsDataSet.Tables.Remove("QueryCondition");
				dsDataSet.Dispose();

				return false;
			}
		}

		public bool DeleteOperation(string ObjectCode,out DataSet OutDataSet)
		{
			// With no condition, the method returns a new DataSet carrying an exception table and
			// skips the server. An empty condition, unlike in QueryOperation, is still sent.
			if(this.QueryCondition == null)
			{
				OutDataSet = new DataSet();
				new AddExceptionTable(OutDataSet,"","没有查询条件！  ");
				return false;
			}

			this.QueryCondition.TableName = "QueryCondition";

			AccessDataSet AccDs = new AccessDataSet();
			DataSet dsDataSet=AccDs.CreatInDataSet(ObjectCode);

			dsDataSet.Tables.Add(this.QueryCondition);
		
			OutDataSet = null;
			if(StaticVariable.sIXVIDEXWebService.Execute( dsDataSet,ref OutDataSet) == true)
			{
				dsDataSet.Tables.Remove("QueryCondition");
				dsDataSet.Dispose();

				// After the server delete succeeds, the same bill is removed from the local list
				// and the condition moves to the new first row.
				this.DelQueryDataRow();

				return true;
			}
			else
			{
				dsDataSet.Tables.Remove("QueryCondition");
				dsDataSet.Dispose();
				return false;
			}
		}

		public void DelQueryDataRow()
		{
			// Without a list there is nothing left to page to, so the current key is dropped.
			if(this.QueryData == null)
			{
				this.QueryCondition =null;
				return;
			}

			// Matching uses only the first one or two condition rows. Any further rows are
			// ignored.
			string sName1 = this.QueryCondition.Rows[0]["Name"].ToString();
			string sValue1 = this.QueryCondition.Rows[0]["Value"].ToString();
			string sName2 = "";
			string sValue2 = "";

			int intRow = this.QueryCondition.Rows.Count;
			if(intRow > 1)
			{
				sName2 = this.QueryCondition.Rows[1]["Name"].ToString();
				sValue2 = this.QueryCondition.Rows[1]["Value"].ToString();
			}

			// Delete followed by AcceptChanges removes the row from Rows, so later rows shift down
			// one place. i and intCount are decremented so the same index is checked again. For
			// rows A, B, B, C with key B: i=1 removes B, i returns to 1 and removes the next B,
			// then C at index 1 does not match.
			int intCount = this.QueryData.Rows.Count;
			for(int i =0;i < intCount;i ++)
			{
				if(intRow < 2)
				{
					if(this.QueryData.Rows[i][sName1].ToString().Trim() == sValue1)
					{
						this.QueryData.Rows[i].Delete();
						this.QueryData.AcceptChanges();
						i --;
						intCount --;
					}
				}
				else
				{
					if(this.QueryData.Rows[i][sName1].ToString().Trim() == sValue1 &&
						this.QueryData.Rows[i][sName2].ToString().Trim() == sValue2)
					{
						this.QueryData.Rows[i].Delete();
						this.QueryData.AcceptChanges();
						i --;
						intCount --;
					}
				}
			}

			// Moves the key to the first remaining row. If none remain, HeadPage returns false and
			// the next line clears the condition.
			this.HeadPage();		//修改当前查询行

			if(this.QueryData == null || this.QueryData.Rows.Count == 0)	this.QueryCondition =null;
		}

		public bool SaveOperation(string ObjectCode,DataSet dsData,out DataSet OutDataSet)
		{
			// Order of steps: read CompanyID, check the details, fetch the accounting period, move
			// the tables into the request, add relation rows, call the server, then write back the
			// ID and code and rebuild QueryCondition.
			OutDataSet = null;

			#region 单据日期所在的会计年月
			// CompanyID is looked up under the fixed name BillMainDataTable, not MainTableName. A
			// DBNull value passes the null test, but ToString gives an empty string, so the
			// CompanyID row below is then left out.
			DataTable dtTemp=dsData.Tables["BillMainDataTable"];
			string CompanyID="";
			if(dtTemp!=null)
			{
				if(dtTemp.Columns.Contains("CompanyID") && dtTemp.Rows[0]["CompanyID"]!=null)
				{
					CompanyID=dtTemp.Rows[0]["CompanyID"].ToString().Trim();
				}
			}

			#region 获取单据明细
			if(NotBillList==false)
			{
				if(GridInputName.Trim()!="")
				{
                    IXVIDEX.Win.UserControl.GridInput gridDB = (IXVIDEX.Win.UserControl.GridInput)FindControl(GridInputName);
					if(gridDB!=null)
					{
						#region 校验单据明细
						// The detail table is found by the grid's DataTableName. If it is missing
						// or has no rows, the method returns false with a message table and focus
						// on the grid, before any server call.
						DataTable dtDetails=dsData.Tables[gridDB.DataTableName];
						if(dtDetails==null || dtDetails.Rows.Count ==0)
						{
							OutDataSet = new DataSet();
							new AddExceptionTable(OutDataSet,"","单据没有明细数据,不能保存！");
							gridDB.Focus();
							return false;
						}
						#endregion 校验单据明细
					}
				}
			}
			#endregion 获取单据明细

			if(GetKyYearPeriodDateObjectCode.Trim()!="")
			{
				DataTable dt=new DataTable("QueryCondition");
				dt.Columns.Add("Name");
				dt.Columns.Add("Value");
				DataRow dr=dt.NewRow();

				dr["Name"]="Date";
                Control tmpObj = FindControl(GetKyYearPeriodDateObjectCode);
                // A date picker supplies its Value as a short date string. Any other control
                // supplies its Text.
                if (tmpObj.GetType() == typeof(IXVIDEX.Win.UserControl.HDateTimePicker))
                    dr["Value"] = ((IXVIDEX.Win.UserControl.HDateTimePicker)tmpObj).Value.ToShortDateString();
				else
					dr["Value"] = FindControl(GetKyYearPeriodDateObjectCode).Text;
				dt.Rows.Add(dr);

				if(CompanyID!="")
				{
					dr=dt.NewRow();
					dr["Name"]="CompanyID";
					dr["Value"]=CompanyID;
					dt.Rows.Add(dr);
				}

				AccessDataSet AccDs1 = new AccessDataSet();
				DataSet inDataSet1=AccDs1.CreatInDataSet("GetKyYearPeriod");
				inDataSet1.Tables.Add(dt);
				DataSet outDataSet1=null;

				// On success, three columns are added to the header table and its first row is
				// filled. SecondKjYear stays empty unless the reply contains that column.
				if (StaticVariable.sIXVIDEXWebService.Execute(inDataSet1,ref outDataSet1) == true)
				{
					DataTable tTemp;
					tTemp=dsData.Tables[this.MainTableName];
					tTemp.Columns.Add("KjYear");
					tTemp.Columns.Add("Period");
					tTemp.Columns.Add("SecondKjYear");
					DataRow dtRow= tTemp.Rows[0];
					dtRow["KjYear"]=outDataSet1.Tables["ReturnTable"].Rows[0]["KjYear"];
					dtRow["Period"]=outDataSet1.Tables["ReturnTable"].Rows[0]["Period"];
					if(outDataSet1.Tables["ReturnTable"].Columns.Contains("SecondKjYear"))
					{
						dtRow["SecondKjYear"]=outDataSet1.Tables["ReturnTable"].Rows[0]["SecondKjYear"];
					}
					outDataSet1.Dispose();
				}
				else
				{
					inDataSet1.Dispose();
					// The failed reply is handed back so the caller can show the server's message.
					// Nothing is saved.
					OutDataSet = outDataSet1;
					return false;
				}
			}
			#endregion 单据日期所在的会计年月


			AccessDataSet AccDs = new AccessDataSet();
			DataSet dsDataSet=AccDs.CreatInDataSet(ObjectCode);

			// A DataTable belongs to one DataSet, so each table is removed from dsData before it
			// is added to the request. Removal shifts the rest down, so i and intCount are
			// decremented and index 0 is taken every pass. With 3 tables, three passes leave
			// dsData empty.
			int intTableCount = dsData.Tables.Count;
			for(int i = 0; i < intTableCount ; i ++)
			{
				DataTable tTemp=dsData.Tables[i];
				dsData.Tables.Remove(tTemp);
				dsDataSet.Tables.Add(tTemp);
				intTableCount --;
				i --;
			}

			//单据关联数据
			if(BillConsignDataTable != null)
			{
                // Every relation row gets the bill ID from the ID control in that control's
                // FieldName column. A copy is sent, so BillConsignDataTable itself stays free of
                // the request DataSet.
                IXVIDEX.Win.UserControl.MyInputText tempControl = (IXVIDEX.Win.UserControl.MyInputText)FindControl(this.BillIDObjectCode);

				for(int i = 0; i < BillConsignDataTable.Rows.Count; i ++)
				{
					BillConsignDataTable.Rows[i][tempControl.FieldName] = tempControl.Text;
				}
				DataTable dtBillConsign = BillConsignDataTable.Copy();
				dsDataSet.Tables.Add(dtBillConsign);
			}

			if(StaticVariable.sIXVIDEXWebService.Execute(dsDataSet,ref OutDataSet) == true)
			{
				dsDataSet.Dispose();

				#region 处理返回数据
				// Each value is written back only if the reply has a BillIdCode table and the
				// column is present.
				if(OutDataSet.Tables["BillIdCode"]!=null)
				{
					if(OutDataSet.Tables["BillIdCode"].Columns.Contains("BillId")) FindControl(this.BillIDObjectCode).Text = OutDataSet.Tables["BillIdCode"].Rows[0]["BillId"].ToString().Trim(); 
					if(OutDataSet.Tables["BillIdCode"].Columns.Contains("BillCode")) FindControl(this.BillCodeObjectCode).Text = OutDataSet.Tables["BillIdCode"].Rows[0]["BillCode"].ToString().Trim(); 
				}
				#endregion 处理返回数据

				// The key is rebuilt from the controls so that a following QueryOperation reloads
				// the saved bill. If neither object code is set, it ends with zero rows, and
				// QueryOperation then returns false.
				if(this.QueryCondition == null)
				{
					this.QueryCondition  = new DataTable("QueryCondition");
					this.QueryCondition.Columns.Add("Name");
					this.QueryCondition.Columns.Add("Value");
				}
				else
				{
					this.QueryCondition.Clear();
				}

                 
				if(this.QueryConditionObjectCode!="")
				{
					DataRow drRow = this.QueryCondition.NewRow();
					drRow["Name"] = ((IXVIDEX.Win.UserControl.MyInputText)FindControl(this.QueryConditionObjectCode)).FieldName;
					drRow["Value"] = ((IXVIDEX.Win.UserControl.MyInputText)FindControl(this.QueryConditionObjectCode)).TextBoxText.Trim();
					this.QueryCondition.Rows.Add(drRow); 
				}
				if(this.QueryConditionComObjectCode.Trim() != "")
				{
					DataRow drRow = this.QueryCondition.NewRow();
					drRow["Name"] = ((IXVIDEX.Win.UserControl.MyInputText)CommonFunction.FindControl(this,this.QueryConditionComObjectCode)).FieldName;
					drRow["Value"] = ((IXVIDEX.Win.UserControl.MyInputText)CommonFunction.FindControl(this,this.QueryConditionComObjectCode)).TextBoxText.Trim();
					this.QueryCondition.Rows.Add(drRow);
				}
				return true;
			}
			else
			{
				dsDataSet.Dispose();
				return false;
			}
		}

		public bool CheckOperation(string ObjectCode,DataTable dtQueryCondition,out DataSet OutDataSet)
		{
			// The caller's table is added to the request and removed again on both paths, so the
			// caller can reuse it. It must not already belong to another DataSet.
			AccessDataSet AccDs = new AccessDataSet();
			DataSet dsDataSet=AccDs.CreatInDataSet(ObjectCode);
			dsDataSet.Tables.Add(dtQueryCondition);

			OutDataSet = null;
			if(StaticVariable.sIXVIDEXWebService.Execute(dsDataSet,ref OutDataSet) == true)
			{
				dsDataSet.Tables.Remove(dtQueryCondition);
				dsDataSet.Dispose();

				return true;
			}
			else
			{
				dsDataSet.Tables.Remove(dtQueryCondition);
				dsDataSet.Dispose();

				return false;
			}
		}

		public bool PublicServerOperation(string ObjectCode,DataTable dtQueryCondition, out DataSet OutDataSet)
		{
			// Works the same as CheckOperation for any server object code.
			AccessDataSet AccDs = new AccessDataSet();
			DataSet dsDataSet=AccDs.CreatInDataSet(ObjectCode);
			dsDataSet.Tables.Add(dtQueryCondition);

			OutDataSet = null;
            if (StaticVariable.sIXVIDEXWebService.Execute(dsDataSet, ref OutDataSet) == true)
			{
				dsDataSet.Tables.Remove(dtQueryCondition);
				dsDataSet.Dispose();

				return true;
			}
			else
			{
				dsDataSet.Tables.Remove(dtQueryCondition);
				dsDataSet.Dispose();

				return false;
			}
		}

		public bool HeadPage()
		{
			// Moves the key to the first list row and returns true only if the key changed.
			if(this.QueryData == null || this.QueryData.Rows.Count == 0)
			{
				return false;
			}
			else
			{
				DataRow drRow;
				drRow = this.QueryData.Rows[0];

				int intRow = this.QueryCondition.Rows.Count;
				// The key counts as already on the first row only when every condition value
				// equals that row's column text, compared without trimming. The first mismatch
				// breaks out and the copy follows. For example, a key of BillId=7 with first row
				// BillId=3 mismatches and becomes 3.
				for(int i = 0; i < intRow; i ++)
				{
					if(this.QueryCondition.Rows[i]["Value"].ToString() == drRow[this.QueryCondition.Rows[i]["Name"].ToString()].ToString() )
					{
						if(i == intRow-1) return false;
					}
					else break;
				}

				// With zero condition rows, neither loop runs and the method returns true.
				for(int i = 0; i < intRow; i ++)
				{
					this.QueryCondition.Rows[i]["Value"] = drRow[this.QueryCondition.Rows[i]["Name"].ToString()];
				}

				return true;
			}
		}

		public bool EndPage()
		{
			// Works the same as HeadPage, but moves to the last row.
			if(this.QueryData == null || this.QueryData.Rows.Count == 0)
			{
				return false;
			}
			else
			{
				DataRow drRow;
				drRow = this.QueryData.Rows[this.QueryData.Rows.Count-1];

				int intRow = this.QueryCondition.Rows.Count;
				for(int i = 0; i < intRow; i ++)
				{
					if(this.QueryCondition.Rows[i]["Value"].ToString() == drRow[this.QueryCondition.Rows[i]["Name"].ToString()].ToString() )
					{
						if(i == intRow-1) return false;
					}
					else break;
				}

				for(int i = 0; i < intRow; i ++)
				{
					this.QueryCondition.Rows[i]["Value"] = drRow[this.QueryCondition.Rows[i]["Name"].ToString()];
				}

				return true;
			}
		}


		public bool TopPage()
		{
			if(this.QueryData != null && this.QueryData.Rows.Count != 0)
			{
				int intCount = this.QueryData.Rows.Count;
				int intRow = this.QueryCondition.Rows.Count;
				bool bContinue = false;
				DataRow drRow = null;

				// Scans from the top for the row matching every key value, with both sides
				// trimmed, then takes the row above it. With rows 3, 5, 7 and key 5, the match is
				// at i=1 and the key becomes 3. A match at i=0 returns false. If no row matches,
				// drRow stays null and the method returns false.
				for(int i = 0; i < intCount; i ++)
				{
					DataRow drRow1 = this.QueryData.Rows[i];
					for(int j = 0; j < intRow; j ++)
					{
						if(this.QueryCondition.Rows[j]["Value"].ToString().Trim() == drRow1[this.QueryCondition.Rows[j]["Name"].ToString()].ToString().Trim() )
						{
							if(j == intRow-1) 
							{
								if(i != 0)
								{
									drRow = this.QueryData.Rows[i-1];
									bContinue = true;
								}
								else
								{
									return false;	//说明当前已是第一行
								}
							}
						}
						else break;
					}
					if(bContinue == true)	break;
				}
				if(drRow != null)
				{
					for(int i = 0; i < this.QueryCondition.Rows.Count; i ++)
						this.QueryCondition.Rows[i]["Value"] = drRow[this.QueryCondition.Rows[i]["Name"].ToString()];

					return true;
				}
			}
			return false;			//存在第一行的情况,但上面已进行控制,正式进行检测也可以预防以后不能向上翻页的情况
		}

		public bool DownPage()
		{
			if(this.QueryData != null && this.QueryData.Rows.Count != 0)
			{
				int intCount = this.QueryData.Rows.Count;
				int intRow = this.QueryCondition.Rows.Count;
				bool bContinue = false;
				DataRow drRow = null;

				// Scans from the bottom and takes the row below the match. With rows 3, 5, 7 and
				// key 5, the match is at i=1 and the key becomes 7. A match on the last row
				// returns false.
				for(int i = intCount-1; i >= 0 ; i --)
				{
					DataRow drRow1 = this.QueryData.Rows[i];
					for(int j = 0; j < intRow; j ++)
					{
						if(this.QueryCondition.Rows[j]["Value"].ToString().Trim() ==  drRow1[this.QueryCondition.Rows[j]["Name"].ToString()].ToString().Trim() )
						{
							if(j == intRow-1) 
							{
								if(i != intCount -1)
								{
									drRow = this.QueryData.Rows[i+1];
									bContinue =true;
								}
								else
								{
									return false;	//说明已是与末行
								}
							}
						}
						else break;
					}
					if(bContinue == true)	break;
				}

				if(drRow != null)
				{
					for(int i = 0; i < this.QueryCondition.Rows.Count; i ++)
						this.QueryCondition.Rows[i]["Value"] = drRow[this.QueryCondition.Rows[i]["Name"].ToString()];

					return true;
				}
			}
			return false;			//存在末行的情况,但上面已进行控制,正式进行检测也可以预防以后不能向下翻页的情况
		}



		#endregion 方法

        private void FrmBill_Load(object sender, EventArgs e)
        {
            BillInitialize();

            // Re-assigning 0 after BillInitialize runs the setter again with bInitialize true.
            // This applies ControlOperationState and raises OperationStateChange, which were
            // skipped for any earlier assignment.
            if (this.OperationState == 0)
            {
                this.OperationState = 0;
            }
        }

        private void toolBarBase_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
			//打印
			if (e.Button.Equals(PrintButton))
			{
				this.PrintButtonOperation();
			}
				//打印预览
			else if (e.Button.Equals(PrintViewButton))
			{
				this.PrintViewButtonOperation();
			}


        }

		#region 打印和打印预览事件
		/// <summary>
		/// 单据打印预览
		/// </summary>
		private void PrintViewButtonOperation()
		{
			try
			{
				// The grid is passed as found by name, which may be null. Preview errors are shown
				// in a message window.
				Control ctrSourceList =CommonFunction.FindControl(this,this.GridInputName);

				PrintViewOperation(this.InputTextStylesCode,ctrSourceList);
			}
			catch(Exception se)
			{
				MessageWindow.Show(se.Message, StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand );
			}
		}

		/// <summary>
		/// 单据打印
		/// </summary>
		private void PrintButtonOperation()
		{
			Control ctrSourceList =CommonFunction.FindControl(this,this.GridInputName);
			PrintOperation(this.InputTextStylesCode,ctrSourceList);
		}
		#endregion 打印和打印预览事件

	}
}
