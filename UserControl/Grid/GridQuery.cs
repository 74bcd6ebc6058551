/*
 * Read-only grid for query results. StylesInitialize builds columns from the layout tables, and
 * AddColumns builds them from a server-supplied list with the same columns; IFColsChanged records
 * which one ran last. DataInitialize then writes one grid row per table row, optionally followed
 * by a grey total row, and GetGridDataSource reads the data rows back. Columns are locked while
 * rows stay editable, so the total row is the only row with AllowEditing false, and that flag
 * tells it apart from data.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using C1.Win.C1FlexGrid;

namespace IXVIDEX.Win.UserControl
{
	/// <summary>
	/// 只读的查询结果网格
	/// </summary>
	public class GridQuery : C1FlexGrid
	{
		private DataTable _StylesData = null;
		private DataTable _StylesDataColmns = null;
		private GridQueryAddColmnsIndex _Colmns = new GridQueryAddColmnsIndex();
		/// <summary>
		/// True after AddColumns, false after StylesInitialize.
		/// </summary>
		private bool _IFColsChanged = false;
		private int _DataRowHeigth = 20;
		private int _FixedRowHeigth = 20;
		private bool _ZeroClear = false;
		private string _SumLabel = string.Empty;
		private string _DataTableName = string.Empty;
		private string _SortString = string.Empty;
		private string _GroupSortString = string.Empty;
		private bool _ShowSubtotalRow = true;
		private string _ShowSheetObjName = string.Empty;

		public GridQuery()
		{
			Cols.Count = 1;
			Cols.Fixed = 1;
			Rows.Count = 1;
			Rows.Fixed = 1;
		}

		#region 属性
		[Category("新增"), Description("网格设置(BillGrid)"), Browsable(false)]
		public DataTable StylesData
		{
			get { return _StylesData; }
			set { _StylesData = value; }
		}

		[Category("新增"), Description("网格列设置(BillGridList)"), Browsable(false)]
		public DataTable StylesDataColmns
		{
			get { return _StylesDataColmns; }
			set { _StylesDataColmns = value; }
		}

		[Category("新增"), Description("列设置"), Browsable(false)]
		public GridQueryAddColmnsIndex Colmns
		{
			get { return _Colmns; }
			set { _Colmns = value; }
		}

		[Category("新增"), Description("列已被AddColumns改变")]
		public bool IFColsChanged
		{
			get { return _IFColsChanged; }
			set { _IFColsChanged = value; }
		}

		[Category("新增"), Description("数据行高")]
		public int DataRowHeigth
		{
			get { return _DataRowHeigth; }
			set { _DataRowHeigth = value; }
		}

		[Category("新增"), Description("表头行高")]
		public int FixedRowHeigth
		{
			get { return _FixedRowHeigth; }
			set { _FixedRowHeigth = value; }
		}

		[Category("新增"), Description("数值为零时显示空白")]
		public bool ZeroClear
		{
			get { return _ZeroClear; }
			set { _ZeroClear = value; }
		}

		[Category("新增"), Description("合计行标题, 为空时不显示合计行")]
		public string SumLabel
		{
			get { return _SumLabel; }
			set { _SumLabel = value; }
		}

		[Category("新增"), Description("数据表名")]
		public string DataTableName
		{
			get { return _DataTableName; }
			set { _DataTableName = value; }
		}

		[Category("新增"), Description("排序串")]
		public string SortString
		{
			get { return _SortString; }
			set { _SortString = value; }
		}

		[Category("新增"), Description("分组排序串")]
		public string GroupSortString
		{
			get { return _GroupSortString; }
			set { _GroupSortString = value; }
		}

		[Category("新增"), Description("显示小计行")]
		public bool ShowSubtotalRow
		{
			get { return _ShowSubtotalRow; }
			set { _ShowSubtotalRow = value; }
		}

		[Category("新增"), Description("显示表对象名")]
		public string ShowSheetObjName
		{
			get { return _ShowSheetObjName; }
			set { _ShowSheetObjName = value; }
		}
		#endregion

		#region 方法
		/// <summary>
		/// 按样式建立列和表头
		/// </summary>
		public void StylesInitialize()
		{
			BuildColumns(_StylesDataColmns);
			_IFColsChanged = false;
		}

		/// <summary>
		/// 以服务器返回的列表(GridTitleDynamic, 列同BillGridList)替换列
		/// </summary>
		public void AddColumns(DataTable dtColumns)
		{
			BuildColumns(dtColumns);
			_IFColsChanged = true;
		}

		private void BuildColumns(DataTable dtColumns)
		{
			// A null list leaves the columns as they are, though the callers still set
			// IFColsChanged.
			if (dtColumns == null) return;
			if (_Colmns == null) _Colmns = new GridQueryAddColmnsIndex();
			_Colmns.Clear();
			DataRow drGrid = (_StylesData != null && _StylesData.Rows.Count > 0) ? _StylesData.Rows[0] : null;
			int iFixed = GridColmn.Number(drGrid, "FixedRows");
			if (iFixed < 1) iFixed = 1;
			// Clears all rows, headers included, and recreates at least one header row from
			// FixedRows.
			Rows.Fixed = 0;
			Rows.Count = 0;
			Rows.Count = iFixed;
			Rows.Fixed = iFixed;
			Cols.Count = 1;
			Cols.Count = dtColumns.Rows.Count + 1;
			// Width 0 hides the row-header column.
			Cols[0].Width = 0;
			for (int i = 0; i < dtColumns.Rows.Count; i++)
			{
				GridColmn c = new GridColmn(dtColumns.Rows[i]);
				_Colmns.Add(c);
				c.SetupColumn(this, i + 1);
				Cols[i + 1].AllowEditing = false;
			}
			// Set last because the header rows were just recreated.
			for (int r = 0; r < iFixed; r++)
				Rows[r].Height = _FixedRowHeigth;
		}

		/// <summary>
		/// 每个数据行一行网格; 有SumLabel时加合计行
		/// </summary>
		public void DataInitialize(DataTable dtData)
		{
			int iFixed = Rows.Fixed;
			// Removes earlier data and total rows, keeping the headers.
			Rows.Count = iFixed;
			for (int r = 0; r < iFixed; r++)
				Rows[r].Height = _FixedRowHeigth;
			if (dtData == null) return;
			int iRows = 0;
			// Counts live rows first so the grid is sized in one step.
			foreach (DataRow dr in dtData.Rows)
				if (dr.RowState != DataRowState.Deleted) iRows++;
			Rows.Count = iFixed + iRows;
			int iRow = iFixed;
			foreach (DataRow dr in dtData.Rows)
			{
				if (dr.RowState == DataRowState.Deleted) continue;
				Rows[iRow].Height = _DataRowHeigth;
				for (int j = 1; j < Cols.Count; j++)
				{
					GridColmn c = _Colmns[Cols[j].Name];
					// Fields absent from the table leave the cell empty.
					if (c == null || !dtData.Columns.Contains(c.FieldsName)) continue;
					object o = c.ToCell(dr[c.FieldsName]);
					// With ZeroClear a zero number shows blank; the total is unchanged since blank
					// cells add nothing.
					if (_ZeroClear && (o is decimal || o is int) && Convert.ToDecimal(o) == 0) o = null;
					this[iRow, j] = o;
				}
				iRow++;
			}
			// An empty or all-blank SumLabel means no total row.
			if (_SumLabel.Trim() == string.Empty) return;

			Row sum = Rows.Add();
			sum.AllowEditing = false;
			sum.Height = _DataRowHeigth;
			sum.Style = new CellStyle();
			sum.Style.BackColor = Color.FromArgb(223, 223, 223);
			bool bLabel = false;
			for (int j = 1; j < Cols.Count; j++)
			{
				GridColmn c = _Colmns[Cols[j].Name];
				if (c == null) continue;
				if (c.Sum)
				{
					decimal dSum = 0;
					for (int i = iFixed; i < iRow; i++)
						if (this[i, j] != null) dSum += Convert.ToDecimal(this[i, j]);
					// Totals are decimal even for integer columns; data 2, 3 and blank give 5.
					this[iRow, j] = dSum;
				}
				else if (!bLabel && Cols[j].Visible && Cols[j].Width != 0)
				{
					// The label goes in the first visible, non-zero-width column that doesn't sum,
					// so with Name then a summed Qty it lands under Name.
					this[iRow, j] = _SumLabel;
					bLabel = true;
				}
			}
		}

		/// <summary>
		/// 数据行(不含合计行)转为数据表, 每字段一列
		/// </summary>
		public DataTable GetGridDataSource()
		{
			DataTable dt = new DataTable(_DataTableName);
			for (int j = 1; j < Cols.Count; j++)
			{
				GridColmn c = _Colmns[Cols[j].Name];
				if (c == null || c.FieldsName == string.Empty || dt.Columns.Contains(c.FieldsName)) continue;
				dt.Columns.Add(c.FieldsName, c.ValueType);
			}
			for (int i = Rows.Fixed; i < Rows.Count; i++)
			{
				// Skips the total row; empty data rows are still returned.
				if (!Rows[i].AllowEditing) continue;
				DataRow dr = dt.NewRow();
				for (int j = 1; j < Cols.Count; j++)
				{
					GridColmn c = _Colmns[Cols[j].Name];
					// Values pass through ToData, so dates become DateTime and blanks become
					// DBNull.
					if (c != null && c.FieldsName != string.Empty) dr[c.FieldsName] = c.ToData(this[i, j]);
				}
				dt.Rows.Add(dr);
			}
			return dt;
		}
		#endregion
	}
}
