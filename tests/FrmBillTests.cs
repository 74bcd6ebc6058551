/*
 * Runs the bill form against its own example database loaded with the bill script, with each
 * test's constructor connecting that database and building the form through the example host, and
 * Dispose closing it. Helpers build a one-row BillId condition table, call server objects directly
 * through the shared web service to see what the database holds afterwards, read the form's
 * current BillId, and join a column's values with commas for short assertions. The tests cover
 * state changes and reset, browsing with reference and copy, the id/code, query, delete, save and
 * check operations, and paging through bills 1 to 3.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using IXVIDEX.WebService;
using IXVIDEX.Win.Common;
using IXVIDEX.Win.Frm;
using IXVIDEX.Win.UserControl;
using Xunit;

namespace IXVIDEX.Tests
{
	/// <summary>
	/// FrmBill as the example sets it up (SalesBill layout, bills 1..3 listed, bill 1 current), on the example
	/// database plus data/bill.sql (linked rows BillLink, GetKyYearPeriod, BillDelete, BillCheck, BillSaveEcho,
	/// reference and copy settings of the goods column).
	/// </summary>
	public class FrmBillTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new class instance for each fact, so every test gets its own form and
		/// database.
		/// </summary>
		private FrmBill _Form;

		public FrmBillTests()
		{
			// Connecting first gives each test a new database file, so the delete, save and check
			// tests do not change rows another test reads.
			TestHost.Connect("bill.sql");
			_Form = (FrmBill)Example.Host.CreateForm("FrmBill");
		}

		public void Dispose()
		{
			_Form.Close();
			_Form.Dispose();
		}

		/// <summary>
		/// Shows the form: Load runs BillInitialize and the host shows bill 1.
		/// </summary>
		private void Show()
		{
			// DoEvents pumps the queued messages so that Load has run and bill 1 is on screen
			// before the test reads any control.
			_Form.Show();
			Application.DoEvents();
		}

		private T Get<T>(string sName) where T : Control
		{
			// The cast throws InvalidCastException if the named control is of another type.
			return (T)_Form.FindControl(sName);
		}

		private static DataTable Condition(object oBillId)
		{
			DataTable dt = new CreatorQueryConditionTable().Creator();
			// The row is added by position, so the field name goes in the first column and the id
			// in the second; Current and the save test read them back as Value and Name.
			dt.Rows.Add(new object[] { "BillId", oBillId });
			return dt;
		}

		private static DataSet Call(string sObjectCode, object oBillId)
		{
			DataSet dsIn = new AccessDataSet().CreatInDataSet(sObjectCode);
			dsIn.Tables.Add(Condition(oBillId));
			DataSet dsOut = null;
			// Asserting success here keeps server-side checks independent of the form's own error
			// handling.
			Assert.True(StaticVariable.sIXVIDEXWebService.Execute(dsIn, ref dsOut));
			return dsOut;
		}

		private string Current()
		{
			// The first condition row's value is the bill the form is on; paging and delete move
			// it.
			return _Form.QueryCondition.Rows[0]["Value"].ToString();
		}

		private static string Column(DataTable dt, string sColumn)
		{
			string s = string.Empty;
			// A comma goes in only before the second and later values, so rows 1 and 3 give "1,3"
			// and an empty table gives "".
			foreach (DataRow dr in dt.Rows) s += (s == string.Empty ? "" : ",") + dr[sColumn].ToString();
			return s;
		}

		#region entry
		[Fact]
		public void Bill_Entry_InitializeStatesAndReset()
		{
			// Before Show, Load has not run, so no bill data has been built yet.
			Assert.Null(_Form.GetBillData);
			Show();
			MyInputText customer = Get<MyInputText>("CustomerCode");
			Assert.Equal("销售单---浏览", _Form.Text);
			Assert.Equal("C001", customer.TextBoxText);
			Assert.Equal(2, Get<GridInput>("Grid").GridDataSource.Rows.Count);
			Assert.True(customer.ReadOnly);

			int iChanged = 0;
			// Counts state changes: setting 1 and then 0 gives the 2 checked below.
			_Form.OperationStateChange += delegate { iChanged++; };
			_Form.OperationState = 1;
			Assert.Equal("销售单---修改", _Form.Text);
			Assert.False(customer.ReadOnly);
			Assert.True(Get<MyInputText>("BillId").ReadOnly);

			// State 0 starts a new bill, which empties the header fields and the grid.
			_Form.OperationState = 0;
			Assert.Equal("销售单---新增", _Form.Text);
			Assert.Equal("", customer.TextBoxText);
			Assert.Equal(0, Get<GridInput>("Grid").GridDataSource.Rows.Count);
			Assert.Equal(2, iChanged);

			_Form.BillBrowseData(Call("BillQuery", 2), false);
			_Form.BillConsignDataTable = new DataTable();
			// Resume clears the fields and grid loaded from bill 2 and drops the consign table
			// that was just set.
			_Form.BillInputControlResume();
			Assert.Equal("", customer.TextBoxText);
			Assert.Equal(0, Get<GridInput>("Grid").GridDataSource.Rows.Count);
			Assert.Null(_Form.BillConsignDataTable);
		}

		[Fact]
		public void Bill_Entry_BrowseReferenceAndCopy()
		{
			Show();
			// referencing reads the detail columns' ReferenceFieldName
			DataSet ds = new DataSet();
			DataTable dt = ds.Tables.Add("BillDetail");
			foreach (string s in new string[] { "GoodsCode", "SrcGoods", "Qty" }) dt.Columns.Add(s);
			dt.Rows.Add(new object[] { "G001", "G003", "5" });
			// With reference on, each detail column reads its ReferenceFieldName, so the goods
			// column takes SrcGoods (G003, not G001) and Qty, which has no reference field, stays
			// empty.
			_Form.BillBrowseData(ds, true);
			DataTable dtGrid = Get<GridInput>("Grid").GridDataSource;
			Assert.Equal("G003", Column(dtGrid, "GoodsCode"));
			Assert.Single(dtGrid.Select("Qty IS NULL"));

			// a copy fills only the columns marked CopyData
			_Form.Copy = true;
			// Copy fills only the columns marked CopyData: bill 2's three goods codes come
			// through, while Qty is left null in every row.
			_Form.BillBrowseData(Call("BillQuery", 2), false);
			dtGrid = Get<GridInput>("Grid").GridDataSource;
			Assert.Equal("G007,G010,G012", Column(dtGrid, "GoodsCode"));
			Assert.Equal(3, dtGrid.Select("Qty IS NULL").Length);
		}
		#endregion

		#region server operations
		[Fact]
		public void Bill_GetBillIdCode_BothFormsAndFailure()
		{
			Show();
			string sId, sCode;
			// Both overloads, the second with an extra leading argument, must give id 4 and a code
			// ending 004, the next after the three bills in the script.
			Assert.True(_Form.GetBillIdCode("", "2024-06-28", "SalesBill", false, out sId, out sCode));
			Assert.Equal("4|XS20240628004", sId + "|" + sCode);
			Assert.True(_Form.GetBillIdCode("01", "", "2024-06-29", "SalesBill", true, out sId, out sCode));
			Assert.Equal("4|XS20240629004", sId + "|" + sCode);

			// a failure shows the server's message and drops the form to browse
			_Form.OperationState = 0;
			// An empty temporary file rather than a created database, so the next server call
			// fails.
			StaticVariable.sIXVIDEXWebService = new IXVIDEXWebService(Path.GetTempFileName());
			bool bDone = true;
			// Answer presses OK on the modal message, and seen[0] holds that window's title and
			// label text.
			List<string> seen = TestHost.Answer(DialogResult.OK, delegate { bDone = _Form.GetBillIdCode("", "2024-06-28", "SalesBill", false, out sId, out sCode); });
			Assert.False(bDone);
			Assert.Contains("ServerObject", seen[0]);
			// After the failure the form is back in browse state 2, with the browse caption and
			// read-only fields.
			Assert.Equal(2, _Form.OperationState);
			Assert.Equal("销售单---浏览", _Form.Text);
			Assert.True(Get<MyInputText>("CustomerCode").ReadOnly);
		}

		[Fact]
		public void Bill_QueryOperation_ReadsConsignTable()
		{
			// ConsignDataTableName names the returned table that QueryOperation keeps as
			// BillConsignDataTable; for bill 2 its rows are SO-7 and SO-8.
			_Form.ConsignDataTableName = "BillLink";
			_Form.QueryCondition = Condition(2);
			DataSet ds;
			Assert.True(_Form.QueryOperation("BillQuery", out ds));
			Assert.Equal("C002", ds.Tables["BillMainDataTable"].Rows[0]["CustomerCode"]);
			Assert.Equal("SO-7,SO-8", Column(_Form.BillConsignDataTable, "SourceCode"));
			// The condition is detached from the request DataSet afterwards; a DataTable can
			// belong to only one DataSet, so without this the next call could not add it again.
			Assert.Null(_Form.QueryCondition.DataSet);

			Assert.False(_Form.QueryOperation("NoSuchObject", out ds));
			Assert.Null(_Form.QueryCondition.DataSet);
			_Form.QueryCondition.Clear();
			// With no condition rows the query is refused and ds stays null.
			Assert.False(_Form.QueryOperation("BillQuery", out ds));
			Assert.Null(ds);
		}

		[Fact]
		public void Bill_DeleteOperation_DropsTheLocalRow()
		{
			_Form.QueryCondition = Condition(2);
			DataSet ds;
			// Deleting bill 2 removes it on the server and from the local QueryData, and the
			// form's condition moves to bill 1.
			Assert.True(_Form.DeleteOperation("BillDelete", out ds));
			Assert.Equal("1,3", Column(_Form.QueryData, "BillId"));
			Assert.Equal("1", Current());
			Assert.Equal("1,3", Column(Call("BillList", 0).Tables[0], "BillId"));

			Assert.False(_Form.DeleteOperation("NoSuchObject", out ds));
			Assert.Equal("1,3", Column(_Form.QueryData, "BillId"));
			_Form.QueryCondition = null;
			// With a null condition nothing is sent; the refusal comes back as a message in an
			// Exception table.
			Assert.False(_Form.DeleteOperation("BillDelete", out ds));
			Assert.Equal("没有查询条件！  ", ds.Tables["Exception"].Rows[0]["Message"]);
		}

		[Fact]
		public void Bill_SaveOperation_StampsAndShowsReturnedBill()
		{
			Show();
			_Form.ConsignDataTableName = "BillLink";
			// Names the field that the accounting year and period are taken from when saving.
			_Form.GetKyYearPeriodDateObjectCode = "BillDate";
			_Form.QueryCondition = Condition(2);
			DataSet ds;
			Assert.True(_Form.QueryOperation("BillQuery", out ds));
			_Form.BillBrowseData(ds, false);
			// Id 4 is set so the echoed link rows show which id the save stamped on them.
			Get<MyInputText>("BillId").TextBoxText = "4";

			// BillSaveEcho returns what it received: the link rows stamped with id 4, and a
			// BillIdCode row holding the year and period; the form then shows the returned id 9
			// and its code.
			Assert.True(_Form.SaveOperation("BillSaveEcho", _Form.GetBillData, out ds));
			Assert.Equal("4,4", Column(ds.Tables["LinkSent"], "BillId"));
			Assert.Equal("SO-7,SO-8", Column(ds.Tables["LinkSent"], "SourceCode"));
			Assert.Equal("2024|06", ds.Tables["BillIdCode"].Rows[0]["KjYear"] + "|" + ds.Tables["BillIdCode"].Rows[0]["Period"]);
			Assert.Equal("9", Get<MyInputText>("BillId").TextBoxText);
			Assert.Equal("XS-9", Get<MyInputText>("BillCode").TextBoxText);
			// The condition is rebuilt as a single BillId row pointing at the saved bill.
			Assert.Equal(1, _Form.QueryCondition.Rows.Count);
			Assert.Equal("BillId=9", _Form.QueryCondition.Rows[0]["Name"] + "=" + Current());
		}

		[Fact]
		public void Bill_SaveOperation_RefusesBillWithoutDetails()
		{
			Show();
			_Form.OperationState = 0;
			DataSet ds;
			// A new bill with an empty grid is refused before any server call, so the server list
			// still holds 1, 2 and 3.
			Assert.False(_Form.SaveOperation("BillInsert", _Form.GetBillData, out ds));
			Assert.Equal("单据没有明细数据,不能保存！", ds.Tables["Exception"].Rows[0]["Message"]);
			Assert.Equal("1,2,3", Column(Call("BillList", 0).Tables[0], "BillId"));
		}

		[Fact]
		public void Bill_CheckAndPublicServerOperation()
		{
			DataTable dt = Condition(3);
			DataSet ds;
			// Both operations detach the condition table after success and after failure alike,
			// which is why the same dt can be passed to all four calls.
			Assert.True(_Form.CheckOperation("BillCheck", dt, out ds));
			Assert.Null(dt.DataSet);
			Assert.Equal("已审核", Call("BillQuery", 3).Tables["BillMainDataTable"].Rows[0]["Remark"]);
			Assert.False(_Form.CheckOperation("NoSuchObject", dt, out ds));
			Assert.Null(dt.DataSet);
			Assert.NotNull(ds.Tables["Exception"]);

			Assert.True(_Form.PublicServerOperation("BillQuery", dt, out ds));
			Assert.Null(dt.DataSet);
			Assert.Equal("XS20240620003", ds.Tables["BillMainDataTable"].Rows[0]["BillCode"]);
			Assert.False(_Form.PublicServerOperation("NoSuchObject", dt, out ds));
			Assert.Null(dt.DataSet);
			Assert.NotNull(ds.Tables["Exception"]);
		}
		#endregion

		#region paging
		[Fact]
		public void Bill_Paging_HeadEndTopDown()
		{
			// From bill 1 of 1,2,3: Head fails because it is already first, Down moves to 2, End
			// moves to 3, Down and End then fail, Top moves back to 2, Head moves to 1, and Top
			// fails at the first bill.
			Assert.False(_Form.HeadPage());
			Assert.True(_Form.DownPage());
			Assert.Equal("2", Current());
			Assert.True(_Form.EndPage());
			Assert.Equal("3", Current());
			Assert.False(_Form.DownPage());
			Assert.False(_Form.EndPage());
			Assert.True(_Form.TopPage());
			Assert.Equal("2", Current());
			Assert.True(_Form.HeadPage());
			Assert.Equal("1", Current());
			Assert.False(_Form.TopPage());

			// every key is compared: a stale second key is brought up to date
			_Form.QueryCondition.Rows.Add(new object[] { "BillCode", "X" });
			// The BillId is already 1, yet Head succeeds because the stale BillCode key differs,
			// and that key is set to bill 1's code.
			Assert.True(_Form.HeadPage());
			Assert.Equal("XS20240605001", _Form.QueryCondition.Rows[1]["Value"]);
			// a bill not in the list has no neighbours
			_Form.QueryCondition.Rows[0]["Value"] = "7";
			// Bill 7 is not in the list, so neither the previous nor the next move finds a
			// position.
			Assert.False(_Form.TopPage());
			Assert.False(_Form.DownPage());
			// Clone copies the schema without rows, so with an empty list there is no first or
			// last bill.
			_Form.QueryData = _Form.QueryData.Clone();
			Assert.False(_Form.HeadPage());
			Assert.False(_Form.EndPage());
		}
		#endregion
	}
}
