/*
 * Command-line host that opens one of the base forms against a local database served through
 * IXVIDEXWebService. Main needs a form name: Connect first rebuilds the database file, installs
 * the service and sets StaticVariable values, and only then does CreateForm build the form,
 * because several builders already send requests while constructing it. Builders set the object
 * codes that tell each base form which server operations, layouts and fields to use, and most
 * attach toolbar or button handlers that call the form's own query, delete, navigation and save
 * operations. Call and Execute are the shared request path and show the server's Message on
 * failure.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using IXVIDEX.WebService;
using IXVIDEX.Win.Common;
using IXVIDEX.Win.Frm;
using IXVIDEX.Win.UserControl;

namespace Example
{
	/// <summary>
	/// 示例宿主: 建立服务器替身的数据库, 按名称打开基础窗体
	/// </summary>
	public class Host
	{
		[STAThread]
		public static void Main(string[] args)
		{
			// Without a form name only the usage line is printed; an unknown name reaches
			// CreateForm and throws ArgumentException.
			if (args.Length == 0)
			{
				Console.WriteLine("Example.exe FrmList|FrmListPagination|FrmTreeList|FrmTreeQueryList|FrmCommonlyInput|FrmCodeSchemeInput|FrmBill|FrmBillDataSourceConsult|FrmQueryConditionInput|FrmRowInput");
				return;
			}
			// The database lives in the temp folder under a fixed name, so every run reuses the
			// same path and replaces the file.
			Connect(Path.Combine(Path.GetTempPath(), "IXVIDEX-Example.db"));
			Form f = CreateForm(args[0]);
			f.StartPosition = FormStartPosition.CenterScreen;
			Application.Run(f);
		}

		/// <summary>
		/// 由schema.sql和example.sql新建数据库, 连接替身, 经服务器读入报表模板
		/// </summary>
		public static void Connect(string databaseFile)
		{
			// Directory of the assembly's own file, taken from its CodeBase URI; example.sql must
			// sit beside the executable.
			string sDir = Path.GetDirectoryName(new Uri(typeof(Host).Assembly.CodeBase).LocalPath);
			// File.Delete does not throw when the file is absent, so the first run works too, and
			// the previous run's file is gone before CreateDatabase runs.
			File.Delete(databaseFile);
			IXVIDEXWebService.CreateDatabase(databaseFile, Path.Combine(sDir, "example.sql"));
			// Must be assigned before the Call below, since Execute sends every request through
			// this service.
			StaticVariable.sIXVIDEXWebService = new IXVIDEXWebService(databaseFile);
			StaticVariable.NewDateTime = new DateTime(2024, 6, 28);
			StaticVariable.iPageRows = 5;
			// Null when the SystemReport request fails, after its message has been shown.
			StaticVariable.dsReportData = Call("SystemReport", null);
		}

		/// <summary>
		/// 按名称建立基础窗体, 设好属性并接上宿主的按钮
		/// </summary>
		public static Form CreateForm(string name)
		{
			// These names match the usage text printed by Main.
			switch (name)
			{
				case "FrmList": return List();
				case "FrmListPagination": return ListPagination();
				case "FrmTreeList": return TreeList();
				case "FrmTreeQueryList": return TreeQueryList();
				case "FrmCommonlyInput": return CommonlyInput();
				case "FrmCodeSchemeInput": return CodeSchemeInput();
				case "FrmBill": return Bill();
				case "FrmBillDataSourceConsult": return BillDataSourceConsult();
				case "FrmQueryConditionInput": return QueryConditionInput();
				case "FrmRowInput": return RowInput();
			}
			throw new ArgumentException("没有这个窗体: " + name);
		}

		private static Form List()
		{
			FrmList f = new FrmList();
			f.InputControlsStylesCode = "CustomerList";
			f.ServerQueryOperationObjectCode = "CustomerQuery";
			f.ServerDelOperationObjectCode = "CustomerDelete";
			f.BrowseQueryConditionColmnsCode = "CustomerCode";
			// AddButtons returns the same toolbar, so one handler serves all its buttons and tells
			// them apart by caption text; changing a caption means changing the comparison too.
			AddButtons(f.toolBarBase, "查询", "删除", "图表").ButtonClick += delegate(object sender, ToolBarButtonClickEventArgs e)
			{
				if (e.Button.Text == "查询") f.QueryOperation();
				if (e.Button.Text == "删除") f.DeleteOperation();
				// Charts the rows in the list grid, titled with the form's caption.
				if (e.Button.Text == "图表") new CommonProcess().ShowChart(f.gridQuery1, f.Text);
			};
			return f;
		}

		private static Form ListPagination()
		{
			FrmListPagination f = new FrmListPagination();
			f.InputControlsStylesCode = "GoodsPage";
			f.ServerQueryOperationObjectCode = "GoodsQuery";
			f.ServerDelOperationObjectCode = "GoodsDelete";
			f.BrowseQueryConditionColmnsCode = "GoodsCode";
			AddButtons(f.toolBarBase, "查询", "删除").ButtonClick += delegate(object sender, ToolBarButtonClickEventArgs e)
			{
				if (e.Button.Text == "查询") f.QueryOperation();
				if (e.Button.Text == "删除") f.DeleteOperation();
			};
			return f;
		}

		private static Form TreeList()
		{
			FrmTreeList f = new FrmTreeList();
			f.InputControlsStylesCode = "AccountList";
			f.ServerQueryOperationObjectCode = "AccountQuery";
			f.ServerDelOperationObjectCode = "AccountDelete";
			f.BrowseQueryConditionColmnsCode = "AccountCode";
			f.TreeGridConnectCode = "AccountCode";
			f.TreeCodeFieldCode = "AccountCode";
			f.TreeNameFieldCode = "AccountName";
			f.TreeParentFieldCode = "ParentCode";
			f.TreeEndFlagFieldCode = "EndFlag";
			f.TreeRootName = "会计科目";
			AddButtons(f.toolBarBase, "查询", "删除").ButtonClick += delegate(object sender, ToolBarButtonClickEventArgs e)
			{
				if (e.Button.Text == "查询") f.QueryOperation(null);
				if (e.Button.Text == "删除") f.DeleteOperation();
			};
			return f;
		}

		private static Form TreeQueryList()
		{
			FrmTreeQueryList f = new FrmTreeQueryList();
			f.InputControlsStylesCode = "CategoryGoods";
			f.ServerQuerySortOperationObjectCode = "CategoryQuery";
			f.ServerQueryOperationObjectCode = "CategoryGoodsQuery";
			f.ServerDelOperationObjectCode = "GoodsDelete";
			f.BrowseQueryConditionColmnsCode = "GoodsCode";
			f.TreeCodeFieldCode = "CategoryCode";
			f.TreeNameFieldCode = "CategoryName";
			f.TreeParentFieldCode = "ParentCode";
			f.TreeEndFlagFieldCode = "EndFlag";
			f.TreeRootName = "商品分类";
			// The category tree is filled when the form loads; goods are queried only once a node
			// is selected.
			f.Load += delegate { f.QuerySortOperation(); };
			// 选中节点: 基类已清空QueryCondition, 填入分类代码后查询
			f.treeView1.AfterSelect += delegate(object sender, TreeViewEventArgs e)
			{
				// The node's Tag is sent as the CategoryCode condition value.
				f.QueryCondition.Rows.Add(new object[] { "CategoryCode", e.Node.Tag });
				f.QueryOperation();
			};
			AddButtons(f.toolBarBase, "删除").ButtonClick += delegate(object sender, ToolBarButtonClickEventArgs e)
			{
				if (e.Button.Text == "删除") f.DeleteOperation();
			};
			return f;
		}

		private static Form CommonlyInput()
		{
			FrmCommonlyInput f = new FrmCommonlyInput();
			f.InputControlsStylesCode = "CustomerInput";
			f.ServerQueryOperationObjectCode = "CustomerGet";
			f.ServerInsertOperationObjectCode = "CustomerInsert";
			f.ServerUpdateOperationObjectCode = "CustomerUpdate";
			f.QueryConditionObjectCode = "CustomerCode";
			// Call returns null after a failed request, so this line needs the CustomerQuery
			// request to succeed while the form is being built.
			f.QueryData = Call("CustomerQuery", null).Tables["BaseSetDataTable"];
			// The form opens on customer C001: the Load handler below requests CustomerGet with
			// this condition and shows the result.
			f.QueryCondition = Condition("CustomerCode", "C001");
			f.OperationState = 1;
			f.Load += delegate
			{
				// Call adds a copy of QueryCondition to the request, so the form's own table is
				// not moved into another DataSet.
				DataSet ds = Call(f.ServerQueryOperationObjectCode, f.QueryCondition);
				if (ds != null) f.CommonlyInputBrowseData(ds);
			};
			WireSave(f);
			return f;
		}

		private static Form CodeSchemeInput()
		{
			FrmCodeSchemeInput f = new FrmCodeSchemeInput();
			f.InputControlsStylesCode = "AccountInput";
			f.ServerInsertOperationObjectCode = "AccountInsert";
			f.QueryConditionObjectCode = "AccountCode";
			f.CodeSchemeCode = "Account";
			f.CodeSchemeShowObjectCode = "lblCodeScheme";
			f.CodeInputObjectCode = "AccountCode";
			f.ParentCodeObjectCode = "ParentCode";
			f.CodeLevelObjectCode = "AccountLevel";
			f.QueryData = Call("AccountQuery", null).Tables["BaseSetDataTable"];
			// The code scheme is loaded on Load and shown in the control named lblCodeScheme.
			f.Load += delegate { f.GetCodeScheme(f.CodeSchemeCode, f.CodeSchemeShowObjectCode); };
			WireSave(f);
			return f;
		}

		/// <summary>
		/// 保存: 检查, 取数据送服务器, 返回行交给QueryData; 新增后回到新增状态
		/// </summary>
		private static void WireSave(FrmCommonlyInput f)
		{
			f.SaveButton.Click += delegate
			{
				if (!f.CommonlyInputDataValidity()) return;
				// State 0 saves through the insert object and any other state through the update
				// object; the request DataSet is built for that code and then filled from the
				// inputs.
				DataSet dsIn = new AccessDataSet().CreatInDataSet(f.OperationState == 0 ? f.ServerInsertOperationObjectCode : f.ServerUpdateOperationObjectCode);
				f.CommonlyInputGetData(dsIn);
				DataSet dsOut = Execute(dsIn);
				if (dsOut == null) return;
				// The condition is refreshed before the returned main-table rows reach QueryData;
				// a failed request returns before either step.
				f.UpdateQueryCondition();
				f.UpdateQueryData(dsOut.Tables[f.MainTableName]);
				if (f.OperationState == 0) f.OperationState = 0;
			};
			// Cancel closes the form without saving.
			f.CancelOperationButton.Click += delegate { f.Close(); };
		}

		private static Form Bill()
		{
			FrmBill f = new FrmBill();
			f.InputTextStylesCode = "SalesBill";
			f.ServerQueryOperationObjectCode = "BillQuery";
			f.ServerInsertOperationObjectCode = "BillInsert";
			f.ServerUpdateOperationObjectCode = "BillUpdate";
			f.QueryConditionObjectCode = "BillId";
			f.BillIDObjectCode = "BillId";
			f.BillCodeObjectCode = "BillCode";
			f.QueryData = Call("BillList", null).Tables["BaseSetDataTable"];
			// The bill list must hold at least one row, because the first bill's BillId becomes
			// the starting condition; Rows[0] on an empty table throws.
			f.QueryCondition = Condition("BillId", f.QueryData.Rows[0]["BillId"]);
			// In this host 0 means new, 1 editing and 2 browsing, so the form starts on a saved
			// bill in browse state.
			f.OperationState = 2;
			f.Load += delegate { ShowBill(f); };
			AddButtons(f.toolBarBase, "首张", "上张", "下张", "末张", "新增", "修改", "保存").ButtonClick += delegate(object sender, ToolBarButtonClickEventArgs e)
			{
				string s = e.Button.Text;
				// The short-circuit && runs only the page method of the pressed button, and
				// ShowBill reloads only when that move returned true.
				if ((s == "首张" && f.HeadPage()) || (s == "上张" && f.TopPage()) || (s == "下张" && f.DownPage()) || (s == "末张" && f.EndPage()))
					ShowBill(f);
				if (s == "新增") NewBill(f);
				// Switches the shown bill into editing without reloading it.
				if (s == "修改") f.OperationState = 1;
				if (s == "保存") SaveBill(f);
			};
			return f;
		}

		private static void ShowBill(FrmBill f)
		{
			DataSet ds;
			// The bill is shown only when the query succeeds.
			if (f.QueryOperation(f.ServerQueryOperationObjectCode, out ds)) f.BillBrowseData(ds, false);
		}

		private static void NewBill(FrmBill f)
		{
			// State switches to new first, so a later save goes through the insert object even if
			// no id is obtained below.
			f.OperationState = 0;
			string sBillId, sBillCode;
			// The date control must implement IUserControl and hold a value; its text form is
			// passed as the date for numbering.
			string sDate = ((IUserControl)f.FindControl("BillDate")).DataValue.ToString();
			// The bill type passed is SalesBill; on failure the id and code controls keep their
			// previous text.
			if (f.GetBillIdCode(string.Empty, sDate, "SalesBill", false, out sBillId, out sBillCode))
			{
				f.FindControl(f.BillIDObjectCode).Text = sBillId;
				f.FindControl(f.BillCodeObjectCode).Text = sBillCode;
			}
		}

		private static void SaveBill(FrmBill f)
		{
			// A browsing bill is never saved, and invalid input stops before any request.
			if (f.OperationState == 2 || !f.BillDataValidity()) return;
			DataSet dsOut;
			// GetBillData is passed as a delegate for the base form to collect the data with;
			// state 0 uses the insert object, 1 the update object.
			if (f.SaveOperation(f.OperationState == 0 ? f.ServerInsertOperationObjectCode : f.ServerUpdateOperationObjectCode, f.GetBillData, out dsOut))
			{
				// The list is fetched again so navigation includes a newly inserted bill, then the
				// form returns to browse state and redisplays the current bill.
				f.QueryData = Call("BillList", null).Tables["BaseSetDataTable"];
				f.OperationState = 2;
				ShowBill(f);
			}
			else if (dsOut != null)
			{
				// A failure with no response DataSet shows nothing; otherwise the first row of the
				// first table carries the Message.
				MessageWindow.Show(dsOut.Tables[0].Rows[0]["Message"].ToString(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private static Form BillDataSourceConsult()
		{
			FrmBillDataSourceConsult f = new FrmBillDataSourceConsult();
			f.InputTextStylesCode = "BillConsult";
			f.ServerQueryOperationObjectCode = "BillDetailConsult";
			f.QueryReturnTableName = "ConsultTable";
			// 确定: 勾选的行交给SelectData
			f.OkButton.Click += delegate
			{
				// The control named by GridName must be a GridInput.
				DataTable dt = ((GridInput)f.FindControl(f.GridName)).GridDataSource;
				// Clone copies only the columns, so ImportRow can copy each checked row, values
				// and row state, into a table that shares no rows with the grid's source.
				DataTable dtSelect = dt.Clone();
				// Brackets let the select column's name contain spaces or other special characters
				// in the filter; the column must be boolean for "= true" to match.
				foreach (DataRow dr in dt.Select("[" + f.SelectColumnName + "] = true")) dtSelect.ImportRow(dr);
				// A fresh DataSet per click holds the single table of checked rows, which may be
				// empty.
				f.SelectData = new DataSet();
				f.SelectData.Tables.Add(dtSelect);
				f.DialogResult = DialogResult.OK;
				f.Close();
			};
			return f;
		}

		private static Form QueryConditionInput()
		{
			FrmQueryConditionInput f = new FrmQueryConditionInput();
			f.InputControlsStylesCode = "BillQueryCondition";
			f.OkButton.Click += delegate
			{
				// The dialog stays open while CreateQueryConditionString returns false.
				if (!f.CreateQueryConditionString()) return;
				f.DialogResult = DialogResult.OK;
				f.Close();
			};
			// The default button puts the input controls back to their defaults.
			f.DefaultButton.Click += delegate { f.InputControlResume(); };
			return f;
		}

		private static Form RowInput()
		{
			RowInputForm f = new RowInputForm();
			f.InputTextStylesCode = "CustomerRow";
			f.QueryReturnTableName = "CustomerRow";
			f.ServerQueryOperationObjectCode = "CustomerRowQuery";
			f.ServerSaveOperationObjectCode = "CustomerRowSave";
			f.QueryCondition = Condition("CustomerCode", "C001");
			// No handler is attached here; RowInputForm wires its own save.
			return f;
		}

		#region 公用
		private static ToolBar AddButtons(ToolBar toolBar, params string[] sTexts)
		{
			// Each text becomes a new button appended after any existing ones.
			foreach (string s in sTexts) toolBar.Buttons.Add(new ToolBarButton(s));
			return toolBar;
		}

		private static DataTable Condition(string sName, object oValue)
		{
			// The row is filled as name then value, so the table's first two columns are expected
			// in that order.
			DataTable dt = new CreatorQueryConditionTable().Creator();
			dt.Rows.Add(new object[] { sName, oValue });
			return dt;
		}

		private static DataSet Call(string sObjectCode, DataTable dtCondition)
		{
			DataSet dsIn = new AccessDataSet().CreatInDataSet(sObjectCode);
			// A DataTable can belong to only one DataSet, so a copy is added; the caller's
			// condition table stays usable for later requests.
			if (dtCondition != null) dsIn.Tables.Add(dtCondition.Copy());
			return Execute(dsIn);
		}

		/// <summary>
		/// 执行请求; 失败时显示服务器消息并返回null
		/// </summary>
		private static DataSet Execute(DataSet dsIn)
		{
			DataSet dsOut = null;
			// On success dsOut holds the response; on failure the first row of dsOut's first table
			// must have a Message column, which is shown before null is returned.
			if (StaticVariable.sIXVIDEXWebService.Execute(dsIn, ref dsOut)) return dsOut;
			MessageWindow.Show(dsOut.Tables[0].Rows[0]["Message"].ToString(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			return null;
		}
		#endregion
	}

	/// <summary>
	/// 行录入窗体: 基类的保存是受保护的, 宿主派生后由布局中的按钮调用
	/// </summary>
	public class RowInputForm : FrmRowInput
	{
		public RowInputForm()
		{
			// The bool result of Save is dropped; failures are already reported inside Save.
			this.ButtonClick += delegate { Save(); };
		}

		public bool Save()
		{
			// Nothing is sent when the inherited validation fails.
			if (!BillDataValidity()) return false;
			DataSet dsOut;
			if (SaveOperation(ServerSaveOperationObjectCode, GetBillData, out dsOut)) return true;
			// Reads Message from the first row of the response, so a failed save must still return
			// a response DataSet.
			MessageWindow.Show(dsOut.Tables[0].Rows[0]["Message"].ToString(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}
	}
}
