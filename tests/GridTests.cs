/*
 * Tests the input and query grids, building their layout from text rows as the server sends them:
 * Layout makes the column table with id, field name, header, type code, sum flag and required
 * flag, and Grid names the data table. NewGridInput sets styles and state before GridInitialize
 * and then binds an all-text table; NewGridQuery runs StylesInitialize before DataInitialize.
 * Checks cover typed values coming back, the sum row, required-cell validation with its message
 * closed by a timer, trimming and zero clearing, and replacing columns.
 */
using System;
using System.Data;
using System.Windows.Forms;
using IXVIDEX.Win.UserControl;
using Xunit;

namespace IXVIDEX.Tests
{
	public class GridTests
	{
		// Layout rows as the server returns them: text values, only the columns that differ.
		private static DataTable Layout(params string[][] rows)
		{
			// Every column is a string, so type codes and flags go in as text such as "1" and
			// "True".
			DataTable dt = new DataTable("BillGridList");
			foreach (string name in new string[] { "ColumnId", "FieldsName", "HeaderText1", "DataType", "SumFlag", "NotAllowEmpty" })
				dt.Columns.Add(name);
			foreach (string[] row in rows) dt.Rows.Add(row);
			return dt;
		}

		private static DataTable Grid(string tableName)
		{
			DataTable dt = new DataTable("BillGrid");
			dt.Columns.Add("DataTableName");
			dt.Rows.Add(tableName);
			return dt;
		}

		private static GridInput NewGridInput(int state)
		{
			GridInput grid = new GridInput();
			grid.StylesData = Grid("Detail");
			grid.StylesDataColmns = Layout(
				new string[] { "colCode", "GoodsCode", "商品", "0", "False", "False" },
				new string[] { "colQty", "Qty", "数量", "1", "True", "False" },
				new string[] { "colAmount", "Amount", "金额", "6", "True", "True" });
			// The state is set before GridInitialize; in state 3 no empty entry row is laid out.
			grid.OperationState = state;
			grid.GridInitialize();
			DataTable data = new DataTable("Detail");
			data.Columns.Add("GoodsCode");
			data.Columns.Add("Qty");
			data.Columns.Add("Amount");
			data.Rows.Add("A01", "2", "10.50");
			data.Rows.Add("B02", "3", "20");
			// The bound table is all text; reading GridDataSource back gives values in each
			// column's declared type.
			grid.GridDataSource = data;
			return grid;
		}

		private static int SumRow(GridInput grid)
		{
			// The first non-editable row after the fixed rows is taken as the sum row; -1 means
			// none was found.
			for (int i = grid.Rows.Fixed; i < grid.Rows.Count; i++)
				if (!grid.Rows[i].AllowEditing) return i;
			return -1;
		}

		[Fact]
		public void GridDataSourceReturnsTheColumnTypesAndBrowsingHasNoEmptyRow()
		{
			DataTable back = NewGridInput(1).GridDataSource;
			// Type code 1 comes back as an int (3) and type code 6 as a decimal (10.5).
			Assert.Equal(3, back.Rows[1]["Qty"]);
			Assert.Equal(10.5m, back.Rows[0]["Amount"]);

			// browsing: no empty row, the sum row follows the data
			GridInput browse = NewGridInput(3);
			// In browse state the sum row sits straight after the two data rows, at 3.
			Assert.Equal(3, SumRow(browse));
			Assert.Equal(2, browse.GridDataSource.Rows.Count);
		}

		[Fact]
		public void DataValidityStopsAtARequiredEmptyCell()
		{
			GridInput grid = NewGridInput(1);
			Assert.True(grid.DataValidity());
			// Empties the required Amount cell in the second data row.
			grid[2, "colAmount"] = null;
			// DataValidity shows a modal message; closing it lets the call return, and the cursor
			// is then left on the failing cell.
			Assert.False(WithMessagesClosed(delegate { return grid.DataValidity(); }));
			Assert.Equal(2, grid.Row);
			Assert.Equal(grid.Cols["colAmount"].Index, grid.Col);
		}

		private static bool WithMessagesClosed(Func<bool> action)
		{
			// A WinForms timer ticks on the UI thread inside the modal loop, so it can close the
			// first modal form it finds every 200 ms; finally stops it even if the action throws.
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f.Modal) { f.Close(); break; }
			};
			timer.Start();
			try { return action(); }
			finally { timer.Stop(); }
		}

		private static GridQuery NewGridQuery(string sumLabel, bool zeroClear)
		{
			GridQuery grid = new GridQuery();
			grid.StylesData = Grid("List");
			grid.StylesDataColmns = Layout(
				new string[] { "colName", "Name", "名称", "0", "False", "False" },
				new string[] { "colQty", "Qty", "数量", "2", "True", "False" });
			grid.StylesInitialize();
			grid.DataTableName = "List";
			grid.SumLabel = sumLabel;
			grid.ZeroClear = zeroClear;
			DataTable data = new DataTable();
			data.Columns.Add("Name");
			data.Columns.Add("Qty");
			// Trailing spaces test trimming, and "0" tests zero clearing.
			data.Rows.Add("Pen  ", "0");
			data.Rows.Add("Ink", "7.5");
			grid.DataInitialize(data);
			return grid;
		}

		[Fact]
		public void DataInitializeTrimsTextAndClearsZerosUnderZeroClear()
		{
			GridQuery grid = NewGridQuery("合计", true);
			Assert.Equal("Pen", grid[1, "colName"]);
			// Under ZeroClear a zero quantity shows as an empty cell; without it, it stays 0m, a
			// decimal for type code 2.
			Assert.Null(grid[1, "colQty"]);
			Assert.Equal(7.5m, grid[2, "colQty"]);
			Assert.Equal(0m, NewGridQuery("", false)[1, "colQty"]);
		}

		[Fact]
		public void GetGridDataSourceNamesTheTableAndTakesTheColumnTypes()
		{
			// The returned table takes its name from DataTableName and its Qty values as decimals.
			DataTable dt = NewGridQuery("合计", false).GetGridDataSource();
			Assert.Equal("List", dt.TableName);
			Assert.Equal(7.5m, dt.Rows[1]["Qty"]);
		}

		[Fact]
		public void AddColumnsReplacesTheColumnsAndMarksThemChanged()
		{
			GridQuery grid = NewGridQuery("", false);
			// The new layout replaces the data columns: one fixed column plus Month gives 2, and
			// its header lands in row 0. StylesInitialize then restores the original layout and
			// clears the changed flag.
			grid.AddColumns(Layout(new string[] { "colMonth", "Month", "月份", "1", "False", "False" }));
			Assert.True(grid.IFColsChanged);
			Assert.Equal(2, grid.Cols.Count);
			Assert.Equal("colMonth", grid.Cols[1].Name);
			Assert.Equal("Month", grid.Colmns["colMonth"].FieldsName);
			Assert.Equal("月份", grid[0, 1]);
			grid.StylesInitialize();
			Assert.False(grid.IFColsChanged);
			Assert.Equal("colName", grid.Cols[1].Name);
		}

	}
}
