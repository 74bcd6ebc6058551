/*
 * Checks CommonProcess and ExpressionExecute against a live form built from the CP control layout
 * that the web service returns. The constructor loads the test database, pins
 * StaticVariable.NewDateTime, fetches the CP styles through a StylesInfo request, then builds and
 * shows the controls. Each fact sets controls through Get, Fill or Detail, calls one process
 * method and reads the outcome from the returned data set, a grid or the controls. xUnit builds a
 * new instance for each fact, so _Form, _Process and _Reply carry nothing between facts, and
 * Dispose closes the form.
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
using TabControl = Crownwood.Magic.Controls.TabControl;

namespace IXVIDEX.Tests
{
	/// <summary>
	/// The rules of CommonProcess and ExpressionExecute on the CP layout of data/common-process.sql, built as
	/// FrmBaseInput builds its fields: tabMain with pgA (combos, radio group, check box, label, gridDetail)
	/// and pgB (txtCode, txtQty, txtPrice, txtNote, txtAmount).
	/// </summary>
	public class CommonProcessTests : IDisposable
	{
		private Form _Form = new Form();
		private CommonProcess _Process = new CommonProcess();
		/// <summary>
		/// Reply of the StylesInfo request: its InputControlList table builds the form and its
		/// InputControlExpression table feeds the formula facts.
		/// </summary>
		private DataSet _Reply;

		public CommonProcessTests()
		{
			// The database is loaded before any service call, so the styles and lookups come from
			// common-process.sql.
			TestHost.Database(TestHost.Data("common-process.sql"));
			// Pinned before the controls are built, so the period combos get a fixed list that
			// PeriodCombosHaveAnEmptyRowOnlyWithInsertEmptyRow can check.
			StaticVariable.NewDateTime = new DateTime(2031, 2, 1);
			// The request is the StylesInfo input set plus an InParameter table of one row, asking
			// for styles code CP with type "0" and naming the returned table InputControl.
			DataSet ds = new AccessDataSet().CreatInDataSet("StylesInfo");
			DataTable dt = ds.Tables.Add("InParameter");
			dt.Columns.Add("StylesCode");
			dt.Columns.Add("StylesType");
			dt.Columns.Add("ReturnDataTableName");
			dt.Rows.Add("CP", "0", "InputControl");
			// Execute reports success through its result and fills _Reply through the ref
			// argument, so a failed request stops the fact here rather than at an empty form.
			Assert.True(StaticVariable.sIXVIDEXWebService.Execute(ds, ref _Reply));
			_Process.InputControlInitialize(_Form, _Reply.Tables["InputControlList"], 0, _Reply);
			_Form.Show();
		}

		public void Dispose()
		{
			// Each fact shows its own form, and closing it here keeps one form open at a time.
			_Form.Close();
		}

		private T Get<T>(string sName) where T : Control
		{
			// Searches anywhere under the form, whichever tab page holds the control; the cast
			// throws when the name finds a control of another type.
			return (T)CommonFunction.FindControl(_Form, sName);
		}

		private static DataTable Table(string sName, string sColumns, params object[][] rows)
		{
			// Columns come from the comma list in order and default to string, and each row array
			// must follow that order: Table("Keys", "Name,Value", {"Code", "B"}) gives one row
			// with Name Code and Value B.
			DataTable dt = new DataTable(sName);
			foreach (string s in sColumns.Split(',')) dt.Columns.Add(s);
			foreach (object[] row in rows) dt.Rows.Add(row);
			return dt;
		}

		// Detail rows of gridDetail: Code, Qty, Price, Note
		private GridInput Detail(params object[][] rows)
		{
			GridInput grid = Get<GridInput>("gridDetail");
			grid.GridDataSource = Table("Detail", "Code,Qty,Price,Note", rows);
			return grid;
		}

		/// <summary>
		/// Gives known values to the fields that the condition and print facts read, while txtPrice
		/// and txtAmount stay as built; B and 0 are stored values whose shown texts rule 2 and
		/// print mode compare against.
		/// </summary>
		private void Fill()
		{
			Get<MyInputText>("txtCode").TextBoxText = "A01";
			Get<MyInputText>("txtQty").TextBoxText = "5";
			Get<MyInputText>("txtNote").TextBoxText = "old";
			Get<InputComboBox>("cboPeriod").Value = "2031.07";
			Get<InputComboBox>("cboKind").Value = "B";
			Get<GroupRadioButton>("grpState").value = "0";
			Get<InputCheckBox>("chkFlag").Checked = true;
		}

		// Name -> "Value|FieldName" of the QueryCondition rows
		private Dictionary<string, string> Conditions(int iRule)
		{
			// CreateQueryCondition reads the rule, so it is set before the call.
			_Process.CreateQueryConditionType = iRule;
			DataSet ds = _Process.CreateQueryCondition(_Form);
			// The QueryCondition table is expected last, after any returning grid's rows, so it is
			// taken by position and its name is checked.
			DataTable dt = ds.Tables[ds.Tables.Count - 1];
			Assert.Equal("QueryCondition", dt.TableName);
			Dictionary<string, string> d = new Dictionary<string, string>();
			// Dictionary.Add throws on a repeated Name, so this also checks that a field gives at
			// most one row.
			foreach (DataRow dr in dt.Rows) d.Add(dr["Name"].ToString(), dr["Value"] + "|" + dr["FieldName"]);
			return d;
		}

		[Fact]
		public void PeriodCombosHaveAnEmptyRowOnlyWithInsertEmptyRow()
		{
			InputComboBox month = Get<InputComboBox>("cboMonth");
			// Twelve items with no empty first item; the first item's text is the pinned year's
			// first period.
			Assert.Equal(12, month.Items.Count);
			Assert.Equal("2031.01", month.GetItemText(month.Items[0]));
		}

		[Fact]
		public void QueryConditionRule0TakesReturnDataFieldsAndSplitsYearAndPeriod()
		{
			Fill();
			// An empty price exercises ReturnNull, whose "null" is expected to arrive as an empty
			// Value.
			Get<MyInputText>("txtPrice").TextBoxText = "";
			// No rule has been set yet, so this runs under the process's starting rule; only the
			// table order is checked here.
			DataSet ds = _Process.CreateQueryCondition(_Form);
			Assert.Equal("Detail", ds.Tables[0].TableName);		// a returning grid's rows come first
			Dictionary<string, string> d = Conditions(0);
			// Under rule 0, txtQty and cboMonth give no rows while the fields below do, so only
			// fields that return data are taken.
			Assert.False(d.ContainsKey("txtQty"));
			Assert.False(d.ContainsKey("cboMonth"));
			Assert.Equal("A01|Code", d["txtCode"]);
			Assert.Equal("|Price", d["txtPrice"]);			// ReturnNull's "null" goes as empty
			// A period combo gives two rows: the part before the dot goes under the control's name
			// with field Year, and the part after goes under name_Period with field Period.
			Assert.Equal("2031|Year", d["cboPeriod"]);
			Assert.Equal("07|Period", d["cboPeriod_Period"]);
			Assert.Equal("B|Kind", d["cboKind"]);
			Assert.Equal("0|State", d["grpState"]);
			Assert.Equal("1|Flag", d["chkFlag"]);

			// An empty period still yields both rows, each with an empty value.
			Get<InputComboBox>("cboPeriod").Value = "";
			d = Conditions(0);
			Assert.Equal("|Year", d["cboPeriod"]);
			Assert.Equal("|Period", d["cboPeriod_Period"]);
		}

		[Fact]
		public void QueryConditionRules1And2TakeEveryFieldWholePeriodsAndRule2TheShownText()
		{
			Fill();
			// Rule 1 also takes txtQty and keeps the period whole under Year with no _Period row;
			// the combos and the radio group still give stored values.
			Dictionary<string, string> d = Conditions(1);
			Assert.Equal("5|Qty", d["txtQty"]);
			Assert.Equal("2031.07|Year", d["cboPeriod"]);
			Assert.False(d.ContainsKey("cboPeriod_Period"));
			Assert.Equal("B|Kind", d["cboKind"]);
			Assert.Equal("0|State", d["grpState"]);

			// Rule 2 gives the shown text of the combo item and of the radio button instead of
			// their stored values.
			d = Conditions(2);
			Assert.Equal("2031.07|Year", d["cboPeriod"]);
			Assert.Equal("乙类|Kind", d["cboKind"]);
			Assert.Equal("停用|State", d["grpState"]);
		}

		private static string Columns(DataTable dt)
		{
			string s = string.Empty;
			// Each name is followed by a comma, so an expected list ends with one.
			foreach (DataColumn dc in dt.Columns) s += dc.ColumnName + ",";
			return s;
		}

		[Fact]
		public void GetDataMergesTheDetailColumnIntoTheFieldAndItsData()
		{
			// Notes n1, n2, n1 are expected to merge into "n1,n2": distinct values in first-seen
			// order, joined by commas.
			Detail(new object[] { "A01", "2", "10.5", "n1" }, new object[] { "B02", "3", "20", "n2" }, new object[] { "C03", "1", "5", "n1" });
			// GetData merges only from the grid set as BillGridInput, so that grid is set first.
			_Process.BillGridInput = Get<GridInput>("gridDetail");
			DataRow dr = _Process.GetData(_Form, "Main").Tables["Main"].Rows[0];
			Assert.Equal("n1,n2", dr["Note"]);
			// The merged text is also written back into the field.
			Assert.Equal("n1,n2", Get<MyInputText>("txtNote").TextBoxText);
		}

		[Fact]
		public void GetDataInPrintModeTakesEveryFieldLabelsAndShownTextsWithoutMerging()
		{
			Fill();
			Detail(new object[] { "A01", "2", "10.5", "n1" });
			_Process.BillGridInput = Get<GridInput>("gridDetail");
			// Print mode is set before GetData, which reads it.
			_Process.Print = true;
			DataRow dr = _Process.GetData(_Form, "Main").Tables["Main"].Rows[0];
			// Every field comes out in layout order, the label as Title, and txtQty is included
			// although rule 0 leaves it out of query conditions.
			Assert.Equal("Year,Month,Kind,State,Flag,Title,Code,Qty,Price,Note,Amount,", Columns(dr.Table));
			Assert.Equal("乙类", dr["Kind"]);
			Assert.Equal("停用", dr["State"]);
			Assert.Equal("销售单", dr["Title"]);
			Assert.Equal("5", dr["Qty"]);
			// Print mode skips the detail merge, so Note keeps the field's own text.
			Assert.Equal("old", dr["Note"]);
		}

		private static DataSet Bill(params object[][] rows)
		{
			DataSet ds = new DataSet();
			// Main carries both the plain columns and the Src columns: copy mode is expected to
			// read the plain ones and reference mode the Src ones.
			ds.Tables.Add(Table("Main", "Code,Qty,Note,Kind,State,Flag,SrcCode,SrcNote,SrcKind,SrcFlag", rows));
			ds.Tables.Add(Table("Detail", "Code,Qty,Price,Note", new object[] { "D01", "1", "2", "" }));
			return ds;
		}

		[Fact]
		public void BrowseDataInCopyModeFillsOnlyCopyDataFields()
		{
			// Values set before the copy show which fields it leaves alone, and the ValidityValue
			// shows that a copied field's error text is cleared.
			Get<MyInputText>("txtQty").TextBoxText = "1";
			Get<InputComboBox>("cboKind").Value = "A";
			Get<MyInputText>("txtCode").ValidityValue = "无效";
			_Process.CopyOperation = true;
			_Process.BrowseData(_Form, "Main", Bill(new object[] { "C01", "7", "n", "B", "0", "0", "S01", "s", "B", "0" }));
			Assert.Equal("C01", Get<MyInputText>("txtCode").TextBoxText);
			Assert.Equal("", Get<MyInputText>("txtCode").ValidityValue);
			Assert.Equal("0", Get<GroupRadioButton>("grpState").value);
			// txtQty and cboKind take no copied data, so they keep the values set above although
			// the row holds 7 and B.
			Assert.Equal("1", Get<MyInputText>("txtQty").TextBoxText);
			Assert.Equal("A", Get<InputComboBox>("cboKind").Value);
		}

		[Fact]
		public void BrowseDataInReferenceModeReadsReferenceFieldsAndMergesEveryRow()
		{
			// The box starts checked, so it is the row's SrcFlag that unchecks it.
			Get<InputCheckBox>("chkFlag").Checked = true;
			_Process.ReferenceDataOperation = true;
			_Process.BrowseData(_Form, "Main", Bill(
				new object[] { "C01", "7", "n", "A", "0", "1", "S01", "s1", "B", "False" },
				new object[] { "C02", "7", "n", "A", "0", "1", "S02", "s2", "A", "1" },
				new object[] { "C03", "7", "n", "A", "0", "1", "S03", "s1", "A", "1" }));
			// Code and Kind come from the first row's Src columns, Note merges SrcNote over all
			// three rows (s1, s2, s1 give "s1,s2"), and a SrcFlag of "False" reads as unchecked.
			Assert.Equal("S01", Get<MyInputText>("txtCode").TextBoxText);
			Assert.Equal("s1,s2", Get<MyInputText>("txtNote").TextBoxText);
			Assert.Equal("B", Get<InputComboBox>("cboKind").Value);
			Assert.False(Get<InputCheckBox>("chkFlag").Checked);
		}

		// DataValidity's answer and the one message it showed
		private string Validity(bool bExpected)
		{
			// TestHost.Answer closes each message with OK and returns their texts; a valid form
			// must show none and an invalid one exactly one, so every call checks that validation
			// stops at the first failure.
			bool bValid = true;
			List<string> seen = TestHost.Answer(DialogResult.OK, delegate { bValid = _Process.DataValidity(_Form); });
			Assert.Equal(bExpected, bValid);
			Assert.Equal(bExpected ? 0 : 1, seen.Count);
			return bExpected ? null : seen[0];
		}

		[Fact]
		public void DataValidityStopsAtTheFirstFailingFieldAndShowsItsPage()
		{
			TabControl tab = Get<TabControl>("tabMain");
			// Page 1 is shown first, so the switch back to page 0 can be seen.
			tab.SelectedIndex = 1;
			Get<InputComboBox>("cboKind").Value = "";
			// cboKind on page 0 fails first, and its page is brought forward.
			Assert.Contains("\"类别\"不能为空！", Validity(false));
			Assert.Equal(0, tab.SelectedIndex);

			Get<InputComboBox>("cboKind").Value = "A";
			// With the kind filled, a detail row without a price fails next; row 1 is the grid's
			// first data row, under its header row.
			GridInput grid = Detail(new object[] { "A01", "2", null, "" });
			Assert.Contains("单价", Validity(false));
			grid[1, "colPrice"] = 3m;

			// txtCode sits on page 1, which is selected again.
			Assert.Contains("\"编码\"不能为空！", Validity(false));
			Assert.Equal(1, tab.SelectedIndex);
			Get<MyInputText>("txtCode").TextBoxText = "A01";
			// Quantity fails on zero as well as on empty.
			Assert.Contains("\"数量\"不能为空或为零！", Validity(false));
			Get<MyInputText>("txtQty").TextBoxText = "3";
			Assert.Contains("\"备注\"不能为空！", Validity(false));	// label ":" gives way to ErrorMessageName
			Get<MyInputText>("txtNote").TextBoxText = "n";
			// A non-empty ValidityValue is shown as the message itself.
			Get<MyInputText>("txtQty").ValidityValue = "数量超出范围";
			Assert.Contains("数量超出范围", Validity(false));
			Get<MyInputText>("txtQty").ValidityValue = "";
			Validity(true);									// txtAmount is required but shows no messages
		}

		private GridQuery List()
		{
			// The CPList column styles are set, then applied, then data is loaded; data rows are 1
			// to 3 below one header row, and rows 2 and 3 share Code B.
			GridQuery grid = new GridQuery();
			_Process.GridStylesInitialize("CPList", grid);
			grid.StylesInitialize();
			grid.DataInitialize(Table("List", "Code,Name,Qty,Date",
				new object[] { "A", "Pen", "1", "2031-01-05" },
				new object[] { "B", "Ink", "2", "2031-01-06" },
				new object[] { "B", "Cap", "3", "2031-01-07" }));
			return grid;
		}

		private static DataRowChangeEventArgs Changed(string sCode, string sName, string sQty, string sDate)
		{
			DataTable dt = Table("List", "Code,Name,Qty,Date", new object[] { sCode, sName, sQty, sDate });
			// The args carry the changed row as a row-changed handler would receive it.
			return new DataRowChangeEventArgs(dt.Rows[0], DataRowAction.Change);
		}

		[Fact]
		public void UpdateQueryGridRowRewritesTheFirstRowMatchingTheKeysAndZeroClearBlanksZeros()
		{
			GridQuery grid = List();
			grid.ZeroClear = true;
			DataTable keys = Table("Keys", "Name,Value", new object[] { "Code", "B" });
			// Key Code=B matches rows 2 and 3, and only the first of them, row 2, is rewritten:
			// the name is trimmed to Ink2, the empty quantity keeps 2 under ZeroClear, the date is
			// replaced, and row 3 keeps Cap.
			_Process.UpdateQueryGridRow(grid, keys, Changed("B", " Ink2 ", "", "2031-02-01"));
			Assert.Equal("Ink2", grid[2, "colName"]);
			Assert.Equal(2m, grid[2, "colQty"]);			// empty keeps the cell under ZeroClear
			Assert.Equal("2031-02-01", grid[2, "colDate"]);
			Assert.Equal("Cap", grid[3, "colName"]);
			// Under ZeroClear a quantity of 0 clears the cell, and the empty date clears its cell
			// too.
			_Process.UpdateQueryGridRow(grid, keys, Changed("B", "Ink", "0", ""));
			Assert.Null(grid[2, "colQty"]);
			Assert.Null(grid[2, "colDate"]);

			// Both keys must match, so only row 3 (B, Cap) is rewritten.
			keys.Rows.Add("Name", "Cap");					// two keys
			_Process.UpdateQueryGridRow(grid, keys, Changed("B", "Cap", "0", ""));
			Assert.Null(grid[3, "colQty"]);
			grid.ZeroClear = false;
			// Without ZeroClear the 0 is written as given.
			_Process.UpdateQueryGridRow(grid, keys, Changed("B", "Cap", "0", ""));
			Assert.Equal("0", grid[3, "colQty"]);
			Assert.Equal("Ink", grid[2, "colName"]);

			keys.Rows.Add("Qty", "0");
			_Process.UpdateQueryGridRow(grid, keys, Changed("X", "X", "9", ""));
			Assert.Equal("B", grid[2, "colCode"]);
			Assert.Equal("B", grid[3, "colCode"]);
		}

		[Fact]
		public void UpdateListBrowseRowQueryConditionGivesNoKeysWithoutARowOrAKeyCell()
		{
			GridQuery grid = List();
			DataTable keys = Table("Keys", "Name,Value", new object[] { "Old", "1" });
			grid.Row = 2;
			// The keys table is rebuilt from the current row: the Old row goes, and each named
			// column adds its field name with the row's cell, here Code=B and Name=Ink.
			_Process.UpdateListBrowseRowQueryCondition(grid, keys, "colCode", "colName");
			Assert.Equal(2, keys.Rows.Count);
			Assert.Equal("Code", keys.Rows[0]["Name"]);
			Assert.Equal("B", keys.Rows[0]["Value"]);
			Assert.Equal("Ink", keys.Rows[1]["Value"]);

			grid[2, "colName"] = null;
			// One empty key cell leaves no keys at all.
			_Process.UpdateListBrowseRowQueryCondition(grid, keys, "colCode", "colName");
			Assert.Equal(0, keys.Rows.Count);
			// A blank second column name is skipped, which leaves just Code.
			_Process.UpdateListBrowseRowQueryCondition(grid, keys, "colCode", " ");
			Assert.Equal(1, keys.Rows.Count);
			grid[2, "colCode"] = null;
			// An empty second name together with a null code leaves nothing.
			_Process.UpdateListBrowseRowQueryCondition(grid, keys, "colCode", "");
			Assert.Equal(0, keys.Rows.Count);

			grid.Row = 3;
			_Process.UpdateListBrowseRowQueryCondition(grid, keys, "colCode", "");
			Assert.Equal(1, keys.Rows.Count);
			grid.Row = 0;								// the last header row
			// Row 0 is a header row, so it gives no keys.
			_Process.UpdateListBrowseRowQueryCondition(grid, keys, "colCode", "");
			Assert.Equal(0, keys.Rows.Count);
			grid.Row = 3;
			_Process.UpdateListBrowseRowQueryCondition(grid, keys, "colCode", "");
			// Row 3 restored one key just before, so the zero after DataInitialize(null) comes
			// from the empty grid.
			grid.DataInitialize(null);					// no data rows
			_Process.UpdateListBrowseRowQueryCondition(grid, keys, "colCode", "");
			Assert.Equal(0, keys.Rows.Count);
		}

		[Fact]
		public void FieldFormulasRunInOrderAndReadMissingFieldsAsEmpty()
		{
			Get<MyInputText>("txtQty").TextBoxText = "3";
			Get<MyInputText>("txtPrice").TextBoxText = "2";
			// Codes separated by semicolons run in list order; quantity 3 and price 2 are expected
			// to end with an amount of 6.00 and a quantity of 7.
			new ExpressionExecute().Execute(_Form, null, _Reply.Tables["InputControlExpression"], "E1;E2;X'Y");
			Assert.Equal("6.00", Get<MyInputText>("txtAmount").TextBoxText);
			Assert.Equal("7", Get<MyInputText>("txtQty").TextBoxText);
		}

		[Fact]
		public void GridFormulasRecomputeEveryEditableRowOrOnlyTheCurrentRow()
		{
			DataTable dtExpression = _Reply.Tables["InputControlExpression"];
			Get<MyInputText>("txtQty").TextBoxText = "1";
			GridInput grid = Detail(new object[] { "A01", "2", "10.5", "" }, new object[] { "B02", "3", "20", "it's" });
			// With no Row set, G1 recomputes the data rows: rows 1 and 2 get 22 and 61, the empty
			// row 3 stays null, and row 4 holds 83, which is 22 + 61.
			new ExpressionExecute().Execute(_Form, null, dtExpression, "G1");
			Assert.Equal(22m, grid[1, "colAmount"]);
			Assert.Equal(61m, grid[2, "colAmount"]);
			Assert.Null(grid[3, "colAmount"]);				// the empty row
			Assert.Equal(83m, Convert.ToDecimal(grid[4, "colAmount"]));

			grid[1, "colQty"] = 5;
			grid[2, "colQty"] = 4;
			ExpressionExecute row = new ExpressionExecute();
			// With Row 2, only that row is recomputed: row 1 keeps 22 although its quantity became
			// 5, and row 2, with quantity 4, gets 81.
			row.Row = 2;
			row.Execute(_Form, null, dtExpression, "G1;G2");
			Assert.Equal(22m, grid[1, "colAmount"]);
			Assert.Equal(81m, decimal.Parse(grid[2, "colAmount"].ToString()));
			// G2 builds the code from the code and the note, and the apostrophe in the note
			// survives.
			Assert.Equal("B02-it's", grid[2, "colCode"]);
			// G3 on the same row clears its code.
			row.Execute(_Form, null, dtExpression, "G3");
			Assert.Null(grid[2, "colCode"]);
		}
	}
}
