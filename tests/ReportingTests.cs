/*
 * Tests the report export classes: Data builds a page-header table and a detail table with a
 * chosen number of rows, and Pages hands these with a template to an ExportPrinterDocument to read
 * AllPageNumber. It also checks that the details section is rebuilt from a grid layout and that
 * cancelling page setup leaves the template as it was; the alias selects the export
 * PageSetupDialog rather than the WinForms one.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using IXVIDEX.Win.Reporting.Basics;
using IXVIDEX.Win.Reporting.Export;
using PageSetupDialog = IXVIDEX.Win.Reporting.Export.PageSetupDialog;
using Xunit;

namespace IXVIDEX.Tests
{
	public class ReportingTests
	{
		private static DataSet Data(int iRows)
		{
			DataSet ds = new DataSet();
			DataTable dh = ds.Tables.Add("PageHeaderDataSource");
			dh.Columns.Add("BillDate");
			dh.Columns.Add("CustName");
			dh.Rows.Add("2024-01-02", "张三");
			DataTable dt = ds.Tables.Add("BillDetail");
			dt.Columns.Add("Code");
			for (int i = 0; i < iRows; i++) dt.Rows.Add("P" + i);
			return ds;
		}

		private static int Pages(DataSet template, int iRows)
		{
			ExportPrinterDocument doc = new ExportPrinterDocument();
			// The template is set before the data source.
			doc.ReportTemplate = template;
			doc.DataSource = Data(iRows);
			return doc.AllPageNumber;
		}

		// A4 portrait, 20 mm margins, caption 20, rows 16: 58 detail rows fit a page
		[Fact]
		public void AllPageNumberSplitsDetailRowsIntoPages()
		{
			DataSet t = TemplateStructure.NewTemplate();
			// Even with no rows there is one page; 58 rows fill one page, 59 need 2, and 200 need
			// 4 (3 × 58 = 174 < 200). In landscape, 100 rows take 3 pages, so between 34 and 49
			// rows fit each page.
			Assert.Equal(1, Pages(t, 0));
			Assert.Equal(1, Pages(t, 58));
			Assert.Equal(2, Pages(t, 59));
			Assert.Equal(4, Pages(t, 200));
			t.Tables["ReportTemplate"].Rows[0]["Landscape"] = true;
			Assert.Equal(3, Pages(t, 100));
		}

		[Fact]
		public void CreateDetailsTemplateCurrentlyGridReplacesTheDetailsSection()
		{
			DataSet t = TemplateStructure.NewTemplate();
			// A stale row that the rebuild must drop.
			t.Tables["DetailsTemplate"].Rows.Add("old", "旧");
			DataTable g = new DataTable();
			foreach (string s in "ColumnId,HeaderText1,HeaderText2,HeaderText3,FieldsName,ColumnWidth,DataType,ColumnAlignment,DataFormat".Split(','))
				g.Columns.Add(s);
			g.Rows.Add("c1", "编码", "", "", "Code", "80", "0", "0", null);
			g.Rows.Add("c2", "金额", "原币", "", "Money", "90", "2", "2", "N2");
			// The last three arguments are stored as RowFixed, CaptionRowHeight and RowHeight.
			new TemplateStructure().CreateDetailsTemplateCurrentlyGrid(t, g, 2, 25, 18);
			DataTable d = t.Tables["DetailsTemplate"];
			Assert.Equal(2, d.Rows.Count);
			Assert.Equal("c1", d.Rows[0]["ColumnId"]);
			Assert.Equal("原币", d.Rows[1]["HeaderText2"]);
			Assert.Equal("N2", d.Rows[1]["DataFormat"]);
			DataRow r = t.Tables["ReportTemplate"].Rows[0];
			Assert.Equal("2 25 18", r["RowFixed"] + " " + r["CaptionRowHeight"] + " " + r["RowHeight"]);
		}

		// Shows the dialog, lets change() edit it, then presses the button with the given result.
		private static DataTable RunSetup(DataTable dt, DialogResult result, Action<PageSetupDialog> change)
		{
			PageSetupDialog dlg = new PageSetupDialog();
			dlg.GroupInputCode = "G1";
			dlg.ReportTemplate = dt;
			dlg.Shown += delegate
			{
				// BeginInvoke defers the edit and click until the dialog's modal loop is running;
				// clicking the button whose DialogResult matches closes the dialog.
				dlg.BeginInvoke((MethodInvoker)delegate
				{
					change(dlg);
					foreach (Control c in dlg.Controls)
					{
						Button b = c as Button;
						if (b != null && b.DialogResult == result) b.PerformClick();
					}
				});
			};
			dlg.ShowDialog();
			return dlg.ReportTemplate;
		}

		private static void Edit(PageSetupDialog dlg)
		{
			dlg.Controls.Find("txtTitle", true)[0].Text = "月报";
			((RadioButton)dlg.Controls.Find("rbLandscape", true)[0]).Checked = true;
			((NumericUpDown)dlg.Controls.Find("nudLeft", true)[0]).Value = 10;
		}

		[Fact]
		public void PageSetupCancelKeepsTheTemplate()
		{
			// Given no template, the dialog makes one with a ReportFile; cancelling after edits
			// must return that same object with ReportFile unchanged.
			DataTable dt = RunSetup(null, DialogResult.OK, delegate(PageSetupDialog d) { });
			string sFile = dt.Rows[0]["ReportFile"].ToString();
			Assert.Same(dt, RunSetup(dt, DialogResult.Cancel, Edit));
			Assert.Equal(sFile, dt.Rows[0]["ReportFile"]);
		}
	}
}
