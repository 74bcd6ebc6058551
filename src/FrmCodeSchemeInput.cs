/*
 * Fetches an item's coding scheme from the web service and shows it as groups of asterisks in a
 * display control found by name on the form. GetCodeScheme sends a one-row QueryCondition table
 * under the "GetCodeSchemeInfo" request, stores the returned string in CodeScheme, then redraws
 * the display control from it. The form's name-based control lookup comes from
 * FrmCommonlyInput.FindControl.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using IXVIDEX.Win.Common;


namespace IXVIDEX.Win.Frm
{
	public class FrmCodeSchemeInput : FrmCommonlyInput
	{
		private System.ComponentModel.IContainer components = null;
		private string _CodeScheme=string.Empty;
		private string _CodeInputObjectCode=string.Empty;
		private string _ParentCodeObjectCode=string.Empty;
		private string _CodeLevelObjectCode=string.Empty;
		private string _CodeSchemeCode=string.Empty;
		private string _CodeSchemeShowObjectCode=string.Empty;

		public FrmCodeSchemeInput()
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

		#region Designer generated code

		private void InitializeComponent()
		{
            this.CancelOperationButton.Name = "CancelOperationButton";
            this.SaveButton.Name = "SaveButton";
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(392, 81);
            this.Name = "FrmCodeSchemeInput";
            this.Text = "FrmCodeSchemeInput---新增";
		}
		#endregion

		#region Properties and events

		/// <summary>
		/// Hidden from the designer; GetCodeScheme sets it from the service reply.
		/// </summary>
		[Browsable(false)]
		[Description("编码方案")]
		[Category("新增")]
		public string CodeScheme
		{
			get{return _CodeScheme;}
			set{_CodeScheme=value;}
		}

		[Description("编码输入对象代码")]
		[Category("新增")]
		public string CodeInputObjectCode
		{
			get{return _CodeInputObjectCode;}
			set{_CodeInputObjectCode=value;}
		}

		[Description("上级对象代码")]
		[Category("新增")]
		public string ParentCodeObjectCode
		{
			get{return _ParentCodeObjectCode;}
			set{_ParentCodeObjectCode=value;}
		}

		[Description("级次对象代码")]
		[Category("新增")]
		public string CodeLevelObjectCode
		{
			get{return _CodeLevelObjectCode;}
			set{_CodeLevelObjectCode=value;}
		}

		[Description("编码规则代码")]
		[Category("新增")]
		public string CodeSchemeCode
		{
			get{return _CodeSchemeCode;}
			set{_CodeSchemeCode=value;}
		}

		[Description("编码规则显示对象代码")]
		[Category("新增")]
		public string CodeSchemeShowObjectCode
		{
			get{return _CodeSchemeShowObjectCode;}
			set{_CodeSchemeShowObjectCode=value;}
		}
		#endregion

		#region Custom Events

		/// <summary>
		/// The parameter CodeSchemeShowObjectCode hides the property of the same name, so the
		/// control drawn into is the one named by the argument, not by the property.
		/// </summary>
		public void GetCodeScheme( string ItemCode,string CodeSchemeShowObjectCode )
		{
			AccessDataSet adsTemp = new AccessDataSet(  );
			DataSet dsInput = adsTemp.CreatInDataSet( "GetCodeSchemeInfo" );

			// The service reads its condition from a table named "QueryCondition" with Name/Value
			// columns, the same shape UpdateQueryCondition builds.
			DataTable TempTable=new DataTable("QueryCondition");

			TempTable.Columns.Add( "Name" );
			TempTable.Columns.Add( "Value" );
			DataRow Row = TempTable.NewRow();

			Row["Name"]="ItemCode";
			Row["Value"]=ItemCode;

			TempTable.Rows.Add( Row );
			dsInput.Tables.Add(TempTable);

			DataSet dsOut=new DataSet();
			// Execute fills dsOut by reference; a true result means dsOut holds "ReturnTable", a
			// false one means it holds "Exception".
			bool BlngReturnValue = StaticVariable.sIXVIDEXWebService.Execute(dsInput,ref dsOut) ;
			if(BlngReturnValue)
			{
				// An empty reply leaves CodeScheme and the display control as they were.
				if (dsOut.Tables["ReturnTable"].Rows.Count!=0)
				{
					CodeScheme=dsOut.Tables["ReturnTable"].Rows[0]["CodeScheme"].ToString().Trim();
					// The display control must exist, or the loop below throws on a null
					// reference. It is cleared first, so a second call shows the new scheme alone.
					Control TempControl=FindControl(CodeSchemeShowObjectCode);
					TempControl.Text=string.Empty;
					for(int i=0;i<CodeScheme.Length ;i++)
					{
						// For example, scheme "223" appends "** ** *** "; a non-digit character
						// makes int.Parse throw.
						TempControl.Text +=new string('*',int.Parse(CodeScheme.Substring( i,1 )))+" ";
					}

				}
			}
			else
			{
                // The error text is the first row of the "Exception" table in the reply.
                MessageWindow.Show(dsOut.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#endregion
	}
}
