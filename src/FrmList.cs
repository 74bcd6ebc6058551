/*
 * Runs a server query through the shared web service and shows the returned table in gridQuery1.
 * It can also delete the grid's current record on the server and then remove it locally.
 * QueryOperation stores the result in QueryReturnTable and hooks its row events, so rows later
 * added to or changed in that table are mirrored into the grid by Row_Changed. DeleteRow fills the
 * shared BrowseRowQueryCondition table from the current grid row and sends it. On success it
 * removes the matching row from QueryReturnTable and from the grid. QueryOperation must run first,
 * because deletion reads QueryReturnTable.
 */
namespace IXVIDEX.Win.Frm
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Data;
	using System.Windows.Forms;
	using System.Drawing.Printing;

	using IXVIDEX.Win.Common;
	using IXVIDEX.Win.UserControl;

	public class FrmList : FrmBaseList
	{
		/// <summary>
		/// Set by QueryOperation to the result table named QueryReturnTableName, or null when the
		/// result lacks that table; DelQueryReturnTableRow deletes rows from it.
		/// </summary>
		public System.Data.DataTable QueryReturnTable;
		/// <summary>
		/// Created once in the constructor and reused by every delete: it is refilled from the
		/// current row, attached to the request set, then detached again.
		/// </summary>
		public System.Data.DataTable BrowseRowQueryCondition;
		/// <summary>
		/// Optional extra request tables; QueryOperation sends a copy of each.
		/// </summary>
		public System.Data.DataSet QueryCondition;

		private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
		private System.Drawing.Printing.PrintDocument printDocument1;
		public IXVIDEX.Win.UserControl.GridQuery gridQuery1;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region 定义变量
		private string _BrowseQueryConditionColmnsCode = string.Empty;
		private string _BrowseQueryConditionComColmnsCode = string.Empty;
		private string _ServerQueryOperationObjectCode = string.Empty;
		private string _ServerDelOperationObjectCode = string.Empty;
		private string _QueryReturnTableName = "BaseSetDataTable";
		private bool _ShowFormQuery = false;
		private bool _IsFirstLoad = true;
		private DataSet _QueryReturnAllInfo = null;
		#endregion

		#region 构造函数和析构函数
		public FrmList()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			BrowseRowQueryCondition = new CreatorQueryConditionTable().Creator();

		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmList));
			this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();
			this.gridQuery1 = new IXVIDEX.Win.UserControl.GridQuery();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).BeginInit();
			this.SuspendLayout();
			// 
			// toolBarBase
			// 
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.Size = new System.Drawing.Size(6865, 43);
			// 
			// imageListBase
			// 
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			// 
			// TitleBar
			// 
			this.TitleBar.Name = "TitleBar";
			this.TitleBar.Size = new System.Drawing.Size(592, 62);
			// 
			// printPreviewDialog1
			// 
			this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
			this.printPreviewDialog1.Document = this.printDocument1;
			this.printPreviewDialog1.Enabled = true;
			this.printPreviewDialog1.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog1.Icon")));
			this.printPreviewDialog1.Location = new System.Drawing.Point(296, 18);
			this.printPreviewDialog1.MinimumSize = new System.Drawing.Size(375, 250);
			this.printPreviewDialog1.Name = "printPreviewDialog1";
			this.printPreviewDialog1.TransparencyKey = System.Drawing.Color.Empty;
			this.printPreviewDialog1.Visible = false;
			// 
			// gridQuery1
			// 
			this.gridQuery1.AllowFreezing = C1.Win.C1FlexGrid.AllowFreezingEnum.Both;
			this.gridQuery1.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Nodes;
			this.gridQuery1.BackColor = System.Drawing.Color.White;
			this.gridQuery1.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Fixed3D;
			this.gridQuery1.ColumnInfo = "1,1,0,0,0,75,Columns:0{Width:0;}\t";
			this.gridQuery1.DataRowHeigth = 20;
			this.gridQuery1.DataTableName = "";
			this.gridQuery1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridQuery1.FixedRowHeigth = 20;
			this.gridQuery1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.gridQuery1.GroupSortString = "";
			this.gridQuery1.IFColsChanged = false;
			this.gridQuery1.Location = new System.Drawing.Point(0, 104);
			this.gridQuery1.Name = "gridQuery1";
			this.gridQuery1.Rows.Count = 1;
			this.gridQuery1.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.gridQuery1.ShowCursor = true;
			this.gridQuery1.ShowSheetObjName = "";
			this.gridQuery1.ShowSubtotalRow = true;
			this.gridQuery1.Size = new System.Drawing.Size(592, 219);
			this.gridQuery1.SortString = "";
			this.gridQuery1.Styles = new C1.Win.C1FlexGrid.CellStyleCollection(@"Normal{BackColor:White;WordWrap:True;}	Fixed{BackColor:223, 223, 223;ForeColor:ControlText;Border:Raised,1,Black,Both;}	Highlight{BackColor:91, 122, 159;ForeColor:HighlightText;}	Focus{BackColor:91, 122, 159;ForeColor:White;}	Search{BackColor:Highlight;ForeColor:HighlightText;}	Frozen{BackColor:Beige;}	EmptyArea{BackColor:Gray;Border:Flat,1,ControlDarkDark,Both;}	GrandTotal{BackColor:Black;ForeColor:White;}	Subtotal0{BackColor:ControlDarkDark;ForeColor:White;}	Subtotal1{BackColor:ControlDarkDark;ForeColor:White;}	Subtotal2{BackColor:ControlDarkDark;ForeColor:White;}	Subtotal3{BackColor:ControlDarkDark;ForeColor:White;}	Subtotal4{BackColor:ControlDarkDark;ForeColor:White;}	Subtotal5{BackColor:ControlDarkDark;ForeColor:White;}	");
			this.gridQuery1.StylesData = null;
			this.gridQuery1.StylesDataColmns = null;
			this.gridQuery1.SumLabel = "";
			this.gridQuery1.TabIndex = 0;
			this.gridQuery1.ZeroClear = false;
			// 
			// FrmList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(592, 323);
			this.Controls.Add(this.gridQuery1);
			this.Name = "FrmList";
			this.StateExplain = false;
			this.Text = "FrmList";
			this.Load += new System.EventHandler(this.FrmList_Load);
			this.Controls.SetChildIndex(this.TitleBar, 0);
			this.Controls.SetChildIndex(this.gridQuery1, 0);
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region 定义属性
		/// <summary>
		/// 获取或设置浏览查询条件列代码
		/// </summary>
		[Category("新增")]
		[Description("浏览查询条件列代码")]
		public string BrowseQueryConditionColmnsCode
		{
			get 
			{
				return _BrowseQueryConditionColmnsCode;
			}
			set
			{
				_BrowseQueryConditionColmnsCode = value;
			}
		}

		/// <summary>
		/// 获取或设置浏览查询条件组合列代码
		/// </summary>
		[Category("新增")]
		[Description("浏览查询条件组合列代码")]
		public string BrowseQueryConditionComColmnsCode
		{
			get 
			{
				return _BrowseQueryConditionComColmnsCode;
			}
			set
			{
				_BrowseQueryConditionComColmnsCode = value;
			}
		}

		/// <summary>
		/// 获取或设置Server端进行查询操作的对象代码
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
		/// 获取或设置Server端进行删除操作的对象代码
		/// </summary>
		[Category("新增")]
		[Description("Server端进行删除操作的对象代码")]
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

		/// <summary>
		/// 获取或设置查询返回表名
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
		/// 获取或设置查询返回的全部信息
		/// </summary>
		[Category("新增")]
		[Browsable(false)]
		[Description("查询返回的全部信息")]
		public DataSet QueryReturnAllInfo
		{
			get
			{
				return _QueryReturnAllInfo;
			}
			set
			{
				_QueryReturnAllInfo = value;
			}
		}

		/// <summary>
		/// 获取或设置启动窗体时执行查询
		/// </summary>
		[Category("新增")]
		[Description("启动窗体时执行查询")]
		public bool ShowFormQuery
		{
			get
			{
				return _ShowFormQuery;
			}
			set
			{
				_ShowFormQuery = value;
			}
		}

		/// <summary>
		/// 获取或设置第一次激活窗体
		/// </summary>
		[Category("新增")]
		[Browsable(false)]
		[Description("第一次激活窗体")]
		public bool IsFirstLoad
		{
			get
			{
				return _IsFirstLoad;
			}
			set
			{
				_IsFirstLoad = value;
			}
		}
		#endregion

		#region SQL事务操作
		/// <summary>
		/// 查询
		/// </summary>
		public void QueryOperation()
		{
			DataSet QuerySet = new AccessDataSet().CreatInDataSet(ServerQueryOperationObjectCode);
			if (QueryCondition!=null) 
			{
				int Count = QueryCondition.Tables.Count;
				for (int j=0; j<Count; j++)
				{
					// A DataTable can belong to only one DataSet, so the copy is added; adding the
					// original would throw because it already sits in QueryCondition.
					DataTable QueryConditionCopy = QueryCondition.Tables[j].Copy();
					QuerySet.Tables.Add(QueryConditionCopy);
				}
			}
			DataSet QueryReturn = new DataSet();
			// Execute reports success as its result and fills QueryReturn by reference; on failure
			// the else branch expects an Exception table whose first row holds the message.
			if (StaticVariable.sIXVIDEXWebService.Execute(QuerySet, ref QueryReturn))
			{
				// The name lookup yields null when the result has no such table, and then the grid
				// is left as it was.
				QueryReturnTable = QueryReturn.Tables[QueryReturnTableName];
				QueryReturnAllInfo = QueryReturn;
				if (QueryReturnTable!=null)
				{
					DataTable QueryReturnTableBak = null;
					// With a sum label set, the grid is bound to a copy; both the copy and
					// QueryReturnTable send row events to the same handlers, so an added or
					// changed row in either one is mirrored into the grid.
					if (gridQuery1.SumLabel.Trim()!=string.Empty)
					{
						QueryReturnTableBak = QueryReturnTable.Copy();
						QueryReturnTableBak.RowChanged += new DataRowChangeEventHandler(Row_Changed);
						QueryReturnTableBak.RowDeleting+=new DataRowChangeEventHandler(Row_RowDeleting);
					}
					QueryReturnTable.RowChanged += new DataRowChangeEventHandler(Row_Changed);
					QueryReturnTable.RowDeleting+=new DataRowChangeEventHandler(Row_RowDeleting);
					// A GridTitleDynamic table in the result rebuilds the columns; without it, the
					// styles are reset only when the grid reports that its columns changed.
					if (QueryReturn.Tables["GridTitleDynamic"]!=null)
					{
						gridQuery1.AddColumns(QueryReturn.Tables["GridTitleDynamic"]);
					}
					else if (gridQuery1.IFColsChanged)
					{
						gridQuery1.StylesInitialize();
					}
					if (gridQuery1.SumLabel.Trim()!=string.Empty)
						gridQuery1.DataInitialize(QueryReturnTableBak);		//初始化Grid中的数据
					else
						gridQuery1.DataInitialize(QueryReturnTable);		//初始化Grid中的数据
				}
			}
			else
			{
				MessageWindow.Show(QueryReturn.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			QuerySet.Dispose();
		}

		/// <summary>
		/// 删除操作
		/// </summary>
		public void DeleteOperation()
		{
			// Null means no extra parameter tables are sent with the delete request.
			DeleteRow(null);
		}

		/// <summary>
		/// 删除操作
		/// </summary>
		public void DeleteOperation(DataSet dsParameter)
		{
			DeleteRow(dsParameter);
		}

		/// <summary>
		/// 删除记录
		/// </summary>
		private void DeleteRow(DataSet dsParameter)
		{
			// Stops when the grid has only fixed rows or the cursor sits on the last fixed row;
			// with one fixed row, for example, Rows.Count 1 or Row 0 returns at once.
			if ((this.gridQuery1.Rows.Count==this.gridQuery1.Rows.Fixed)||
				((gridQuery1.Row == gridQuery1.Rows.Fixed-1)))
			{
				return;
			}
			DialogResult ShowRes;
			ShowRes = MessageWindow.Show("请确认是否删除当前记录？", StaticVariable.MessageBoxTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
			if (ShowRes == DialogResult.Cancel)
			{
				return;
			}
			// Parameter tables are copied for the same one-DataSet rule as in QueryOperation.
			DataSet DelBaseLineSet = new AccessDataSet().CreatInDataSet(ServerDelOperationObjectCode);
			if (dsParameter!=null) 
			{
				int Count = dsParameter.Tables.Count;
				for (int j=0; j<Count; j++)
				{
					DataTable ParameterCopy = dsParameter.Tables[j].Copy();
					DelBaseLineSet.Tables.Add(ParameterCopy);
				}
			}
			UpdateBrowseRowQueryCondition();
			DelBaseLineSet.Tables.Add(BrowseRowQueryCondition);
			try
			{
				DataSet DelBaseLineReturn = new DataSet();
				if (StaticVariable.sIXVIDEXWebService.Execute(DelBaseLineSet, ref DelBaseLineReturn))
				{
					int iRow = this.gridQuery1.Row;
#region 变更基础表中的数据数据
					// The local row must go first, because DelQueryReturnTableRow reads the key
					// cells of grid row iRow, and those are gone after Rows.Remove.
					DelQueryReturnTableRow(iRow);
#endregion 变更基础表中的数据数据
#region 变更Grid中的数据
					this.gridQuery1.Rows.Remove(iRow);
#endregion 变更Grid中的数据
				}
				else
				{
					MessageWindow.Show(DelBaseLineReturn.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
			}
			finally
			{
				// Detaching lets the next delete add the same BrowseRowQueryCondition table to a
				// new request set without throwing.
				DelBaseLineSet.Tables.Remove(BrowseRowQueryCondition);
			}
		}

		/// <summary>
		/// 从查询返回集中删除一行
		/// </summary>
		public void DelQueryReturnTableRow(int iRow)
		{
			// Key field names come from the grid's column definitions and key values come from the
			// grid cells; both values are trimmed before comparing.
			string BrowseKeyField = gridQuery1.Colmns[BrowseQueryConditionColmnsCode].FieldsName;
			string BrowseKeyValue = gridQuery1[iRow, BrowseQueryConditionColmnsCode].ToString().Trim();
			string CombinedKeyField = string.Empty;
			string CombinedKeyValue = string.Empty;
			// Example: if the codes map to fields Code and Ver and the cells hold "A01" and "2", a
			// table row is removed only when both fields match; with no combined code, only Code
			// is compared.
			if (BrowseQueryConditionComColmnsCode.Trim()!="")
			{
				CombinedKeyField = gridQuery1.Colmns[BrowseQueryConditionComColmnsCode].FieldsName;
				CombinedKeyValue = gridQuery1[iRow, BrowseQueryConditionComColmnsCode].ToString().Trim();
			}
			int QueryCount = QueryReturnTable.Rows.Count;
			for (int j=0; j<QueryCount; j++)
			{
				if (BrowseQueryConditionComColmnsCode.Trim()=="")
				{
					if (QueryReturnTable.Rows[j][BrowseKeyField].ToString().Trim()==BrowseKeyValue)
					{
						// AcceptChanges removes the deleted row at once and shifts later indexes,
						// so the loop returns; with duplicate keys only the first match is
						// removed. It also accepts any other pending changes in the table. The
						// events raised here fall outside the Change and Add cases that
						// Row_Changed handles.
						QueryReturnTable.Rows[j].Delete();
						QueryReturnTable.AcceptChanges();
						return;
					}
				}
				else
				{
					if ((QueryReturnTable.Rows[j][BrowseKeyField].ToString().Trim()==BrowseKeyValue)&&
						(QueryReturnTable.Rows[j][CombinedKeyField].ToString().Trim()==CombinedKeyValue))
					{
						QueryReturnTable.Rows[j].Delete();
						QueryReturnTable.AcceptChanges();
						return;
					}
				}
			}
		}
		#endregion 

		#region 基本操作以及事件

		/// <summary>
		/// 更新浏览行操作条件数据表
		/// </summary>
		public void UpdateBrowseRowQueryCondition()
		{
			CommonProcess CommonProcessObject = new CommonProcess();
			// Hands the grid, the shared condition table and both column codes to CommonProcess;
			// DeleteRow then sends that same table object.
			CommonProcessObject.UpdateListBrowseRowQueryCondition(gridQuery1, 
				BrowseRowQueryCondition, 
				BrowseQueryConditionColmnsCode, 
				BrowseQueryConditionComColmnsCode);
		}

		/// <summary>
		/// 表中行的删除事件
		/// </summary>
		private void Row_RowDeleting(object sender, System.Data.DataRowChangeEventArgs e)
		{
		}

		/// <summary>
		/// 表中内容的变换事件
		/// </summary>
		private void Row_Changed(object sender, System.Data.DataRowChangeEventArgs e)
		{
			// Change updates the matching grid row through CommonProcess, and Add appends a grid
			// row; other actions, such as Delete and Commit, leave the grid alone.
			if (e.Action==DataRowAction.Change)
			{
				CommonProcess	ForlistCommonProcessObject	=	new	CommonProcess();
				ForlistCommonProcessObject.UpdateQueryGridRow(gridQuery1, BrowseRowQueryCondition, e);
			}
			else if (e.Action==DataRowAction.Add)
			{
				// The new row gets DataRowHeigth and is filled only in non-fixed columns whose
				// field exists in the added row; other cells stay empty.
				gridQuery1.Rows.Count = gridQuery1.Rows.Count + 1;
				int CtCount = gridQuery1.Cols.Count;
				int CtFixed = gridQuery1.Cols.Fixed;
				int iRow = gridQuery1.Rows.Count - 1;
				gridQuery1.Rows[iRow].Height = gridQuery1.DataRowHeigth;
				for (int j = CtFixed; j < CtCount; j++)
				{
					int ColDataType = gridQuery1.Colmns[gridQuery1.Cols[j].Name].DataType;
					string ColFileds = gridQuery1.Colmns[gridQuery1.Cols[j].Name].FieldsName;
					if (e.Row.Table.Columns.Contains(ColFileds))
					{
						if (ColDataType==ColumnDataType.String)				//字符型
						{
							// Strings lose trailing spaces only.
							gridQuery1[iRow, j] = e.Row[ColFileds].ToString().TrimEnd();
						}
						else if ((ColDataType==ColumnDataType.Integer)||(ColDataType==ColumnDataType.Decimal))//数值型
						{
							// With ZeroClear on, a numeric zero shows as an empty cell and an
							// empty value is not written: 0.00 parses to 0 and becomes null, while
							// 5 is stored as is.
							if (gridQuery1.ZeroClear)
							{
								if (e.Row[ColFileds].ToString().Trim()!="")
								{
									if (decimal.Parse(e.Row[ColFileds].ToString())==0)
									{
										gridQuery1[iRow, j] = null;
									}
									else
									{
										gridQuery1[iRow, j] = e.Row[ColFileds];
									}
								}
							}
							else
							{
								gridQuery1[iRow, j] = e.Row[ColFileds];
							}
						}
						else
						{
							gridQuery1[iRow, j] = e.Row[ColFileds];
						}
					}
				}
			}
		}
		#endregion
		#region 窗体事件

		//窗体装载事件
		private void FrmList_Load(object sender, System.EventArgs e)
		{
			// Passes the style code and 0 to the inherited initialization each time the form
			// loads.
			this.StateExplain=false;
			//公用流程控制
			CommonlyInputInitialize(InputControlsStylesCode,0);	
		}		
		#endregion 
	}
}
