/*
 * Drives the example program's dialogs and its list and bill forms end to end against the test
 * host. Forms come from Example.Host.CreateForm, toolbar buttons are pressed through ToolBar's
 * protected OnButtonClick, and message boxes are answered through TestHost.Answer, which also
 * returns their texts. Opened watches Application.OpenForms on a timer to catch a modal dialog
 * while it is open. Printed output goes to a PDF printer whose new files Printed reads back with
 * pdftotext. Query conditions saved under RunLog are deleted afterwards. Each fact connects first,
 * with or without the form-dialogs.sql additions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using IXVIDEX.WebService;
using IXVIDEX.Win.Chart;
using IXVIDEX.Win.Common;
using IXVIDEX.Win.Frm;
using IXVIDEX.Win.Reporting.Export;
using IXVIDEX.Win.UserControl;
using Xunit;
using PageSetupDialog = IXVIDEX.Win.Reporting.Export.PageSetupDialog;
using PrintPreviewDialog = IXVIDEX.Win.Reporting.Export.PrintPreviewDialog;
using Timer = System.Windows.Forms.Timer;

namespace IXVIDEX.Tests
{
	/// <summary>
	/// The example's dialogs (consult, query condition, row input) and the printing, page setup and chart of its
	/// list and bill forms; data/form-dialogs.sql adds a hidden query button and a condition grid.
	/// </summary>
	public class FormDialogTests
	{
		private static void Connect(bool bTestData)
		{
			// True loads form-dialogs.sql on top of the example data; false connects to the
			// example data alone.
			if (bTestData) TestHost.Connect("form-dialogs.sql");
			else TestHost.Connect();
		}

		// Runs action, failing on any message window it shows
		private static void Quiet(Action action)
		{
			// Answer closes each message with OK and returns their texts, and the list must be
			// empty.
			Assert.Empty(TestHost.Answer(DialogResult.OK, action));
		}

		private static T Show<T>(string sForm) where T : Form
		{
			Form f = Example.Host.CreateForm(sForm);
			// DoEvents lets pending load and paint messages run, so the form is ready when the
			// fact reads it; any message shown while it loads fails the fact.
			Quiet(delegate { f.Show(); Application.DoEvents(); });
			return (T)f;
		}

		private static T Get<T>(Control c, string sName) where T : Control
		{
			return (T)CommonFunction.FindControl(c, sName);
		}

		// Presses a toolbar button found by its tag or text, as a click does
		private static void Press(ToolBar bar, string s)
		{
			// Every button whose Tag equals the string or whose Text matches it is pressed, not
			// just the first; OnButtonClick is protected, so it is called by reflection to raise
			// ButtonClick as a real click would.
			foreach (ToolBarButton b in bar.Buttons)
				if (s.Equals(b.Tag) || s == b.Text)
					typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(bar, new object[] { new ToolBarButtonClickEventArgs(b) });
		}

		// Runs action under TestHost.Answer(result); keeps the first open T (its timer starts first, so it sees
		// the dialog before Answer closes it) and hands it once to onOpen.
		private static T Opened<T>(DialogResult result, Action<T> onOpen, Action action) where T : Form
		{
			// A Windows Forms timer ticks through the message loop that a modal dialog keeps
			// running, so the handler sees the dialog while it is open; once a form is found,
			// later ticks return at once, so onOpen runs a single time.
			T found = null;
			Timer t = new Timer();
			t.Interval = 10;
			t.Tick += delegate
			{
				if (found != null) return;
				foreach (Form f in Application.OpenForms) if (f is T) found = (T)f;
				if (found != null && onOpen != null) onOpen(found);
			};
			t.Start();
			// Disposing in finally stops the timer even when the action throws; found stays null
			// when no T opened.
			try { TestHost.Answer(result, action); }
			finally { t.Dispose(); }
			return found;
		}

		private static string Join(DataTable dt, string sColumn)
		{
			List<string> l = new List<string>();
			// ToString turns DBNull into an empty string, so a missing value appears as an empty
			// item between commas.
			foreach (DataRow dr in dt.Rows) l.Add(dr[sColumn].ToString());
			return string.Join(",", l.ToArray());
		}

		// "Name=Value" of each condition row
		private static string Conditions(DataSet ds)
		{
			List<string> l = new List<string>();
			foreach (DataRow dr in ds.Tables["QueryCondition"].Rows) l.Add(dr["Name"] + "=" + dr["Value"]);
			return string.Join(",", l.ToArray());
		}

		// Fills the condition grid with rows "field,comparison,value,relation" (stored values) and runs
		// CreateGridQueryCondition; returns the messages it showed, none when it succeeded.
		private static string GridCondition(FrmQueryConditionInput f, params string[] sRows)
		{
			DataTable dt = new DataTable();
			foreach (string s in "Field,QcType,Value,LcType".Split(',')) dt.Columns.Add(s);
			foreach (string s in sRows) dt.Rows.Add(s.Split(','));
			GridInput g = Get<GridInput>(f, f.QcInputGridName);
			// The combo columns are bound first from a copy without Value, and the value cells are
			// written into the bound grid afterwards.
			DataTable dtCombos = dt.Copy();
			dtCombos.Columns.Remove("Value");
			g.GridDataSource = dtCombos;
			// the value cells as typed, whatever type the value column has at the moment
			for (int i = 0; i < dt.Rows.Count; i++) g[g.Rows.Fixed + i, f.ValueColName] = dt.Rows[i]["Value"];
			bool bOk = false;
			List<string> seen = TestHost.Answer(DialogResult.OK, delegate { bOk = f.CreateGridQueryCondition(); });
			// Success must go together with no message shown, so a refusal that shows nothing, or
			// a message on success, fails here.
			Assert.Equal(seen.Count == 0, bOk);
			return string.Join(";", seen.ToArray());
		}

		// The conditions a query condition form saves: RunLog in the program's folder
		private static string LogFile(string sStylesCode)
		{
			return Path.Combine(Path.Combine(Application.StartupPath, "RunLog"), sStylesCode + ".QC");
		}

		private static void DeleteLog(string sFile)
		{
			// The RunLog folder is removed only when empty, so any other saved conditions stay.
			File.Delete(sFile);
			string sDir = Path.GetDirectoryName(sFile);
			if (Directory.Exists(sDir) && Directory.GetFileSystemEntries(sDir).Length == 0) Directory.Delete(sDir);
		}

		private static DataRow Customer(string sCode)
		{
			// Reads the stored customer row straight from the service with the one condition
			// CustomerCode=sCode, so a save is checked apart from the form; Rows[0] throws when no
			// customer matches.
			DataSet dsIn = new AccessDataSet().CreatInDataSet("CustomerRowQuery");
			DataTable dt = new CreatorQueryConditionTable().Creator();
			dt.Rows.Add(new object[] { "CustomerCode", sCode });
			dsIn.Tables.Add(dt);
			DataSet dsOut = null;
			Assert.True(StaticVariable.sIXVIDEXWebService.Execute(dsIn, ref dsOut));
			return dsOut.Tables["CustomerRow"].Rows[0];
		}

		// The PDF printer's output folder
		private static readonly string PdfDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");

		// Text of a PDF that the printer writes after before was taken and that holds sKey (the file is removed)
		private static string Printed(List<string> before, string sKey)
		{
			// Polls every 500 ms up to 120 times, about one minute, because the printer writes the
			// file some time after printing.
			for (int i = 0; i < 120; i++)
			{
				Thread.Sleep(500);
				if (!Directory.Exists(PdfDir)) continue;
				foreach (string sFile in Directory.GetFiles(PdfDir, "*.pdf"))
				{
					// Files that existed before the print are skipped.
					if (before.Contains(sFile)) continue;
					// The -layout option keeps the page's line layout, "-" sends the text to
					// standard output, and that output is read as UTF-8 to keep the Chinese text.
					ProcessStartInfo psi = new ProcessStartInfo("pdftotext", "-layout \"" + sFile + "\" -");
					psi.UseShellExecute = false;
					psi.RedirectStandardOutput = true;
					psi.StandardOutputEncoding = Encoding.UTF8;
					Process p = Process.Start(psi);
					string sText = p.StandardOutput.ReadToEnd();
					p.WaitForExit();
					// A new PDF without the key is left in place and read again each round, since
					// it may belong to another print.
					if (!sText.Contains(sKey)) continue;
					File.Delete(sFile);
					return sText;
				}
			}
			// After the last round an empty text is returned, and the callers' Contains checks
			// then fail.
			return string.Empty;
		}

		private static List<string> Pdfs()
		{
			// Snapshot taken before a print so that Printed ignores older files; a missing folder
			// gives an empty list.
			return new List<string>(Directory.Exists(PdfDir) ? Directory.GetFiles(PdfDir, "*.pdf") : new string[0]);
		}

		[Fact]
		public void BillDataSourceConsult_QueryAllSelectAllClearDefaultCancel()
		{
			TestHost.Connect();
			FrmBillDataSourceConsult f = Show<FrmBillDataSourceConsult>("FrmBillDataSourceConsult");
			MyInputText customer = Get<MyInputText>(f, "CustomerCode");
			customer.TextBoxText = "C001";
			// Querying customer C001 is expected to give five detail rows from two bills, none of
			// them selected.
			Quiet(delegate { f.QueryButton.PerformClick(); });
			GridInput g = Get<GridInput>(f, f.GridName);
			Assert.Equal("XS20240605001,XS20240605001,XS20240620003,XS20240620003,XS20240620003", Join(g.GridDataSource, "BillCode"));
			Assert.DoesNotContain("True", Join(g.GridDataSource, f.SelectColumnName));
			g.Focus();
			Message m = Message.Create(g.Handle, 0x0102, (IntPtr)'C', IntPtr.Zero);		// WM_CHAR: a typed C is the grid's, not 取消(&C)'s
			// A false result means the typed key is left to the grid, so the form stays open.
			Assert.False(g.PreProcessMessage(ref m));
			Assert.False(f.IsDisposed);
			f.AllSelectButton.PerformClick();
			Assert.Equal("True,True,True,True,True", Join(g.GridDataSource, f.SelectColumnName));
			f.AllClearButton.PerformClick();
			Assert.Equal("False,False,False,False,False", Join(g.GridDataSource, f.SelectColumnName));
			// DefaultButton resets the condition field to empty.
			Get<XPButton>(f, "DefaultButton").PerformClick();
			Assert.Equal(string.Empty, customer.TextBoxText);
			// Cancelling closes and disposes the form with no selection.
			f.CancelOperationButton.PerformClick();
			Assert.True(f.IsDisposed);
			Assert.Null(f.SelectData);
		}

		[Fact]
		public void QueryConditionInput_CreateQueryConditionString_SavesToRunLogLoadsBackCancelClears()
		{
			TestHost.Connect();
			string sFile = LogFile("BillQueryCondition");
			// A condition saved by an earlier run would prefill the form, so the saved file is
			// removed first.
			File.Delete(sFile);
			try
			{
				FrmQueryConditionInput f = Show<FrmQueryConditionInput>("FrmQueryConditionInput");
				Get<MyInputText>(f, "BillCode").TextBoxText = "XS2024";
				Get<InputComboBox>(f, "Period").Value = "2024.06";
				Get<HNumericUpDown>(f, "TopN").Value = 20;
				Get<GroupRadioButton>(f, "SortType").value = "2";
				bool bOk = false;
				// QueryCondition splits the period into Period and Period_Period and holds stored
				// values, while TitleCondition keeps the period whole and gives SortType's shown
				// text.
				Quiet(delegate { bOk = f.CreateQueryConditionString(); });
				Assert.True(bOk);
				Assert.Equal("BillCode=XS2024,CustomerCode=,Period=2024,Period_Period=06,TopN=20,DateTo=,Audited=0,SortType=2", Conditions(f.QueryCondition));
				Assert.Equal("BillCode=XS2024,CustomerCode=,Period=2024.06,TopN=20,DateTo=,Audited=0,SortType=按编号", Conditions(f.TitleCondition));
				// Building the conditions also saves them to the RunLog file.
				Assert.True(File.Exists(sFile));
				Get<XPButton>(f, "CancelOperationButton").PerformClick();
				// Cancelling drops the conditions already built and closes the form.
				Assert.Null(f.QueryCondition);
				Assert.True(f.IsDisposed);

				// A new form reads the saved file, so all four values come back.
				f = Show<FrmQueryConditionInput>("FrmQueryConditionInput");
				Assert.Equal("XS2024", Get<MyInputText>(f, "BillCode").TextBoxText);
				Assert.Equal("2024.06", Get<InputComboBox>(f, "Period").Value);
				Assert.Equal(20, Get<HNumericUpDown>(f, "TopN").Value);
				Assert.Equal("2", Get<GroupRadioButton>(f, "SortType").value);
				f.Close();
			}
			finally
			{
				DeleteLog(sFile);
			}
		}

		[Fact]
		public void QueryConditionInput_CreateGridQueryCondition_ChecksEachRow()
		{
			Connect(true);
			// Built directly rather than through Example.Host, so the styles code and the grid
			// name can point at the QcGrid layout; ReadLog false keeps saved conditions from
			// prefilling it.
			FrmQueryConditionInput f = new FrmQueryConditionInput();
			f.InputControlsStylesCode = "QcGrid";
			f.QcInputGridName = "QcGrid";
			f.ReadLog = false;
			Quiet(delegate { f.Show(); Application.DoEvents(); });
			try
			{
				// Rows are checked in order: row 1 needs a relation because row 2 follows it,
				// while the last row may leave its relation empty.
				Assert.Contains("第(1)行,\"关系\"不能为空", GridCondition(f, "CustomerCode,=,C001,", "Amount,>,100,"));
				// Amount's value "1x" is refused on row 2.
				Assert.Contains("第(2)行,\"值\"输入错误", GridCondition(f, "CustomerCode,=,C001,AND", "Amount,>,1x,"));
				// A value of 2 is refused for Audited.
				Assert.Contains("第(1)行,\"值\"输入错误", GridCondition(f, "Audited,=,2,"));
				Assert.Equal(string.Empty, GridCondition(f, "CustomerCode,=,C001,OR", "Amount,>,100,"));
				// On success Name holds the row number, the other columns come from each row's
				// field, comparison, value and relation, and the last relation stays empty.
				DataTable dt = f.QueryCondition.Tables["QueryCondition"];
				Assert.Equal("1,2", Join(dt, "Name"));
				Assert.Equal("CustomerCode,Amount", Join(dt, "FieldName"));
				Assert.Equal("0,2", Join(dt, "DataType"));
				Assert.Equal("=,>", Join(dt, "QueryConnectionType"));
				Assert.Equal("C001,100", Join(dt, "Value"));
				Assert.Equal("OR,", Join(dt, "ConnectionType"));
			}
			finally
			{
				f.Close();
				// Creating the grid condition writes a QcGrid file as well, which is removed here.
				DeleteLog(LogFile("QcGrid"));
			}
		}

		[Fact]
		public void RowInput_PresetConditionQueryFromTheBoxGetBillDataSaveOperation()
		{
			TestHost.Connect();
			Example.RowInputForm f = Show<Example.RowInputForm>("FrmRowInput");
			MyInputText code = Get<MyInputText>(f, "CustomerCode");
			// The preset condition fills CustomerCode on load but runs no query, so the name is
			// still empty.
			Assert.Equal("C001", code.TextBoxText);
			Assert.Equal(string.Empty, Get<MyInputText>(f, "CustomerName").TextBoxText);
			code.TextBoxText = "C002";
			Quiet(delegate { Get<Button>(f, "QueryButton").PerformClick(); });
			Assert.Equal("北京京华百货", Get<MyInputText>(f, "CustomerName").TextBoxText);
			Assert.Equal("010-83456789", Get<MyInputText>(f, "Phone").TextBoxText);
			Assert.True(Get<InputCheckBox>(f, "IsActive").Checked);
			Get<MyInputText>(f, "Phone").TextBoxText = "010-1";
			Get<MyInputText>(f, "CreditLimit").TextBoxText = "123456.78";
			Get<InputCheckBox>(f, "IsActive").Checked = false;
			// GetBillData reads the edited fields into the return table, with the unchecked box as
			// "0".
			DataTable dt = f.GetBillData.Tables[f.QueryReturnTableName];
			Assert.Equal("C002,010-1,123456.78,0", string.Join(",", Array.ConvertAll(dt.Rows[0].ItemArray, delegate(object o) { return o.ToString(); })));
			bool bSaved = false;
			Quiet(delegate { bSaved = f.Save(); });
			Assert.True(bSaved);
			// Querying again after the save shows the stored credit limit.
			Quiet(delegate { Get<Button>(f, "QueryButton").PerformClick(); });
			Assert.Equal("123456.78", Get<MyInputText>(f, "CreditLimit").TextBoxText);	// a REAL keeps its cents
			// a code that isn't stored fails its check on leaving, and the query refuses it
			foreach (Control c in code.Controls) if (c is TextBox) { c.Focus(); c.Text = "C999"; }
			// Moving focus to Phone runs the code's check on leaving, and the query then refuses
			// the code, so two messages are expected.
			Assert.Equal(2, TestHost.Answer(DialogResult.OK, delegate { Get<MyInputText>(f, "Phone").Focus(); Get<Button>(f, "QueryButton").PerformClick(); }).Count);
			f.Close();
			// After the form closes, the service's own row confirms the saved phone and the
			// cleared IsActive.
			DataRow dr = Customer("C002");
			Assert.Equal("010-1", dr["Phone"]);
			Assert.Equal("0", dr["IsActive"].ToString());
		}

		[Fact]
		public void RowInput_AutomaticQuery_RunsOnLoadWhenTheQueryButtonIsHidden()
		{
			Connect(true);
			Form f = Show<Form>("FrmRowInput");
			// The query button is hidden in this data, so the form queries on load and the name is
			// filled without a click.
			Assert.Equal("上海华联商贸有限公司", Get<MyInputText>(f, "CustomerName").TextBoxText);
			f.Close();
		}

		// Sets the title and paper in the page setup of the list and confirms; returns the title the dialog opened with
		private static string PrintSetup(FrmList f, string sTitle, string sPaper)
		{
			string sShown = null;
			// While the dialog is open, onOpen reads the title it opened with, sets the title and
			// paper, and confirms through AcceptButton.
			Opened<PageSetupDialog>(DialogResult.Cancel, delegate(PageSetupDialog d)
			{
				Control txt = d.Controls.Find("txtTitle", true)[0];
				sShown = txt.Text;
				txt.Text = sTitle;
				((ComboBox)d.Controls.Find("cboPaper", true)[0]).SelectedItem = sPaper;
				((Button)d.AcceptButton).PerformClick();
			}, delegate { Press(f.toolBarBase, "PrintSetButton"); });
			return sShown;
		}

		[Fact]
		public void PrintSetup_FromAListForm_KeepsTheTemplateUnderTheListsStylesCode()
		{
			TestHost.Connect();
			List<string> before = Pdfs();
			FrmList f = Show<FrmList>("FrmList");
			// The first setup opens with the stored template's title; the second opens with the
			// title set by the first, so the setup keeps it.
			Assert.Equal("示例报表", PrintSetup(f, "客户一览", "A4"));
			Assert.Equal("客户一览", PrintSetup(f, "客户清单", "A5"));
			// Assert.Same requires the form's template to be the very table held in
			// StaticVariable.dsReportData.
			Assert.Same(StaticVariable.dsReportData.Tables["System_Report"], f.ReportTemplate);	// the template that preview and print use
			Quiet(delegate { Press(f.toolBarBase, "查询"); });
			// Messages during printing are answered with OK and not counted.
			TestHost.Answer(DialogResult.OK, delegate { Press(f.toolBarBase, "PrintButton"); });
			f.Close();
			// The PDF is found by the second title, which is the one in force when printing.
			string sText = Printed(before, "客户清单");
			Assert.Contains("50,000.00", sText);							// on narrow paper the text shrinks with the columns
			Assert.Contains("0571-8765432", sText);
			DataRow dr = f.ReportTemplate.Rows[0];
			Assert.Equal("CustomerList", dr["GroupInputCode"]);
			DataSet t = new DataSet();
			// The stored ReportFile is the Base64 of a DataSet's XML; reading it back checks the
			// saved title and that the three page header rows remain.
			t.ReadXml(new MemoryStream(Convert.FromBase64String(dr["ReportFile"].ToString())));
			Assert.Equal("客户清单", t.Tables["ReportTemplate"].Rows[0]["Title"]);
			Assert.Equal(3, t.Tables["PageHeaderTemplate"].Rows.Count);		// the header fields of the stored template stay
		}

		[Fact]
		public void PrintPreview_OfAList_HandsTheQueryGridAsTheDetails()
		{
			TestHost.Connect();
			FrmList f = Show<FrmList>("FrmList");
			Quiet(delegate { Press(f.toolBarBase, "查询"); });
			// The preview is caught while open and cancelled, and its Document is read after it
			// closes.
			PrintPreviewDialog dlg = Opened<PrintPreviewDialog>(DialogResult.Cancel, null, delegate { Press(f.toolBarBase, "PrintViewButton"); });
			f.Close();
			ExportPrinterDocument doc = (ExportPrinterDocument)dlg.Document;
			DataTable dd = doc.ReportTemplate.Tables["DetailsTemplate"];
			// DetailsTemplate has one row per query grid column in grid order, with headers, data
			// types, formats and alignments taken from the grid.
			Assert.Equal("CustomerCode,CustomerName,RegionName,CustomerLevel,Phone,CreditLimit,IsActive", Join(dd, "ColumnId"));
			Assert.Equal("客户名称", dd.Rows[1]["HeaderText1"]);
			Assert.Equal("0,0,0,0,0,2,7", Join(dd, "DataType"));
			Assert.Equal("#,##0.00", dd.Rows[5]["DataFormat"]);
			Assert.Equal("0,0,1,1,0,2,1", Join(dd, "ColumnAlignment"));
			Assert.Equal("C001,C002,C003,C004,C005", Join(doc.DataSource.Tables[0], "CustomerCode"));
			// The five customers fit on one page.
			Assert.Equal(1, doc.AllPageNumber);
			Assert.Equal("CustomerList", f.ReportTemplate.Rows[0]["GroupInputCode"]);
		}

		[Fact]
		public void Print_OfABill_PrintsItsFieldsAndGridRows()
		{
			Connect(true);									// a second grid stands before the detail grid
			List<string> before = Pdfs();
			FrmBill f = Show<FrmBill>("FrmBill");
			// Printing a bill is expected to show exactly one message.
			List<string> seen = TestHost.Answer(DialogResult.OK, delegate { Press(f.toolBarBase, "PrintButton"); });
			f.Close();
			Assert.Single(seen);
			Assert.Equal("SalesBill", f.ReportTemplate.Rows[0]["GroupInputCode"]);
			// The bill code finds the PDF, which must hold the labelled header field and both
			// detail items.
			string sText = Printed(before, "XS20240605001");
			Assert.Contains("单据编号：XS20240605001", sText);
			Assert.Contains("矿泉水550ml", sText);
			Assert.Contains("绿茶500ml", sText);
			Assert.Contains("144.00", sText);								// money without a format, in StaticVariable's digits
		}

		[Fact]
		public void Chart_FromAQueryGrid_LabelsTheRowsAndChartsTheSelectedSeries()
		{
			TestHost.Connect();
			FrmList f = Show<FrmList>("FrmList");
			// Set before the query, so the sum row is labelled and can be left out of the chart.
			f.gridQuery1.SumLabel = "合计";					// the sum row is no data row of the chart
			Quiet(delegate { Press(f.toolBarBase, "查询"); });
			ChartDialog dlg = Opened<ChartDialog>(DialogResult.Cancel, null, delegate { Press(f.toolBarBase, "图表"); });
			f.Close();
			Assert.Equal("客户列表", dlg.Text);
			List<CheckedListBox> lists = new List<CheckedListBox>();
			// Each list is inserted at the front, so the lists end up in reverse control order:
			// lists[0] holds the series with the ticked one first, and lists[1] holds the row
			// labels.
			foreach (Control c in dlg.Controls[0].Controls)
				if (c is CheckedListBox) lists.Insert(0, (CheckedListBox)c);
			Assert.Equal("信用额度", lists[0].CheckedItems[0]);
			Assert.Equal("上海华联商贸有限公司", lists[1].Items[0]);
			Assert.Equal(5, lists[1].Items.Count);						// the five customers, not the sum row
			// the ticked series is drawn in the first colour (charting the sum row would read past the data)
			using (Bitmap bmp = new Bitmap(dlg.ClientSize.Width, dlg.ClientSize.Height))
			{
				using (Graphics g = Graphics.FromImage(bmp))
					typeof(Control).GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dlg, new object[] { new PaintEventArgs(g, dlg.ClientRectangle) });
				int iBar = 0;
				// Every second pixel in each direction is sampled, a quarter of the image, and
				// more than 100 SteelBlue samples show that a bar was drawn.
				for (int x = 0; x < bmp.Width; x += 2)
					for (int y = 0; y < bmp.Height; y += 2)
						if (bmp.GetPixel(x, y).ToArgb() == Color.SteelBlue.ToArgb()) iBar++;
				Assert.True(iBar > 100);
			}
		}
	}
}
