/*
 * Checks the list forms against server data. Each test connects to the example database, opens a
 * form through the example host and runs its query, then compares grid cells, tree node texts and
 * paging counters with expected strings. Deletes are tried twice, cancelled first and then
 * confirmed, with the row count read straight from the server object through Server. Rows added,
 * changed or deleted in QueryReturnTable are expected to show in the grid and tree without another
 * query. Every form is closed in a finally block, so a failed assertion still closes it.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using IXVIDEX.WebService;
using IXVIDEX.Win.Common;
using IXVIDEX.Win.Frm;
using IXVIDEX.Win.UserControl;
using Xunit;

namespace IXVIDEX.Tests
{
	/// <summary>
	/// The list forms as the example host sets them up, on the example database.
	/// </summary>
	public class FormListTests
	{
		#region 公用
		/// <summary>
		/// The example database with data/lists.sql on top
		/// </summary>
		private static void ConnectWithLists()
		{
			TestHost.Connect("lists.sql");
		}

		private static T Open<T>(string sName) where T : Form
		{
			// The form is not tracked here; each test closes it in its finally block.
			T f = (T)Example.Host.CreateForm(sName);
			f.Show();
			Application.DoEvents();
			return f;
		}

		/// <summary>
		/// The rows a server object returns now
		/// </summary>
		private static DataTable Server(string sObjectCode)
		{
			DataSet ds = null;
			// A request with no parameters fetches all rows of the object, and the test fails if
			// Execute returns false.
			Assert.True(StaticVariable.sIXVIDEXWebService.Execute(new AccessDataSet().CreatInDataSet(sObjectCode), ref ds));
			return ds.Tables["BaseSetDataTable"];
		}

		/// <summary>
		/// The column's cells of the data rows, comma separated
		/// </summary>
		private static string Cells(GridQuery g, string sCol)
		{
			string s = string.Empty;
			// Starts after the fixed rows, so the headers are left out, and includes a trailing
			// sum row, which the FrmList query test relies on.
			for (int i = g.Rows.Fixed; i < g.Rows.Count; i++)
				s += (s == string.Empty ? "" : ",") + g[i, sCol];
			return s;
		}

		private static int Find(GridQuery g, string sCol, string sValue)
		{
			// Searches the named column from the first data row. The Delete test expects -1 for an
			// account code that is gone.
			return g.FindRow(sValue, g.Rows.Fixed, g.Cols[sCol].Index, false);
		}

		private static void Select(GridQuery g, string sCol, string sValue)
		{
			// Selects column 1 of the row found.
			g.Select(Find(g, sCol, sValue), 1);
		}

		/// <summary>
		/// Delete answered with Cancel (nothing happens) and then OK
		/// </summary>
		private static void Delete(Action delete, Func<int> count)
		{
			// The count is taken first. The Cancel answer must show the confirmation text as the
			// first message and leave the count unchanged, and the OK answer then carries out the
			// delete, whose result the callers check.
			int iBefore = count();
			Assert.Contains("请确认是否删除当前记录", TestHost.Answer(DialogResult.Cancel, delete)[0]);
			Assert.Equal(iBefore, count());
			TestHost.Answer(DialogResult.OK, delete);
		}
		#endregion

		#region FrmList
		[Fact]
		public void List_Query_DynamicTitlesAndSumRow()
		{
			ConnectWithLists();
			FrmList f = Open<FrmList>("FrmList");
			try
			{
				// SumLabel is set before the query so that the sum row carries it.
				f.gridQuery1.SumLabel = "合计";
				f.QueryOperation();
				GridQuery g = f.gridQuery1;
				Assert.Equal(4, g.Cols.Count);
				Assert.Equal("额度", g[0, "CreditLimit"]);
				Assert.Equal("C001,C002,C003,C004,C005,合计", Cells(g, "CustomerCode"));
				// The last row sums CreditLimit over C001 to C005 and gives 105000.
				Assert.Equal(105000m, g[g.Rows.Count - 1, "CreditLimit"]);
			}
			finally { f.Close(); }
		}

		[Fact]
		public void List_Delete_CurrentRowAfterConfirmation()
		{
			TestHost.Connect();
			FrmList f = Open<FrmList>("FrmList");
			try
			{
				f.QueryOperation();
				Select(f.gridQuery1, "CustomerCode", "C002");
				Delete(f.DeleteOperation, delegate { return Server("CustomerQuery").Rows.Count; });
				// The deleted row is gone from the grid, from QueryReturnTable and from the server
				// object.
				Assert.Equal("C001,C003,C004,C005", Cells(f.gridQuery1, "CustomerCode"));
				Assert.Empty(f.QueryReturnTable.Select("CustomerCode = 'C002'"));
				Assert.Empty(Server("CustomerQuery").Select("CustomerCode = 'C002'"));
			}
			finally { f.Close(); }
		}

		[Fact]
		public void List_AddedAndChangedRows_MirroredInGrid()
		{
			TestHost.Connect();
			FrmList f = Open<FrmList>("FrmList");
			try
			{
				f.QueryOperation();
				GridQuery g = f.gridQuery1;
				Select(g, "CustomerCode", "C003");
				// After this call, a change made directly to C003's row in QueryReturnTable
				// appears in the grid without a new query, and the IsActive cell still holds a
				// bool.
				f.UpdateBrowseRowQueryCondition();
				f.QueryReturnTable.Select("CustomerCode = 'C003'")[0]["Phone"] = "020-11112222";
				Assert.Equal("020-11112222", g[Find(g, "CustomerCode", "C003"), "Phone"]);
				Assert.Equal(true, g[Find(g, "CustomerCode", "C003"), "IsActive"]);
				// A row added with only a code and a name is appended to the grid as its last row.
				f.QueryReturnTable.Rows.Add(new object[] { "C006", "新客户" });
				Assert.Equal("C001,C002,C003,C004,C005,C006", Cells(g, "CustomerCode"));
				Assert.Equal("新客户", g[g.Rows.Count - 1, "CustomerName"]);
			}
			finally { f.Close(); }
		}
		#endregion

		#region FrmListPagination
		[Fact]
		public void ListPagination_PagedQuery_PageCommand_Delete()
		{
			TestHost.Connect();
			FrmListPagination f = Open<FrmListPagination>("FrmListPagination");
			try
			{
				GridQueryPagination p = f.gridQueryPagination1;
				f.QueryOperation();
				Assert.Equal("G001,G002,G003,G004,G005", Cells(p.Grid, "GoodsCode"));
				// The values are Page, AllPage, AllRows, BeginRow and EndRow: 12 rows at 5 per
				// page make 3 pages, and page 1 shows rows 1 to 5.
				Assert.Equal(new int[] { 1, 3, 12, 1, 5 }, new int[] { p.Page, p.AllPage, p.AllRows, p.BeginRow, p.EndRow });
				((Button)CommonFunction.FindControl(p, "btnNext")).PerformClick();
				Assert.Equal("G006,G007,G008,G009,G010", Cells(p.Grid, "GoodsCode"));
				// Page 2 shows rows 6 to 10.
				Assert.Equal(new int[] { 2, 3, 12, 6, 10 }, new int[] { p.Page, p.AllPage, p.AllRows, p.BeginRow, p.EndRow });
				Select(p.Grid, "GoodsCode", "G007");
				Delete(f.DeleteOperation, delegate { return Server("GoodsQuery").Rows.Count; });
				// After the delete, page 2 keeps four rows and G011 is not pulled up from the next
				// page.
				Assert.Equal("G006,G008,G009,G010", Cells(p.Grid, "GoodsCode"));
				((Button)CommonFunction.FindControl(p, "btnLast")).PerformClick();
				((Button)CommonFunction.FindControl(p, "btnNext")).PerformClick();		// stays on the last page
				Assert.Equal(3, p.Page);
				Assert.Empty(Server("GoodsQuery").Select("GoodsCode = 'G007'"));
			}
			finally { f.Close(); }
		}
		#endregion

		#region FrmTreeList
		[Fact]
		public void TreeList_Query_FillsTreeAndGrid()
		{
			TestHost.Connect();
			FrmTreeList f = Open<FrmTreeList>("FrmTreeList");
			try
			{
				// The root lists the top-level accounts as (code)name, and the grid lists every
				// account with each parent before its children.
				f.QueryOperation(null);
				TreeNode root = f.treeView1.Nodes[0];
				Assert.Equal("会计科目", root.Text);
				Assert.Equal("(1001)库存现金,(1002)银行存款,(1122)应收账款,(2202)应付账款", Texts(root));
				Assert.Equal("(10020101)基本户", Texts(CommonFunction.TreeCallRecursive(f.treeView1, "100201")));
				Assert.Equal("1001,1002,100201,10020101,100202,1122,112201,112202,2202", Cells(f.gridQuery1, "AccountCode"));
			}
			finally { f.Close(); }
		}

		private static string Texts(TreeNode tn)
		{
			string s = string.Empty;
			foreach (TreeNode child in tn.Nodes) s += (s == string.Empty ? "" : ",") + child.Text;
			return s;
		}

		[Fact]
		public void TreeList_Selection_TreeAndGridFollowEachOther()
		{
			TestHost.Connect();
			FrmTreeList f = Open<FrmTreeList>("FrmTreeList");
			try
			{
				f.QueryOperation(null);
				GridQuery g = f.gridQuery1;
				// Selecting a node moves the grid cursor to that account's row.
				f.treeView1.SelectedNode = CommonFunction.TreeCallRecursive(f.treeView1, "112201");
				Assert.Equal(Find(g, "AccountCode", "112201"), g.Row);
				// a click on a grid row selects its node
				Select(g, "AccountCode", "1001");
				// Control.OnClick is protected, so the click on the grid is made by reflection.
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(g, new object[] { EventArgs.Empty });
				Assert.Equal("1001", f.treeView1.SelectedNode.Tag);
				Assert.Equal(Find(g, "AccountCode", "1001"), g.Row);
				// and the tree drives the grid again afterwards, also after a click on the selected node's row
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(g, new object[] { EventArgs.Empty });
				f.treeView1.SelectedNode = CommonFunction.TreeCallRecursive(f.treeView1, "2202");
				Assert.Equal(Find(g, "AccountCode", "2202"), g.Row);
			}
			finally { f.Close(); }
		}

		[Fact]
		public void TreeList_Delete_RemovesNode()
		{
			TestHost.Connect();
			FrmTreeList f = Open<FrmTreeList>("FrmTreeList");
			try
			{
				f.QueryOperation(null);
				Select(f.gridQuery1, "AccountCode", "10020101");
				Delete(f.DeleteOperation, delegate { return Server("AccountQuery").Rows.Count; });
				Assert.Null(CommonFunction.TreeCallRecursive(f.treeView1, "10020101"));
				// the parent left without children shows as a leaf
				Assert.Equal(3, CommonFunction.TreeCallRecursive(f.treeView1, "100201").ImageIndex);
				Assert.Equal(-1, Find(f.gridQuery1, "AccountCode", "10020101"));
				Assert.Empty(Server("AccountQuery").Select("AccountCode = '10020101'"));
				// deleting the last row leaves the cursor on the new last row
				Select(f.gridQuery1, "AccountCode", "2202");
				// Only OK is answered here. Deleting 2202, the last row, leaves the cursor on
				// 112202.
				TestHost.Answer(DialogResult.OK, f.DeleteOperation);
				Assert.Equal(Find(f.gridQuery1, "AccountCode", "112202"), f.gridQuery1.Row);
			}
			finally { f.Close(); }
		}

		[Fact]
		public void TreeList_AddedAndChangedRows_JoinTree()
		{
			TestHost.Connect();
			FrmTreeList f = Open<FrmTreeList>("FrmTreeList");
			try
			{
				f.QueryOperation(null);
				DataTable dt = f.QueryReturnTable;
				// A row whose parent code is 1122 becomes a child of that node, and one with an
				// empty parent is added under the root.
				dt.Rows.Add(new object[] { "112203", "华南客户", "1122", "True", "借", 2 });
				dt.Rows.Add(new object[] { "4001", "实收资本", "", "True", "贷", 1 });
				Assert.Equal("(112201)华东客户,(112202)华北客户,(112203)华南客户", Texts(CommonFunction.TreeCallRecursive(f.treeView1, "1122")));
				Assert.Equal("(4001)实收资本", f.treeView1.Nodes[0].LastNode.Text);
				Assert.EndsWith("2202,112203,4001", Cells(f.gridQuery1, "AccountCode"));
				// Changing a name in QueryReturnTable retitles its node.
				dt.Select("AccountCode = '1002'")[0]["AccountName"] = "银行存款(人民币)";
				Assert.Equal("(1002)银行存款(人民币)", CommonFunction.TreeCallRecursive(f.treeView1, "1002").Text);
				// a changed row whose node isn't in the tree (its parent wasn't returned) changes without one
				CommonFunction.TreeCallRecursive(f.treeView1, "1001").Remove();
				dt.Select("AccountCode = '1001'")[0]["AccountName"] = "现金";
				// and is deleted without one; a row whose parent isn't in the tree joins the grid alone
				dt.Select("AccountCode = '1001'")[0].Delete();
				// The parent 9901 of this row is not in the tree.
				dt.Rows.Add(new object[] { "990101", "无上级", "9901", "True", "借", 2 });
				Assert.EndsWith("4001,990101", Cells(f.gridQuery1, "AccountCode"));
				Assert.Null(CommonFunction.TreeCallRecursive(f.treeView1, "990101"));
			}
			finally { f.Close(); }
		}
		#endregion

		#region FrmTreeQueryList
		[Fact]
		public void TreeQueryList_SortQuery_BuildsTree()
		{
			TestHost.Connect();
			FrmTreeQueryList f = Open<FrmTreeQueryList>("FrmTreeQueryList");
			try
			{
				// The tree is already built when the form opens, without any query call.
				TreeNode root = f.treeView1.Nodes[0];
				Assert.Equal("商品分类", root.Text);
				Assert.Equal("(01)食品,(02)文具", Texts(root));
				Assert.Equal("(0201)纸品,(0202)笔类", Texts(root.Nodes[1]));
				// the condition table goes back out of the request, so the next query can send it again
				f.QuerySortCondition = new CreatorQueryConditionTable().Creator();
				f.QuerySortOperation();
				f.QuerySortOperation();
				Assert.Equal("(01)食品,(02)文具", Texts(f.treeView1.Nodes[0]));
			}
			finally { f.Close(); }
		}

		[Fact]
		public void TreeQueryList_Selection_ResetsConditionAndQueries()
		{
			TestHost.Connect();
			FrmTreeQueryList f = Open<FrmTreeQueryList>("FrmTreeQueryList");
			try
			{
				// Selecting a node queries the goods under it into the grid.
				f.treeView1.SelectedNode = CommonFunction.TreeCallRecursive(f.treeView1, "0102");
				Assert.Equal("G004,G005,G006", Cells(f.gridQuery1, "GoodsCode"));
				f.treeView1.SelectedNode = CommonFunction.TreeCallRecursive(f.treeView1, "02");
				// Selecting another node resets the condition to a single row before the new
				// query.
				Assert.Equal(1, f.QueryCondition.Rows.Count);
				Assert.Equal("G007,G008,G009,G010,G011,G012", Cells(f.gridQuery1, "GoodsCode"));
			}
			finally { f.Close(); }
		}

		[Fact]
		public void TreeQueryList_Delete_RemovesGridRow()
		{
			TestHost.Connect();
			FrmTreeQueryList f = Open<FrmTreeQueryList>("FrmTreeQueryList");
			try
			{
				f.treeView1.SelectedNode = CommonFunction.TreeCallRecursive(f.treeView1, "0202");
				Select(f.gridQuery1, "GoodsCode", "G011");
				// The deleted row leaves the grid and the server object, and the other rows of
				// that node stay.
				Delete(f.DeleteOperation, delegate { return Server("GoodsQuery").Rows.Count; });
				Assert.Equal("G010,G012", Cells(f.gridQuery1, "GoodsCode"));
				Assert.Empty(Server("GoodsQuery").Select("GoodsCode = 'G011'"));
			}
			finally { f.Close(); }
		}
		#endregion
	}
}
