/*
 * Shows a server query's results page by page in a GridQueryPagination grid and lets the user
 * delete the current row. A query builds an input DataSet for the configured query object and adds
 * copies of the QueryCondition tables. It sends the set through the shared web service, binds the
 * named result table to the grid and fills the paging totals. A delete sends
 * BrowseRowQueryCondition to the delete object, then removes the matching row from both
 * QueryReturnTable and the grid. A RowChanged handler mirrors edits and added rows into the grid,
 * and bQueryExecute marks that the local rows may differ from the server's totals until the next
 * paging command.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Resources;


using IXVIDEX.Win.UserControl;
using IXVIDEX.Win.Common;
using C1.Win.C1FlexGrid;



namespace IXVIDEX.Win.Frm
{
	public class FrmListPagination : FrmBaseList
	{
		
		/// <summary>
		/// All grid reads and writes in this class go through this control's Grid, and its
		/// CommandClick event drives paging.
		/// </summary>
		public IXVIDEX.Win.UserControl.GridQueryPagination gridQueryPagination1;
		private System.ComponentModel.Container components = null;
		private string _BrowseQueryConditionColmnsCode=string.Empty;   //浏览查询条件列代码
		private string _BrowseQueryConditionComColmnsCode=string.Empty;  //浏览查询条件组合列代码
		private string _InputControlsStylesCode=string.Empty;     //初始化录入控件样式代码
		private string _ServerQueryOperationObjectCode=string.Empty;  //Server端进行查询操作的对象代码
		private string _ServerDelOperationObjectCode=string.Empty;    //Server端进行删除操作的对象代码 
		/// <summary>
		/// This default is the name looked up in the server's response; if the query object returns
		/// its table under another name, set QueryReturnTableName to match.
		/// </summary>
		private string _QueryReturnTableName="BaseSetDataTable";      //查询返回表的表名 

		/// <summary>
		/// Starts false; the public QueryOperation ignores it and always sends true for page 1.
		/// </summary>
		private bool bQueryExecute=false;        //查询是否已经进行过了
		
		/// <summary>
		/// Replaced on each successful query that returns a table named QueryReturnTableName and
		/// null until then, so a delete needs a query to have run first.
		/// </summary>
		public DataTable QueryReturnTable;       //查询的返回数据表
		/// <summary>
		/// Built once in the constructor and reused by every delete: it is filled from the grid,
		/// added to the delete input set, and removed again in a finally block, because a DataTable
		/// can belong to only one DataSet at a time.
		/// </summary>
		public DataTable BrowseRowQueryCondition;  //浏览查询行条件数据表
		/// <summary>
		/// Set by the caller; each of its tables is copied into the query input set, so the
		/// originals stay attached here. Null sends the query without condition tables.
		/// </summary>
		public DataSet QueryCondition;        //查询条件数据集 
		//-------------------------------
		//构造函数
		public FrmListPagination()
		{
			InitializeComponent();
			//初始化浏览查询行条件数据表
			IXVIDEX.Win.Common.CreatorQueryConditionTable cqct=new CreatorQueryConditionTable();
			BrowseRowQueryCondition=cqct.Creator();

		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			
			// Designer components are released only when disposing is true; the base form is
			// disposed in both cases.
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmListPagination));
            this.gridQueryPagination1 = new IXVIDEX.Win.UserControl.GridQueryPagination();
            this.SuspendLayout();
            // 
			// toolBarBase
			// 
			this.toolBarBase.Name = "toolBarBase";
			// 
			// gridQueryPagination1
			// 
			this.gridQueryPagination1.AllPage = 1;
			this.gridQueryPagination1.AllRows = 0;
			this.gridQueryPagination1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(217)), ((System.Byte)(231)));
			this.gridQueryPagination1.BeginRow = 0;
			this.gridQueryPagination1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridQueryPagination1.EndRow = 0;
			this.gridQueryPagination1.Help = false;
			this.gridQueryPagination1.Location = new System.Drawing.Point(0, 90);
			this.gridQueryPagination1.Name = "gridQueryPagination1";
			this.gridQueryPagination1.Page = 1;
			this.gridQueryPagination1.Size = new System.Drawing.Size(536, 219);
			this.gridQueryPagination1.StylesData = null;
			this.gridQueryPagination1.StylesDataColmns = null;
			this.gridQueryPagination1.TabIndex = 13;
			this.gridQueryPagination1.CommandClick += new System.EventHandler(this.gridQueryPagination1_CommandClick);
			// 
			// FrmListPagination
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(536, 309);
			this.Controls.Add(this.gridQueryPagination1);
			this.Name = "FrmListPagination";
            this.Text = "FrmListPagination";
			this.Load += new System.EventHandler(this.FrmListPagination_Load);
            this.Controls.SetChildIndex(this.gridQueryPagination1, 0);
			this.ResumeLayout(false);

		}
		#endregion
        #region 属性
        [Category("新增"), Description("浏览查询条件列代码")]
        public String BrowseQueryConditionColmnsCode
		{
			get { return _BrowseQueryConditionColmnsCode; }
			set { _BrowseQueryConditionColmnsCode=value; }
		} 

		[Category("新增"), Description("浏览查询条件组合列代码")]
		public String BrowseQueryConditionComColmnsCode
		{
			get { return _BrowseQueryConditionComColmnsCode; }
			set { _BrowseQueryConditionComColmnsCode=value; }
		} 
		
		[Category("新增"), Description("Server端进行查询操作的对象代码")]
		public String ServerQueryOperationObjectCode
		{
			get { return _ServerQueryOperationObjectCode; }
			set { _ServerQueryOperationObjectCode=value; }
		} 

		[Category("新增"), Description("Server端进行删除操作的对象代码")]
		public String ServerDelOperationObjectCode
		{
			get { return _ServerDelOperationObjectCode; }
			set { _ServerDelOperationObjectCode=value; }
		}

		[Category("新增"), Description("查询返回表名")]
		public String QueryReturnTableName
		{
			get { return _QueryReturnTableName; }
			set { _QueryReturnTableName=value; }
		}
        #endregion

        #region 方法
        //执行查询操作
        public void QueryOperation()
        {
            // Page 1 is requested with true as the execute flag, whatever bQueryExecute holds.
            QueryOperation(1, true);                  //查询第1页的内容

        }

        #region //删除查询返回表中的一行记录
        /// <summary>
        /// Finds the data row shown at grid row iRow by comparing trimmed string values of the key
        /// column, and of the combined-key column when one is set, with the fields those columns
        /// map to. Only the first match is deleted; later duplicates stay, and no match leaves the
        /// table unchanged.
        /// </summary>
        public void DelQueryReturnTableRow(int iRow)
        {
            // The column code names a grid column whose FieldsName is the matching
            // QueryReturnTable field.
            string strFieldsName = gridQueryPagination1.Grid.Colmns[BrowseQueryConditionColmnsCode].FieldsName;
            // The grid cell is read by column name; a null cell throws on ToString, so the key
            // column must hold a value in every data row.
            string strResult = gridQueryPagination1.Grid[iRow, BrowseQueryConditionColmnsCode].ToString().Trim();
            string strFieldsNameCom = string.Empty;
            string strResultCom = string.Empty;
            // A blank combined-key code means the key column alone identifies a row.
            if (BrowseQueryConditionComColmnsCode.Trim() != "")
            {
                strFieldsNameCom = gridQueryPagination1.Grid.Colmns[BrowseQueryConditionComColmnsCode].FieldsName;
                strResultCom = gridQueryPagination1.Grid[iRow, BrowseQueryConditionComColmnsCode].ToString().Trim();
            }
            int iCountLine = QueryReturnTable.Rows.Count;
            for (int iLine = 0; iLine < iCountLine; iLine++)
            {
                if (BrowseQueryConditionComColmnsCode.Trim() == "")
                {
                    if (QueryReturnTable.Rows[iLine][strFieldsName].ToString().Trim() == strResult)
                    {
                        QueryReturnTable.Rows[iLine].Delete();
                        // AcceptChanges right after Delete drops the row from Rows instead of
                        // leaving it Deleted, since reading a Deleted row's fields throws.
                        // Row_Changed ignores the Delete and Commit actions these raise, so the
                        // grid is not touched here.
                        QueryReturnTable.AcceptChanges();
                        return;

                    }

                }
                else
                {
                    // Example: with key "A01" and combined value "2", only a row whose two fields
                    // trim to "A01" and "2" is deleted; "A01" with "3" is skipped.
                    if (QueryReturnTable.Rows[iLine][strFieldsName].ToString().Trim() == strResult
                        && QueryReturnTable.Rows[iLine][strFieldsNameCom].ToString().Trim() == strResultCom)
                    {
                        QueryReturnTable.Rows[iLine].Delete();
                        QueryReturnTable.AcceptChanges();
                        return;

                    }

                }
            }

        } 
        #endregion
        //更新浏览查询行字段的新值
        public void UpdateBrowseRowQueryCondition()
        {
            CommonProcess cp = new CommonProcess();
            cp.UpdateListBrowseRowQueryCondition(gridQueryPagination1.Grid, BrowseRowQueryCondition,
                BrowseQueryConditionColmnsCode, BrowseQueryConditionComColmnsCode);            //更新浏览查询行的字段的值

        }

        //执行删除操作
        public void DeleteOperation()
        {
            //判断是否有当前行记录
            if (gridQueryPagination1.Grid.Rows.Count != gridQueryPagination1.Grid.Rows.Fixed && gridQueryPagination1.Grid.Row != gridQueryPagination1.Grid.Rows.Fixed - 1)
            {
                //显示一个确认删除的对话框
                DialogResult d = MessageWindow.Show("请确认是否删除当前记录？", StaticVariable.MessageBoxTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                // Cancel returns before any input set is built or sent.
                if (d == DialogResult.Cancel)
                    return;

                //创建进行数据库操作的输入数据集
                DataSet isBase = new AccessDataSet().CreatInDataSet(ServerDelOperationObjectCode);

                // BrowseRowQueryCondition is shared by all deletes, so it is refreshed from the
                // grid before each send.
                UpdateBrowseRowQueryCondition();      //更新浏览查询行的值

                //添加浏览查询行条件字段 
                isBase.Tables.Add(BrowseRowQueryCondition);

                try
                {
                    //返回数据集
                    DataSet osBase = new DataSet();

                    // Execute reports success as a bool and fills osBase; on failure the message
                    // is read from the first row of its Exception table.
                    if (StaticVariable.sIXVIDEXWebService.Execute(isBase, ref osBase))
                    {
                        // DelQueryReturnTableRow must run before Rows.Remove, because it reads the
                        // key values from this grid row.
                        int iRow = gridQueryPagination1.Grid.Row;   //得到要删除的行

                        DelQueryReturnTableRow(iRow);               //删除查询返回表中的一行记录
                        gridQueryPagination1.Grid.Rows.Remove(iRow);

                        // Setting this flag makes the next page command send true to the server, so
                        // the cached paging totals are re-queried after a row has gone.
                        bQueryExecute = true; //查询未执行过

                    }
                    else
                    {

                        MessageWindow.Show(osBase.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),
                            StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    }
                }
                finally
                {
                    // Without this removal the next delete's Tables.Add of the same table would
                    // throw, since the table would still belong to this set.
                    isBase.Tables.Remove(BrowseRowQueryCondition);
                }

            }



        } 
        //查询第几页的数据
        private void QueryOperation(int iPage,bool bExecute)
        {
            //创建进行数据库操作的输入数据集
            DataSet isBase = new AccessDataSet().CreatInDataSet(ServerQueryOperationObjectCode, iPage, StaticVariable.iPageRows, bExecute);

            //添加查询条件
            if (QueryCondition != null)
            {
                int iCountTable = QueryCondition.Tables.Count;
                for (int iLine = 0; iLine < iCountTable; iLine++)
                {
                    // A copy is needed because a table that already belongs to QueryCondition
                    // cannot be added to a second DataSet.
                    DataTable dtRowQueryCondition = QueryCondition.Tables[iLine].Copy();
                    isBase.Tables.Add(dtRowQueryCondition);

                }
            }


            //返回数据集
            DataSet osBase = new DataSet();

            if (StaticVariable.sIXVIDEXWebService.Execute(isBase, ref osBase))
            {
                //查询的返回数据表
                QueryReturnTable = osBase.Tables[QueryReturnTableName];

                // If the response has no table named QueryReturnTableName, the grid and paging
                // values keep their previous contents. A RowChanged handler is attached to each
                // new result table.
                if (QueryReturnTable != null)
                {
                    //给数据表的行增加事件 
                    QueryReturnTable.RowChanged += new DataRowChangeEventHandler(Row_Changed);
                    gridQueryPagination1.Grid.DataInitialize(QueryReturnTable);

                    // The first row of PaginationInfo gives the page, the totals and the row range
                    // shown; each value goes through int.Parse, so a missing or non-numeric value
                    // throws.
                    DataTable dtPagination = osBase.Tables["PaginationInfo"];

                    if (dtPagination != null)
                    {
                        gridQueryPagination1.Page = int.Parse(dtPagination.Rows[0]["Page"].ToString());
                        gridQueryPagination1.AllPage = int.Parse(dtPagination.Rows[0]["AllPage"].ToString());
                        gridQueryPagination1.AllRows = int.Parse(dtPagination.Rows[0]["AllRows"].ToString());
                        gridQueryPagination1.BeginRow = int.Parse(dtPagination.Rows[0]["BeginRow"].ToString());
                        gridQueryPagination1.EndRow = int.Parse(dtPagination.Rows[0]["EndRow"].ToString());

                    }
                    else
                    {
                        // Without paging info the whole result counts as one page: 25 returned
                        // rows give Page 1 of 1, AllRows 25, rows 1 to 25.
                        gridQueryPagination1.Page = 1;
                        gridQueryPagination1.AllPage = 1;
                        gridQueryPagination1.AllRows = QueryReturnTable.Rows.Count;
                        gridQueryPagination1.BeginRow = 1;
                        gridQueryPagination1.EndRow = QueryReturnTable.Rows.Count;
                    }

                }

            }
            else
            {

                MessageWindow.Show(osBase.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),
                    StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

            }

            // Only the input set is disposed; osBase stays in use because QueryReturnTable belongs
            // to it.
            isBase.Dispose();
        }
		//行操作的事件
		private void Row_Changed(object sender, DataRowChangeEventArgs e)
		{
			//修改
			if (e.Action==DataRowAction.Change)
			{
				// An edit is passed to CommonProcess with the grid, BrowseRowQueryCondition and
				// the event args; Delete and Commit actions match neither branch and do nothing.
				CommonProcess cp=new CommonProcess();
				cp.UpdateQueryGridRow(gridQueryPagination1.Grid,BrowseRowQueryCondition,e);
				
				bQueryExecute=true;                              //查询未执行过

			}

			//添加
			if (e.Action==DataRowAction.Add)
			{	
				//扩展行数
				gridQueryPagination1.Grid.Rows.Count +=1;
				int iCountCol=gridQueryPagination1.Grid.Cols.Count;

				// Data columns run from Cols.Fixed to Cols.Count - 1; fixed columns of the new row
				// are not written.
				int iFixedCol=gridQueryPagination1.Grid.Cols.Fixed;

				int iLastRow=gridQueryPagination1.Grid.Rows.Count-1;

				//添加行数据
				gridQueryPagination1.Grid.Rows[iLastRow].Height=gridQueryPagination1.Grid.DataRowHeigth;
			
				int iDataType;
				for (int iLine=iFixedCol;iLine<iCountCol;iLine++)
				{
					// Each grid column name is looked up in Colmns for its data type and the field
					// of the added row it displays.
					iDataType=gridQueryPagination1.Grid.Colmns[gridQueryPagination1.Grid.Cols[iLine].Name].DataType;
					switch (iDataType)
					{
						case ColumnDataType.String:
							// String values are trimmed before display.
							gridQueryPagination1.Grid[iLastRow,iLine]=e.Row[gridQueryPagination1.Grid.Colmns[gridQueryPagination1.Grid.Cols[iLine].Name].FieldsName].ToString().Trim();
							break;
						case ColumnDataType.Integer:
						case ColumnDataType.Decimal:
							// With ZeroClear, a value that parses to zero leaves the cell null:
							// "0.00" gives an empty cell, "12.5" shows 12.5. An empty value such
							// as DBNull is skipped and the cell stays unset.
							if(gridQueryPagination1.Grid.ZeroClear)
							{
								if (e.Row[gridQueryPagination1.Grid.Colmns[gridQueryPagination1.Grid.Cols[iLine].Name].FieldsName].ToString().Trim()!="")
								{
									if(decimal.Parse(e.Row[gridQueryPagination1.Grid.Colmns[gridQueryPagination1.Grid.Cols[iLine].Name].FieldsName].ToString())==0)
									{
										gridQueryPagination1.Grid[iLastRow,iLine]=null;

									}
									else
									{
										gridQueryPagination1.Grid[iLastRow,iLine]=e.Row[gridQueryPagination1.Grid.Colmns[gridQueryPagination1.Grid.Cols[iLine].Name].FieldsName];

									}

								}
	
							}
							else
							{
								// Without ZeroClear, numbers are copied as stored, zeros included.
								gridQueryPagination1.Grid[iLastRow,iLine]=e.Row[gridQueryPagination1.Grid.Colmns[gridQueryPagination1.Grid.Cols[iLine].Name].FieldsName];

							}
					
							break;

						default:
							// Other column types get the raw field value without trimming.
							gridQueryPagination1.Grid[iLastRow,iLine]=e.Row[gridQueryPagination1.Grid.Colmns[gridQueryPagination1.Grid.Cols[iLine].Name].FieldsName];
							break;
					}
				
				}

				bQueryExecute=true;                             //查询未执行过
				
			}

		}
		//查询操作
		private void gridQueryPagination1_CommandClick(object sender, System.EventArgs e)
		{
			
			// The flag is set after a delete, add or edit and cleared after each paging command,
			// so the server is asked for a fresh count only when the local rows may differ from
			// its totals.
			QueryOperation(gridQueryPagination1.Page,bQueryExecute);
			bQueryExecute=false;                     //查询已经执行过了
		}

		//加载的事件
		private void FrmListPagination_Load(object sender, System.EventArgs e)
		{
			// On Load the status explanation is hidden and the input controls are initialized from
			// InputControlsStylesCode.
			StateExplain=false;    //不显示状态说明
			CommonlyInputInitialize(InputControlsStylesCode,0);
		}
        #endregion
    }

}
