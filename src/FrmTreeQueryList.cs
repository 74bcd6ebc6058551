/*
 * A list screen with a category tree on the left and a query grid on the right, both filled by
 * calls to a shared web service. QuerySortOperation sends QuerySortCondition and builds the tree
 * under the root node that Load adds from TreeRootName. QueryOperation sends QueryCondition, shows
 * the returned table in the grid and subscribes to its row events so that later row adds and
 * changes are copied into the grid. DeleteOperation sends the current grid row's key, then removes
 * that row from both the table and the grid. Each call adds its condition table to the outgoing
 * DataSet only for that call and removes it in a finally block.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using IXVIDEX.Win.Common;
using IXVIDEX.Win.UserControl;

namespace IXVIDEX.Win.Frm
{
	public class FrmTreeQueryList : FrmBaseList
	{
		private System.Windows.Forms.Panel panel2;
		public System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.Splitter splitter1;
		public IXVIDEX.Win.UserControl.GridQuery gridQuery1;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ImageList imageListTree;
		/// <summary>
		/// Replaced on each successful QueryOperation, and Row_Changed and Row_RowDeleting are
		/// attached to each new table.
		/// </summary>
		public DataTable QueryReturnTable;
		public DataTable BrowseRowQueryCondition;
		/// <summary>
		/// Stays null until a tree node is first selected, and QueryOperation does nothing while it
		/// is null.
		/// </summary>
		public DataTable QueryCondition;
		/// <summary>
		/// Optional: when null, QuerySortOperation sends its request with no condition table.
		/// </summary>
		public DataTable QuerySortCondition;

		public FrmTreeQueryList()
		{
			InitializeComponent();
			// Built once and reused: every delete refills this same instance, and Row_Changed
			// passes it on to UpdateQueryGridRow.
			BrowseRowQueryCondition = new CreatorQueryConditionTable().Creator();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// QueryCondition is created by this form in treeView1_AfterSelect, so the form
			// disposes it here.
			if(QueryCondition!=null) QueryCondition.Dispose();
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer 生成的代码
		/// <summary>
		/// 设计器支持所需的方法
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmTreeQueryList));
			this.panel2 = new System.Windows.Forms.Panel();
			this.gridQuery1 = new IXVIDEX.Win.UserControl.GridQuery();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.imageListTree = new System.Windows.Forms.ImageList(this.components);
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).BeginInit();
			this.SuspendLayout();
			// 
			// toolBarBase
			// 
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.Size = new System.Drawing.Size(656, 43);
			// 
			// imageListBase
			// 
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			// 
			// TitleBar
			// 
			this.TitleBar.Name = "TitleBar";
			this.TitleBar.Size = new System.Drawing.Size(416, 62);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.gridQuery1);
			this.panel2.Controls.Add(this.splitter1);
			this.panel2.Controls.Add(this.treeView1);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 104);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(416, 169);
			this.panel2.TabIndex = 13;
			// 
			// gridQuery1
			// 
			this.gridQuery1.AllowFreezing = C1.Win.C1FlexGrid.AllowFreezingEnum.Both;
			this.gridQuery1.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Spill;
			this.gridQuery1.BackColor = System.Drawing.SystemColors.Window;
			this.gridQuery1.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
			this.gridQuery1.ColumnInfo = "1,1,0,0,0,75,Columns:0{Width:0;}\t";
			this.gridQuery1.DataRowHeigth = 20;
            this.gridQuery1.DataTableName = "";
			this.gridQuery1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridQuery1.FixedRowHeigth = 20;
			this.gridQuery1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.gridQuery1.GroupSortString = "";
			this.gridQuery1.IFColsChanged = false;
			this.gridQuery1.Location = new System.Drawing.Point(224, 0);
			this.gridQuery1.Name = "gridQuery1";
			this.gridQuery1.Rows.Count = 1;
			this.gridQuery1.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.gridQuery1.ShowCursor = true;
			this.gridQuery1.ShowSheetObjName = "";
			this.gridQuery1.ShowSubtotalRow = true;
			this.gridQuery1.Size = new System.Drawing.Size(192, 169);
			this.gridQuery1.SortString = "";
            this.gridQuery1.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{WordWrap:True;}\tFixed{BackColor:223, 223, 223;ForeColor:ControlText;B" +
                    "order:Raised,1,Black,Both;}\tHighlight{BackColor:91, 122, 159;ForeColor:HighlightT" +
                    "ext;}\tFocus{BackColor:91, 122, 159;ForeColor:White;}\tSearch{BackColor:Highligh" +
                    "t;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tEmptyArea{BackColor:White" +
                    ";Border:Flat,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;ForeColor:Whit" +
                    "e;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColor:" +
                    "ControlDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor" +
                    ":White;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackC" +
                    "olor:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;Fore" +
                    "Color:White;}\t");
			this.gridQuery1.StylesData = null;
			this.gridQuery1.StylesDataColmns = null;
			this.gridQuery1.SumLabel = "";
			this.gridQuery1.TabIndex = 4;
			this.gridQuery1.ZeroClear = false;

			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(220, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(4, 169);
			this.splitter1.TabIndex = 3;
			this.splitter1.TabStop = false;
			// 
			// treeView1
			// 
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Left;
			this.treeView1.HideSelection = false;
			this.treeView1.ImageList = this.imageListTree;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.ShowRootLines = false;
			this.treeView1.Size = new System.Drawing.Size(220, 169);
			this.treeView1.TabIndex = 2;
			this.treeView1.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterExpand);
			this.treeView1.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCollapse);
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			this.treeView1.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCollapse);
			// 
			// imageListTree
			// 
			this.imageListTree.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imageListTree.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTree.ImageStream")));
			this.imageListTree.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// FrmTreeQueryList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(230)), ((System.Byte)(230)), ((System.Byte)(230)));
			this.ClientSize = new System.Drawing.Size(416, 273);
			this.Controls.Add(this.panel2);
			this.Name = "FrmTreeQueryList";
			this.Load += new System.EventHandler(this.FrmTreeQueryList_Load);
			this.Controls.SetChildIndex( this.TitleBar, 0 );
			this.Controls.SetChildIndex( this.panel2, 0 );
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private string _TreeGridConnectCode = string.Empty;
		private string _TreeNameFieldCode = string.Empty;
		private string _TreeCodeFieldCode = string.Empty;
		private string _TreeParentFieldCode = string.Empty;
		private string _TreeEndFlagFieldCode = string.Empty;
		private string _BrowseQueryConditionColmnsCode = string.Empty;
		private string _BrowseQueryConditionComColmnsCode = string.Empty;
		private string _TreeRootName = string.Empty;
		/// <summary>
		/// Both result table names default to the same name, so a reply only has to name its table
		/// when a caller changes these.
		/// </summary>
		private string _QueryReturnTableName = "BaseSetDataTable";
		private string _QuerySortReturnTableName = "BaseSetDataTable";
		private string _ServerQuerySortOperationObjectCode = string.Empty;
		private string _ServerQueryOperationObjectCode = string.Empty;
		private string _ServerDelOperationObjectCode = string.Empty;

		[Category("新增"),Description("查询返回表名")]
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

		[Category("新增"),Description("分类查询返回表名")]
		public string QuerySortReturnTableName
		{
			get
			{
				return _QuerySortReturnTableName;
			}
			set
			{
				_QuerySortReturnTableName = value;
			}
		}
		/// <summary>
		/// The Tree*FieldCode properties name the columns of the sort-query result table that
		/// AddTreeNode reads for each node's text, key, parent key and leaf flag.
		/// </summary>
		[Category("新增"),Description("树和网格关系代码")]
		public string TreeGridConnectCode
		{
			get
			{
				return _TreeGridConnectCode;
			}
			set
			{
				_TreeGridConnectCode = value;
			}
		}

		[Category("新增"),Description("树关联名称字段代码")]
		public string TreeNameFieldCode
		{
			get
			{
				return _TreeNameFieldCode;
			}
			set
			{
				_TreeNameFieldCode = value;
			}
		}

		[Category("新增"),Description("树关联代码字段代码")]
		public string TreeCodeFieldCode
		{
			get
			{
				return _TreeCodeFieldCode;
			}
			set
			{
				_TreeCodeFieldCode = value;
			}
		}

		[Category("新增"),Description("树关联父接点字段代码")]
		public string TreeParentFieldCode
		{
			get
			{
				return _TreeParentFieldCode;
			}
			set
			{
				_TreeParentFieldCode = value;
			}
		}

		[Category("新增"),Description("树根接点名称")]
		public string TreeRootName
		{
			get
			{
				return _TreeRootName;
			}
			set
			{
				_TreeRootName = value;
			}
		}

		[Category("新增"),Description("树关联末级字段代码")]
		public string TreeEndFlagFieldCode
		{
			get
			{
				return _TreeEndFlagFieldCode;
			}
			set
			{
				_TreeEndFlagFieldCode = value;
			}
		}

		[Category("新增"),Description("浏览查询条件列代码")]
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

		[Category("新增"),Description("浏览查询条件组合列代码")]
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

		[Category("新增"),Description("Server端进行分类查询操作的对象代码")]
		public string ServerQuerySortOperationObjectCode
		{
			get
			{
				return _ServerQuerySortOperationObjectCode;
			}
			set
			{
				_ServerQuerySortOperationObjectCode = value;
			}
		}

		[Category("新增"),Description("Server端进行查询操作的对象代码")]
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

		public void QueryOperation()
		{
			//第一步：建立DataSet
			System.Data.DataSet dsSend = new AccessDataSet().CreatInDataSet(ServerQueryOperationObjectCode);
			//第二步：连接Web服务
			System.Data.DataSet dsReceive;

			// Guards against a query before any tree node has been selected, because
			// treeView1_AfterSelect is what creates QueryCondition.
			if (QueryCondition == null) return;
			if (QueryCondition != null) dsSend.Tables.Add(QueryCondition);

			try
			{
				dsReceive = new System.Data.DataSet();
				if (StaticVariable.sIXVIDEXWebService.Execute(dsSend, ref dsReceive))
				{
					QueryReturnTable = dsReceive.Tables[QueryReturnTableName];
					// Once hooked, rows added to or changed in this table are copied into
					// gridQuery1 by Row_Changed.
					QueryReturnTable.RowChanged += new DataRowChangeEventHandler(this.Row_Changed);
					QueryReturnTable.RowDeleting += new DataRowChangeEventHandler(this.Row_RowDeleting);
					gridQuery1.DataInitialize(QueryReturnTable);
				}
				else
				{
					// On failure the reply is expected to hold an "Exception" table, and the first
					// row's Message is shown to the user.
					IXVIDEX.Win.Common.MessageWindow.Show(dsReceive.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), IXVIDEX.Win.Common.StaticVariable.MessageBoxTitle
						, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			finally
			{
				// A DataTable can belong to only one DataSet at a time, so removing it lets the
				// next call add the same QueryCondition to a new DataSet.
				if (QueryCondition != null) dsSend.Tables.Remove(QueryCondition);
			}
		}

		public void UpdateBrowseRowQueryCondition()
		{
			//修改查询参数数据结构
			CommonProcess commonProcess = new CommonProcess();
			commonProcess.UpdateListBrowseRowQueryCondition(gridQuery1,BrowseRowQueryCondition,BrowseQueryConditionColmnsCode,BrowseQueryConditionComColmnsCode);
		}
		public void DeleteOperation()
		{
			DialogResult result;
			System.Data.DataSet ds;
			System.Data.DataSet dsReceive;
			int iRow;
			// Nothing to delete when the grid has only fixed rows, or when the cursor sits on the
			// last fixed (header) row. For example, with one fixed row, Rows.Count == 1 means the
			// grid is empty and Row == 0 is the header.
			if(gridQuery1.Rows.Count == gridQuery1.Rows.Fixed
				||gridQuery1.Row == gridQuery1.Rows.Fixed -1 )
			{
				return;
			}
			result = IXVIDEX.Win.Common.MessageWindow.Show("请确认是否删除当前记录？"
				,IXVIDEX.Win.Common.StaticVariable.MessageBoxTitle
				,MessageBoxButtons.OKCancel,MessageBoxIcon.Question);
			if(result == DialogResult.Cancel)
			{
				return;
			}
			ds = new AccessDataSet().CreatInDataSet(ServerDelOperationObjectCode);
			// Refills BrowseRowQueryCondition from the current grid row so that the server gets
			// that row's key.
			UpdateBrowseRowQueryCondition();
			ds.Tables.Add(BrowseRowQueryCondition);
			try
			{
				dsReceive = new System.Data.DataSet();
				if (StaticVariable.sIXVIDEXWebService.Execute(ds,ref dsReceive))
				{
					// The table row must be removed first: DelQueryReturnTableRow reads the key
					// from this grid row, which is gone once Rows.Remove runs.
					iRow = gridQuery1.Row;
					DelQueryReturnTableRow(iRow);
					gridQuery1.Rows.Remove(iRow);
				}
				else
				{
					IXVIDEX.Win.Common.MessageWindow.Show(dsReceive.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), IXVIDEX.Win.Common.StaticVariable.MessageBoxTitle
						, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			finally
			{
				// Detaches the shared condition table so that the next delete can add it again.
				ds.Tables.Remove(BrowseRowQueryCondition);
			}
		}
		public void QuerySortOperation()
		{
			//第一步：建立DataSet
			System.Data.DataSet dsSend = new AccessDataSet().CreatInDataSet(ServerQuerySortOperationObjectCode);
			//第二步：连接Web服务
			System.Data.DataSet dsReceive;
			System.Data.DataTable dt;

			if(QuerySortCondition != null) dsSend.Tables.Add(QuerySortCondition);

			try
			{
				dsReceive = new System.Data.DataSet();
				if (StaticVariable.sIXVIDEXWebService.Execute(dsSend, ref dsReceive))
				{
					// The private field holds the same value as the QuerySortReturnTableName
					// property.
					dt = dsReceive.Tables[_QuerySortReturnTableName];
					AddTreeNode(dt);
				}
				else
				{
					IXVIDEX.Win.Common.MessageWindow.Show(dsReceive.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), IXVIDEX.Win.Common.StaticVariable.MessageBoxTitle
						, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			finally
			{
				if(QuerySortCondition != null) dsSend.Tables.Remove(QuerySortCondition);
			}

		}
		/// <summary>
		/// Finds the table row whose field, mapped from the grid column
		/// BrowseQueryConditionColmnsCode, has the same trimmed text as that cell in grid row iRow.
		/// Only the first match is deleted, and AcceptChanges then removes it from the table for
		/// good. Row_Changed ignores the Delete and Commit events that this raises, so the caller
		/// must remove the grid row itself.
		/// </summary>
		public void DelQueryReturnTableRow(int iRow)
		{
			string sFieldsName;
			string sValue;
			int iRowCount;
			int iCount;

			sFieldsName = gridQuery1.Colmns[BrowseQueryConditionColmnsCode].FieldsName;
			sValue = gridQuery1[iRow,BrowseQueryConditionColmnsCode].ToString().Trim();

			iRowCount = QueryReturnTable.Rows.Count;
			for (iCount=0;iCount < iRowCount;iCount++)
			{
				if(QueryReturnTable.Rows[iCount][sFieldsName].ToString().Trim() == sValue)
				{
					QueryReturnTable.Rows[iCount].Delete();
					QueryReturnTable.AcceptChanges();
					return;
				}
			}
		}

		private void Row_RowDeleting(object sender,DataRowChangeEventArgs e)
		{
		}

		private void Row_Changed(object sender,DataRowChangeEventArgs e)
		{
			int iMax;
			int iMin;
			int iRow;
			int iCount;
			if(e.Action == DataRowAction.Change)
			{
				CommonProcess commonprocess =  new CommonProcess();
				commonprocess.UpdateQueryGridRow(gridQuery1,BrowseRowQueryCondition,e);
			}
			else if(e.Action == DataRowAction.Add)
			{
				// Appends one grid row, whose index is the old count; for example, Rows.Count goes
				// from 5 to 6 and the new row is iRow 5.
				gridQuery1.Rows.Count = gridQuery1.Rows.Count + 1;
				iMax = gridQuery1.Cols.Count ;
				iMin = gridQuery1.Cols.Fixed ;
				iRow = gridQuery1.Rows.Count -1;
				
				gridQuery1.Rows[iRow].Height = gridQuery1.DataRowHeigth; 

				// Fills each non-fixed column from the field mapped to that column's name. Text
				// columns get a trimmed string and other columns get the raw value.
				for (iCount = iMin;iCount < iMax;iCount++)
				{
					if(gridQuery1.Colmns[gridQuery1.Cols[iCount].Name].DataType == 	IXVIDEX.Win.Common.EnumDefine.SUGridColumnDataType.Text)
						gridQuery1[iRow, iCount] = e.Row[gridQuery1.Colmns[gridQuery1.Cols[iCount].Name].FieldsName].ToString().Trim();
					else
						gridQuery1[iRow, iCount] = e.Row[gridQuery1.Colmns[gridQuery1.Cols[iCount].Name].FieldsName];
				}
			} 
		}

		#region 树控件
		/// <summary>
		/// Rebuilds every child of the root node from dtMenuList in row order. The parent is looked
		/// up only among nodes already added, so a parent row must come before its children. A node
		/// whose parent is not found is not added.
		/// </summary>
		private void AddTreeNode(System.Data.DataTable dtMenuList)
		{
			System.Windows.Forms.TreeNode tn;
			int iCount;
			string sParentCode = string.Empty;
			bool bEnd = true;
			DataRow dr;
			string sText;
			string sCode;
			System.Windows.Forms.TreeNode tn1;
			System.Windows.Forms.TreeNode tnFind;

			if(TreeRootName.Trim()== string.Empty)
			{
				MessageWindow.Show("TreeRootName属性不能为空！");
				return;
			}
			
			// Assumes Load has already added the root node; that happens only when TreeRootName is
			// non-empty, which the check above enforces.
			tn= treeView1.Nodes[0];
			tn.Nodes.Clear();
			for(iCount=0; iCount< dtMenuList.Rows.Count;iCount++) 
			{
				sParentCode=string.Empty;
				bEnd = true;
				dr = dtMenuList.Rows[iCount] ;
				sText = dr[TreeNameFieldCode].ToString().Trim();
				sCode = dr[TreeCodeFieldCode].ToString().Trim();
				if(TreeParentFieldCode.Trim() != "")
					sParentCode = dr[TreeParentFieldCode].ToString().Trim();
				// Boolean.Parse accepts only "True" or "False" (any case) and throws
				// FormatException for other text. With no flag column set, every node is treated
				// as a leaf.
				if(TreeEndFlagFieldCode.Trim() != "")
					bEnd = Boolean.Parse(dr[TreeEndFlagFieldCode].ToString());

				// The node text is "(code)name", for example sCode "01" and sText "Food" give
				// "(01)Food". When GetStringNameValue returns non-empty text for the code, that
				// text replaces the code inside the parentheses.
				if (CommonFunction.GetStringNameValue(TreeCodeFieldCode,sCode,'\'') == string.Empty)
					tn1 = new System.Windows.Forms.TreeNode("("+sCode+")"  + sText); 
				else
					tn1 = new System.Windows.Forms.TreeNode("("+CommonFunction.GetStringNameValue(TreeCodeFieldCode,sCode,'\'')+")" + sText); 
				// The key is stored in Tag, so a non-null Tag marks a data node; the root added in
				// Load has no Tag.
				tn1.Tag = sCode;
				// Leaves use image 3 and other nodes image 1, which the expand and collapse
				// handlers switch between 1 and 2. Every node shows image 4 when selected.
				if (bEnd) 
				{
					tn1.SelectedImageIndex = 4;
					tn1.ImageIndex = 3;
				} 
				else
				{
					tn1.SelectedImageIndex = 4;
					tn1.ImageIndex = 1;
				}
				if (sParentCode=="") 
				{//根目录 
					tn.Nodes.Add(tn1);
				} 
				else
				{//子目录 
					tnFind = CommonFunction.TreeCallRecursive(treeView1, sParentCode);
					if (tnFind!=null) 
					{
						tnFind.Nodes.Add(tn1);
					} 
				}
			}
			tn.Expand();
		}

		private void treeView1_AfterCollapse(object sender, TreeViewEventArgs e)
		{
			// Skips the root node (null Tag) and childless nodes, so only data nodes with children
			// change image.
			if(e.Node.Tag != null)
			{
				if (e.Node.Nodes.Count > 0) e.Node.ImageIndex = 1;
			}
		}

		private void treeView1_AfterExpand(object sender, TreeViewEventArgs e)
		{
			if(e.Node.Tag != null)
			{
				if (e.Node.Nodes.Count > 0) e.Node.ImageIndex = 2;
			}
		}

		private void treeView1_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
		{
			// The root node (null Tag) can never be collapsed, so the top level of the tree stays
			// visible.
			if(e.Node.Tag == null)
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Selecting a node only prepares an empty QueryCondition, which unblocks QueryOperation;
		/// this handler does not run a query itself.
		/// </summary>
		private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if(QueryCondition == null)
			{
				QueryCondition = new CreatorQueryConditionTable().Creator();
			}
			else
			{
				QueryCondition.Clear();
			}
		}
		#endregion

		private void FrmTreeQueryList_Load(object sender, System.EventArgs e)
		{
			StateExplain = false;
			CommonlyInputInitialize(InputControlsStylesCode, 0);
			// The root is added only when a name is set; AddTreeNode relies on this node being
			// Nodes[0].
			if(TreeRootName.Trim()!= string.Empty)
			{
				treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[]{new System.Windows.Forms.TreeNode(TreeRootName.Trim())});
			}

		}
	}
}
