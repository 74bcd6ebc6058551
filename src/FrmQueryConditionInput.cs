/*
 * Collects query conditions on a form, restores the last conditions used and saves them again
 * after each build. On Load it sets up the controls from InputControlsStylesCode and fills combo
 * lists for the condition grid. If ReadLog is set, it then reloads
 * RunLog\<InputControlsStylesCode>.QC, the file that SaveLog writes. When the cursor enters the
 * grid's value column, the data type and lookup of that column are set from the field chosen in
 * the same row. CreateQueryConditionString (through CommonProcess) and CreateGridQueryCondition
 * (by reading grid cells directly) each fill QueryCondition and then call SaveLog. Cancel sets
 * QueryCondition to null before closing.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using IXVIDEX.Win.Common;
using C1.Win.C1FlexGrid;

namespace IXVIDEX.Win.Frm
{
	/// <summary>
	/// FrmQueryConditionInput 的摘要说明。
	/// </summary>
	public class FrmQueryConditionInput : FrmBaseInput
	{
        /// <summary>
        /// Holds the result of the last build. Cancel sets it to null, so a caller reading it after
        /// the form closes can tell a cancel apart from a result.
        /// </summary>
        DataSet _QueryCondition = null;
        /// <summary>
        /// Only CreateQueryConditionString sets this, from a CreateQueryCondition pass with type 2.
        /// </summary>
        DataSet _TitleCondition = null;


        /// <summary>
        /// No click handler is attached to this button or to OkButton in this class.
        /// CreateQueryConditionString only moves focus to OkButton.
        /// </summary>
        public IXVIDEX.Win.UserControl.XPButton DefaultButton;
        public IXVIDEX.Win.UserControl.XPButton OkButton;
        /// <summary>
        /// This is the only button wired here, to CancelButton_Click.
        /// </summary>
        IXVIDEX.Win.UserControl.XPButton CancelOperationButton;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;

		public FrmQueryConditionInput()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit Dispose call. The finalizer path goes
			// straight to the base.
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmQueryConditionInput));
            this.DefaultButton = new IXVIDEX.Win.UserControl.XPButton();
            this.OkButton = new IXVIDEX.Win.UserControl.XPButton();
            this.CancelOperationButton = new IXVIDEX.Win.UserControl.XPButton();
            this.SuspendLayout();
            // 
            // DefaultButton
            // 
            this.DefaultButton.BtnShape = IXVIDEX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.DefaultButton.BtnStyle = IXVIDEX.Win.UserControl.emunType.XPStyle.Default;
            this.DefaultButton.Location = new System.Drawing.Point(8, 192);
            this.DefaultButton.Name = "DefaultButton";
            this.DefaultButton.Size = new System.Drawing.Size(77, 22);
            this.DefaultButton.TabIndex = 9;
            this.DefaultButton.Text = "默认(&D)";
            // 
            // OkButton
            // 
            this.OkButton.BtnShape = IXVIDEX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.OkButton.BtnStyle = IXVIDEX.Win.UserControl.emunType.XPStyle.Default;
            this.OkButton.Location = new System.Drawing.Point(168, 192);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(77, 22);
            this.OkButton.TabIndex = 10;
            this.OkButton.Text = "确定(&O)";
            // 
            // CancelOperationButton
            // 
            this.CancelOperationButton.BtnShape = IXVIDEX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.CancelOperationButton.BtnStyle = IXVIDEX.Win.UserControl.emunType.XPStyle.Default;
            this.CancelOperationButton.Location = new System.Drawing.Point(256, 192);
            this.CancelOperationButton.Name = "CancelOperationButton";
            this.CancelOperationButton.Size = new System.Drawing.Size(77, 22);
            this.CancelOperationButton.TabIndex = 11;
            this.CancelOperationButton.Text = "取消(&C)";
            this.CancelOperationButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // FrmQueryConditionInput
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
            this.ClientSize = new System.Drawing.Size(344, 227);
            this.Controls.Add(this.CancelOperationButton);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.DefaultButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmQueryConditionInput";
            this.Text = "FrmQueryCondition";
            this.Load += new System.EventHandler(this.FrmQueryConditionInput_Load);
            this.InputGridAfterRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.FrmQueryConditionInput_InputGridAfterRowColChange);
            this.ResumeLayout(false);

        }
		#endregion

    
        #region 属性

        /// <summary>
        /// This code does two jobs. It selects the control layout in CommonlyInputInitialize on
        /// Load, and it names the saved file RunLog\&lt;code&gt;.QC. Forms that share a code
        /// therefore overwrite each other's saved conditions.
        /// </summary>
        string _InputControlsStylesCode = string.Empty;
        /// <summary>
        /// 控件组外观
        /// </summary>
        [System.ComponentModel.Category("新增")]
        [System.ComponentModel.Description("控件组外观编码")]
        public string InputControlsStylesCode
        {
            get{ return _InputControlsStylesCode; }
            set{ _InputControlsStylesCode = value; }
        }

        /// <summary>
        /// 查询条件
        /// </summary>
        [System.ComponentModel.Category("新增")]
        [System.ComponentModel.Description("查询条件")]
        public DataSet QueryCondition
        {
            get{ return _QueryCondition; }
            set{ _QueryCondition = value; }
        }

        /// <summary>
        /// 查询条件
        /// </summary>
        [System.ComponentModel.Category("新增")]
        [System.ComponentModel.Description("查询条件")]
        public DataSet TitleCondition
        {
            get{ return _TitleCondition; }
            set{ _TitleCondition = value; }
        }


        /// <summary>
        /// When this is empty, Load skips the combo setup, the row/col handler ignores every grid,
        /// and CreateGridQueryCondition builds no table.
        /// </summary>
        string _QcInputGridName = string.Empty;
        /// <summary>
        /// 查询条件录入网格名称
        /// </summary>
        [System.ComponentModel.Category("新增")]
        [System.ComponentModel.Description("查询条件录入网格名称")]
        public string QcInputGridName
        {
            get{ return _QcInputGridName; }
            set{ _QcInputGridName = value; }
        }


        /// <summary>
        /// This must equal a grid column name. The same name plus "data" selects the field lookup
        /// table in StylesDatas that the row/col handler reads.
        /// </summary>
        string _FieldColName = "FieldColName";
        /// <summary>
        /// 字段列名称
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("新增")]
        [System.ComponentModel.Description("字段列名称")]
        public string FieldColName
        {
            get{ return _FieldColName; }
            set{ _FieldColName = value; }
        }

        
        /// <summary>
        /// Both the row/col handler and CreateGridQueryCondition find the value column by this
        /// name.
        /// </summary>
        string _ValueColName = "ValueColName";
        /// <summary>
        /// 值列名称
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("新增")]
        [System.ComponentModel.Description("值列名称")]
        public string ValueColName
        {
            get{ return _ValueColName; }
            set{ _ValueColName = value; }
        }


        string _QueryConnectionTypeColName = "QcTypeColName";
        /// <summary>
        /// 查询条件类型列名称
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("新增")]
        [System.ComponentModel.Description("查询条件类型列名称")]
        public string QueryConnectionTypeColName
        {
            get{ return _QueryConnectionTypeColName; }
            set{ _QueryConnectionTypeColName = value; }
        }


        /// <summary>
        /// CreateGridQueryCondition rejects an empty cell in this column on every data row except
        /// the last, so only the last condition may omit its connector.
        /// </summary>
        string _LogisticConnectionTypeColName = "LcTypeColName";
        /// <summary>
        /// 逻辑查询关系类型列名称
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("新增")]
        [System.ComponentModel.Description("逻辑查询关系类型列名称")]
        public string LogisticConnectionTypeColName
        {
            get{ return _LogisticConnectionTypeColName; }
            set{ _LogisticConnectionTypeColName = value; }
        }


        /// <summary>
        /// Only the row/col handler reads this property. CreateGridQueryCondition reads a column
        /// literally named "DataType".
        /// </summary>
        string _DataTypeFieldName = "DataType";
        /// <summary>
        /// 数据类型字段名称
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("新增")]
        [System.ComponentModel.Description("数据类型字段名称")]
        public string DataTypeFieldName
        {
            get{ return _DataTypeFieldName; }
            set{ _DataTypeFieldName = value; }
        }

        /// <summary>
        /// When true, Load restores the conditions from the .QC file. When false, or when the
        /// restore throws, Load only calls InputControlResume.
        /// </summary>
        bool _ReadLog = true;
        /// <summary>
        /// 启动时读日志信息
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("新增")]
        [System.ComponentModel.Description("启动时读日志信息")]
        public bool ReadLog
        {
            get{ return _ReadLog; }
            set{ _ReadLog = value; }
        }
        #endregion

        #region 公共过程
        /// <summary>
        /// Reads the current control values with CreateQueryCondition type 1 and overwrites
        /// StartupPath\RunLog\&lt;InputControlsStylesCode&gt;.QC as XML. Any exception here is
        /// swallowed, so a failed save never changes the true result of its callers.
        /// </summary>
        private void SaveLog()
        {
            try
            {
                string sPath = Application.StartupPath;
                DirectoryInfo TdirectoryInfo = new DirectoryInfo(sPath + "\\RunLog");
                // The folder is created on the first save. Load does not create it; there, a
                // missing folder or file ends in the catch fallback.
                if (!TdirectoryInfo.Exists)
                {
                    TdirectoryInfo.Create();
                }

                CommonProcess TCommonProcess = new CommonProcess();

                TCommonProcess.CreateQueryConditionType = 1;
                DataSet TQueryCondition = TCommonProcess.CreateQueryCondition(this);
                TQueryCondition.WriteXml(TdirectoryInfo.ToString() + "\\" + InputControlsStylesCode + ".QC");
            }
            catch { }
        }
        #endregion

        #region 类方法
        /// <summary>
        /// 寻找控件
        /// </summary>
        /// <param name="ControlName">控件名称</param>
        /// <returns>Controls</returns>
        public Control FindControl(string ControlName)
        {
            return CommonFunction.FindControl(this, ControlName);
        }
        /// <summary>
        /// 控件恢复
        /// </summary>
        public void InputControlResume()
        {
            CommonProcess TCommonProcess = new CommonProcess();
            TCommonProcess.InputControlResume(this);
        }

        /// <summary>
        /// 创建查询条件字符串
        /// </summary>
        /// <returns></returns>
        public bool CreateQueryConditionString()
        {
            // Focus moves to OkButton before the controls are read, so any control still being
            // edited loses focus first.
            this.OkButton.Focus();

            CommonProcess TCommonProcess = new CommonProcess();

            // If validation fails, the method returns false; QueryCondition and TitleCondition
            // keep their old values and nothing is saved.
            if(!TCommonProcess.DataValidity(this))return false;
            
            TCommonProcess.CreateQueryConditionType = 0;
            this.QueryCondition = TCommonProcess.CreateQueryCondition(this);

            // A second CommonProcess instance is used for the title pass, so type 2 is set on a
            // fresh object rather than on the one that just ran type 0.
            CommonProcess ACommonProcess = new CommonProcess();
            ACommonProcess.CreateQueryConditionType = 2;
            TitleCondition = ACommonProcess.CreateQueryCondition(this);

            // Saving happens only after both builds have finished.
            SaveLog();
            return true;
        }
        #endregion

        #region 窗体事件处理

        private void FrmQueryConditionInput_Load(object sender, System.EventArgs e)
        {
            this.StateExplain = false;
            // The controls are built from the style code before the grid is searched for by name,
            // because FindControl needs them to exist.
            CommonlyInputInitialize(this.InputControlsStylesCode, 0);

            UserControl.GridInput ATGridInput;

            if (QcInputGridName.Trim() != string.Empty)
            {
                ATGridInput = this.FindControl(QcInputGridName) as UserControl.GridInput;
                if(ATGridInput != null)
                {
                    // Every combo editor the grid opens is switched to list-only entry in
                    // _GridInput_SetupEditor.
                    ATGridInput.SetupEditor += new RowColEventHandler(this._GridInput_SetupEditor);

                    // Column 0 is not examined. CreateGridQueryCondition starts at Cols.Fixed
                    // instead.
                    for(int i = 1;i< ATGridInput.Cols.Count;i++)
                    {
                        string sColName = ATGridInput.Cols[i].Name;
                        string sFieldName = ATGridInput.Colmns[sColName].FieldsName;

                        if(ATGridInput.Colmns[sColName].ReturnClientData)
                        {
                            // The lookup table for a column is named after it plus "data". For
                            // example, rows named A and B produce the combo list " |A|B", with a
                            // blank item ahead of the names.
                            DataTable Title = ATGridInput.StylesDatas.Tables[sColName + "data"];

                            string sDataList = string.Empty;
                            sDataList = " ";
                            foreach(DataRow Row in Title.Rows)
                            {
                                sDataList = sDataList + "|" + Row["Name"].ToString().Trim();
                            }

                            ATGridInput.Cols[i].ComboList = sDataList;
                        }
                    }
                }
            }

            try 
            {
                // ReadXml throws when the file or folder does not exist, for example on a first
                // run. The catch below then falls back to a plain InputControlResume.
                if(ReadLog)
                {
                    string sPath = Application.StartupPath;
                    DirectoryInfo TdirectoryInfo = new DirectoryInfo(sPath + "\\RunLog");
                   
                    DataSet ConditionSet = new DataSet();
                    ConditionSet.ReadXml(TdirectoryInfo.ToString() + "\\" + InputControlsStylesCode + ".QC");
                    // A file that loads with no tables returns here without calling
                    // InputControlResume at all.
                    if(ConditionSet.Tables.Count==0)return;

                    CommonProcess TCommonProcess = new CommonProcess();
                    // The saved set is loaded under the name "QueryCondition", and the
                    // QueryConditionForm flag is set before the resume that applies it to the
                    // controls.
                    TCommonProcess.BrowseRowData(this, "QueryCondition", ConditionSet);
                    TCommonProcess.QueryConditionForm = true;
                    TCommonProcess.InputControlResume(this);
                }
                else
                {
                    CommonProcess TCommonProcess = new CommonProcess();
                    TCommonProcess.InputControlResume(this);

                }
            }
            catch 
            {
                // On any failure while restoring, the controls are still resumed, but without
                // saved values.
                CommonProcess TCommonProcess = new CommonProcess();
                TCommonProcess.InputControlResume(this);
            }
            
        }

        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            // Null is the cancel signal for callers of QueryCondition.
            QueryCondition = null;
            Close();
        }

        private void FrmQueryConditionInput_InputGridAfterRowColChange(object sender, RangeEventArgs e)
        {
            // The base form raises this event for its input grids. Only the grid named
            // QcInputGridName is handled.
            UserControl.GridInput TGridInput = sender as UserControl.GridInput;
            if(QcInputGridName.Trim() != TGridInput.Name)return;

            // Fixed header rows hold no conditions.
            if(TGridInput.Row < TGridInput.Rows.Fixed)return;

            // The value column is reconfigured only when the cursor lands on it, so changing the
            // field cell alone does not update the value column until the user moves into it.
            if(TGridInput.Cols[TGridInput.Col].Name == ValueColName)
            {
                if(TGridInput[TGridInput.Row,FieldColName] != null && TGridInput[TGridInput.Row,FieldColName].ToString().Trim()!="")
                {
                                        
                    DataTable Title = TGridInput.StylesDatas.Tables[FieldColName + "data"];
                    // Quotes are doubled for the DataTable.Select filter. A field named It's gives
                    // the filter Name='It''s'.
                    DataRow[] rows = Title.Select("Name='" + (TGridInput[TGridInput.Row,FieldColName]).ToString().Trim().Replace("'", "''") + "'");
                    if(rows.Length>0)
                    {

                        string sHelpCode = rows[0]["HelpCode"].ToString().Trim();
                        int iType = int.Parse(rows[0][DataTypeFieldName].ToString());

                        TGridInput.Colmns[ValueColName].DataType=iType;
                        // Types 2, 4, 5 and 6 all set the value column to DataType 2. For example,
                        // a field of type 5 gives the column type 2, while types such as 1, 3 and
                        // 7 are kept as they are.
                        if( iType ==2 || iType ==4 || iType ==5 || iType ==6)
                        {
                            TGridInput.Colmns[ValueColName].DataType = 2;
                        }

                        // A non-empty help code ties the value cell to that lookup and gives it
                        // the combo list "|...". Without a help code, both are cleared, so a stale
                        // lookup from an earlier row does not carry over.
                        if(sHelpCode!=string.Empty)
                        {
                            TGridInput.Colmns[ValueColName].ConsultCode = sHelpCode;
                            TGridInput.Cols[ValueColName].ComboList = "|...";
                        }
                        else
                        {
                            TGridInput.Colmns[ValueColName].ConsultCode = string.Empty;
                            TGridInput.Cols[ValueColName].ComboList = string.Empty;
                        }
                    }
                }
                else
                {
                    // With no field chosen, the value column loses its lookup and goes back to
                    // data type 0.
                    TGridInput.Colmns[ValueColName].ConsultCode = string.Empty;
                    TGridInput.Cols[ValueColName].ComboList = "";
                    TGridInput.Colmns[ValueColName].DataType = 0;
                }

            }

        }
        private void _GridInput_SetupEditor(object sender, RowColEventArgs e)
        {
            UserControl.GridInput TGridInput = sender as UserControl.GridInput;

            // Only combo editors are changed. DropDownList limits entry to the items in the list,
            // such as those filled in on Load.
            ComboBox cbo = TGridInput.Editor as ComboBox;
            if (cbo != null)
            {
                cbo.DropDownStyle = ComboBoxStyle.DropDownList;
            }

        }

        #endregion

        #region 硬编码创建查询条件
        /// <summary>
        /// Builds the QueryCondition table straight from the grid cells, one table row per data
        /// row. On any bad cell it shows an error, moves the cursor to that cell and returns false,
        /// leaving QueryCondition unchanged. When QcInputGridName is empty, no table is built, but
        /// the method still saves and returns true.
        /// </summary>
        public bool CreateGridQueryCondition()
        {

            if (QcInputGridName.Trim() != string.Empty)
            {
                UserControl.GridInput TGridInput = 
                    this.FindControl(QcInputGridName) as UserControl.GridInput;
                // The grid's own validation runs first. On failure, nothing is built and nothing
                // is saved.
                if(!TGridInput.DataValidity())return false;

                // All six columns are untyped strings, so numbers and dates are kept as the
                // trimmed text that was typed.
                DataTable TTable = new DataTable("QueryCondition");
                TTable.Columns.Add("Name");
                TTable.Columns.Add("Value");
                TTable.Columns.Add("FieldName");
                TTable.Columns.Add("DataType");
                TTable.Columns.Add("QueryConnectionType");
                TTable.Columns.Add("ConnectionType");


                int RowStart = TGridInput.Rows.Fixed;
                int Colmns = TGridInput.Cols.Count;
                int ColmnsStart = TGridInput.Cols.Fixed;

                // For example, with 1 fixed row and 3 data rows, RowIndex runs from 1 to 3 and
                // RowsCount - 1 is 3, the last data row.
                int RowsCount = TGridInput.AvailabilityDataRows + RowStart;
                for(int RowIndex = RowStart; RowIndex < RowsCount; RowIndex++)
                {
                    DataRow NewRow = TTable.NewRow();
                    // Holds the data type of the field chosen in this row. A row whose field
                    // column matches nothing takes its value unchecked.
                    int iDataType = 0;

                    // Columns are read left to right, so the field column must sit before the
                    // value column; otherwise the value goes unchecked.
                    for(int ColIndex = ColmnsStart; ColIndex < Colmns; ColIndex++)
                    {
                        string ColName = TGridInput.Cols[ColIndex].Name.Trim();
                        string ColText = TGridInput.Cols[ColIndex].Caption.Trim();
                        bool ReturnClientData = TGridInput.Colmns[ColName].ReturnClientData;
                        // Lookup columns are matched by display name against their "data" table.
                        // All other columns are free text, and only the value column among them is
                        // read.
                        if(ReturnClientData)
                        {
                            DataTable Title = TGridInput.StylesDatas.Tables[ColName + "data"];
                            string sHelpCode = string.Empty;
                            if(TGridInput[RowIndex,ColName]!=null)sHelpCode = TGridInput[RowIndex,ColName].ToString().Trim();
                            
                            if(sHelpCode == string.Empty)
                            {
                                // For example, with 3 data rows starting at index 1, an empty
                                // connector is rejected on rows 1 and 2 but accepted on row 3.
                                if(LogisticConnectionTypeColName == ColName && RowIndex != RowsCount-1)
                                {
                                    // The row number in the message is the grid row index, which
                                    // includes the fixed rows.
                                    IXVIDEX.Win.Common.MessageWindow.Show("第(" + RowIndex + ")行,\"" + ColText + "\"不能为空",
                                        Common.StaticVariable.MessageBoxTitle,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);

                                    TGridInput.Row = RowIndex;
                                    TGridInput.Col = ColIndex;

                                    TGridInput.Focus();
                                    return false;
                                }
                            
                            
                            }
                            // An empty cell on a column that is not rejected is still looked up.
                            // Unless the table has a row with an empty Name, nothing is written
                            // for that column.
                            DataRow[] rows = Title.Select("Name='" + sHelpCode.Replace("'", "''") + "'");


                            if(rows.Length>0)
                            {
                                if(FieldColName == ColName)
                                {
                                    // Name receives the grid row index, not the field's display
                                    // text. FieldName receives the lookup's Value.
                                    NewRow["Name"] = RowIndex;
                                    NewRow["FieldName"] = rows[0]["Value"];
                                    NewRow["DataType"]=rows[0]["DataType"];
                                    iDataType = int.Parse(rows[0]["DataType"].ToString());
                                }
                                if(QueryConnectionTypeColName == ColName)
                                {
                                    NewRow["QueryConnectionType"]=rows[0]["Value"];
                                }
                                if(LogisticConnectionTypeColName == ColName)
                                {
                                    NewRow["ConnectionType"] = rows[0]["Value"];
                                }
                            }
                        }
                        else
                        {
                            if(ValueColName == ColName)
                            {
                                if(TGridInput[RowIndex,ColName]!=null)
                                {
                                    string strValue = TGridInput[RowIndex,ColName].ToString().Trim();
                                    if(strValue!=string.Empty)
                                    {
                                        try
                                        {
                                            // The parse results are discarded; only the check
                                            // matters. Types 1, 2, 4, 5 and 6 must parse as
                                            // decimal, type 3 as DateTime, and type 7 must be
                                            // exactly "0" or "1". Any other type, including 0 for
                                            // an unmatched field, accepts any text.
                                            if( iDataType ==1 || iDataType ==2 || iDataType ==4 || iDataType ==5 || iDataType ==6 )
                                            {
                                                decimal.Parse(strValue);
                                            }
                                            if(iDataType == 3)
                                            {
                                                System.DateTime.Parse(strValue);
                                            }
                                            if(iDataType == 7)
                                            {
                                                if(strValue!="0" && strValue!="1")
                                                {
                                                    IXVIDEX.Win.Common.MessageWindow.Show("第(" + RowIndex + ")行,\"" + ColText + "\"输入错误",
                                                        Common.StaticVariable.MessageBoxTitle,
                                                        MessageBoxButtons.OK,
                                                        MessageBoxIcon.Error);
                                                    TGridInput.Row = RowIndex;
                                                    TGridInput.Col = ColIndex;

                                                    TGridInput.Focus();
                                                    return false;

                                                }
                                            }
                                        }
                                        catch
                                        {
                                            // A decimal or DateTime parse failure lands here, with
                                            // the same message and cursor move as the type 7
                                            // check.
                                            IXVIDEX.Win.Common.MessageWindow.Show("第(" + RowIndex + ")行,\"" + ColText + "\"输入错误",
                                                Common.StaticVariable.MessageBoxTitle,
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Error);
                                            TGridInput.Row = RowIndex;
                                            TGridInput.Col = ColIndex;

                                            TGridInput.Focus();
                                            return false;
                                        }
                                    }
                                    // An empty value is stored as an empty string. A null cell
                                    // leaves Value unset.
                                    NewRow["Value"] = strValue;
                                
                                }
                            }
                        }

                    }
                    // Each data row is added even if some of its columns found no match in the
                    // lookup.
                    TTable.Rows.Add(NewRow);
                }

                // Any earlier QueryCondition is replaced by a new set holding only this one table.
                QueryCondition = new DataSet();
                QueryCondition.Tables.Add(TTable);

            
            }

            // The save runs even when no grid name was set and no table was built.
            SaveLog();
            return true;
        }
        #endregion
	}
}
