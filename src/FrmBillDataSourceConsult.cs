/*
 * Shows a lookup dialog for bill data sources: the condition inputs in QueryConditionGroupBox are
 * validated, turned into a query-condition table and sent with ServerQueryOperationObjectCode to
 * the web service. The result table named QueryReturnTableName is bound to the GridInput found by
 * GridName, with a boolean select column. All-select and all-clear then tick or untick that
 * column. The grid is not created here; it must be reachable by name through FindControl when a
 * query or selection runs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using IXVIDEX.Win.Common;
using IXVIDEX.Win.UserControl;
using System.Data;

namespace IXVIDEX.Win.Frm
{
    /// <summary>
    /// 单据数据源参照类
    /// </summary>
    public class FrmBillDataSourceConsult : IXVIDEX.Win.Frm.FrmBaseInput
    {
        #region 组件设计器变量
        private System.Windows.Forms.GroupBox QueryConditionGroupBox;
        public IXVIDEX.Win.UserControl.XPButton AllSelectButton;
        public IXVIDEX.Win.UserControl.XPButton AllClearButton;
        public IXVIDEX.Win.UserControl.XPButton OkButton;
        public IXVIDEX.Win.UserControl.XPButton CancelOperationButton;
        private IXVIDEX.Win.UserControl.XPButton DefaultButton;
        public IXVIDEX.Win.UserControl.XPButton QueryButton;
        private System.ComponentModel.Container components = null;
        #endregion

        #region 字段
        private string _InputTextStylesCode = string.Empty;
        private string _ServerQueryOperationObjectCode = string.Empty;
        private string _QueryReturnTableName = string.Empty;
        /// <summary>
        /// Default names of controls looked up at run time; changing them requires a control with
        /// the new name to exist, since lookups are cast straight to GridInput.
        /// </summary>
        private string _GridName = "Grid";
        private string _ConsignGridName = "ConsignGrid";
        /// <summary>
        /// Column written with true/false by AllSelect and AllClear, and handed to the grid as its
        /// select column after each query.
        /// </summary>
        private string _SelectColumnName = "Select";
        private DataSet _SelectData = null;
        #endregion

        #region 构造函数
        public FrmBillDataSourceConsult()
        {
            InitializeComponent();
        }
        #endregion

        #region 释放资源
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region 组件设计器生成的代码
        private void InitializeComponent()
        {
            this.QueryConditionGroupBox = new System.Windows.Forms.GroupBox();
            this.QueryButton = new IXVIDEX.Win.UserControl.XPButton();
            this.DefaultButton = new IXVIDEX.Win.UserControl.XPButton();
            this.AllSelectButton = new IXVIDEX.Win.UserControl.XPButton();
            this.CancelOperationButton = new IXVIDEX.Win.UserControl.XPButton();
            this.OkButton = new IXVIDEX.Win.UserControl.XPButton();
            this.AllClearButton = new IXVIDEX.Win.UserControl.XPButton();
            this.QueryConditionGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // QueryConditionGroupBox
            // 
            this.QueryConditionGroupBox.Controls.Add(this.QueryButton);
            this.QueryConditionGroupBox.Controls.Add(this.DefaultButton);
            this.QueryConditionGroupBox.Location = new System.Drawing.Point(0, 0);
            this.QueryConditionGroupBox.Name = "QueryConditionGroupBox";
            this.QueryConditionGroupBox.Size = new System.Drawing.Size(592, 72);
            this.QueryConditionGroupBox.TabIndex = 0;
            this.QueryConditionGroupBox.TabStop = false;
            this.QueryConditionGroupBox.Text = "查询条件";
            // 
            // QueryButton
            // 
            this.QueryButton.BtnShape = IXVIDEX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.QueryButton.BtnStyle = IXVIDEX.Win.UserControl.emunType.XPStyle.Default;
            this.QueryButton.Location = new System.Drawing.Point(504, 40);
            this.QueryButton.Name = "QueryButton";
            this.QueryButton.Size = new System.Drawing.Size(77, 23);
            this.QueryButton.TabIndex = 7;
            this.QueryButton.Text = "查询(&Q)";
            this.QueryButton.Click += new System.EventHandler(this.QueryButton_Click);
            // 
            // DefaultButton
            // 
            this.DefaultButton.BtnShape = IXVIDEX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.DefaultButton.BtnStyle = IXVIDEX.Win.UserControl.emunType.XPStyle.Default;
            this.DefaultButton.Location = new System.Drawing.Point(504, 16);
            this.DefaultButton.Name = "DefaultButton";
            this.DefaultButton.Size = new System.Drawing.Size(77, 23);
            this.DefaultButton.TabIndex = 6;
            this.DefaultButton.Text = "默认";
            this.DefaultButton.Click += new System.EventHandler(this.DefaultButton_Click);
            // 
            // AllSelectButton
            // 
            this.AllSelectButton.BtnShape = IXVIDEX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.AllSelectButton.BtnStyle = IXVIDEX.Win.UserControl.emunType.XPStyle.Default;
            this.AllSelectButton.Location = new System.Drawing.Point(16, 296);
            this.AllSelectButton.Name = "AllSelectButton";
            this.AllSelectButton.Size = new System.Drawing.Size(64, 23);
            this.AllSelectButton.TabIndex = 5;
            this.AllSelectButton.Text = "全选";
            this.AllSelectButton.Click += new System.EventHandler(this.AllSelectButton_Click);
            // 
            // CancelOperationButton
            // 
            this.CancelOperationButton.BtnShape = IXVIDEX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.CancelOperationButton.BtnStyle = IXVIDEX.Win.UserControl.emunType.XPStyle.Default;
            this.CancelOperationButton.Location = new System.Drawing.Point(496, 296);
            this.CancelOperationButton.Name = "CancelOperationButton";
            this.CancelOperationButton.Size = new System.Drawing.Size(80, 23);
            this.CancelOperationButton.TabIndex = 7;
            this.CancelOperationButton.Text = "取消(&C)";
            this.CancelOperationButton.Click += new System.EventHandler(this.CancelOperationButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.BtnShape = IXVIDEX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.OkButton.BtnStyle = IXVIDEX.Win.UserControl.emunType.XPStyle.Default;
            this.OkButton.Location = new System.Drawing.Point(392, 296);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(80, 23);
            this.OkButton.TabIndex = 8;
            this.OkButton.Text = "确定(&O)";
            // 
            // AllClearButton
            // 
            this.AllClearButton.BtnShape = IXVIDEX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.AllClearButton.BtnStyle = IXVIDEX.Win.UserControl.emunType.XPStyle.Default;
            this.AllClearButton.Location = new System.Drawing.Point(104, 296);
            this.AllClearButton.Name = "AllClearButton";
            this.AllClearButton.Size = new System.Drawing.Size(64, 23);
            this.AllClearButton.TabIndex = 9;
            this.AllClearButton.Text = "全清";
            this.AllClearButton.Click += new System.EventHandler(this.AllClearButton_Click);
            // 
            // FrmBillDataSourceConsult
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
            this.ClientSize = new System.Drawing.Size(592, 325);
            this.Controls.Add(this.AllClearButton);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.CancelOperationButton);
            this.Controls.Add(this.AllSelectButton);
            this.Controls.Add(this.QueryConditionGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmBillDataSourceConsult";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.StateExplain = false;
            this.Load += new System.EventHandler(this.FrmBillDataSourceConsult_Load);
            this.QueryConditionGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region 属性
        /// <summary>
        /// 属性:InputText外观编码
        /// </summary>
        [Category("新增")]
        [Description("InputText外观编码")]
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

        /// <summary>
        /// 属性:Server端进行查询操作的对象代码
        /// </summary>
        [Category("新增")]
        [Description("Server端进行查询操作的对象代码")]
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

        /// <summary>
        /// 查询返回表名
        /// </summary>
        [Category("新增")]
        [Description("查询返回表名")]
        public string QueryReturnTableName
        {
            get
            {
                return _QueryReturnTableName;
            }
            set
            {
                _QueryReturnTableName = value;
            }
        }

        /// <summary>
        /// 网格名称
        /// </summary>
        [Category("新增")]
        [Description("网格名称")]
        public string GridName
        {
            get
            {
                return _GridName;
            }
            set
            {
                _GridName = value;
            }
        }

        /// <summary>
        /// 关系网格名称
        /// </summary>
        [Category("新增")]
        [Description("关系网格名称")]
        public string ConsignGridName
        {
            get
            {
                return _ConsignGridName;
            }
            set
            {
                _ConsignGridName = value;
            }
        }

        /// <summary>
        /// 选定列名称
        /// </summary>
        [Category("新增")]
        [Description("选定列名称")]
        public string SelectColumnName
        {
            get
            {
                return _SelectColumnName;
            }
            set
            {
                _SelectColumnName = value;
            }
        }

        /// <summary>
        /// 选定数据
        /// </summary>
        [Category("新增")]
        [Description("选定列名称")]
        public DataSet SelectData
        {
            get
            {
                return _SelectData;
            }
            set
            {
                _SelectData = value;
            }
        }
        #endregion

        #region 函数
        /// <summary>
        /// 根据控件名查找控件
        /// </summary>
        /// <param name="ControlName">控件名称</param>
        /// <returns>查找到的控件</returns>
        public Control FindControl(string ControlName)
        {
            // Searches this form's control tree by name via CommonFunction, so controls added
            // outside InitializeComponent can be found too.
            return CommonFunction.FindControl(this, ControlName);
        }

        /// <summary>
        /// 全选
        /// </summary>
        public void AllSelect()
        {
            GridInput Grid = (GridInput)FindControl(GridName);
            int NumberOfRows = Grid.Rows.Count;
            // Fixed rows are header rows and are skipped by starting the loop at their count.
            int NumberOfFixed = Grid.Rows.Fixed;
            for (int RowLoop = NumberOfFixed; RowLoop < NumberOfRows; RowLoop++)
            {
                // The loop stops at the first non-editable row rather than skipping it. For
                // example, with Count 5 and Fixed 1, rows 1 and 2 are ticked and row 3 ends the
                // loop if it is read-only, so row 4 is never touched.
                if (!Grid.Rows[RowLoop].AllowEditing) break;
                Grid[RowLoop, SelectColumnName] = true;
            }
        }

        /// <summary>
        /// 全清
        /// </summary>
        public void AllClear()
        {
            GridInput Grid = (GridInput)FindControl(GridName);
            int NumberOfRows = Grid.Rows.Count;
            int NumberOfFixed = Grid.Rows.Fixed;
            for (int RowLoop = NumberOfFixed; RowLoop < NumberOfRows; RowLoop++)
            {
                // Same stop-at-first-read-only-row rule as AllSelect, so both buttons affect the
                // same rows.
                if (!Grid.Rows[RowLoop].AllowEditing) break;
                Grid[RowLoop, SelectColumnName] = false;
            }
        }

        /// <summary>
        /// 查询操作
        /// </summary>
        /// <param name="ObjectCode">对象代码</param>
        /// <param name="QueryCondition">查询数据</param>
        private void QueryOperation(string ObjectCode, DataTable QueryCondition)
        {
            // The input set starts from the object code; the condition table, when given, is added
            // beside it.
            DataSet InData = new AccessDataSet().CreatInDataSet(ObjectCode);
            if (QueryCondition != null) InData.Tables.Add(QueryCondition);
            DataSet OutData = new DataSet();
            if (StaticVariable.sIXVIDEXWebService.Execute(InData, ref OutData))
            {
                // Only the table named QueryReturnTableName is bound, so that name must match what
                // the server returns for this object code.
                DataTable BindData = OutData.Tables[QueryReturnTableName];
                GridInput Grid = (GridInput)FindControl(GridName);
                // The select column name is set before the data source so the grid can show the
                // column when the data is bound.
                Grid.SelectColumnName = SelectColumnName;
                Grid.ShowSelectColumn = true;
                Grid.GridDataSource = BindData;
            }
            else
            {
                // On failure the message is read from the first row of an "Exception" table in the
                // output set.
                MessageWindow.Show(OutData.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The condition table is detached again so it does not stay tied to InData after the
            // call.
            if (QueryCondition != null) InData.Tables.Remove(QueryCondition);
        }
        #endregion

        #region 事件响应
        private void FrmBillDataSourceConsult_Load(object sender, System.EventArgs e)
        {
            // Applies the input style set chosen through InputTextStylesCode before the condition
            // controls get their starting values.
            this.CommonlyInputInitialize(InputTextStylesCode, 0);
            CommonProcess CommonProcess = new CommonProcess();
            // The flag marks the resume as being for a query-condition form on load; the Default
            // button resumes without setting it.
            CommonProcess.QueryConditionForm = true;
            CommonProcess.InputControlResume(QueryConditionGroupBox);
        }

        private void DefaultButton_Click(object sender, System.EventArgs e)
        {
            //恢复用户输入控件的初始值
            CommonProcess CommonProcess = new CommonProcess();
            CommonProcess.InputControlResume(QueryConditionGroupBox);
        }

        private void QueryButton_Click(object sender, System.EventArgs e)
        {
            // Focus moves to the button first so an input still being edited loses focus before
            // its value is validated and read.
            QueryButton.Focus();
            //数据有效性验证
            CommonProcess CommonProcess = new CommonProcess();
            if (!CommonProcess.DataValidity(QueryConditionGroupBox))
                return;

            //创建查询条件
            DataSet QueryCondition = CommonProcess.CreateQueryCondition(QueryConditionGroupBox);
            DataTable QueryConditionTable = QueryCondition.Tables["QueryCondition"];
            // A DataTable can belong to only one DataSet, so it is removed here before
            // QueryOperation adds it to the request set.
            QueryCondition.Tables.Remove(QueryConditionTable);

            //查询操作
            QueryOperation(ServerQueryOperationObjectCode, QueryConditionTable);
        }

        private void CancelOperationButton_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void AllSelectButton_Click(object sender, System.EventArgs e)
        {
            AllSelect();
        }

        private void AllClearButton_Click(object sender, System.EventArgs e)
        {
            AllClear();
        }

        #endregion
    }
}
