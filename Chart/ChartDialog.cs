/*
 * Shows a chart window in which a left panel lists the data series and the x-axis rows as check
 * boxes, and the rest of the form is painted with GDI+ as a bar, line or pie chart. The caller
 * sets the three DataTable properties before the form loads. OnLoad then fills the two lists from
 * the title tables. Each check toggle writes the row's Select column back and repaints. OnPaint
 * rebuilds the checked series and rows from those tables through GetChartData on every paint, so
 * the tables themselves hold the selection state.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace IXVIDEX.Win.Chart
{
	/// <summary>
	/// 统计图表窗口（GDI+ 绘制）
	/// </summary>
	public class ChartDialog : Form
	{
		/// <summary>
		/// Colors are picked by index modulo the 10 entries, so an 11th series or pie slice reuses
		/// the first color; the legend uses the same indexing, so legend swatches match the bars,
		/// lines or slices.
		/// </summary>
		private static readonly Color[] Palette = new Color[] { Color.SteelBlue, Color.IndianRed, Color.SeaGreen, Color.Orange,
			Color.MediumPurple, Color.Goldenrod, Color.Teal, Color.HotPink, Color.SaddleBrown, Color.SlateGray };

		private Panel pnlLeft;
		private CheckedListBox clbSeries;
		private CheckedListBox clbRows;

		private int _ChartType = 0;
		private DataTable _ColumnTitle = null;
		private DataTable _RowsTitle = null;
		private DataTable _DataSource = null;

		public ChartDialog()
		{
			this.Size = new Size(800, 560);
			this.StartPosition = FormStartPosition.CenterParent;
			this.ShowInTaskbar = false;
			this.BackColor = Color.White;
			// Double buffering and ResizeRedraw make every resize repaint the whole chart without
			// flicker, because the chart area scales with ClientSize.
			this.DoubleBuffered = true;
			this.ResizeRedraw = true;
			pnlLeft = new Panel();
			pnlLeft.Dock = DockStyle.Left;
			pnlLeft.Width = 180;
			clbSeries = NewList(150);
			// The rows list fills whatever height the 150-pixel series list and the two 20-pixel
			// labels leave.
			clbRows = NewList(0);
			clbRows.Dock = DockStyle.Fill;
			// 后加入的先停靠：自上而下为 系列标签、系列、横坐标标签、横坐标
			pnlLeft.Controls.Add(clbRows);
			pnlLeft.Controls.Add(NewLabel("横坐标"));
			pnlLeft.Controls.Add(clbSeries);
			pnlLeft.Controls.Add(NewLabel("数据系列"));
			this.Controls.Add(pnlLeft);
		}

		#region 属性
		[Category("新增"), Description("图表类型：0 柱状图，1 折线图，2 饼图")]
		public int ChartType
		{
			// Setting the type repaints at once; any value other than 1 or 2 draws as bars, since
			// OnPaint and DrawAxesChart test only for 2, 0 and 1.
			set { _ChartType = value; Invalidate(); }
		}

		[Category("新增"), Description("数据系列（Name、Key=字段名、Select）")]
		public DataTable ColumnTitle
		{
			set { _ColumnTitle = value; }
		}

		[Category("新增"), Description("横坐标（Name、Key=行号、Select）")]
		public DataTable RowsTitle
		{
			set { _RowsTitle = value; }
		}

		[Category("新增"), Description("数据源")]
		public DataTable DataSource
		{
			set { _DataSource = value; }
		}
		#endregion

		private CheckedListBox NewList(int iHeight)
		{
			CheckedListBox clb = new CheckedListBox();
			clb.Dock = DockStyle.Top;
			clb.Height = iHeight;
			clb.CheckOnClick = true;
			clb.IntegralHeight = false;
			return clb;
		}

		private Label NewLabel(string sText)
		{
			Label lbl = new Label();
			lbl.Text = sText;
			lbl.Dock = DockStyle.Top;
			lbl.Height = 20;
			lbl.TextAlign = ContentAlignment.MiddleLeft;
			return lbl;
		}

		protected override void OnLoad(EventArgs e)
		{
			// The lists are filled here rather than in the property setters, so all of
			// ColumnTitle, RowsTitle and DataSource must be set before the form is shown; with
			// DataSource still null, IsDataRow rejects every x-axis row.
			FillList(clbSeries, _ColumnTitle);
			FillList(clbRows, _RowsTitle);
			base.OnLoad(e);
		}

		private void FillList(CheckedListBox clb, DataTable dt)
		{
			if (dt == null) return;
			// The ArrayList holds the DataRows in the same order as the list items, and rows
			// skipped in the loop are skipped in both, so an item index is also an index into this
			// list.
			ArrayList al = new ArrayList();
			foreach (DataRow dr in dt.Rows)
			{
				if (clb == clbRows && !IsDataRow(dr)) continue;
				clb.Items.Add(Caption(dr), IsSelected(dr));
				al.Add(dr);
			}
			clb.Tag = al;
			// The handler is attached only after the initial check states are set, so filling the
			// list writes nothing back to the tables.
			clb.ItemCheck += new ItemCheckEventHandler(List_ItemCheck);
		}

		// 勾选写回 Select 列并重画
		private void List_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// ItemCheck fires before the item's state changes, so the new state is read from
			// e.NewValue; the repaint then picks it up from the Select column through
			// GetChartData.
			ArrayList al = (ArrayList)((Control)sender).Tag;
			((DataRow)al[e.Index])["Select"] = e.NewValue == CheckState.Checked;
			Invalidate();
		}

		private static string Caption(DataRow dr)
		{
			string s = Convert.ToString(dr["Name"]);
			// Convert.ToString turns DBNull into an empty string, so a null Name also falls back
			// to the Key text.
			return s != string.Empty ? s : Convert.ToString(dr["Key"]);
		}

		private static bool IsSelected(DataRow dr)
		{
			// Both a boolean true and the strings "true" or "True" count as selected; DBNull and
			// anything else count as unchecked.
			return Convert.ToString(dr["Select"]).ToLower() == "true";
		}

		// 横坐标的行 Key 为 DataSource 的行号；数据行以外的(如合计行)不列也不画
		private bool IsDataRow(DataRow dr)
		{
			// A Key that parses to a row number at or beyond the DataSource row count (for example
			// a totals row appended after the data) is neither listed nor drawn.
			return _DataSource != null && int.Parse(Convert.ToString(dr["Key"])) < _DataSource.Rows.Count;
		}

		/// <summary>
		/// 勾选的系列与横坐标，及数值 dValues[系列,行]：系列 Key 为 DataSource 的列，行 Key 为行号(数据行以外的不画)；非数值记 0
		/// </summary>
		internal void GetChartData(out string[] sSeries, out string[] sRows, out double[,] dValues)
		{
			ArrayList alSeries = new ArrayList();
			ArrayList alRows = new ArrayList();
			// If any of the three tables is missing, both lists stay empty and the arrays come
			// back with zero length, which OnPaint treats as nothing to draw.
			if (_ColumnTitle != null && _RowsTitle != null && _DataSource != null)
			{
				foreach (DataRow dr in _ColumnTitle.Rows)
					if (IsSelected(dr)) alSeries.Add(dr);
				foreach (DataRow dr in _RowsTitle.Rows)
					if (IsSelected(dr) && IsDataRow(dr)) alRows.Add(dr);
			}
			sSeries = new string[alSeries.Count];
			sRows = new string[alRows.Count];
			dValues = new double[alSeries.Count, alRows.Count];
			for (int j = 0; j < alRows.Count; j++)
				sRows[j] = Caption((DataRow)alRows[j]);
			for (int i = 0; i < alSeries.Count; i++)
			{
				DataRow drSeries = (DataRow)alSeries[i];
				sSeries[i] = Caption(drSeries);
				string sKey = Convert.ToString(drSeries["Key"]);
				for (int j = 0; j < alRows.Count; j++)
				{
					int iRow = int.Parse(Convert.ToString(((DataRow)alRows[j])["Key"]));
					double d;
					// The cell is read by converting it to text and parsing it, so DBNull or text
					// gives 0 rather than an error.
					if (!double.TryParse(Convert.ToString(_DataSource.Rows[iRow][sKey]), out d)) d = 0;
					dValues[i, j] = d;
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			string[] sSeries;
			string[] sRows;
			double[,] dValues;
			GetChartData(out sSeries, out sRows, out dValues);
			if (sSeries.Length == 0 || sRows.Length == 0) return;
			Graphics g = e.Graphics;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			// The chart area starts 10 pixels right of the panel and keeps a 10-pixel margin on
			// every side.
			Rectangle rcArea = new Rectangle(pnlLeft.Width + 10, 10, ClientSize.Width - pnlLeft.Width - 20, ClientSize.Height - 20);
			if (_ChartType == 2)
			{
				// A pie shows only the first checked series; the other checked series are ignored.
				DrawPie(g, rcArea, sSeries[0], sRows, dValues);
				return;
			}
			DrawLegend(g, rcArea, sSeries);
			// The plot keeps 60 pixels on the left for tick labels, 200 on the right for the
			// legend, and 40 below for row labels.
			DrawAxesChart(g, new Rectangle(rcArea.Left + 60, rcArea.Top + 10, rcArea.Width - 200, rcArea.Height - 50), sRows, dValues);
		}

		// 右侧图例
		private void DrawLegend(Graphics g, Rectangle rcArea, string[] sNames)
		{
			// The legend column sits 125 pixels inside the right edge, with one 20-pixel line per
			// name and text clipped to 110 pixels.
			int x = rcArea.Right - 125;
			for (int i = 0; i < sNames.Length; i++)
			{
				int y = rcArea.Top + 20 + i * 20;
				using (SolidBrush br = new SolidBrush(Palette[i % Palette.Length]))
					g.FillRectangle(br, x, y + 2, 12, 12);
				g.DrawString(sNames[i], Font, Brushes.Black, new RectangleF(x + 16, y, 110, 18));
			}
		}

		// 柱状图或折线图，带纵坐标刻度与横坐标标签
		private void DrawAxesChart(Graphics g, Rectangle rc, string[] sRows, double[,] dValues)
		{
			int nSeries = dValues.GetLength(0);
			int nRows = dValues.GetLength(1);
			// Both bounds start at 0, so the value range always includes zero and bars always grow
			// from a visible baseline.
			double dMin = 0, dMax = 0;
			foreach (double d in dValues)
			{
				dMin = Math.Min(dMin, d);
				dMax = Math.Max(dMax, d);
			}
			// A flat range (all values equal, for example all zero) is widened by 1 so that the
			// step and scale below never divide by zero.
			if (dMax == dMin) dMax = dMin + 1;
			// 刻度取 1、2、5 × 10^n
			double dRaw = (dMax - dMin) / 5;
			double dMag = Math.Pow(10, Math.Floor(Math.Log10(dRaw)));
			double dNorm = dRaw / dMag;
			// Example: values from 0 to 37 give dRaw 7.4, dMag 1 and dNorm 7.4, so the step is 10;
			// dMax rounds up to 40 and gridlines fall at 0, 10, 20, 30 and 40.
			double dStep = (dNorm <= 1 ? 1 : dNorm <= 2 ? 2 : dNorm <= 5 ? 5 : 10) * dMag;
			dMin = Math.Floor(dMin / dStep) * dStep;
			dMax = Math.Ceiling(dMax / dStep) * dStep;
			float fScale = (float)(rc.Height / (dMax - dMin));
			StringFormat sfRight = new StringFormat();
			sfRight.Alignment = StringAlignment.Far;
			sfRight.LineAlignment = StringAlignment.Center;
			// Adding half a step to the limit keeps the last gridline even when repeated
			// floating-point addition lands just above dMax.
			for (double v = dMin; v <= dMax + dStep / 2; v += dStep)
			{
				float y = rc.Bottom - (float)(v - dMin) * fScale;
				g.DrawLine(Pens.Gainsboro, rc.Left, y, rc.Right, y);
				g.DrawString(v.ToString("G6"), Font, Brushes.Black, new RectangleF(rc.Left - 60, y - 10, 56, 20), sfRight);
			}
			// fZero is the pixel row of value 0; bars are drawn between it and the value, so
			// negative values hang below the axis.
			float fZero = rc.Bottom - (float)(0 - dMin) * fScale;
			g.DrawLine(Pens.Black, rc.Left, rc.Top, rc.Left, rc.Bottom);
			g.DrawLine(Pens.Black, rc.Left, fZero, rc.Right, fZero);
			float fCat = (float)rc.Width / nRows;
			StringFormat sfCenter = new StringFormat();
			sfCenter.Alignment = StringAlignment.Center;
			sfCenter.Trimming = StringTrimming.EllipsisCharacter;
			for (int j = 0; j < nRows; j++)
				g.DrawString(sRows[j], Font, Brushes.Black, new RectangleF(rc.Left + j * fCat, rc.Bottom + 4, fCat, 36), sfCenter);
			// Example: with fCat 100 and 3 series, each bar is 26.67 wide; series i in row j
			// starts at j*100 + 10 + i*26.67, which leaves 10% of the category empty on each side.
			float fBar = fCat * 0.8f / nSeries;
			for (int i = 0; i < nSeries; i++)
			{
				Color c = Palette[i % Palette.Length];
				PointF[] pts = new PointF[nRows];
				for (int j = 0; j < nRows; j++)
				{
					float y = rc.Bottom - (float)(dValues[i, j] - dMin) * fScale;
					pts[j] = new PointF(rc.Left + (j + 0.5f) * fCat, y);
					if (_ChartType == 0)
					{
						using (SolidBrush br = new SolidBrush(c))
							g.FillRectangle(br, rc.Left + j * fCat + fCat * 0.1f + i * fBar, Math.Min(y, fZero), fBar, Math.Abs(fZero - y));
					}
				}
				if (_ChartType == 1)
				{
					using (Pen pen = new Pen(c, 2))
					{
						// DrawLines needs at least two points, so a single row is shown only as
						// its circle marker.
						if (nRows > 1) g.DrawLines(pen, pts);
						foreach (PointF p in pts)
							g.DrawEllipse(pen, p.X - 3, p.Y - 3, 6, 6);
					}
				}
			}
		}

		// 第一个勾选系列的饼图，图例为横坐标及百分比；负值记 0
		private void DrawPie(Graphics g, Rectangle rcArea, string sSeries, string[] sRows, double[,] dValues)
		{
			double dSum = 0;
			for (int j = 0; j < sRows.Length; j++)
				dSum += Math.Max(0, dValues[0, j]);
			g.DrawString(sSeries, Font, Brushes.Black, rcArea.Left, rcArea.Top);
			int iSize = Math.Min(rcArea.Width - 200, rcArea.Height - 40);
			// With no positive value, or an area too small for the pie, only the series name is
			// drawn.
			if (dSum <= 0 || iSize <= 0) return;
			Rectangle rcPie = new Rectangle(rcArea.Left + 20, rcArea.Top + 30, iSize, iSize);
			// GDI+ measures angles clockwise from 3 o'clock, so -90 starts the first slice at 12
			// o'clock. Example: values 30 and 10 give sweeps of 270 and 90 degrees, with legend
			// shares of 75.0% and 25.0%.
			float fStart = -90;
			string[] sLegend = new string[sRows.Length];
			for (int j = 0; j < sRows.Length; j++)
			{
				double d = Math.Max(0, dValues[0, j]);
				float fSweep = (float)(d / dSum * 360);
				using (SolidBrush br = new SolidBrush(Palette[j % Palette.Length]))
					g.FillPie(br, rcPie, fStart, fSweep);
				g.DrawPie(Pens.White, rcPie, fStart, fSweep);
				fStart += fSweep;
				sLegend[j] = sRows[j] + " " + (d / dSum).ToString("P1");
			}
			DrawLegend(g, rcArea, sLegend);
		}
	}
}
