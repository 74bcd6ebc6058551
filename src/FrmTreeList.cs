/*
 * A form that shows the same query result as a tree on the left and a grid on the right, and keeps
 * the two in step. QueryOperation sends a condition to the web service, hooks the returned table's
 * RowChanged and RowDeleting events, builds the tree from each row's parent code and fills the
 * grid. Later adds, changes and deletes on that table reach the grid and tree through those
 * handlers. Selecting a node moves the grid, and clicking a grid row selects the node, with
 * bTreeGridSelect keeping the two from driving each other. Load creates the root node, which
 * AddTreeNode expects at Nodes[0], so Load must run before any query.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace IXVIDEX.Win.Frm
{
	/// <summary>
	/// 普通列表及树列表的新增修设窗体
	/// </summary>
	public class FrmTreeList : FrmBaseList
	{
		private System.Windows.Forms.Panel panel2;
		public System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.Splitter splitter1;
		public IXVIDEX.Win.UserControl.GridQuery gridQuery1;
		/// <summary>
		/// 必须的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ImageList imageListTree;
		/// <summary>
		/// Set on each successful QueryOperation; the delete path and both row-event handlers work
		/// on this table.
		/// </summary>
		public System.Data.DataTable QueryReturnTable;		//查询后的表
		/// <summary>
		/// Built once in the constructor and reused: it is refilled from the current grid row
		/// before each delete and also passed to UpdateQueryGridRow on row changes.
		/// </summary>
		public System.Data.DataTable BrowseRowQueryCondition;//浏览条中选择行所代表的内容

		private bool bTreeGridSelect=true;//主动选择树接点或GRid当前行,值为false表示由GRid触发的选择行为
		
		/// <summary>
		/// Used both as a grid column name and as the key whose cell value is matched against a
		/// node's Tag, which holds the row's TreeCodeFieldCode value.
		/// </summary>
		private string _TreeGridConnectCode=string.Empty;	//树与列表关系代码属性
		private string _TreeNameFieldCode=string.Empty;		//树关联名称字段代码属性
		private string _TreeCodeFieldCode=string.Empty;		//树关联代码字段代码属性
		private string _TreeParentFieldCode=string.Empty;	//树关联父接点字段代码属性
		private string _TreeEndFlagFieldCode=string.Empty;	//树关联末级字段代码属性
		/// <summary>
		/// A grid column key; its FieldsName tells DelQueryReturnTableRow which table field
		/// identifies the row to drop.
		/// </summary>
		private string _BrowseQueryConditionColmnsCode=string.Empty;	//浏览条横向排序列代码属性
		private string _BrowseQueryConditionComColmnsCode=string.Empty;	//浏览条纵向排序列代码属性
		/// <summary>
		/// Name of the table looked up in the returned DataSet; the table must carry this name.
		/// </summary>
		private string _QueryReturnTableName="BaseSetDataTable";		//查询返回表名
		/// <summary>
		/// Each query appends ":" plus the table name, so two queries on the default give
		/// ":BaseSetDataTable:BaseSetDataTable".
		/// </summary>
		private string OriginalGridTable = string.Empty;

		/// <summary>
		/// Must be non-empty by Load, or no root is created, and again in AddTreeNode, which
		/// refuses to build without it.
		/// </summary>
		private string _TreeRootName=string.Empty;	//树根子接点名
		
		#region 公用方法
		private string _ServerQueryOperationObjectCode=string.Empty;	//Server端操作对象代码属性
		private string _ServerDelOperationObjectCode=string.Empty;	//Server端操作对象代码属性
		
		public FrmTreeList()
		{
			InitializeComponent();
			// A DataTable can belong to only one DataSet at a time, so this single table is added
			// to each delete request and removed again in the finally block.
			BrowseRowQueryCondition=new Common.CreatorQueryConditionTable().Creator();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmTreeList));
			IXVIDEX.Win.UserControl.GridQueryAddColmnsIndex gridQueryAddColmnsIndex1 = new IXVIDEX.Win.UserControl.GridQueryAddColmnsIndex();
			this.panel2 = new System.Windows.Forms.Panel();
			this.gridQuery1 = new IXVIDEX.Win.UserControl.GridQuery();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.imageListTree = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.TitleBar)).BeginInit();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).BeginInit();
			this.SuspendLayout();
			// 
			// imageListBase
			// 
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			this.imageListBase.Images.SetKeyName(0, "");
			this.imageListBase.Images.SetKeyName(1, "");
			this.imageListBase.Images.SetKeyName(2, "");
			this.imageListBase.Images.SetKeyName(3, "");
			this.imageListBase.Images.SetKeyName(4, "");
			this.imageListBase.Images.SetKeyName(5, "");
			this.imageListBase.Images.SetKeyName(6, "");
			this.imageListBase.Images.SetKeyName(7, "");
			this.imageListBase.Images.SetKeyName(8, "");
			this.imageListBase.Images.SetKeyName(9, "");
			this.imageListBase.Images.SetKeyName(10, "");
			this.imageListBase.Images.SetKeyName(11, "");
			// 
			// TitleBar
			// 
			this.TitleBar.Size = new System.Drawing.Size(416, 62);
			// 
			// toolBarBase
			// 
			this.toolBarBase.Size = new System.Drawing.Size(776, 43);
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
			this.gridQuery1.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.FixedOnly;
			this.gridQuery1.BackColor = System.Drawing.SystemColors.Window;
			this.gridQuery1.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
			this.gridQuery1.Colmns = gridQueryAddColmnsIndex1;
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
			this.gridQuery1.Styles = new C1.Win.C1FlexGrid.CellStyleCollection(resources.GetString("gridQuery1.Styles"));
			this.gridQuery1.StylesData = null;
			this.gridQuery1.StylesDataColmns = null;
			this.gridQuery1.SumLabel = "";
			this.gridQuery1.TabIndex = 4;
			this.gridQuery1.ZeroClear = false;
			this.gridQuery1.Click += new System.EventHandler(this.gridQuery1_Click);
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
			this.treeView1.ImageIndex = 0;
			this.treeView1.ImageList = this.imageListTree;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = 0;
			this.treeView1.ShowRootLines = false;
			this.treeView1.Size = new System.Drawing.Size(220, 169);
			this.treeView1.TabIndex = 2;
			this.treeView1.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCollapse);
			this.treeView1.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCollapse);
			this.treeView1.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterExpand);
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			// 
			// imageListTree
			// 
			this.imageListTree.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageListTree.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListTree.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// FrmTreeList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
			this.ClientSize = new System.Drawing.Size(416, 273);
			this.Controls.Add(this.panel2);
			this.Name = "FrmTreeList";
			this.Load += new System.EventHandler(this.FrmTreeList_Load);
			this.Controls.SetChildIndex(this.TitleBar, 0);
			this.Controls.SetChildIndex(this.panel2, 0);
			((System.ComponentModel.ISupportInitialize)(this.TitleBar)).EndInit();
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// 查询返回表名
		/// </summary>
		[Category("新增"), Description("查询返回表名")]
		public string QueryReturnTableName 
		{
			get {return _QueryReturnTableName;} 
			set {_QueryReturnTableName = value;} 
		}
		[Category("新增"), Description("树和网格关系代码")]
		public string TreeGridConnectCode 
		{
			get {return _TreeGridConnectCode;} 
			set {_TreeGridConnectCode = value;} 
		}
		/// <summary>
		/// 树关联名称字段代码属性
		/// </summary>
		[Category("新增"), Description("树关联名称字段代码")]
		public string TreeNameFieldCode 
		{
			get {return _TreeNameFieldCode;} 
			set {_TreeNameFieldCode = value;} 
		}
		/// <summary>
		/// 树关联代码字段代码属性
		/// </summary>
		[Category("新增"), Description("树关联代码字段代码")]
		public string TreeCodeFieldCode 
		{
			get {return _TreeCodeFieldCode;} 
			set {_TreeCodeFieldCode = value;} 
		}
		/// <summary>
		/// 树关联父接点字段代码属性
		/// </summary>
		[Category("新增"), Description("树关联父接点字段代码")]
		public string TreeParentFieldCode 
		{
			get {return _TreeParentFieldCode;} 
			set {_TreeParentFieldCode = value;} 
		}
		/// <summary>
		/// 树根接点名称
		/// </summary>
		[Category("新增"), Description("树根接点名称")]
		public string TreeRootName 
		{
			get {return _TreeRootName;} 
			set {_TreeRootName = value;} 
		}
		/// <summary>
		/// 树关联末级字段代码属性
		/// </summary>
		[Category("新增"), Description("树关联末级字段代码")]
		public string TreeEndFlagFieldCode 
		{
			get {return _TreeEndFlagFieldCode;} 
			set {_TreeEndFlagFieldCode = value;} 
		}
		/// <summary>
		/// 浏览条横向排序列代码属性
		/// </summary>
		[Category("新增"), Description("浏览查询条件列代码")]
		public string BrowseQueryConditionColmnsCode 
		{
			get {return _BrowseQueryConditionColmnsCode;} 
			set {_BrowseQueryConditionColmnsCode = value;} 
		}
		/// <summary>
		/// 浏览条纵向排序列代码属性
		/// </summary>
		[Category("新增"), Description("浏览查询条件组合列代码")]
		public string BrowseQueryConditionComColmnsCode 
		{
			get {return _BrowseQueryConditionComColmnsCode;} 
			set {_BrowseQueryConditionComColmnsCode = value;} 
		}
		/// <summary>
		/// Server端操作对象代码属性
		/// </summary>
		[Category("新增"), Description("Server端进行查询操作的对象代码")]
		public string ServerQueryOperationObjectCode 
		{
			get {return _ServerQueryOperationObjectCode;} 
			set {_ServerQueryOperationObjectCode = value;} 
		}
		/// <summary>
		/// Server端操作对象代码属性
		/// </summary>
		[Category("新增"), Description("Server端进行删除操作的对象代码")]
		public string ServerDelOperationObjectCode 
		{
			get {return _ServerDelOperationObjectCode;} 
			set {_ServerDelOperationObjectCode = value;} 
		}
		/// <summary>
		/// 组装查询条件为DataTable,查询数据填充树和列表
		/// </summary>
		public void QueryOperation(System.Data.DataTable QueryCondition)
		{
			// The request DataSet names the server-side query object; the caller's condition table
			// rides along as an extra table.
			System.Data.DataSet ds=new Common.AccessDataSet().CreatInDataSet(ServerQueryOperationObjectCode);
			if(QueryCondition!=null) ds.Tables.Add(QueryCondition);
			try
			{
				System.Data.DataSet dsReturn=new System.Data.DataSet();
				// On false, the reply is expected to hold an "Exception" table whose first row
				// carries the message shown below.
				if(Common.StaticVariable.sIXVIDEXWebService.Execute(ds,ref dsReturn))
				{
					QueryReturnTable=dsReturn.Tables[QueryReturnTableName];
					//设置表Row_Changed事件,适用于编辑窗体的数据入表
					QueryReturnTable.RowChanged+=new System.Data.DataRowChangeEventHandler(Row_Changed);	
					OriginalGridTable+=":"+QueryReturnTable.TableName;
					//设置表Row_RowDeleting事件,适用于编辑窗体的删除数据
					QueryReturnTable.RowDeleting+=new System.Data.DataRowChangeEventHandler(Row_RowDeleting);
					AddTreeNode(QueryReturnTable);
					gridQuery1.DataInitialize(QueryReturnTable);
				}
				else
				{
					Common.MessageWindow.Show(dsReturn.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
			}
			finally
			{
				// Runs even if Execute throws, so the caller's table is detached and can be added
				// to another DataSet later.
				if(QueryCondition!=null) ds.Tables.Remove(QueryCondition);
			}
		}

		/// <summary>
		/// 组装删除记录条件为DataTable(BrowseRowQueryCondition),删除浏览列表格顷点行当前ROW的对应数据
		/// </summary>
		public void DeleteOperation()
		{
			// Nothing to delete when the grid holds only fixed rows or the cursor is on the last
			// fixed row; with Fixed = 1, Count = 1 or Row = 0 returns.
			if((this.gridQuery1.Rows.Count==this.gridQuery1.Rows.Fixed)||(this.gridQuery1.Row==this.gridQuery1.Rows.Fixed-1)) return;
			System.Windows.Forms.DialogResult dr=Common.MessageWindow.Show("请确认是否删除当前记录？",Common.StaticVariable.MessageBoxTitle,System.Windows.Forms.MessageBoxButtons.OKCancel,System.Windows.Forms.MessageBoxIcon.Question);
			if(dr==DialogResult.Cancel)
			{
				return;
			}
			System.Data.DataSet ds=new Common.AccessDataSet().CreatInDataSet(ServerDelOperationObjectCode);
			// Refreshes the condition from the current grid row before it is attached to the
			// request.
			UpdateBrowseRowQueryCondition();
			ds.Tables.Add(BrowseRowQueryCondition);
			try
			{
				System.Data.DataSet dsReturn=new System.Data.DataSet();
				if(Common.StaticVariable.sIXVIDEXWebService.Execute(ds,ref dsReturn))
				{
					int iRow=this.gridQuery1.Row;
					// Must run before the grid row is removed, because it reads the key cell from
					// that row; deleting from the table also raises RowDeleting, which removes the
					// tree node.
					DelQueryReturnTableRow(iRow);
					this.gridQuery1.Rows.Remove(iRow);
				}
				else
				{
					Common.MessageWindow.Show(dsReturn.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
			}
			finally
			{
				ds.Tables.Remove(BrowseRowQueryCondition);
			}
		}
		/// <summary>
		/// 更新浏览条中选择行所代表的内容
		/// </summary>
		public void UpdateBrowseRowQueryCondition()
		{
			CommonProcess cp=new CommonProcess();
			cp.UpdateListBrowseRowQueryCondition(this.gridQuery1,this.BrowseRowQueryCondition,BrowseQueryConditionColmnsCode,BrowseQueryConditionComColmnsCode);
		}
		/// <summary>
		/// 删除数据副本
		/// </summary>
		/// <paramref name="iRow">
		/// 浏览列表浏览列的行号
		/// </paramref>
		public void DelQueryReturnTableRow(int iRow)
		{
			// Maps the grid column key to its table field, then compares trimmed string forms, so
			// a cell "01 " matches a field value "01".
			string FieldName=gridQuery1.Colmns[BrowseQueryConditionColmnsCode].FieldsName;	//删除表列名
			string FieldValue=gridQuery1[iRow,BrowseQueryConditionColmnsCode].ToString().Trim();		//删除表列名对应的值
			int count=QueryReturnTable.Rows.Count;
			for(int i=0;i<count;i++)
			{
				if(QueryReturnTable.Rows[i][FieldName].ToString().Trim()==FieldValue)	//找到对应列删除它
				{
					// Delete raises RowDeleting before the row is marked; AcceptChanges then takes
					// the deleted row out of the table. Only the first match is removed, and no
					// match changes nothing.
					QueryReturnTable.Rows[i].Delete();
					QueryReturnTable.AcceptChanges();
					return;
				}
			} 
		}
		/// <summary>
		///  数据发生Row_RowDeleting事件,更新树:删除节点
		/// </summary>
		private void Row_RowDeleting(object sender,System.Data.DataRowChangeEventArgs e)
		{
			if (e.Action == System.Data.DataRowAction.Delete)
			{
				//表列手工删除后,对应节点的显示
				TreeNode tn=Common.CommonFunction.TreeCallRecursive(treeView1,e.Row[TreeCodeFieldCode].ToString().Trim());
				// A row left out of the tree (its parent was missing) has no node to remove.
				if(tn==null) return;
				//此节点的父节点集
				TreeNode FNode=tn.Parent;
				// When this is the parent's last child, the parent takes image 3, the image
				// AddTreeNode gives leaves.
				if (FNode.Nodes.Count==1)
						FNode.ImageIndex=3;
				FNode.Nodes.Remove(tn);
			}
		}
		/// <summary>
		/// 数据发生Row_Changed事件,更新树:更新或添加节点
		/// </summary>
		private void Row_Changed(object sender,System.Data.DataRowChangeEventArgs e)
		{
			if (e.Action == System.Data.DataRowAction.Change)
			{
				//更新列表
				CommonProcess cp=new CommonProcess();
				// The grid row is updated first, then the node text is rebuilt in the same
				// "(code)name" form AddTreeNode uses.
				cp.UpdateQueryGridRow(gridQuery1, BrowseRowQueryCondition, e);
				TreeNode tn=Common.CommonFunction.TreeCallRecursive(treeView1,e.Row[TreeCodeFieldCode].ToString().Trim());
				if(tn!=null) tn.Text="("+e.Row[TreeCodeFieldCode].ToString().Trim()+")"+e.Row[TreeNameFieldCode].ToString().Trim();
			}
			else if (e.Action == System.Data.DataRowAction.Add)
			{
				// Appends one grid row and fills every non-fixed column; with Cols.Fixed = 1 and
				// Cols.Count = 4, columns 1 to 3 are filled from the row fields named by each
				// column's FieldsName.
				gridQuery1.Rows.Count=gridQuery1.Rows.Count+1;
				int iCols=gridQuery1.Cols.Count;
				int TotalFromIndex=gridQuery1.Cols.Fixed;
				int iLastRow=gridQuery1.Rows.Count-1;
				gridQuery1.Rows[iLastRow].Height =gridQuery1.DataRowHeigth;
				int i=TotalFromIndex;
				for(;i<iCols;i++)
				{
					// Text columns get the trimmed string; other types keep the raw field value.
					if(gridQuery1.Colmns[gridQuery1.Cols[i].Name].DataType  == Common.EnumDefine.SUGridColumnDataType.Text)
						gridQuery1[iLastRow,i]=e.Row[gridQuery1.Colmns[gridQuery1.Cols[i].Name].FieldsName].ToString().Trim();
					else
						gridQuery1[iLastRow,i]=e.Row[gridQuery1.Colmns[gridQuery1.Cols[i].Name].FieldsName];
				}
				//增加树:更新列表及树
				string FieldNameValue=e.Row[TreeCodeFieldCode].ToString().Trim();
				// An empty parent code puts the node directly under the root; otherwise it goes
				// under the node whose code equals the parent code.
				if (e.Row[TreeParentFieldCode].ToString().Trim()!="")
				{
					TreeNode tn=Common.CommonFunction.TreeCallRecursive(treeView1,e.Row[TreeParentFieldCode].ToString().Trim());
					// As in AddTreeNode, a row whose parent is not in the tree is left out of it.
					if(tn==null) return;
					TreeNode InsertNode = new TreeNode("("+FieldNameValue+")"+e.Row[TreeNameFieldCode].ToString().Trim());
					InsertNode.Tag=FieldNameValue;
					InsertNode.SelectedImageIndex=4;
					InsertNode.ImageIndex=3;
					tn.Nodes.Add(InsertNode);
					// A parent that just got its first child switches from the leaf image 3 to
					// image 1, the one AfterCollapse uses for nodes with children.
					if (tn.Nodes.Count==1)
						tn.ImageIndex=1;
				}
				else
				{
					TreeNode InsertNode = new TreeNode("("+FieldNameValue+")"+e.Row[TreeNameFieldCode].ToString().Trim());
					InsertNode.Tag=FieldNameValue;
					InsertNode.SelectedImageIndex=4;
					InsertNode.ImageIndex=3;
					this.treeView1.Nodes[0].Nodes.Add(InsertNode);
				}
			}
		}
		/// <summary>
		/// 树中加入节点
		/// </summary>
		private void AddTreeNode(System.Data.DataTable dtMenuList)
		{
			if(TreeRootName.Trim()==string.Empty)
			{
				Common.MessageWindow.Show("TreeRootName属性不能为空！");
				return;
			}
			// Relies on the root made in Load; previous children are cleared so a repeated query
			// rebuilds the tree.
			TreeNode tn=treeView1.Nodes[0];
			tn.Nodes.Clear();
			for(int i=0;i<dtMenuList.Rows.Count;i++)
			{
				System.Data.DataRow dr=dtMenuList.Rows[i];
				string MenuName=dr[TreeNameFieldCode].ToString().Trim();
				string MenuCode=dr[TreeCodeFieldCode].ToString().Trim();
				string ParentMenuCode=dr[TreeParentFieldCode].ToString().Trim();
				// bool.Parse accepts only "True" or "False" in any case; any other text throws
				// FormatException.
				bool bIsLeaf=bool.Parse(dr[TreeEndFlagFieldCode].ToString());
				TreeNode nd=new TreeNode("("+MenuCode+")"+MenuName);
				nd.Tag=MenuCode;
				if(bIsLeaf)
				{
					nd.SelectedImageIndex=4;
					nd.ImageIndex=3;
				}
				else
				{
					nd.SelectedImageIndex=4;
					nd.ImageIndex=1;
				}
				if(ParentMenuCode=="")
				{
					tn.Nodes.Add(nd);
				}
				else
				{
					// The parent is searched in the tree built so far, so a parent row must come
					// before its children; if "0101" precedes "01", "0101" is left out.
					TreeNode PNode=Common.CommonFunction.TreeCallRecursive(treeView1,ParentMenuCode);
					if(PNode!=null)
					{
						PNode.Nodes.Add(nd);
					}
				}
			}
			tn.Expand();
		}
		
		/// <summary>
		/// 树允许折叠。改变节点图片
		/// </summary>
		private void treeView1_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Only the root has a null Tag, so the root's image never changes here.
			if(e.Node.Tag!=null)
			{
				if(e.Node.Nodes.Count>0)
					e.Node.ImageIndex=1;
			}
		}

		/// <summary>
		/// 树允许展开。改变节点图片
		/// </summary>
		private void treeView1_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if(e.Node.Tag!=null)
			{
				if(e.Node.Nodes.Count>0)
					e.Node.ImageIndex=2;
			}
		}
		/// <summary>
		/// 根接点不允许折叠。
		/// </summary>
		private void treeView1_BeforeCollapse(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			// The root, recognised by its null Tag, can never be collapsed.
			if(e.Node.Tag==null)
			{
				e.Cancel=true;
			}
		}
		/// <summary>
		/// 树与列表的联动
		/// </summary>
		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if(bTreeGridSelect)
			{
				// Without a link column the tree does not move the grid; the root, having no Tag,
				// does not either.
				if(TreeGridConnectCode==string.Empty)return;
				if(e.Node.Tag==null)return;
				// Searches the link column from row 0 for the node's Tag and moves the grid cursor
				// to that row.
				int iFindRow=this.gridQuery1.FindRow(e.Node.Tag,0,this.gridQuery1.Cols[TreeGridConnectCode].Index,true);
				this.gridQuery1.Select(iFindRow,0);
			}
			else
			{
				// A grid-driven selection skips moving the grid once and re-arms the flag.
				bTreeGridSelect=true;
			}
			
		}
		/// <summary>
		/// 列表与树的联动
		/// </summary>
		private void gridQuery1_Click(object sender, System.EventArgs e)
		{
			if(TreeGridConnectCode==string.Empty)return;
			// Row 0 is excluded, so clicking the header row selects nothing.
			if(this.gridQuery1.Row>0)
			{
				TreeNode tn=Common.CommonFunction.TreeCallRecursive(treeView1,this.gridQuery1[this.gridQuery1.Row,TreeGridConnectCode].ToString().Trim());
				if(tn!=null)
				{
					// Cleared before SelectedNode is assigned, because that assignment raises
					// AfterSelect at once. AfterSelect then skips moving the grid; the flag is set
					// again here too, since an already selected node raises no AfterSelect.
					bTreeGridSelect=false;
					treeView1.SelectedNode=tn;
					bTreeGridSelect=true;
					// Expands the parent so the selected node is visible.
					tn.Parent.Expand();
				}
			}
		}
		#endregion
		
		/// <summary>
		/// 窗口装入
		/// </summary>
		private void FrmTreeList_Load(object sender, System.EventArgs e)
		{
			StateExplain=false;
			CommonlyInputInitialize(InputControlsStylesCode,0);
			// The root is created without a Tag; the collapse, expand and select handlers use that
			// null Tag to tell it apart.
			if(TreeRootName.Trim()!=string.Empty)
			{
				treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
							new TreeNode(TreeRootName.Trim())});
			}
		}
	}
}
