/*
 * Provides a query-driven data-entry form with a print/preview toolbar and a group box that holds
 * query condition inputs and a query button. On load it initializes inputs with the configured
 * style code and copies any preset QueryCondition rows into matching inputs. If the query button
 * is hidden, it runs the query at once. A query validates and collects the conditions and sends
 * them to the web service under ServerQueryOperationObjectCode. On success it fills the form from
 * the returned data named by QueryReturnTableName; on failure it shows the service's exception
 * message.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using IXVIDEX.Win.Common;
using IXVIDEX.Win.Frm;
using IXVIDEX.Win.UserControl;
namespace IXVIDEX.Win.Frm
{
	/// <summary>
	/// 表单数据行输入窗体
	/// </summary>
	public class FrmRowInput : IXVIDEX.Win.Frm.FrmBaseInput
	{
		#region Member Variables
		//全局变量

		public System.Windows.Forms.ImageList imageListBase;
		private System.Windows.Forms.ToolBarButton PrintButton;
		private System.Windows.Forms.ToolBarButton PrintViewButton;
		private System.Windows.Forms.ToolBarButton SeparatorButton1;
		private System.Windows.Forms.Panel panel1;
		public System.Windows.Forms.ToolBar toolBarBase;
		private System.Windows.Forms.GroupBox QueryConditionGroupBox;
		private System.Windows.Forms.Button QueryButton;
		private System.Windows.Forms.Button FocusButton;
		/// <summary>
		/// Name/Value rows used during Load to prefill the query condition inputs; they must be set
		/// before the form loads to have effect.
		/// </summary>
		private System.Data.DataTable _QueryCondition;
		/// <summary>
		/// These four fields are set to fresh instances in BrowseData to serve as type references,
		/// then reused to hold the control currently being matched.
		/// </summary>
		private IXVIDEX.Win.UserControl.MyInputText typeMyInputText;
		private IXVIDEX.Win.UserControl.GroupRadioButton typeGroupRadioButton;
		private IXVIDEX.Win.UserControl.InputCheckBox typeInputCheckBox;
		private IXVIDEX.Win.UserControl.InputComboBox typeInputComboBox;
		#endregion


		string _InputTextStylesCode="";								//+InputText外观编码
		string _QueryReturnTableName="";							//+查询返回表名
		string _ServerQueryOperationObjectCode="";					//+Server端进行查询操作的对象代码
		string _ServerSaveOperationObjectCode="";					//+Server端进行插入操作的对象代码

		/// <summary>
		/// The Designer Variable required by the Designer.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 构造函数
		/// </summary>
		public FrmRowInput()
		{
			// Required for Windows Form Designer support
			InitializeComponent();

		}
	
		/// <summary>
		/// 释放所有正在使用的资源
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmRowInput));
            this.imageListBase = new System.Windows.Forms.ImageList(this.components);
            this.PrintButton = new System.Windows.Forms.ToolBarButton();
            this.PrintViewButton = new System.Windows.Forms.ToolBarButton();
            this.SeparatorButton1 = new System.Windows.Forms.ToolBarButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolBarBase = new System.Windows.Forms.ToolBar();
            this.FocusButton = new System.Windows.Forms.Button();
            this.QueryConditionGroupBox = new System.Windows.Forms.GroupBox();
            this.QueryButton = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.QueryConditionGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageListBase
            // 
            this.imageListBase.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListBase.ImageSize = new System.Drawing.Size(20, 20);
            this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
            this.imageListBase.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(221)), ((System.Byte)(231)));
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
            // panel1
            // 
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.Controls.Add(this.toolBarBase);
            this.panel1.Controls.Add(this.FocusButton);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(624, 42);
            this.panel1.TabIndex = 16;
            // 
            // toolBarBase
            // 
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
            // 
            // FocusButton
            // 
            this.FocusButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.FocusButton.Location = new System.Drawing.Point(128, 16);
            this.FocusButton.Name = "FocusButton";
            this.FocusButton.Size = new System.Drawing.Size(8, 16);
            this.FocusButton.TabIndex = 18;
            this.FocusButton.Text = "FocusButton";
            // 
            // QueryConditionGroupBox
            // 
            this.QueryConditionGroupBox.Controls.Add(this.QueryButton);
            this.QueryConditionGroupBox.Location = new System.Drawing.Point(0, 42);
            this.QueryConditionGroupBox.Name = "QueryConditionGroupBox";
            this.QueryConditionGroupBox.Size = new System.Drawing.Size(624, 53);
            this.QueryConditionGroupBox.TabIndex = 17;
            this.QueryConditionGroupBox.TabStop = false;
            // 
            // QueryButton
            // 
            this.QueryButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.QueryButton.Location = new System.Drawing.Point(536, 16);
            this.QueryButton.Name = "QueryButton";
            this.QueryButton.Size = new System.Drawing.Size(80, 22);
            this.QueryButton.TabIndex = 0;
            this.QueryButton.Text = "查询(&Q)";
            this.QueryButton.Click += new System.EventHandler(this.QueryButton_Click);
            // 
            // FrmRowInput
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(217)), ((System.Byte)(231)));
            this.ClientSize = new System.Drawing.Size(624, 317);
            this.Controls.Add(this.QueryConditionGroupBox);
            this.Controls.Add(this.panel1);
            this.Name = "FrmRowInput";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmRowInput";
            this.Load += new System.EventHandler(this.FrmRow_Load);
            this.panel1.ResumeLayout(false);
            this.QueryConditionGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion

		#region Commonly Properies and Functions
		//New
		/// <summary>
		/// Server端进行查询操作的对象代码
		/// </summary>
		[System.ComponentModel.Category("新增"),System.ComponentModel.Description("Server端进行查询操作的对象代码")]
		public string ServerQueryOperationObjectCode
		{
			set{_ServerQueryOperationObjectCode=value;}
			get{return _ServerQueryOperationObjectCode;}
		}

		//New
		/// <summary>
		/// Server端进行插入操作的对象代码
		/// </summary>
		[System.ComponentModel.Category("新增"),System.ComponentModel.Description("Server端进行插入操作的对象代码")]
		public string ServerSaveOperationObjectCode
		{
			set{_ServerSaveOperationObjectCode=value;}
			get{return _ServerSaveOperationObjectCode;}
		}

		//New
		/// <summary>
		/// InputText外观编码
		/// </summary>
		[System.ComponentModel.Category("新增"),System.ComponentModel.Description("InputText外观编码")]
		public string InputTextStylesCode
		{
			set{_InputTextStylesCode=value;}
			get{return _InputTextStylesCode;}
		}

		//New
		/// <summary>
		/// 查询条件
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("查询条件")]
		[System.ComponentModel.Category("新增")]
		public System.Data.DataTable QueryCondition
		{
			set{_QueryCondition=value;}
			get{return _QueryCondition;}
		}

		//New
		/// <summary>
		/// 查询返回表名
		/// </summary>
		[System.ComponentModel.Category("新增"),System.ComponentModel.Description("查询返回表名")]
		public string QueryReturnTableName
		{
			set{_QueryReturnTableName=value;}
			get{return _QueryReturnTableName;}
		}

		//New
		/// <summary>
		/// 单据数据
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("新增"),System.ComponentModel.Description("单据数据")]
		public System.Data.DataSet GetBillData
		{
			get
			{
				// Each access builds a new CommonProcess and asks it for this form's data under
				// QueryReturnTableName, so nothing is cached between reads.
				CommonProcess commonProcess=new CommonProcess();
				return commonProcess.GetData(this,QueryReturnTableName);
			}
		}
        		
		//New
		public System.Windows.Forms.Control FindControl(string ControlName)
		{
			return IXVIDEX.Win.Common.CommonFunction.FindControl(this,ControlName);
		}

		//New
		public void BillBrowseData(System.Data.DataSet OutDataSet,bool bReferenceDataOperation)
		{
			CommonProcess tempCommonProcess = new CommonProcess();
			tempCommonProcess.ReferenceDataOperation=bReferenceDataOperation;
			tempCommonProcess.BrowseData(this,QueryReturnTableName,OutDataSet);
		}

		//New
		public void BillInitialize()
		{
			try
			{
				// Any exception from initialization is swallowed, so the form still loads with its
				// inputs as they are.
				CommonlyInputInitialize(_InputTextStylesCode,0);
			}
			catch
			{}
		}

		//New
		public bool BillDataValidity()
		{
			// Moving focus to FocusButton raises the leave and validation events of the input
			// being edited before the data is checked.
			FocusButton.Focus();
			CommonProcess commonProcess=new CommonProcess();
			return commonProcess.DataValidity(this);
		}

		//New
		private void QueryOperation(string ObjectCode,System.Data.DataTable QueryCondition)
		{
			IXVIDEX.Win.Common.AccessDataSet accessDataSet=new IXVIDEX.Win.Common.AccessDataSet();
			// The request DataSet is created for the object code, and the condition table, if
			// given, is attached to it for the call.
			System.Data.DataSet InDataSet=accessDataSet.CreatInDataSet(ObjectCode);

			if(QueryCondition!=null)
			{
				InDataSet.Tables.Add(QueryCondition);
			}

			System.Data.DataSet OutDataSet=new System.Data.DataSet() ;

			// On success the returned DataSet fills the form; on failure the first row of its
			// Exception table supplies the message shown.
			if(IXVIDEX.Win.Common.StaticVariable.sIXVIDEXWebService.Execute(InDataSet,ref OutDataSet)==true)
			{
				//更新单据数据
				BillBrowseData(OutDataSet,false);
			}
			else
			{
				IXVIDEX.Win.Common.MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			

			// The condition table is detached again before disposal, since a DataTable can belong
			// to only one DataSet at a time.
			if(QueryCondition!=null)InDataSet.Tables.Remove(QueryCondition);
			InDataSet.Dispose();
		}
		
		//New
		protected bool SaveOperation(string ObjectCode,System.Data.DataSet dsData,out System.Data.DataSet OutDataSet)
		{
			IXVIDEX.Win.Common.AccessDataSet accessDataSet=new IXVIDEX.Win.Common.AccessDataSet();
			System.Data.DataSet InDataSet=accessDataSet.CreatInDataSet(ObjectCode);

			// Removing a table shifts the rest down, so i and iCount are both decremented and
			// Tables[0] is taken on each pass. Every table moves from dsData into the request,
			// leaving dsData empty after the call.
			int iCount=dsData.Tables.Count;
			for(int i=0;i<iCount;i++)
			{ 
				System.Data.DataTable dataTable=dsData.Tables[i];
				dsData.Tables.Remove(dataTable);
				InDataSet.Tables.Add(dataTable);
				i=i-1;
				iCount=iCount-1;
			}

			OutDataSet=new System.Data.DataSet();
			// OutDataSet holds the service response in both cases, so a caller can read the error
			// from it when false is returned.
			if(IXVIDEX.Win.Common.StaticVariable.sIXVIDEXWebService.Execute(InDataSet,ref OutDataSet)==true)
			{
				//更新单据数据
				return true;
			}
			else
			{
				return false;
			}
		}

		private void QueryButton_Click(object sender, System.EventArgs e)
		{
			IXVIDEX.Win.Frm.CommonProcess commonprocess=new CommonProcess();
			//检查数据合法性
			if(commonprocess.DataValidity(QueryConditionGroupBox)==false)return;

			System.Data.DataSet dsData=commonprocess.CreateQueryCondition(QueryConditionGroupBox);
			System.Data.DataTable queryConditionTable=dsData.Tables["QueryCondition"];
			// The condition table is removed from its DataSet because QueryOperation adds it to
			// the request DataSet, and a table can have only one owner.
			dsData.Tables.Remove(queryConditionTable);

			//查询居品单据信息
			QueryOperation(ServerQueryOperationObjectCode,queryConditionTable);
		}

		private void FrmRow_Load(object sender, System.EventArgs e)
		{
			BillInitialize();

			if(QueryCondition!=null)
			{
				BrowseData(QueryConditionGroupBox,QueryCondition);
			}

			// Preset conditions are already in place here, so when the query button is hidden the
			// query runs once on load with them.
			if(!QueryButton.Visible)
			{
				QueryButton_Click(sender,e);
			}
		}

		//New
		public void BrowseData(System.Windows.Forms.Control obj,System.Data.DataTable dtBillData)
		{
			typeMyInputText=new MyInputText();
			typeInputCheckBox=new InputCheckBox();
			typeGroupRadioButton=new GroupRadioButton();
			typeInputComboBox=new InputComboBox();

			int ControlCount=obj.Controls.Count;
			System.Data.DataRow drBillData;									//行Row
			// Only direct children of obj are visited, each against every Name/Value row. An
			// exception for one control abandons its remaining rows and moves on to the next
			// control.
			for(int i=0;i<ControlCount;i++)
			{
				try
				{
					for(int j=0;j<dtBillData.Rows.Count;j++)
					{
						drBillData=dtBillData.Rows[j];
						GetRecursiveBrowseData(obj.Controls[i],drBillData);
					}
				}
				catch{}
			}
		}

		//New
		private void GetRecursiveBrowseData(System.Windows.Forms.Control obj,System.Data.DataRow drBillData)
		{
			// Types must match exactly, so subclasses of these inputs are not filled. Matching
			// compares the trimmed FieldName with the trimmed Name column, and only the control
			// passed in is checked, not its children.
			if(obj.GetType()== typeMyInputText.GetType())
			{
				typeMyInputText=(MyInputText)obj;
				if(typeMyInputText.FieldName.Trim()==drBillData["Name"].ToString().Trim())
				{
					typeMyInputText.TextBoxText=drBillData["Value"].ToString().Trim();
					return;
				}
			}

			if(obj.GetType()== typeInputComboBox.GetType())
			{
				typeInputComboBox=(InputComboBox)obj;
				if(typeInputComboBox.FieldName.Trim()==drBillData["Name"].ToString().Trim())
				{
					typeInputComboBox.Value=drBillData["Value"].ToString().Trim();
					return;
				}
			}

			if(obj.GetType()== typeInputCheckBox.GetType())
			{
				typeInputCheckBox=(InputCheckBox)obj;
				if(typeInputCheckBox.FieldName.Trim()==drBillData["Name"].ToString().Trim())
				{
					// Only "0" and "False" uncheck the box; any other value, including an empty
					// one, checks it.
					if(drBillData["Value"].ToString().Trim()=="0"||drBillData["Value"].ToString().Trim()=="False")
						typeInputCheckBox.Checked=false;
					else
						typeInputCheckBox.Checked=true;
					return;
				}
			}

			if(obj.GetType()== typeGroupRadioButton.GetType())
			{
				typeGroupRadioButton=(GroupRadioButton)obj;
				if(typeGroupRadioButton.FieldName.Trim()==drBillData["Name"].ToString().Trim())
				{
					typeGroupRadioButton.value=drBillData["Value"].ToString().Trim();
				}
			}
		}
		#endregion


	}
}
