/*
 * Defines the report template DataSet (one page-setup row, header fields and detail columns),
 * copies a grid's columns into it, and converts it to and from the Base64 ReportFile text.
 * PageSetupDialog edits it through those conversions, and ExportPrinterDocument reads it to print.
 */
using System;
using System.Data;
using System.IO;

namespace IXVIDEX.Win.Reporting.Basics
{
	/// <summary>
	/// 报表模板结构：ReportTemplate(一行页面设置)、PageHeaderTemplate(表头字段)、DetailsTemplate(表体列)
	/// </summary>
	public class TemplateStructure
	{
		public TemplateStructure()
		{
		}

		/// <summary>
		/// 新建模板(A4纵向，边距20毫米，表体取当前网格)
		/// </summary>
		public static DataSet NewTemplate()
		{
			DataSet ds = new DataSet("Report");
			DataTable dt = ds.Tables.Add("ReportTemplate");
			dt.Columns.Add("DetailsTemplateCurrentlyGrid", typeof(bool));
			dt.Columns.Add("Title");
			dt.Columns.Add("PaperName");
			dt.Columns.Add("Landscape", typeof(bool));
			string[] ints = new string[] { "MarginLeft", "MarginTop", "MarginRight", "MarginBottom", "RowFixed", "CaptionRowHeight", "RowHeight" };
			foreach (string s in ints)
			{
				dt.Columns.Add(s, typeof(int));
			}
			// Values follow the column order above: current-grid flag on, empty title, A4,
			// portrait, margins of 20 mm each, 1 caption row of height 20 and data rows of height
			// 16.
			dt.Rows.Add(new object[] { true, string.Empty, "A4", false, 20, 20, 20, 20, 1, 20, 16 });

			DataTable dh = ds.Tables.Add("PageHeaderTemplate");
			dh.Columns.Add("Caption");
			dh.Columns.Add("FieldName");

			DataTable dd = ds.Tables.Add("DetailsTemplate");
			// HeaderText1 to HeaderText3 supply one caption line for each fixed row that
			// ExportPrinterDocument draws.
			string[] cols = new string[] { "ColumnId", "HeaderText1", "HeaderText2", "HeaderText3", "FieldsName", "ColumnWidth", "DataType", "ColumnAlignment", "DataFormat" };
			foreach (string s in cols)
			{
				dd.Columns.Add(s);
			}
			return ds;
		}

		/// <summary>
		/// 以当前网格的可见列替换模板的表体
		/// </summary>
		public void CreateDetailsTemplateCurrentlyGrid(DataSet reportTemplate, DataTable currentlyGrid, int rowFixed, int captionRowHeight, int rowHeight)
		{
			DataTable dd = reportTemplate.Tables["DetailsTemplate"];
			// The old detail rows are discarded and every grid row becomes one column definition.
			dd.Rows.Clear();
			foreach (DataRow dr in currentlyGrid.Rows)
			{
				DataRow drNew = dd.NewRow();
				foreach (DataColumn dc in dd.Columns)
				{
					// Only the columns the template defines are copied, so currentlyGrid must
					// contain a column for each of them; extra grid columns are ignored.
					drNew[dc.ColumnName] = dr[dc.ColumnName];
				}
				dd.Rows.Add(drNew);
			}
			// The template must already hold its page-setup row, as NewTemplate and FromReportFile
			// provide.
			DataRow drTemplate = reportTemplate.Tables["ReportTemplate"].Rows[0];
			drTemplate["RowFixed"] = rowFixed;
			drTemplate["CaptionRowHeight"] = captionRowHeight;
			drTemplate["RowHeight"] = rowHeight;
		}

		/// <summary>
		/// 模板转为ReportFile(含架构的XML的Base64)
		/// </summary>
		internal static string ToReportFile(DataSet reportTemplate)
		{
			MemoryStream m = new MemoryStream();
			// Writing the schema keeps the int and bool column types, so Convert.ToInt32 and
			// Convert.ToBoolean on the read-back template see typed values.
			reportTemplate.WriteXml(m, XmlWriteMode.WriteSchema);
			return Convert.ToBase64String(m.ToArray());
		}

		/// <summary>
		/// 由ReportFile读出模板，为空时新建
		/// </summary>
		internal static DataSet FromReportFile(string reportFile)
		{
			// An empty string yields a fresh default template instead of being decoded.
			if (reportFile == string.Empty) return NewTemplate();
			DataSet ds = new DataSet();
			ds.ReadXml(new MemoryStream(Convert.FromBase64String(reportFile)));
			return ds;
		}
	}
}
