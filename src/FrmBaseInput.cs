/*
 * Base Windows Forms dialog for group-input screens. CommonlyInputInitialize sends the group input
 * code to the web service and reads layout settings from the first result row. It then resizes,
 * centres and titles the form, and hands the returned control list to a CommonProcess object,
 * which builds the input controls. After that it subscribes the private InputItem_ handlers to
 * that object's events, and each handler re-raises its event as a public event of this form. The
 * text-leave and grid cell-change handlers also run an expression from the Expression table. The
 * print methods pass ReportTemplate to a page setup dialog or to CommonProcess.ShowPrint and keep
 * the template that comes back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using IXVIDEX.Win.UserControl;

namespace IXVIDEX.Win.Frm
{
    /// <summary>
    /// The public events below stay silent until CommonlyInputInitialize has wired the matching
    /// private handlers to a CommonProcess instance. Until then no subscriber to them is ever
    /// called.
    /// </summary>
    public class FrmBaseInput : System.Windows.Forms.Form
    {
        /// <summary>
        /// Raised with the original sender and args object, so the sender is the input control and
        /// not this form. A subscriber that sets e.Handled changes the same KeyEventArgs the
        /// control raised.
        /// </summary>
        [Category("新增"), Description("MyInputText控件KeyDown事件")]
        public event System.Windows.Forms.KeyEventHandler InputTextKeyDown;
        [Category("新增"), Description("MyInputText控件KeyDown事件")]
        public event System.Windows.Forms.KeyPressEventHandler InputTextKeyPress;
        [Category("新增"), Description("MyInputText控件HelpButtonClick事件")]
        public event System.EventHandler InputTextHelpButtonClick;
        [Category("新增"), Description("MyInputText控件BeforeShowConsult事件")]
        public event System.EventHandler InputTextBeforeShowConsult;
        [Category("新增"), Description("MyInputText控件BeforeValidityCheck事件")]
        public event System.EventHandler InputTextBeforeValidityCheck;
        [Category("新增"), Description("MyInputText控件TextChangedLeave事件")]
        public event System.EventHandler InputTextTextChangedLeave;
        [Category("新增"), Description("InputCheckBox控件InputCheckBoxCheckedChanged事件")]
        public event System.EventHandler InputCheckBoxCheckedChanged;
        [Category("新增"), Description("MyRadioButton控件RadioButtonCheckedChanged事件")]
        public event System.EventHandler RadioButtonCheckedChanged;
        /// <summary>
        /// The grid events pass on the GridInput sender and its row or range args unchanged.
        /// InputGridCellEditChange subscribers run before the column's expression is executed.
        /// </summary>
        [Category("新增"), Description("GridInput控件RowEditChange事件")]
        public event IXVIDEX.Win.UserControl.GridInput.RowChangeEventHandler InputGridRowEditChange;
        [Category("新增"), Description("GridInput控件CellEditChange事件")]
        public event IXVIDEX.Win.UserControl.GridInput.RowChangeEventHandler InputGridCellEditChange;
        [Category("新增"), Description("GridInput控件BeforeCellShowConsult事件")]
        public event IXVIDEX.Win.UserControl.GridInput.CellEditEventHandler InputGridBeforeCellShowConsult;
        [Category("新增"), Description("GridInput控件BeforeCellValidityCheck事件")]
        public event IXVIDEX.Win.UserControl.GridInput.CellEditEventHandler InputGridBeforeCellValidityCheck;
        [Category("新增"), Description("GridInput控件AfterRowColChange 事件")]
        public event C1.Win.C1FlexGrid.RangeEventHandler InputGridAfterRowColChange;
        [Category("新增"), Description("GridInput控件BeforeRowColChange 事件")]
        public event C1.Win.C1FlexGrid.RangeEventHandler InputGridBeforeRowColChange;
        [Category("新增"), Description("删除行之前产生")]
        public event IXVIDEX.Win.UserControl.GridInput.RowEventHandler InputGridBeforeDeleteRow;
        [Category("新增"), Description("插入行之前产生")]
        public event IXVIDEX.Win.UserControl.GridInput.RowEventHandler InputGridBeforeInsertRow;
        [Category("新增"), Description("Button控件Click事件")]
        public event System.EventHandler ButtonClick;
        [Category("新增"), Description("InputComboBox控件SelectedIndexChange事件")]
        public event System.EventHandler InputComboBoxSelectedIndexChanged;
        [Category("新增"), Description("输入控件Enter事件")]
        public event System.EventHandler InputItemEnter;
        [Category("新增"), Description("输入控件Leave事件")]
        public event System.EventHandler InputItemLeave;



        /// <summary>
        /// Set from the InputControlExpression result table during initialization. It is passed to
        /// ExpressionExecute on every text leave or grid cell change that carries an expression
        /// code.
        /// </summary>
        private System.Data.DataTable _Expression;
        private System.Data.DataTable _ReportTemplate;
        private System.Windows.Forms.HelpProvider helpProviderBase;
        private System.ComponentModel.Container components = null;

        #region 子类可以调用实现的属性和方法

        [Category("新增"), Description("表达式"), Browsable(false)]
        public System.Data.DataTable Expression
        {
            get { return this._Expression; }
            set { this._Expression = value; }
        }

        /// <summary>
        /// Holds the group input name without the operation-state suffix. It is written only when
        /// StateExplain is true, so with StateExplain false it keeps its earlier value.
        /// </summary>
        public string _Text = string.Empty;
        /// <summary>
        /// True by default. The title then gets a "---" suffix naming the operation state, for
        /// example a name plus "---修改" when OperationState is 1.
        /// </summary>
        private bool _StateExplain = true;
        [Category("新增"), Description("状态说明")]
        public bool StateExplain
        {
            get { return _StateExplain; }
            set { _StateExplain = value; }
        }

        /// <summary>
        /// Name of the control to focus first, looked up with CommonFunction.FindControl.
        /// CommonlyInputInitialize overwrites any designer value with the server's DefaultFocus
        /// column.
        /// </summary>
        private string _DefaultFocus = string.Empty;
        [Category("新增"), Description("默认焦点")]
        public string DefaultFocus
        {
            get { return _DefaultFocus; }
            set { _DefaultFocus = value; }
        }

        /// <summary>
        /// When true, FrmBaseInput_KeyPress turns the Enter key into Tab. CommonlyInputInitialize
        /// overwrites it from the server's LocationFocus column.
        /// </summary>
        private bool _LocationFocus = false;
        [Category("新增"), Description("根据位置控制焦点")]
        public bool LocationFocus
        {
            get { return _LocationFocus; }
            set { _LocationFocus = value; }
        }

        /// <summary>
        /// Null until set. PrintSetupOperation replaces it only with a non-null dialog result,
        /// while the preview and print methods replace it with whatever ShowPrint returns.
        /// </summary>
        [Category("新增"), Description(""), Browsable(false)]
        public System.Data.DataTable ReportTemplate
        {
            get
            {
                return _ReportTemplate;
            }
            set
            {
                _ReportTemplate = value;
            }
        }

        /// <summary>
        /// A non-empty value sets the help provider's namespace and keyword for this form. An empty
        /// value clears both.
        /// </summary>
        private string _HelpKeyword = string.Empty;
        [Category("新增"), Description(""), Browsable(false)]
        public string HelpKeyword
        {
            get { return _HelpKeyword; }
            set { _HelpKeyword = value; }
        }

        /// <summary>
        /// Filled from the ServerQueryOperationObjectCode column during initialization. Nothing in
        /// this class reads it.
        /// </summary>
        private string _RegisteredQueryOperationObjectCode = string.Empty;
        [Category("新增"), Description("Server端进行查询操作的对象代码"), Browsable(false)]
        public string RegisteredQueryOperationObjectCode
        {
            get { return _RegisteredQueryOperationObjectCode; }
            set { _RegisteredQueryOperationObjectCode = value; }
        }
        #endregion

        public FrmBaseInput()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose call, not during
            // finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// KeyPreview is set to true here so the form receives key presses before the focused
        /// control. FrmBaseInput_KeyPress depends on this to catch Enter from any field.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmBaseInput));

            this.helpProviderBase = new System.Windows.Forms.HelpProvider();

            // 
            // FrmBaseInput
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(312, 266);
            this.helpProviderBase.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "FrmBaseInput";
            this.helpProviderBase.SetShowHelp(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FrmBaseInput";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmBaseInput_KeyPress);
        }

        #region 组录入控件的事件处理函数
        //InputText控件KeyDown()事件
        private void InputItem_InputTextKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // An event with no subscribers is null, and invoking it would throw a
            // NullReferenceException. Every forwarding handler below uses the same check.
            if (InputTextKeyDown != null)
            {
                InputTextKeyDown(sender, e);
            }
        }

        //InputText控件KeyPress()事件
        private void InputItem_InputTextKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (InputTextKeyPress != null)
            {
                InputTextKeyPress(sender, e);
            }
        }

        //InputText控件HelpButtonClick()事件
        private void InputItem_InputTextHelpButtonClick(object sender, System.EventArgs e)
        {
            if (InputTextHelpButtonClick != null)
            {
                InputTextHelpButtonClick(sender, e);
            }
        }

        //InputText控件BeforeShowConsult()事件
        private void InputItem_InputTextBeforeShowConsult(object sender, System.EventArgs e)
        {
            if (InputTextBeforeShowConsult != null)
            {
                InputTextBeforeShowConsult(sender, e);
            }
        }

        //InputText控件BeforeValidityCheck()事件
        private void InputItem_InputTextBeforeValidityCheck(object sender, System.EventArgs e)
        {
            if (InputTextBeforeValidityCheck != null)
            {
                InputTextBeforeValidityCheck(sender, e);
            }
        }

        //InputText控件TextChangedLeave()事件
        private void InputItem_InputTextTextChangedLeave(object sender, System.EventArgs e)
        {
            // Subscribers are called before the expression runs, so they see the field value as it
            // was before the expression acts on it.
            if (InputTextTextChangedLeave != null)
            {
                InputTextTextChangedLeave(sender, e);
            }
            //表达式执行
            if (sender.GetType() == typeof(IXVIDEX.Win.UserControl.MyInputText))
            {
                IXVIDEX.Win.UserControl.MyInputText MyInputTextControl = (IXVIDEX.Win.UserControl.MyInputText)sender;
                if (MyInputTextControl.ExpressionCode != string.Empty)
                {
                    // A new ExpressionExecute is created for each event, so no state carries over
                    // between executions. Row is not set here, unlike in the grid handler.
                    ExpressionExecute ee = new ExpressionExecute();
                    ee.Execute(this, MyInputTextControl, this.Expression, MyInputTextControl.ExpressionCode);
                }
            }
        }

        //InputCheckBoxC控件heckedChanged()事件
        private void InputItem_InputCheckBoxCheckedChanged(object sender, System.EventArgs e)
        {
            if (InputCheckBoxCheckedChanged != null)
            {
                InputCheckBoxCheckedChanged(sender, e);
            }
        }

        //RadioButton控件heckedChanged()事件
        private void InputItem_RadioButtonCheckedChanged(object sender, System.EventArgs e)
        {
            if (RadioButtonCheckedChanged != null)
            {
                RadioButtonCheckedChanged(sender, e);
            }
        }

        //InputGrid控件RowEditChange()事件
        private void InputItem_InputGridRowEditChange(object sender, IXVIDEX.Win.UserControl.GridInput.RowChangeEventArgs e)
        {
            if (InputGridRowEditChange != null)
            {
                InputGridRowEditChange(sender, e);
            }
        }

        //InputGrid控件CellEditChange()事件
        private void InputItem_InputGridCellEditChange(object sender, IXVIDEX.Win.UserControl.GridInput.RowChangeEventArgs e)
        {
            if (InputGridCellEditChange != null)
            {
                InputGridCellEditChange(sender, e);
            }
            // Assumes the sender is a GridInput; any other sender makes this cast throw. The
            // column's expression code is looked up by e.ColumnName.
            IXVIDEX.Win.UserControl.GridInput GridInputControl = (IXVIDEX.Win.UserControl.GridInput)sender;
            string ExpressionCode = GridInputControl.Colmns[e.ColumnName].ExpressionCode;

            if (ExpressionCode != string.Empty)
            {
                ExpressionExecute ee = new ExpressionExecute();
                // Row is set before Execute so the expression works on the edited row of the grid
                // rather than on the grid as a whole.
                ee.Row = e.Row;
                ee.Execute(this, GridInputControl, this.Expression, ExpressionCode);
            }
        }

        //InputGrid控件BeforeCellShowConsult()事件
        private void InputItem_InputGridBeforeCellShowConsult(object sender, IXVIDEX.Win.UserControl.GridInput.RowChangeEventArgs e)
        {
            if (InputGridBeforeCellShowConsult != null)
            {
                InputGridBeforeCellShowConsult(sender, e);
            }
        }

        //InputGrid控件BeforeCellValidityCheck()事件
        private void InputItem_InputGridBeforeCellValidityCheck(object sender, IXVIDEX.Win.UserControl.GridInput.RowChangeEventArgs e)
        {
            if (InputGridBeforeCellValidityCheck != null)
            {
                InputGridBeforeCellValidityCheck(sender, e);
            }
        }

        //InputGrid控件BeforeRowColChange()事件
        private void InputItem_InputGridBeforeRowColChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            if (InputGridBeforeRowColChange != null)
            {
                InputGridBeforeRowColChange(sender, e);
            }
        }

        //InputGrid控件AfterRowColChange()事件
        private void InputItem_InputGridAfterRowColChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            if (InputGridAfterRowColChange != null)
            {
                InputGridAfterRowColChange(sender, e);
            }
        }

        //InputGrid控件BeforeDeleteRow()事件
        private void InputItem_GridInputBeforeDeleteRow(object sender, IXVIDEX.Win.UserControl.GridInput.RowChangeEventArgs e)
        {
            if (InputGridBeforeDeleteRow != null)
            {
                InputGridBeforeDeleteRow(sender, e);
            }
        }

        //InputGrid控件BeforeInsertRow()事件
        private void InputItem_GridInputBeforeInsertRow(object sender, IXVIDEX.Win.UserControl.GridInput.RowChangeEventArgs e)
        {
            if (InputGridBeforeInsertRow != null)
            {
                InputGridBeforeInsertRow(sender, e);
            }
        }

        //InputButton控件Click()事件
        private void InputItem_ButtonClick(object sender, System.EventArgs e)
        {
            if (ButtonClick != null)
            {
                ButtonClick(sender, e);
            }
        }

        //InputComboBox控件SelectedIndexChanged()事件
        private void InputItem_InputComboBoxSelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (InputComboBoxSelectedIndexChanged != null)
            {
                InputComboBoxSelectedIndexChanged(sender, e);
            }
        }

        //输入控件Enter事件
        private void InputItem_InputItemEnter(object sender, System.EventArgs e)
        {
            if (InputItemEnter != null)
            {
                InputItemEnter(sender, e);
            }
        }

        //输入控件Leave事件
        private void InputItem_InputItemLeave(object sender, System.EventArgs e)
        {
            if (InputItemLeave != null)
            {
                InputItemLeave(sender, e);
            }
        }
        #endregion

        /// <summary>
        /// With LocationFocus on, Enter (character 13, carriage return) is replaced by a Tab
        /// keystroke, so focus moves to the next control in tab order. Setting e.Handled stops the
        /// Enter character from reaching the focused control.
        /// </summary>
        private void FrmBaseInput_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (LocationFocus == true)
            {
                if (e.KeyChar == 13)
                {
                    System.Windows.Forms.SendKeys.Send("{TAB}");
                    e.Handled = true;
                }
            }
        }




        #region 子类可以调用实现的属性和方法
        /// <summary>
        /// 本组录入初始化操作
        /// </summary>
        /// <param name="GroupInputCode">组录入代码</param>
        /// <param name="OperationState">操作状态</param>
        public void CommonlyInputInitialize(string GroupInputCode, int OperationState)
        {
            // A missing column, an unparsable value or a network failure stops the setup and shows
            // its message.
            System.Data.DataSet dsResult = null;
            // Every failure inside, including a parse error or an empty result table, ends in the
            // catch block below. The method then returns normally, so a caller cannot tell that
            // setup failed.
            try
            {
                // 为外部连接组件提供连接服务
                System.Data.DataSet dsQuery = new IXVIDEX.Win.Common.AccessDataSet().CreatInDataSet("StylesInfo");

                // 创建输入数据集  -----------[初始化连接]
                System.Data.DataTable InParameter = new System.Data.DataTable("InParameter");
                // The request table has exactly one row. ReturnDataTableName asks for the result
                // table named "InputControl", which is the name read back below.
                InParameter.Columns.Add("StylesCode");
                InParameter.Columns.Add("StylesType");
                InParameter.Columns.Add("ReturnDataTableName");
                System.Data.DataRow InParameterRow = InParameter.NewRow();
                // A null GroupInputCode throws here, and the catch shows the message.
                InParameterRow["StylesCode"] = GroupInputCode.ToString();
                InParameterRow["StylesType"] = "0";
                InParameterRow["ReturnDataTableName"] = "InputControl";
                InParameter.Rows.Add(InParameterRow);
                dsQuery.Tables.Add(InParameter);

                // 窗体初始化
                if (IXVIDEX.Win.Common.StaticVariable.sIXVIDEXWebService.Execute(dsQuery, ref dsResult))
                {
                    // Only row 0 is read. An empty table throws and the catch shows it.
                    System.Data.DataTable dt1 = dsResult.Tables["InputControl"];
                    // int.Parse throws a FormatException on an empty or non-numeric value, so
                    // every one of these three columns must hold an integer.
                    int iFormWidth = int.Parse(dt1.Rows[0]["FormWidth"].ToString());
                    int iFormHeight = int.Parse(dt1.Rows[0]["FormHeight"].ToString());
                    int TypeCode = int.Parse(dt1.Rows[0]["TypeCode"].ToString());

                    string GroupInputName = dt1.Rows[0]["GroupInputName"].ToString().Trim();
                    this.DefaultFocus = dt1.Rows[0]["DefaultFocus"].ToString().Trim();
                    // bool.Parse accepts only "True" or "False" in any letter case. Any other
                    // text, including an empty string, throws.
                    this.LocationFocus = bool.Parse(dt1.Rows[0]["LocationFocus"].ToString());
                    this.HelpKeyword = dt1.Rows[0]["HelpKeyword"].ToString().Trim();
                    this.RegisteredQueryOperationObjectCode = dt1.Rows[0]["ServerQueryOperationObjectCode"].ToString().Trim();

                    // 调整本窗体大小		
                    this.Top -= (iFormHeight - this.Height) / 2;
                    // Together with the Top line above, this shifts the form by half its growth so
                    // it keeps the same centre. For example, a Width of 320 and a FormWidth of 520
                    // move Left 100 pixels to the left. An odd difference is truncated, so 101
                    // becomes 50.
                    this.Left -= (iFormWidth - this.Width) / 2;
                    // Must come after the Left and Top shifts, which need the old Width and
                    // Height.
                    this.Width = iFormWidth;
                    this.Height = iFormHeight;

                    //子类可以调用实现在Form控件的Text属性显示组录入名称
                    if (this.StateExplain == true)
                    {
                        _Text = GroupInputName;
                        // An OperationState other than 0, 1 or 2 matches no case, so the title
                        // keeps its previous text while _Text is still updated.
                        switch (OperationState)
                        {
                            case 0:
                                this.Text = _Text + "---" + "新增";
                                break;
                            case 1:
                                this.Text = _Text + "---" + "修改";
                                break;
                            case 2:
                                this.Text = _Text + "---" + "浏览";
                                break;
                        }

                    }
                    else
                    {
                        // Only the bare group name is shown here, and _Text is left unchanged.
                        this.Text = GroupInputName;
                    }

                    // Null if the result has no table with this name, because the
                    // DataTableCollection indexer returns null for a missing name.
                    this.Expression = dsResult.Tables["InputControlExpression"];

                    CommonProcess gicc = new CommonProcess();
                    gicc.GroupInputType = TypeCode;
                    // GroupInputType is assigned before InputControlInitialize so the type is
                    // already set while the controls are built. The whole result set is passed
                    // along with the control list.
                    gicc.InputControlInitialize(this, dsResult.Tables["InputControlList"], OperationState, dsResult);

                    // These subscriptions come after InputControlInitialize, so any event raised
                    // while the controls are being built is not forwarded. Each initialization
                    // call creates its own CommonProcess with its own set of subscriptions.
                    gicc.InputItemEnter += new System.EventHandler(this.InputItem_InputItemEnter);
                    gicc.InputItemLeave += new System.EventHandler(this.InputItem_InputItemLeave);
                    gicc.InputTextKeyDown += new System.Windows.Forms.KeyEventHandler(this.InputItem_InputTextKeyDown);
                    gicc.InputTextKeyPress += new System.Windows.Forms.KeyPressEventHandler(this.InputItem_InputTextKeyPress);
                    gicc.InputTextHelpButtonClick += new System.EventHandler(this.InputItem_InputTextHelpButtonClick);
                    gicc.InputTextBeforeShowConsult += new System.EventHandler(this.InputItem_InputTextBeforeShowConsult);
                    gicc.InputTextBeforeValidityCheck += new System.EventHandler(this.InputItem_InputTextBeforeValidityCheck);
                    gicc.InputTextTextChangedLeave += new System.EventHandler(this.InputItem_InputTextTextChangedLeave);
                    gicc.InputCheckBoxCheckedChanged += new System.EventHandler(this.InputItem_InputCheckBoxCheckedChanged);
                    gicc.RadioButtonCheckedChanged += new System.EventHandler(this.InputItem_RadioButtonCheckedChanged);
                    gicc.ButtonClick += new System.EventHandler(this.InputItem_ButtonClick);
                    gicc.InputGridRowEditChange += new IXVIDEX.Win.UserControl.GridInput.RowChangeEventHandler(this.InputItem_InputGridRowEditChange);
                    gicc.InputGridCellEditChange += new IXVIDEX.Win.UserControl.GridInput.RowChangeEventHandler(this.InputItem_InputGridCellEditChange);
                    gicc.InputGridBeforeCellShowConsult += new IXVIDEX.Win.UserControl.GridInput.CellEditEventHandler(this.InputItem_InputGridBeforeCellShowConsult);
                    gicc.InputGridBeforeCellValidityCheck += new IXVIDEX.Win.UserControl.GridInput.CellEditEventHandler(this.InputItem_InputGridBeforeCellValidityCheck);
                    gicc.InputGridAfterRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.InputItem_InputGridAfterRowColChange);
                    gicc.InputGridBeforeRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.InputItem_InputGridBeforeRowColChange);
                    gicc.InputGridBeforeDeleteRow += new IXVIDEX.Win.UserControl.GridInput.RowEventHandler(this.InputItem_GridInputBeforeDeleteRow);
                    gicc.InputGridBeforeInsertRow += new IXVIDEX.Win.UserControl.GridInput.RowEventHandler(this.InputItem_GridInputBeforeInsertRow);
                    gicc.InputComboBoxSelectedIndexChanged += new System.EventHandler(this.InputItem_InputComboBoxSelectedIndexChanged);

                    if (this.HelpKeyword != string.Empty)
                    {
                        this.helpProviderBase.HelpNamespace = IXVIDEX.Win.Common.StaticVariable.HelpNamespace;
                        this.helpProviderBase.SetHelpKeyword(this, this.HelpKeyword);
                    }
                    else
                    {
                        // Clearing the namespace as well as the keyword keeps a form without a
                        // keyword from opening the help file.
                        this.helpProviderBase.HelpNamespace = null;
                        this.helpProviderBase.SetHelpKeyword(this, string.Empty);
                    }

                    // Browse mode (OperationState 2) and an empty DefaultFocus both skip the focus
                    // setup.
                    if (OperationState != 2 && this.DefaultFocus != string.Empty)
                    {
                        // A name that FindControl does not find leaves all TabIndex values as they
                        // were.
                        Control FocusControl = IXVIDEX.Win.Common.CommonFunction.FindControl(this, this.DefaultFocus);
                        if (FocusControl != null)
                        {
                            // Only direct children of the form are checked. Any of them holding
                            // TabIndex 0 is moved to 1, so that at form level only the chain
                            // leading to the chosen control keeps 0.
                            for (int i = 0; i < this.Controls.Count; i++)
                            {
                                if (this.Controls[i].TabIndex == 0)
                                {
                                    this.Controls[i].TabIndex = 1;
                                }
                            }
                            FocusControl.TabIndex = 0;
                            // Gives every parent up to the form TabIndex 0, so focus goes down to
                            // the chosen field.
                            while (true)
                            {
                                FocusControl = FocusControl.Parent;
                                if (FocusControl is System.Windows.Forms.Form)
                                    break;
                                else
                                    FocusControl.TabIndex = 0;
                            }
                        }
                    }

                }
                else
                {
                    // On failure the service's message is read from the first row of the first
                    // result table. If that table or row is missing, the catch shows the exception
                    // message instead.
                    IXVIDEX.Win.Common.MessageWindow.Show(dsResult.Tables[0].Rows[0]["Message"].ToString(), IXVIDEX.Win.Common.StaticVariable.MessageBoxTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                dsResult = null;
            }
            catch (Exception ex)
            {
                // Only the message text is shown; the exception is not rethrown.
                IXVIDEX.Win.Common.MessageWindow.Show(ex.Message, IXVIDEX.Win.Common.StaticVariable.MessageBoxTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 报表设置操作
        /// </summary>
        /// <param name="sGroupInputCode">组录入代码</param>
        public void PrintSetupOperation(string sGroupInputCode)
        {
            // Opens the setup dialog modally with the current template. It keeps the dialog's
            // template only if it is not null, so a null result does not wipe the existing
            // template, and the dialog is disposed afterwards.
            IXVIDEX.Win.Reporting.Export.PageSetupDialog Report_Template = new IXVIDEX.Win.Reporting.Export.PageSetupDialog();
            Report_Template.GroupInputCode = sGroupInputCode;
            Report_Template.ReportTemplate = this.ReportTemplate;
            Report_Template.ShowDialog();

            if (Report_Template.ReportTemplate != null)
            {
                this.ReportTemplate = Report_Template.ReportTemplate;
            }
            Report_Template.Dispose();
        }

        /// <summary>
        /// 报表预览操作
        /// </summary>
        /// <param name="sGroupInputCode">组录入代码</param>
        public void PrintViewOperation(string sGroupInputCode,Control cGrid)
        {
            IXVIDEX.Win.Frm.CommonProcess commonProcess = new IXVIDEX.Win.Frm.CommonProcess();
            // true asks ShowPrint for a preview, while PrintOperation passes false. The returned
            // value replaces ReportTemplate even when it is null.
            this.ReportTemplate = commonProcess.ShowPrint(this.ReportTemplate, sGroupInputCode, this, true, cGrid);
        }

        /// <summary>
        /// 报表打印操作
        /// </summary>
        /// <param name="sGroupInputCode">组录入代码</param>
        public void PrintOperation(string sGroupInputCode,Control cGrid)
        {
            IXVIDEX.Win.Frm.CommonProcess commonProcess = new IXVIDEX.Win.Frm.CommonProcess();
            // Same call as the preview, but with false, and it also replaces ReportTemplate with
            // the returned value.
            this.ReportTemplate = commonProcess.ShowPrint(this.ReportTemplate, sGroupInputCode, this, false, cGrid);
        }
        #endregion
    }
}
