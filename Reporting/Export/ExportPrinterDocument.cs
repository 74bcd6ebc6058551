/*
 * Prints a template-driven report: a centred title, header fields three per line, fixed caption
 * rows, and bordered detail rows split across pages, with a page number at the foot. Layout must
 * run before drawing; it fixes the paper, the printable area, the detail rows and rows per page.
 * OnBeginPrint triggers it through AllPageNumber, sets the page settings and the page range, and
 * OnPrintPage then draws one page per call. On Mono printers, drawing switches to points and
 * scales positions and fonts.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using IXVIDEX.Win.Common;

namespace IXVIDEX.Win.Reporting.Export
{
	/// <summary>
	/// 按模板打印：标题、表头字段(PageHeaderDataSource)、表体(数据源的另一张表)，自动分页
	/// </summary>
	public class ExportPrinterDocument : PrintDocument
	{
		// 纸张(百分之一英寸)
		internal static readonly string[] PaperNames = new string[] { "A4", "A3", "A5", "B5", "Letter" };
		/// <summary>
		/// The width and height arrays line up index by index with PaperNames, in hundredths of an
		/// inch; PageSetupDialog lists the same names.
		/// </summary>
		private static readonly int[] PaperWidths = new int[] { 827, 1169, 583, 717, 850 };
		private static readonly int[] PaperHeights = new int[] { 1169, 1654, 827, 1012, 1100 };
		/// <summary>
		/// Title, header line and cell heights are in hundredths of an inch, the document's page
		/// unit.
		/// </summary>
		private const int TitleHeight = 40;
		private const int LineHeight = 22;
		private const int HeaderFieldsPerLine = 3;
		private const string FontName = "宋体";

		private DataSet _ReportTemplate = null;			//报表模板
		private DataSet _DataSource = null;				//数据源
		private DataRow _Setting;						//模板的页面设置行
		private Rectangle _Area;						//边距内区域
		private PaperSize _Paper;						//纸张(横向时宽高互换)
		private DataRow[] _Rows;						//表体数据行
		private int _RowsPerPage;
		private int _Page;
		private int _LastPage;
		private int _AllPage;
		private float _Scale = 1f;						//百分之一英寸到绘图单位
		private float _FontScale = 1f;
		private static readonly bool bMono = Type.GetType("Mono.Runtime") != null;

		public ExportPrinterDocument()
		{
		}

		/// <summary>
		/// 报表模板
		/// </summary>
		public DataSet ReportTemplate
		{
			get
			{
				return _ReportTemplate;
			}
			set
			{
				_ReportTemplate = value;
			}
		}

		/// <summary>
		/// 数据源：表PageHeaderDataSource(一行，列为字段名)及表体数据表
		/// </summary>
		public DataSet DataSource
		{
			get
			{
				return _DataSource;
			}
			set
			{
				_DataSource = value;
			}
		}

		/// <summary>
		/// 总页数
		/// </summary>
		public int AllPageNumber
		{
			get
			{
				Layout();
				// With no detail rows a single page is still printed for the title and header.
				if (_Rows.Length == 0) return 1;
				// Ceiling division: 45 rows at 20 per page give 3 pages.
				return (_Rows.Length + _RowsPerPage - 1) / _RowsPerPage;
			}
		}

		/// <summary>
		/// 由模板和数据计算版面
		/// </summary>
		private void Layout()
		{
			_Setting = _ReportTemplate.Tables["ReportTemplate"].Rows[0];
			int i = Array.IndexOf(PaperNames, _Setting["PaperName"].ToString());
			// An unknown or empty paper name falls back to A4.
			if (i < 0) i = 0;
			int iWidth = PaperWidths[i];
			int iHeight = PaperHeights[i];
			if (Convert.ToBoolean(_Setting["Landscape"]))
			{
				iWidth = PaperHeights[i];
				iHeight = PaperWidths[i];
			}
			_Paper = new PaperSize(PaperNames[i], iWidth, iHeight);
			Margins m = GetMargins();
			_Area = new Rectangle(m.Left, m.Top, iWidth - m.Left - m.Right, iHeight - m.Top - m.Bottom);

			_Rows = new DataRow[0];
			if (_DataSource != null)
			{
				foreach (DataTable dt in _DataSource.Tables)
				{
					// The detail table is the first table other than PageHeaderDataSource that has
					// every column the template names; with no named columns, the first such table
					// is taken.
					if (dt.TableName == "PageHeaderDataSource" || !HoldsDetails(dt)) continue;
					_Rows = dt.Select();
					break;
				}
			}
			// The trailing LineHeight reserves the page-number line. Example: A4 portrait with 20
			// mm margins gives 79 on each side and an area height of 1011. With no header fields
			// and one caption row the header is 40+0+20+22 = 82, so (1011-82)/16 gives 58 rows per
			// page.
			int iHeader = TitleHeight + HeaderLines() * LineHeight + GetInt("RowFixed") * GetInt("CaptionRowHeight") + LineHeight;
			// At least one row per page, which also keeps AllPageNumber from dividing by zero.
			_RowsPerPage = Math.Max(1, (_Area.Height - iHeader) / GetInt("RowHeight"));
		}

		/// <summary>
		/// 表体数据表含表体各列的字段
		/// </summary>
		private bool HoldsDetails(DataTable dt)
		{
			foreach (DataRow dr in _ReportTemplate.Tables["DetailsTemplate"].Rows)
				if (dr["FieldsName"].ToString() != string.Empty && !dt.Columns.Contains(dr["FieldsName"].ToString())) return false;
			return true;
		}

		private int GetInt(string sColumn)
		{
			return Convert.ToInt32(_Setting[sColumn]);
		}

		/// <summary>
		/// 模板边距(毫米)换算为百分之一英寸
		/// </summary>
		private Margins GetMargins()
		{
			// Margins takes its arguments in the order left, right, top, bottom.
			return new Margins(Mm("MarginLeft"), Mm("MarginRight"), Mm("MarginTop"), Mm("MarginBottom"));
		}

		private int Mm(string sColumn)
		{
			// One hundredth of an inch is 0.254 mm, so 20 mm becomes 78.74 and rounds to 79.
			return (int)Math.Round(GetInt(sColumn) / 0.254);
		}

		private int HeaderLines()
		{
			int iCount = _ReportTemplate.Tables["PageHeaderTemplate"].Rows.Count;
			// Ceiling division by the fields per line: 7 fields need 3 lines.
			return (iCount + HeaderFieldsPerLine - 1) / HeaderFieldsPerLine;
		}

		/// <summary>
		/// 第i个表头字段的文字：标题和按字段名取得的值
		/// </summary>
		internal string HeaderText(int i)
		{
			DataRow dr = _ReportTemplate.Tables["PageHeaderTemplate"].Rows[i];
			string sValue = string.Empty;
			string sField = dr["FieldName"].ToString();
			if (_DataSource != null && _DataSource.Tables.Contains("PageHeaderDataSource"))
			{
				DataTable dt = _DataSource.Tables["PageHeaderDataSource"];
				// Only the first row is used; a missing table, row or column leaves the value
				// empty but still prints the caption.
				if (dt.Rows.Count > 0 && dt.Columns.Contains(sField))
					sValue = dt.Rows[0][sField].ToString();
			}
			return dr["Caption"].ToString() + "：" + sValue;
		}

		/// <summary>
		/// 表体单元格文字：7为勾选标志，有格式的数值按格式，无格式的金额(6)和数值(5、8)按StaticVariable的位数
		/// </summary>
		private string CellText(DataRow drColumn, DataRow drData)
		{
			string sField = drColumn["FieldsName"].ToString();
			if (!drData.Table.Columns.Contains(sField)) return string.Empty;
			object oValue = drData[sField];
			string sValue = oValue.ToString();
			string sFormat = drColumn["DataFormat"].ToString();
			string sType = drColumn["DataType"].ToString();
			decimal dValue;
			// The default formats are chosen before the type checks, so a column's own DataFormat
			// always wins.
			if (sFormat == string.Empty && sType == "6") sFormat = "N" + StaticVariable.MoneyDecimalDigits;
			if (sFormat == string.Empty && (sType == "5" || sType == "8")) sFormat = "N" + StaticVariable.NumberDecimalDigits;
			if (sType == "7")
				return (sValue == "1" || sValue == "True") ? "√" : string.Empty;
			if (oValue is DateTime)
				return ((DateTime)oValue).ToString("yyyy-MM-dd");
			if (sFormat != string.Empty && decimal.TryParse(sValue, out dValue))
				return dValue.ToString(sFormat);
			return sValue;
		}

		protected override void OnBeginPrint(PrintEventArgs e)
		{
			base.OnBeginPrint(e);
			// Reading AllPageNumber runs Layout, which sets _Paper, _Rows and _Setting before
			// anything below uses them.
			_AllPage = AllPageNumber;
			// 横向用宽高互换的纸张：Mono多页横向打印时第二页起有误
			DefaultPageSettings.PaperSize = _Paper;
			DefaultPageSettings.Landscape = false;
			DefaultPageSettings.Margins = GetMargins();
			_Page = 1;
			_LastPage = _AllPage;
			if (PrinterSettings.PrintRange == PrintRange.SomePages)
			{
				// A page range is clamped to the pages that exist.
				_Page = Math.Max(1, PrinterSettings.FromPage);
				_LastPage = Math.Min(_AllPage, PrinterSettings.ToPage);
			}
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			base.OnPrintPage(e);
			// Mono在打印机上(非预览)按磅定位文字且字号放大4/3：改按磅绘制并缩小字号
			_Scale = 1f;
			_FontScale = 1f;
			if (bMono && !PrintController.IsPreview)
			{
				e.Graphics.PageUnit = GraphicsUnit.Point;
				// 72 points to the inch makes 0.72 points per hundredth of an inch, and 0.75
				// undoes the 4/3 font enlargement.
				_Scale = 0.72f;
				_FontScale = 0.75f;
			}
			DrawPage(e.Graphics, _Page);
			_Page++;
			// Printing stops after _LastPage, so a page range ends where it should.
			e.HasMorePages = _Page <= _LastPage;
		}

		private RectangleF R(float x, float y, float w, float h)
		{
			// Every rectangle passes through the current scale, so the layout code works in
			// hundredths of an inch on any device.
			return new RectangleF(x * _Scale, y * _Scale, w * _Scale, h * _Scale);
		}

		/// <summary>
		/// 画第iPage页
		/// </summary>
		private void DrawPage(Graphics g, int iPage)
		{
			Font fTitle = new Font(FontName, 16f * _FontScale, FontStyle.Bold);
			Font fText = new Font(FontName, 9f * _FontScale);
			StringFormat sfLeft = new StringFormat();
			sfLeft.LineAlignment = StringAlignment.Center;
			sfLeft.FormatFlags = StringFormatFlags.NoWrap;
			StringFormat sfCenter = (StringFormat)sfLeft.Clone();
			sfCenter.Alignment = StringAlignment.Center;
			StringFormat sfRight = (StringFormat)sfLeft.Clone();
			sfRight.Alignment = StringAlignment.Far;
			StringFormat[] sfAlign = new StringFormat[] { sfLeft, sfCenter, sfRight };

			float x = _Area.Left;
			float y = _Area.Top;
			float w = _Area.Width;
			g.DrawString(_Setting["Title"].ToString(), fTitle, Brushes.Black, R(x, y, w, TitleHeight), sfCenter);
			y += TitleHeight;

			int iFields = _ReportTemplate.Tables["PageHeaderTemplate"].Rows.Count;
			float fFieldWidth = w / HeaderFieldsPerLine;
			for (int i = 0; i < iFields; i++)
			{
				// Field i goes in column i % 3 of line i / 3.
				RectangleF rc = R(x + (i % HeaderFieldsPerLine) * fFieldWidth, y + (i / HeaderFieldsPerLine) * LineHeight, fFieldWidth, LineHeight);
				g.DrawString(HeaderText(i), fText, Brushes.Black, rc, sfLeft);
			}
			y += HeaderLines() * LineHeight;

			// 列宽超出页宽时按比例缩小，表体与列标题的文字同比缩小
			DataTable dd = _ReportTemplate.Tables["DetailsTemplate"];
			float[] fWidths = new float[dd.Rows.Count];
			float fTotal = 0;
			for (int i = 0; i < dd.Rows.Count; i++)
			{
				fWidths[i] = Convert.ToSingle(dd.Rows[i]["ColumnWidth"]);
				fTotal += fWidths[i];
			}
			// Example: column widths adding up to 1000 on a 669-wide area give a shrink factor of
			// 0.669, which is also applied to the cell font size.
			float fShrink = fTotal > w ? w / fTotal : 1f;
			for (int i = 0; i < fWidths.Length; i++)
			{
				fWidths[i] = fWidths[i] * fShrink;
			}
			Font fCell = new Font(FontName, 9f * _FontScale * fShrink);

			int iCaptionHeight = GetInt("CaptionRowHeight");
			int iRowHeight = GetInt("RowHeight");
			string[] sTexts = new string[fWidths.Length];
			StringFormat[] sfCols = new StringFormat[fWidths.Length];
			for (int r = 0; r < GetInt("RowFixed"); r++)
			{
				for (int i = 0; i < fWidths.Length; i++)
				{
					// Fixed row r takes its caption text from column HeaderText(r+1), centred in
					// every cell.
					sTexts[i] = dd.Rows[i]["HeaderText" + (r + 1)].ToString();
					sfCols[i] = sfCenter;
				}
				DrawCells(g, fCell, x, y, iCaptionHeight, fWidths, sTexts, sfCols);
				y += iCaptionHeight;
			}

			for (int i = 0; i < fWidths.Length; i++)
			{
				int iAlign = 0;
				// ColumnAlignment 0, 1 and 2 map to left, centre and right; text that is not a
				// number leaves 0, which is left.
				int.TryParse(dd.Rows[i]["ColumnAlignment"].ToString(), out iAlign);
				sfCols[i] = sfAlign[iAlign];
			}
			// Page iPage shows rows from (iPage-1)*_RowsPerPage up to the end of that page or the
			// last row; with 58 rows per page, page 2 shows rows 58 to 115.
			int iEnd = Math.Min(_Rows.Length, iPage * _RowsPerPage);
			for (int n = (iPage - 1) * _RowsPerPage; n < iEnd; n++)
			{
				for (int i = 0; i < fWidths.Length; i++)
				{
					sTexts[i] = CellText(dd.Rows[i], _Rows[n]);
				}
				DrawCells(g, fCell, x, y, iRowHeight, fWidths, sTexts, sfCols);
				y += iRowHeight;
			}

			string sPage = "第 " + iPage + " 页  共 " + _AllPage + " 页";
			// The page number sits in the last LineHeight of the area, the line Layout reserved.
			g.DrawString(sPage, fText, Brushes.Black, R(x, _Area.Bottom - LineHeight, w, LineHeight), sfCenter);
			fTitle.Dispose();
			fText.Dispose();
			fCell.Dispose();
		}

		/// <summary>
		/// 画一行带框的单元格
		/// </summary>
		private void DrawCells(Graphics g, Font f, float x, float y, float h, float[] fWidths, string[] sTexts, StringFormat[] sfCols)
		{
			for (int i = 0; i < fWidths.Length; i++)
			{
				// x advances in unscaled units because R applies the scale, and text is inset 2
				// units inside each cell border.
				RectangleF rc = R(x, y, fWidths[i], h);
				g.DrawRectangle(Pens.Black, rc.X, rc.Y, rc.Width, rc.Height);
				g.DrawString(sTexts[i], f, Brushes.Black, R(x + 2, y, fWidths[i] - 4, h), sfCols[i]);
				x += fWidths[i];
			}
		}
	}
}
