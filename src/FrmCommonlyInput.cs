/*
 * Base input form that adds Save and Cancel buttons and the shared steps for entering one record.
 * Setting OperationState (0 new, 1 edit, 2 browse) retitles the form, and for 0 also resets the
 * inputs and moves focus. UpdateQueryCondition reads one or two key controls into a Name/Value
 * QueryCondition table, while CommonProcess moves form values into and out of DataSets under
 * MainTableName. UpdateQueryData takes a returned table and writes its first row into the caller's
 * QueryData cache: appended in state 0, or over the row FindCurrentRecordNo finds by the
 * QueryCondition keys in state 1. QueryData must be set beforehand, and UpdateQueryCondition must
 * run before an edit-state update.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IXVIDEX.Win.UserControl;
using IXVIDEX.Win.Common;

namespace IXVIDEX.Win.Frm
{
	public class FrmCommonlyInput : FrmBaseInput
	{
		
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Starts at 0, so a form is in the new-record state unless the caller sets otherwise.
		/// </summary>
		private int _OperationState=0;
		private bool _Copy=false;
		private bool _IsAllowOperation=true;
		private string _InputControlsStylesCode=string.Empty;
		/// <summary>
		/// Default table name handed to CommonProcess when reading or filling the form's controls.
		/// </summary>
		private string _MainTableName="BaseSetDataTable";
		private string _ServerQueryOperationObjectCode=string.Empty;
		private string _ServerInsertOperationObjectCode=string.Empty;
		private string _ServerUpdateOperationObjectCode=string.Empty;
		private string _QueryConditionObjectCode=string.Empty;
		private string _QueryConditionComObjectCode=string.Empty;
        private DataTable _QueryCondition;
        private DataTable _QueryData;

        public XPButton CancelOperationButton;
        public XPButton SaveButton;

		public FrmCommonlyInput()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
			base.Dispose( disposing );
		}

		#region Properties and events

		[Description("Server端进行查询操作的对象代码")]
		[Category("新增")]
		public string ServerQueryOperationObjectCode
		{
			get{ return _ServerQueryOperationObjectCode; }
			set{ _ServerQueryOperationObjectCode=value; }
		}

		[Description("Server端进行插入操作的对象代码")]
		[Category("新增")]
		public string ServerInsertOperationObjectCode
		{
			get{ return _ServerInsertOperationObjectCode; }
			set{ _ServerInsertOperationObjectCode=value; }
		}

		[Description("Server端进行修改操作的对象代码")]
		[Category("新增")]
		public string ServerUpdateOperationObjectCode
		{
			get{ return _ServerUpdateOperationObjectCode; }
			set{ _ServerUpdateOperationObjectCode=value; }
		}

		[Description("查询条件对象代码")]
		[Category("新增")]
		public string QueryConditionObjectCode
		{
			get{ return _QueryConditionObjectCode; }
			set{ _QueryConditionObjectCode=value; }
		}

		[Description("查询条件联合对象代码")]
		[Category("新增")]
		public string QueryConditionComObjectCode
		{
			get{ return _QueryConditionComObjectCode; }
			set{ _QueryConditionComObjectCode=value; }
		}

		[Description("OperationState改变时产生")]
		[Category("新增")]
		public event EventHandler OperationStateChange;
        
		[Browsable(false)]
		[Description("操作状态(0-新增,1-修改,2-浏览")]
		[Category("新增")]
		public int OperationState
		{
			get {return _OperationState;}
			set 
			{
				_OperationState=value;
				OperationStatus();
				if (OperationStateChange!=null){
					OperationStateChange(this,EventArgs.Empty);
				}
			}
		}

		[Browsable(false)]
		[Description("复制")]
		[Category("新增")]
		public bool Copy
		{
			get {return _Copy;}
			set {_Copy=value;}
		}

		[Browsable(false)]
		[Description("修改时的查询条件")]
		[Category("新增")]
		public DataTable QueryCondition
		{
			get{return _QueryCondition;}
			set{_QueryCondition=value;}
		}

		[Browsable(false)]
		[Description("查询的数据")]
		[Category("新增")]
		public DataTable QueryData
		{
			get{return _QueryData;}
			set{_QueryData=value;}
		}

		[Browsable(false)]
		[Description("是否允许操作")]
		[Category("新增")]
		public bool IsAllowOperation
		{
			get{return _IsAllowOperation;}
			set{_IsAllowOperation=value;}
		}

		[Description("控件组外观编码")]
		[Category("新增")]
		public string InputControlsStylesCode
		{
			get{return _InputControlsStylesCode;}
			set{_InputControlsStylesCode=value;}
		}

		[Description("主数据表名称")]
		[Category("新增")]
		public string MainTableName
		{
			get {return _MainTableName;}
			set {_MainTableName=value;}
		}

		#endregion

		#region Events
		//得到该控件的实例
		public Control FindControl( string ControlName )
		{
			return CommonFunction.FindControl( this,ControlName );
		}

		/// <summary>
		/// Only MyInputText and InputComboBox are read; an exact type match is required, so a
		/// subclass of either leaves the row's Name and Value empty.
		/// </summary>
		public void UpdateQueryCondition()
		{
			DataTable TempTable=new DataTable("QueryCondition");

			TempTable.Columns.Add( "Name" );
			TempTable.Columns.Add( "Value" );
            DataRow Row = TempTable.NewRow();

			Control tempControl;
			if( QueryConditionObjectCode.Trim()!=string.Empty ){
				tempControl=FindControl( QueryConditionObjectCode );
                if (tempControl != null)
                {
                    if (tempControl.GetType() == typeof(MyInputText))
                    {

                        Row["Name"] = (((MyInputText)tempControl)).FieldName;
                        Row["Value"] = (((MyInputText)tempControl)).TextBoxText.Trim();
                    }
                    if (tempControl.GetType() == typeof(InputComboBox))
                    {
                        Row["Name"] = (((InputComboBox)tempControl)).FieldName;
                        Row["Value"] = (((InputComboBox)tempControl)).Value;
                    }
                }
			}
			// The first row is added even when QueryConditionObjectCode is blank or its control is
			// not found, so QueryCondition always has at least one row; FindCurrentRecordNo reads
			// row 0 unconditionally.
			TempTable.Rows.Add( Row );
			
			// The second row exists only when a companion key control is configured, which makes
			// FindCurrentRecordNo search on a two-column key.
			if( QueryConditionComObjectCode.Trim()!=string.Empty ){
                Row = TempTable.NewRow();
                Control tempControl2 = FindControl(QueryConditionComObjectCode);

                if (tempControl2 != null)
                {
                    if (tempControl2.GetType() == typeof(MyInputText))
                    {
                        Row["Name"] = (((MyInputText)tempControl2)).FieldName;
                        Row["Value"] = (((MyInputText)tempControl2)).TextBoxText.Trim();
                    }
                    if (tempControl2.GetType() == typeof(InputComboBox))
                    {
                        Row["Name"] = (((InputComboBox)tempControl2)).FieldName;
                        Row["Value"] = (((InputComboBox)tempControl2)).Value;
                    }
                }

				TempTable.Rows.Add( Row );
			}
			
			QueryCondition=TempTable;
		}

		/// <summary>
		/// Focus moves to SaveButton first, so the control being edited loses focus before
		/// CommonProcess checks the form.
		/// </summary>
		public bool CommonlyInputDataValidity()
		{
			SaveButton.Focus();
			CommonProcess cp = new CommonProcess();
			return cp.DataValidity(this);
		}

		public void CommonlyInputGetData(DataSet inDataSet)
		{
			CommonProcess cp=new CommonProcess();
			DataSet TempDataSet=cp.GetData(this,MainTableName );

            // A DataTable can belong to only one DataSet, so each table is removed from
            // TempDataSet before being added to inDataSet. Decrementing both j and i keeps j at 0
            // and shrinks the bound, so the loop always takes the first remaining table; with 3
            // tables it runs three times with i going 3, 2, 1.
            for (int i = TempDataSet.Tables.Count, j = 0; j < i; j++)
            {

                DataTable tmpDataTable = TempDataSet.Tables[j];
                TempDataSet.Tables.Remove(tmpDataTable);
                inDataSet.Tables.Add(tmpDataTable);
                j--; i--;
            }
					
		}

		public void CommonlyInputBrowseData( DataSet BaseSetReturnData )
		{
			CommonProcess cp=new CommonProcess();

			// The copy flag is passed only for this browse and cleared afterwards.
			cp.CopyOperation=Copy;
			cp.BrowseData( this,MainTableName,BaseSetReturnData );
			cp.CopyOperation=false;
		}

		/// <summary>
		/// Columns are matched by name; a QueryData column missing from the returned table makes
		/// the indexer throw, which is swallowed, so that column is skipped. States other than 0
		/// and 1 change nothing.
		/// </summary>
		public void UpdateQueryData( DataTable BaseSetReturnTable ){
			if(BaseSetReturnTable==null) 
			{
				return;
			}
			if(BaseSetReturnTable.Rows.Count==0) 
			{
				return;;
			}
			// New record: the returned row is appended to the cached QueryData rows.
			if(OperationState==0){
				DataRow TempRow=QueryData.NewRow();
				for(int i=0;i<QueryData.Columns.Count;i++)
				{
					try
					{
                        TempRow[i] = BaseSetReturnTable.Rows[0][QueryData.Columns[i].ToString()];
					}
					catch
					{
					}
				}
				QueryData.Rows.Add(TempRow);
			}

			// Edit: the cached row matching the current QueryCondition keys is overwritten with
			// the returned values in QueryData's column order.
			if(OperationState==1){
				DataRow TempDataRow=FindCurrentRecordNo();
				int TempColumnCount=QueryData.Columns.Count;

				object[] TempObject=new object[TempColumnCount];
                for (int i = 0; i < TempColumnCount; i++)
                {
                    try
                    {
                        TempObject[i] = BaseSetReturnTable.Rows[0][QueryData.Columns[i].ColumnName]; ;
                    }
                    catch
                    {
                    }
                }
				// A key that matches no cached row leaves QueryData as it is.
				if(TempDataRow!=null) TempDataRow.ItemArray=TempObject;
			}

		}
		/// <summary>
		/// Makes the QueryCondition Name columns QueryData's primary key and looks up the row whose
		/// key equals the trimmed condition values. For example, rows (Code, "A01") and (Type, "2")
		/// give key columns Code and Type and search keys "A01" and "2". Rows.Find returns null
		/// when nothing matches.
		/// </summary>
		public DataRow FindCurrentRecordNo(){
			string tmpName1=QueryCondition.Rows[0]["Name"].ToString();
			string tmpValue1=QueryCondition.Rows[0]["Value"].ToString().Trim();
			string tmpName2=string.Empty;
			string tmpValue2=string.Empty;

			int RowCount=QueryCondition.Rows.Count;
			object[] keys;
			DataColumn[] PrimaryKeys;
            
			// Only the first two condition rows are used; any further rows are ignored.
			if(RowCount>1)
			{
                keys = new object[2];
				PrimaryKeys = new DataColumn[2] ;

				 tmpName2=QueryCondition.Rows[1]["Name"].ToString();
				 tmpValue2=QueryCondition.Rows[1]["Value"].ToString().Trim();

				keys[0]=tmpValue1;
				PrimaryKeys[0]=QueryData.Columns[tmpName1];

				keys[1]=tmpValue2;
				PrimaryKeys[1]=QueryData.Columns[tmpName2];
			}
			else
			{
				keys= new object[1];
				keys[0]=tmpValue1;

				PrimaryKeys = new DataColumn[1] ;

				PrimaryKeys[0]=QueryData.Columns[tmpName1];
			}

			// Reassigning PrimaryKey on each call keeps the key in step with the condition columns
			// of the moment.
			QueryData.PrimaryKey = PrimaryKeys;
			DataRow drFind =QueryData.Rows.Find(keys);
			return drFind;
		}

		private void OperationStatus()
		{
			// The title without a state suffix is captured once, so repeated state changes replace
			// the suffix rather than stacking them.
			if(_Text==string.Empty)_Text=this.Text;
			switch(OperationState)
			{
				// Only the new-record state clears the inputs and sets the default focus; edit and
				// browse change just the title, and any other value changes nothing.
				case 0:
					if(StateExplain) this.Text=_Text+"---新增";
					CommonProcess cp;
					cp=new CommonProcess();
					
					cp.InputControlResume(this);
				    if(DefaultFocus!=string.Empty){
						Control FocusControl;
						FocusControl=FindControl(DefaultFocus);
						if(FocusControl!=null)
							FocusControl.Focus();
					}
					break;
				case 1:
					if(StateExplain) this.Text=_Text+"---修改";
					break;
				case 2:
					if(StateExplain) this.Text=_Text+"---浏览";
					break;
			}
		}

		#endregion


		/// <summary>
		/// A form marked as not allowed closes itself as soon as it paints.
		/// </summary>
		private void FrmCommonlyInput_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if(!IsAllowOperation)
			{
				Close();
			}

		}

		/// <summary>
		/// CommonlyInputInitialize gets the style code and the state set before the form loaded.
		/// </summary>
		private void FrmCommonlyInput_Load(object sender, System.EventArgs e)
		{
			CommonlyInputInitialize( InputControlsStylesCode,OperationState );
			if(OperationState==0){
				// Not a no-op: the setter reruns OperationStatus and raises OperationStateChange,
				// so a new-record form gets its title suffix, reset inputs and default focus after
				// initialization has run.
				OperationState=0;
			}
		}

		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmCommonlyInput));
            this.SaveButton = new IXVIDEX.Win.UserControl.XPButton();
            this.CancelOperationButton = new IXVIDEX.Win.UserControl.XPButton();
            this.SuspendLayout();
            // 
            // SaveButton
            // 
            this.SaveButton.BtnShape = IXVIDEX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.SaveButton.BtnStyle = IXVIDEX.Win.UserControl.emunType.XPStyle.Default;
            this.SaveButton.Location = new System.Drawing.Point(186, 18);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.TabIndex = 79;
            this.SaveButton.Text = "保存(&S)";
            // 
            // CancelOperationButton
            // 
            this.CancelOperationButton.BtnShape = IXVIDEX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.CancelOperationButton.BtnStyle = IXVIDEX.Win.UserControl.emunType.XPStyle.Default;
            this.CancelOperationButton.Location = new System.Drawing.Point(288, 18);
            this.CancelOperationButton.Name = "CancelOperationButton";
            this.CancelOperationButton.TabIndex = 0;
            this.CancelOperationButton.Text = "取消(&C)";
            // 
            // FrmCommonlyInput
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(230)), ((System.Byte)(230)), ((System.Byte)(230)));
            this.ClientSize = new System.Drawing.Size(392, 81);
            this.Controls.Add(this.CancelOperationButton);
            this.Controls.Add(this.SaveButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmCommonlyInput";
            this.Text = "FrmCommonlyInput";
            this.Load += new System.EventHandler(this.FrmCommonlyInput_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FrmCommonlyInput_Paint);
            this.ResumeLayout(false);

		}
	}
}
