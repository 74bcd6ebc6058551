/*
 * Entry grid for detail lines, driven by the same layout tables as GridColmn. Assign StylesData,
 * StylesDataColmns and StylesDatas, call GridInitialize, then load or read rows through
 * GridDataSource. Below the headers sit the data rows, one trailing blank row while editable, and
 * a locked total row when any column sums; DataEnd finds that row by its AllowEditing flag. An
 * edit passes through AfterEdit or the consult button into CellChanged, which fills defaults,
 * extends the blank row, runs the server check, raises events and recomputes totals. Check
 * messages stay in each row's UserData until DataValidity reports them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using IXVIDEX.Win.Common;

namespace IXVIDEX.Win.UserControl
{
	/// <summary>
	/// 单据明细输入网格: 数据行, 编辑时末尾一空行, 有合计列时最后为合计行(不可编辑)
	/// </summary>
	public class GridInput : C1FlexGrid
	{
		public delegate void RowChangeEventHandler(object sender, RowChangeEventArgs e);
		public delegate void CellEditEventHandler(object sender, RowChangeEventArgs e);
		public delegate void RowEventHandler(object sender, RowChangeEventArgs e);

		/// <summary>
		/// 行、列事件参数
		/// </summary>
		public class RowChangeEventArgs : EventArgs
		{
			private int _Row;
			private string _ColumnName;

			public RowChangeEventArgs(int iRow, string sColumnName)
			{
				_Row = iRow;
				_ColumnName = sColumnName;
			}

			public int Row
			{
				get { return _Row; }
			}

			public string ColumnName
			{
				get { return _ColumnName; }
			}
		}

		[Category("新增"), Description("行编辑完成并离开该行")]
		public event RowChangeEventHandler RowEditChange;
		[Category("新增"), Description("单元格值改变")]
		public event RowChangeEventHandler CellEditChange;
		[Category("新增"), Description("显示参照之前")]
		public event CellEditEventHandler BeforeCellShowConsult;
		[Category("新增"), Description("有效性检查之前")]
		public event CellEditEventHandler BeforeCellValidityCheck;
		[Category("新增"), Description("删除行之前")]
		public event RowEventHandler BeforeDeleteRow;
		[Category("新增"), Description("插入行之前")]
		public event RowEventHandler BeforeInsertRow;

		private DataTable _StylesData = null;
		private DataTable _StylesDataColmns = null;
		private DataSet _StylesDatas = null;
		private GridInputAddColmnsIndex _Colmns = new GridInputAddColmnsIndex();
		private string _DataTableName = string.Empty;
		private string _GridStylesCode = string.Empty;
		/// <summary>
		/// 1 new, 2 modify, 3 browse; only 1 and 2 allow editing.
		/// </summary>
		private int _OperationState = 1;
		private bool _ReturnData = true;
		private bool _Resume = true;
		private bool _Print = false;
		private bool _ReferenceDataOperation = false;
		private bool _CopyOperation = false;
		/// <summary>
		/// Name of the check-box column; RowEmpty ignores it while ShowSelectColumn is set.
		/// </summary>
		private string _SelectColumnName = "Select";
		private bool _ShowSelectColumn = false;
		private Color _SumGridBackColor = Color.FromArgb(91, 122, 159);
		private int _DataRowHeight = 20;
		private bool _HasSum = false;
		/// <summary>
		/// Captured by StartEdit so AfterEdit can restore it when conversion fails and CellChanged
		/// can tell whether anything changed.
		/// </summary>
		private object _OldValue = null;
		/// <summary>
		/// Held as a Row object rather than an index so it still names the same row after inserts
		/// and deletes; cleared when that row is deleted or data is reloaded.
		/// </summary>
		private Row _EditedRow = null;

		public GridInput()
		{
			// Column 0 is the fixed row-number column; a single header row stands until
			// GridInitialize.
			Cols.Count = 1;
			Cols.Fixed = 1;
			Rows.Count = 1;
			Rows.Fixed = 1;
			StartEdit += new RowColEventHandler(Grid_StartEdit);
			AfterEdit += new RowColEventHandler(Grid_AfterEdit);
			CellButtonClick += new RowColEventHandler(Grid_CellButtonClick);
			AfterRowColChange += new RangeEventHandler(Grid_AfterRowColChange);
			KeyDown += new KeyEventHandler(Grid_KeyDown);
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

		[Category("新增"), Description("样式返回集(含<列名>data下拉表)"), Browsable(false)]
		public DataSet StylesDatas
		{
			get { return _StylesDatas; }
			set { _StylesDatas = value; }
		}

		[Category("新增"), Description("列设置"), Browsable(false)]
		public GridInputAddColmnsIndex Colmns
		{
			get { return _Colmns; }
		}

		[Category("新增"), Description("数据表名")]
		public string DataTableName
		{
			get { return _DataTableName; }
			set { _DataTableName = value; }
		}

		[Category("新增"), Description("网格样式代码")]
		public string GridStylesCode
		{
			get { return _GridStylesCode; }
			set { _GridStylesCode = value; }
		}

		[Category("新增"), Description("状态: 1新增 2修改 3浏览")]
		public int OperationState
		{
			get { return _OperationState; }
			set
			{
				_OperationState = value;
				// Reapplies column editability and adds or strips the trailing blank row for the
				// new state.
				ApplyState();
			}
		}

		[Category("新增"), Description("是否返回数据")]
		public bool ReturnData
		{
			get { return _ReturnData; }
			set { _ReturnData = value; }
		}

		[Category("新增"), Description("是否复位")]
		public bool Resume
		{
			get { return _Resume; }
			set { _Resume = value; }
		}

		[Category("新增"), Description("打印取数: 下拉列返回显示名")]
		public bool Print
		{
			get { return _Print; }
			set { _Print = value; }
		}

		[Category("新增"), Description("参照数据操作")]
		public bool ReferenceDataOperation
		{
			get { return _ReferenceDataOperation; }
			set { _ReferenceDataOperation = value; }
		}

		[Category("新增"), Description("复制操作")]
		public bool CopyOperation
		{
			get { return _CopyOperation; }
			set { _CopyOperation = value; }
		}

		[Category("新增"), Description("选择列名")]
		public string SelectColumnName
		{
			get { return _SelectColumnName; }
			set { _SelectColumnName = value; }
		}

		[Category("新增"), Description("在最前显示选择列")]
		public bool ShowSelectColumn
		{
			get { return _ShowSelectColumn; }
			set
			{
				_ShowSelectColumn = value;
				// Only true acts; AddSelectColumn ignores a repeat call and needs at least one
				// data column to exist.
				if (value) AddSelectColumn();
			}
		}

		[Category("新增"), Description("合计行背景色")]
		public Color SumGridBackColor
		{
			get { return _SumGridBackColor; }
			set { _SumGridBackColor = value; }
		}

		/// <summary>
		/// 已录入数据的行数
		/// </summary>
		[Browsable(false)]
		public int AvailabilityDataRows
		{
			get
			{
				int iCount = 0;
				int iEnd = DataEnd();
				// Counts only up to DataEnd, so the blank and total rows never count.
				for (int i = Rows.Fixed; i < iEnd; i++)
					if (!RowEmpty(i)) iCount++;
				return iCount;
			}
		}

		/// <summary>
		/// 表格数据: 设置时载入行, 读取时返回已录入的行
		/// </summary>
		[Browsable(false)]
		public DataTable GridDataSource
		{
			get
			{
				// Commits a cell still open in the editor so its value is included.
				if (Editor != null) FinishEditing();
				DataTable dt = new DataTable(_DataTableName);
				for (int j = 1; j < Cols.Count; j++)
				{
					GridColmn c = _Colmns[Cols[j].Name];
					// Columns without settings or field name are skipped, and when two columns
					// share a field name the first one fixes the type.
					if (c == null || c.FieldsName == string.Empty || dt.Columns.Contains(c.FieldsName)) continue;
					dt.Columns.Add(c.FieldsName, c.ValueType);
				}
				int iEnd = DataEnd();
				for (int i = Rows.Fixed; i < iEnd; i++)
				{
					// Blank rows, including the trailing one, are not returned.
					if (RowEmpty(i)) continue;
					DataRow dr = dt.NewRow();
					for (int j = 1; j < Cols.Count; j++)
					{
						GridColmn c = _Colmns[Cols[j].Name];
						if (c == null || c.FieldsName == string.Empty) continue;
						object o = this[i, j];
						// Lookup cells hold the display Name; it is mapped back to Value unless
						// Print asks for the display text.
						if (c.ReturnClientData && !_Print) o = LookUp(c, o, "Name", "Value");
						dr[c.FieldsName] = c.ToData(o);
					}
					dt.Rows.Add(dr);
				}
				return dt;
			}
			set
			{
				// Drops every data, blank and total row, keeping the headers.
				Rows.Count = Rows.Fixed;
				if (value != null)
				{
					foreach (DataRow dr in value.Rows)
					{
						// Deleted rows are skipped because their current values can't be read.
						if (dr.RowState == DataRowState.Deleted) continue;
						Row row = Rows.Add();
						row.Height = _DataRowHeight;
						for (int j = 1; j < Cols.Count; j++)
						{
							GridColmn c = _Colmns[Cols[j].Name];
							// In copy mode only columns flagged CopyData are filled.
							if (c == null || (_CopyOperation && !c.CopyData)) continue;
							// Reference mode reads each column from its ReferenceFieldName instead
							// of FieldsName.
							string sField = _ReferenceDataOperation ? c.ReferenceFieldName : c.FieldsName;
							if (!value.Columns.Contains(sField)) continue;
							object o = dr[sField];
							if (c.ReturnClientData) o = LookUp(c, o, "Value", "Name");
							// A value ToCell can't parse throws out of this setter.
							this[row.Index, j] = c.ToCell(o);
						}
					}
				}
				// A reload is not an edit, so no RowEditChange follows it.
				_EditedRow = null;
				// Restores the blank and total rows before SumOperation fills the totals.
				EnsureRows();
				SumOperation();
			}
		}
		#endregion

		#region 方法
		/// <summary>
		/// 按样式建立列和表头
		/// </summary>
		public void GridInitialize()
		{
			// Only the first layout row is read; with none, one header row and data rows of height
			// 20 are used.
			DataRow drGrid = (_StylesData != null && _StylesData.Rows.Count > 0) ? _StylesData.Rows[0] : null;
			int iFixed = GridColmn.Number(drGrid, "FixedRows");
			if (iFixed < 1) iFixed = 1;
			int iFixedHeight = GridColmn.Number(drGrid, "FixedRowHeight");
			_DataRowHeight = GridColmn.Number(drGrid, "DataRowHeight");
			if (_DataRowHeight <= 0) _DataRowHeight = 20;
			_DataTableName = GridColmn.Text(drGrid, "DataTableName");

			_Colmns.Clear();
			_HasSum = false;
			// Setting Fixed and Count to zero clears every old row, headers included, before
			// iFixed new header rows are created.
			Rows.Fixed = 0;
			Rows.Count = 0;
			Rows.Count = iFixed;
			Rows.Fixed = iFixed;
			for (int r = 0; r < iFixed; r++)
				Rows[r].Height = iFixedHeight > 0 ? iFixedHeight : 20;
			int iCount = _StylesDataColmns == null ? 0 : _StylesDataColmns.Rows.Count;
			// Shrinking to one column first discards the old columns so none keep earlier
			// settings.
			Cols.Count = 1;
			Cols.Count = iCount + 1;
			// Column 0 shows the row numbers written by EnsureRows.
			Cols[0].Width = 36;
			for (int i = 0; i < iCount; i++)
			{
				GridColmn c = new GridColmn(_StylesDataColmns.Rows[i]);
				_Colmns.Add(c);
				c.SetupColumn(this, i + 1);
				if (c.ReturnClientData)
				{
					DataTable dt = LookUpTable(c);
					// The leading blank item lets the user clear the cell; a lookup table with
					// names A and B gives " |A|B".
					string sList = " ";
					if (dt != null)
						foreach (DataRow dr in dt.Rows) sList += "|" + dr["Name"].ToString().Trim();
					Cols[i + 1].ComboList = sList;
				}
				else if (c.ConsultCode != string.Empty)
				{
					// "|..." gives the cell an ellipsis button that raises CellButtonClick.
					Cols[i + 1].ComboList = "|...";
				}
				if (c.Sum) _HasSum = true;
			}
			// Lets the repeated captions written by SetupColumn merge.
			if (iFixed > 1) AllowMerging = AllowMergingEnum.FixedOnly;
			// Added after the loop, so it becomes column 1 and shifts the others right.
			if (_ShowSelectColumn) AddSelectColumn();
			// Sets column editability and builds the blank and total rows for the current state.
			ApplyState();
		}

		/// <summary>
		/// 清空数据, 回到初始行
		/// </summary>
		public void GridResume()
		{
			// The setter with null clears all rows and rebuilds the blank and total rows.
			GridDataSource = null;
		}

		/// <summary>
		/// 数值列的值恢复为数值(公式写入的是文本), 并重算合计行
		/// </summary>
		public void SumOperation()
		{
			int iEnd = DataEnd();
			for (int j = 1; j < Cols.Count; j++)
			{
				GridColmn c = _Colmns[Cols[j].Name];
				// Lookup columns hold text and are neither converted nor summed.
				if (c == null || !c.IsNumber || c.ReturnClientData) continue;
				decimal dSum = 0;
				for (int i = Rows.Fixed; i < iEnd; i++)
				{
					try
					{
						// Rewrites the cell through ToCell, turning text such as "12.50" into
						// decimal 12.50; text that fails to parse is left as it is and kept out of
						// the total.
						this[i, j] = c.ToCell(this[i, j]);
					}
					catch (FormatException)
					{
						continue;
					}
					// Cells 2, "3.5" and empty give a total of 5.5.
					if (this[i, j] != null) dSum += Convert.ToDecimal(this[i, j]);
				}
				// Totals are written only when a total row exists below DataEnd; columns without
				// Sum are still converted.
				if (!c.Sum || iEnd >= Rows.Count) continue;
				// Integer columns get an int total so it matches their cells.
				if (c.DataType == ColumnDataType.Integer)
					this[iEnd, j] = (int)dSum;
				else
					this[iEnd, j] = dSum;
			}
		}

		/// <summary>
		/// 检查必录单元格和未通过的有效性检查; 有错时提示、移到该单元格并返回false
		/// </summary>
		public bool DataValidity()
		{
			if (Editor != null) FinishEditing();
			int iEnd = DataEnd();
			for (int i = Rows.Fixed; i < iEnd; i++)
			{
				if (RowEmpty(i)) continue;
				// Messages left by CellChanged's server check, keyed by column name.
				Hashtable htMessage = Rows[i].UserData as Hashtable;
				for (int j = 1; j < Cols.Count; j++)
				{
					GridColmn c = _Colmns[Cols[j].Name];
					if (c == null) continue;
					string sMessage = null;
					if (c.NotAllowEmpty)
					{
						object o = this[i, j];
						// Row numbers in messages count from 1 below the headers; numeric columns
						// treat zero as empty too.
						if (o == null || o.ToString().Trim() == string.Empty)
							sMessage = "第" + (i - Rows.Fixed + 1) + "行\"" + c.Caption + "\"不能为空！";
						else if (c.IsNumber && decimal.Parse(o.ToString()) == 0)
							sMessage = "第" + (i - Rows.Fixed + 1) + "行\"" + c.Caption + "\"不能为空或为零！";
					}
					// A stored server-check message is reported only when the column passed the
					// empty test.
					if (sMessage == null && htMessage != null) sMessage = (string)htMessage[c.ColumnName];
					// Stops at the first error in row-then-column order and moves the cursor
					// there.
					if (sMessage != null)
					{
						MessageWindow.Show(sMessage, StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
						Select(i, j);
						return false;
					}
				}
			}
			return true;
		}
		#endregion

		#region 行管理
		private bool Editable
		{
			get { return _OperationState == 1 || _OperationState == 2; }
		}

		/// <summary>
		/// 合计行(第一个不可编辑行)的位置, 无合计行时为Rows.Count
		/// </summary>
		private int DataEnd()
		{
			// With one header row, data rows 1 to 3 and a total row 4, this returns 4; with no
			// total row it returns Rows.Count.
			for (int i = Rows.Fixed; i < Rows.Count; i++)
				if (!Rows[i].AllowEditing) return i;
			return Rows.Count;
		}

		private bool RowEmpty(int iRow)
		{
			for (int j = 1; j < Cols.Count; j++)
			{
				// A ticked select box alone does not make a row hold data, and column 0's row
				// number is never examined.
				if (Cols[j].Name == _SelectColumnName && _ShowSelectColumn) continue;
				object o = this[iRow, j];
				if (o != null && o != DBNull.Value && o.ToString().Trim() != string.Empty) return false;
			}
			return true;
		}

		/// <summary>
		/// 编辑时保证末尾有一空行, 浏览时去掉空行; 需要时加合计行; 重排行号
		/// </summary>
		private void EnsureRows()
		{
			int iEnd = DataEnd();
			if (Editable)
			{
				// A blank row is added when there are no data rows or the last one has content,
				// inserted before the total row if one exists.
				if (iEnd == Rows.Fixed || !RowEmpty(iEnd - 1))
				{
					Row row = iEnd == Rows.Count ? Rows.Add() : Rows.Insert(iEnd);
					row.Height = _DataRowHeight;
					iEnd++;
				}
			}
			else
			{
				// Browse state strips blank rows from the end and leaves the total row in place.
				while (iEnd > Rows.Fixed && RowEmpty(iEnd - 1))
				{
					Rows.Remove(iEnd - 1);
					iEnd--;
				}
			}
			// iEnd equal to Rows.Count means no locked row exists yet, so exactly one total row is
			// added.
			if (_HasSum && iEnd == Rows.Count)
			{
				Row sum = Rows.Add();
				sum.AllowEditing = false;
				sum.Height = _DataRowHeight;
				sum.Style = new CellStyle();
				sum.Style.BackColor = _SumGridBackColor;
				sum.Style.ForeColor = Color.White;
				this[iEnd, 0] = "合计";
			}
			// Renumbers data rows from 1, which also numbers rows added by InsertRow.
			for (int i = Rows.Fixed; i < iEnd; i++)
				this[i, 0] = (i - Rows.Fixed + 1).ToString();
		}

		private void ApplyState()
		{
			for (int j = 1; j < Cols.Count; j++)
			{
				GridColmn c = _Colmns[Cols[j].Name];
				// ReadOnly columns stay locked in every state; the total row stays locked by its
				// own row flag.
				if (c != null) Cols[j].AllowEditing = Editable && !c.ReadOnly;
			}
			EnsureRows();
		}

		private void AddSelectColumn()
		{
			if (Cols.Count < 2 || Cols[_SelectColumnName] != null) return;
			Column col = Cols.Insert(1);
			col.Name = _SelectColumnName;
			col.DataType = typeof(bool);
			col.Width = 40;
			for (int r = 0; r < Rows.Fixed; r++) this[r, 1] = "选择";
			// Registered as Boolean so ToCell and GridDataSource treat it as a check-box field
			// named after the column.
			_Colmns.Add(new GridColmn(_SelectColumnName, _SelectColumnName, ColumnDataType.Boolean));
		}

		private DataTable LookUpTable(GridColmn c)
		{
			// Lookup tables are named after the column plus "data" and carry Name and Value
			// columns.
			return _StylesDatas == null ? null : _StylesDatas.Tables[c.ColumnName + "data"];
		}

		/// <summary>
		/// 下拉列在Name与Value之间转换, 找不到时原样返回
		/// </summary>
		private object LookUp(GridColmn c, object oValue, string sFrom, string sTo)
		{
			DataTable dt = LookUpTable(c);
			if (dt == null || oValue == null) return oValue;
			string s = oValue.ToString().Trim();
			foreach (DataRow dr in dt.Rows)
				if (dr[sFrom].ToString().Trim() == s) return dr[sTo];
			return oValue;
		}

		private void InsertRow()
		{
			int iRow = Row;
			// Acts only on a data row, never on headers or the total row; the trailing blank row
			// qualifies.
			if (!Editable || iRow < Rows.Fixed || iRow >= DataEnd()) return;
			if (BeforeInsertRow != null) BeforeInsertRow(this, new RowChangeEventArgs(iRow, string.Empty));
			// The new row goes above the current one, and the cursor moves onto it.
			Rows.Insert(iRow).Height = _DataRowHeight;
			EnsureRows();
			Select(iRow, Col);
		}

		private void DeleteRow()
		{
			int iRow = Row;
			int iEnd = DataEnd();
			// The trailing blank row can't be deleted, so one entry row always remains.
			if (!Editable || iRow < Rows.Fixed || iRow >= iEnd || (iRow == iEnd - 1 && RowEmpty(iRow))) return;
			if (BeforeDeleteRow != null) BeforeDeleteRow(this, new RowChangeEventArgs(iRow, string.Empty));
			// Keeps RowEditChange from firing for a removed row.
			if (_EditedRow == Rows[iRow]) _EditedRow = null;
			Rows.Remove(iRow);
			EnsureRows();
			SumOperation();
			Select(iRow, Col);
		}
		#endregion

		#region 编辑
		private void Grid_StartEdit(object sender, RowColEventArgs e)
		{
			_OldValue = this[e.Row, e.Col];
		}

		private void Grid_AfterEdit(object sender, RowColEventArgs e)
		{
			GridColmn c = _Colmns[Cols[e.Col].Name];
			if (c == null) return;
			object oNew;
			try
			{
				// A value that fails to parse or overflows puts the pre-edit value back.
				oNew = c.ToCell(this[e.Row, e.Col]);
			}
			catch (FormatException)
			{
				oNew = _OldValue;
			}
			catch (OverflowException)
			{
				oNew = _OldValue;
			}
			this[e.Row, e.Col] = oNew;
			CellChanged(e.Row, e.Col, _OldValue);
		}

		private void Grid_CellButtonClick(object sender, RowColEventArgs e)
		{
			GridColmn c = _Colmns[Cols[e.Col].Name];
			// Acts only for consult columns on editable cells.
			if (c == null || c.ConsultCode == string.Empty || !Cols[e.Col].AllowEditing || !Rows[e.Row].AllowEditing) return;
			if (BeforeCellShowConsult != null) BeforeCellShowConsult(this, new RowChangeEventArgs(e.Row, c.ColumnName));
			// The cell takes the first field of the returned row; null leaves the cell unchanged.
			DataRow dr = ConsultWindow.ShowConsult(c.ConsultCode, c.ConsultSql, c.Caption);
			// Focus returns to the grid after the consult window closes.
			Focus();
			if (dr == null) return;
			object oOld = this[e.Row, e.Col];
			this[e.Row, e.Col] = c.ToCell(dr[0]);
			CellChanged(e.Row, e.Col, oOld);
		}

		/// <summary>
		/// 单元格值改变后: 空行变数据行时补默认值并追加空行, 有效性检查, 事件, 合计
		/// </summary>
		private void CellChanged(int iRow, int iCol, object oOld)
		{
			object oNew = this[iRow, iCol];
			// Compared as text, with null as empty text, so a value that prints the same raises no
			// events.
			if ((oOld == null ? string.Empty : oOld.ToString()) == (oNew == null ? string.Empty : oNew.ToString())) return;
			GridColmn c = _Colmns[Cols[iCol].Name];
			_EditedRow = Rows[iRow];
			// The last data row has just received content, so defaults go into its empty cells and
			// EnsureRows adds a new blank row below.
			if (Editable && iRow == DataEnd() - 1 && !RowEmpty(iRow))
			{
				for (int j = 1; j < Cols.Count; j++)
				{
					GridColmn d = _Colmns[Cols[j].Name];
					if (d != null && d.DefaultValue != string.Empty && this[iRow, j] == null)
						this[iRow, j] = d.ToCell(d.DefaultValue);
				}
				EnsureRows();
			}

			if (BeforeCellValidityCheck != null) BeforeCellValidityCheck(this, new RowChangeEventArgs(iRow, c.ColumnName));
			Hashtable htMessage = Rows[iRow].UserData as Hashtable;
			// Created on the row's first change; the column's old message is removed so a
			// corrected value clears its error.
			if (htMessage == null) Rows[iRow].UserData = htMessage = new Hashtable();
			htMessage.Remove(c.ColumnName);
			// Empty values skip the server check.
			if (c.JudgeSql != string.Empty && oNew != null && oNew.ToString() != string.Empty
				&& !ValidityCheck.ServerCheck(c.JudgeCode, c.JudgeSql, oNew.ToString()))
			{
				htMessage[c.ColumnName] = "第" + (iRow - Rows.Fixed + 1) + "行\"" + c.Caption + "\"的值\"" + oNew + "\"无效！";
				MessageWindow.Show((string)htMessage[c.ColumnName], StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			if (CellEditChange != null) CellEditChange(this, new RowChangeEventArgs(iRow, c.ColumnName));
			// Keeps totals current after every change.
			SumOperation();
		}

		private void Grid_AfterRowColChange(object sender, RangeEventArgs e)
		{
			// Fires only when the cursor moves to another row after a change in the row being
			// left.
			if (_EditedRow == null || e.OldRange.r1 == e.NewRange.r1) return;
			Row row = _EditedRow;
			_EditedRow = null;
			// Uses the row's current Index, which shifts with inserts above it; a negative Index
			// is skipped.
			if (row.Index >= 0 && RowEditChange != null) RowEditChange(this, new RowChangeEventArgs(row.Index, string.Empty));
		}

		private void Grid_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Insert)
			{
				InsertRow();
				// Marking the key handled keeps the grid from also processing it.
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Delete)
			{
				DeleteRow();
				e.Handled = true;
			}
		}
		#endregion
	}
}
