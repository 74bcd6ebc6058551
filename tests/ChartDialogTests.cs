using System.Data;
using IXVIDEX.Win.Chart;
using Xunit;

namespace IXVIDEX.Tests
{
	public class ChartDialogTests
	{
		private static DataTable Titles(bool bDefault)
		{
			DataTable dt = new DataTable();
			dt.Columns.Add("Name");
			dt.Columns.Add("Key");
			dt.Columns.Add("Select");
			dt.Columns["Select"].DefaultValue = bDefault;
			return dt;
		}

		[Fact]
		public void ChartDataTakesTickedSeriesByFieldAndTickedRowsByNumberNonNumericAsZero()
		{
			DataTable dtColumns = Titles(false);
			dtColumns.Rows.Add("Qty", "Qty", true);
			dtColumns.Rows.Add("Skipped", "Price");
			dtColumns.Rows.Add("Amount", "Amount", true);
			DataTable dtRows = Titles(true);
			dtRows.Rows.Add("East", 0);
			dtRows.Rows.Add("West", 1, false);
			dtRows.Rows.Add("", 2);
			DataTable dtData = new DataTable();
			dtData.Columns.Add("Amount");
			dtData.Columns.Add("Price");
			dtData.Columns.Add("Qty", typeof(decimal));
			dtData.Rows.Add("30.5", "1", 12m);
			dtData.Rows.Add("18", "2", 20m);
			dtData.Rows.Add("x", "3", null);

			ChartDialog dlg = new ChartDialog();
			dlg.ColumnTitle = dtColumns;
			dlg.RowsTitle = dtRows;
			dlg.DataSource = dtData;
			string[] sSeries;
			string[] sRows;
			double[,] dValues;
			dlg.GetChartData(out sSeries, out sRows, out dValues);

			Assert.Equal(new string[] { "Qty", "Amount" }, sSeries);
			Assert.Equal(new string[] { "East", "2" }, sRows);
			Assert.Equal(new double[,] { { 12, 0 }, { 30.5, 0 } }, dValues);
		}
	}
}
