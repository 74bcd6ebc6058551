/*
 * Describes one grid column built from a layout row, and converts values between grid cells and
 * data tables for both grids. The DataRow constructor reads each setting through Text, Number and
 * Flag, which tolerate a missing row or column. SetupColumn then applies header, width,
 * visibility, format and alignment to a C1FlexGrid column. ToCell turns a raw value into what a
 * cell holds, and ToData builds on it for table output. GridQueryAddColmnsIndex maps column names
 * to these settings.
 */
using System;
using System.Collections;
using System.Data;
using C1.Win.C1FlexGrid;

namespace IXVIDEX.Win.UserControl
{
	/// <summary>
	/// 网格列数据类型(BillGridList.DataType)
	/// </summary>
	public class ColumnDataType
	{
		public const int String = 0;		//字符
		public const int Integer = 1;		//整数
		public const int Decimal = 2;		//小数
		public const int DateTime = 3;		//日期(yyyy-MM-dd)
		public const int Boolean = 4;		//逻辑(复选框), 打印为报表类型7
		public const int Double = 5;		//浮点, 打印为文本
		public const int Money = 6;			//金额
		public const int Numeric = 8;		//数值
	}

	/// <summary>
	/// 网格列设置(一行BillGridList)
	/// </summary>
	public class GridColmn
	{
		private string _FieldsName = string.Empty;
		private int _DataType = 0;
		private string _ExpressionCode = string.Empty;
		private string _ConsultCode = string.Empty;
		private string _ConsultSql = string.Empty;
		private bool _ReturnClientData = false;
		private int _ChartAnalyse = 0;

		internal string ColumnName = string.Empty;
		/// <summary>
		/// Up to three header lines, one per fixed row; the constructor fills them with empty
		/// strings so later comparisons never meet null.
		/// </summary>
		internal string[] HeaderText = new string[3];
		/// <summary>
		/// Width in pixels; a layout value of zero or less falls back to this 75.
		/// </summary>
		internal int Width = 75;
		internal bool Hidden = false;
		internal bool ReadOnly = false;
		internal string Format = string.Empty;
		/// <summary>
		/// 1 centres, 2 right-aligns and any other value left-aligns, as SetupColumn applies it.
		/// </summary>
		internal int Alignment = 0;
		internal string JudgeCode = string.Empty;
		internal string JudgeSql = string.Empty;
		internal bool NotAllowEmpty = false;
		internal bool Sum = false;
		internal string DefaultValue = string.Empty;
		internal string ReferenceFieldName = string.Empty;
		internal bool CopyData = false;

		internal GridColmn(string sColumnName, string sFieldsName, int iDataType)
		{
			ColumnName = sColumnName;
			_FieldsName = sFieldsName;
			_DataType = iDataType;
			HeaderText[0] = HeaderText[1] = HeaderText[2] = string.Empty;
		}

		/// <summary>
		/// 由布局行建立; 缺少的列取默认值
		/// </summary>
		internal GridColmn(DataRow dr) : this(Text(dr, "ColumnId"), Text(dr, "FieldsName"), Number(dr, "DataType"))
		{
			for (int i = 0; i < 3; i++) HeaderText[i] = Text(dr, "HeaderText" + (i + 1));
			Width = Number(dr, "ColumnWidth");
			if (Width <= 0) Width = 75;
			Hidden = Flag(dr, "Hidden");
			ReadOnly = Flag(dr, "ReadOnly");
			Format = Text(dr, "DataFormat");
			Alignment = Number(dr, "ColumnAlignment");
			_ExpressionCode = Text(dr, "ExpressionCode");
			_ConsultCode = Text(dr, "HelpCode");
			_ConsultSql = Text(dr, "HelpSql");
			JudgeCode = Text(dr, "JudgeCode");
			JudgeSql = Text(dr, "JudgeSql");
			NotAllowEmpty = Flag(dr, "NotAllowEmpty");
			Sum = Flag(dr, "SumFlag");
			_ReturnClientData = Flag(dr, "ReturnClientData");
			_ChartAnalyse = Number(dr, "ChartAnalyse");
			DefaultValue = Text(dr, "DefaultValue");
			ReferenceFieldName = Text(dr, "ReferenceFieldName");
			CopyData = Flag(dr, "CopyData");
		}

		/// <summary>
		/// A missing row or column yields an empty string, so every setting absent from the layout
		/// takes its default; values are trimmed.
		/// </summary>
		internal static string Text(DataRow dr, string sColumn)
		{
			if (dr == null || !dr.Table.Columns.Contains(sColumn)) return string.Empty;
			return dr[sColumn].ToString().Trim();
		}

		/// <summary>
		/// Empty text gives 0; any other text must parse as an integer or int.Parse throws
		/// FormatException, so "12" gives 12 but "12.5" throws.
		/// </summary>
		internal static int Number(DataRow dr, string sColumn)
		{
			string s = Text(dr, sColumn);
			return s == string.Empty ? 0 : int.Parse(s);
		}

		/// <summary>
		/// Empty gives false; otherwise the text must read "True" or "False" in any case, as
		/// bool.Parse requires, or it throws.
		/// </summary>
		internal static bool Flag(DataRow dr, string sColumn)
		{
			string s = Text(dr, sColumn);
			return s == string.Empty ? false : bool.Parse(s);
		}

		public string FieldsName
		{
			get { return _FieldsName; }
		}

		public int DataType
		{
			get { return _DataType; }
			set { _DataType = value; }
		}

		public string ExpressionCode
		{
			get { return _ExpressionCode; }
		}

		public string ConsultCode
		{
			get { return _ConsultCode; }
			set { _ConsultCode = value; }
		}

		public string ConsultSql
		{
			get { return _ConsultSql; }
			set { _ConsultSql = value; }
		}

		public bool ReturnClientData
		{
			get { return _ReturnClientData; }
		}

		public int ChartAnalyse
		{
			get { return _ChartAnalyse; }
		}

		/// <summary>
		/// 最下一行非空表头, 用于提示
		/// </summary>
		internal string Caption
		{
			get
			{
				for (int i = 2; i > 0; i--)
					if (HeaderText[i] != string.Empty) return HeaderText[i];
				return HeaderText[0];
			}
		}

		internal bool IsNumber
		{
			get
			{
				// Every type except String, DateTime and Boolean counts as numeric; ValueType,
				// SumOperation and DataValidity depend on this test.
				return _DataType == ColumnDataType.Integer || _DataType == ColumnDataType.Decimal || _DataType == ColumnDataType.Double
					|| _DataType == ColumnDataType.Money || _DataType == ColumnDataType.Numeric;
			}
		}

		/// <summary>
		/// 数据表列的类型
		/// </summary>
		internal Type ValueType
		{
			get
			{
				// Lookup columns carry display text whatever their DataType.
				if (_ReturnClientData) return typeof(string);
				switch (_DataType)
				{
					case ColumnDataType.Integer: return typeof(int);
					case ColumnDataType.DateTime: return typeof(System.DateTime);
					case ColumnDataType.Boolean: return typeof(bool);
				}
				// Decimal, Double, Money and Numeric all map to decimal.
				return IsNumber ? typeof(decimal) : typeof(string);
			}
		}

		/// <summary>
		/// 转为单元格的值: 空为null, 数值为int/decimal, 日期为yyyy-MM-dd文本; 不能转换时抛出异常
		/// </summary>
		internal object ToCell(object oValue)
		{
			if (oValue == null || oValue == DBNull.Value) return null;
			// Booleans are tested before the empty-text check, so "" becomes false rather than
			// null; only "1" or "true" in any case give true.
			if (_DataType == ColumnDataType.Boolean)
			{
				if (oValue is bool) return oValue;
				string sFlag = oValue.ToString().Trim();
				return sFlag == "1" || sFlag.ToLower() == "true";
			}
			string s = oValue.ToString().Trim();
			if (s == string.Empty) return null;
			// Lookup columns keep their text and skip all parsing.
			if (_ReturnClientData) return s;
			// Parsed as decimal then truncated, so "3.9" gives 3; text such as "abc" throws
			// FormatException.
			if (_DataType == ColumnDataType.Integer) return (int)decimal.Parse(s);
			if (IsNumber) return decimal.Parse(s);
			if (_DataType == ColumnDataType.DateTime)
			{
				// Dates are held in cells as yyyy-MM-dd text, dropping any time part.
				if (oValue is System.DateTime) return ((System.DateTime)oValue).ToString("yyyy-MM-dd");
				return System.DateTime.Parse(s).ToString("yyyy-MM-dd");
			}
			return s;
		}

		/// <summary>
		/// 转为数据表的值
		/// </summary>
		internal object ToData(object oCell)
		{
			// Reuses ToCell, so the same parsing rules and exceptions apply; an empty value
			// becomes DBNull.
			object o = ToCell(oCell);
			if (o == null) return DBNull.Value;
			// Turns the yyyy-MM-dd text back into a DateTime to match the column type ValueType
			// gives.
			if (_DataType == ColumnDataType.DateTime && !_ReturnClientData) return System.DateTime.Parse(o.ToString());
			return o;
		}

		/// <summary>
		/// 建立网格列: 表头、宽度、显示、格式、对齐
		/// </summary>
		internal void SetupColumn(C1FlexGridBase grid, int iCol)
		{
			Column col = grid.Cols[iCol];
			col.Name = ColumnName;
			// Covers at most three fixed rows, since only three header lines exist.
			for (int r = 0; r < grid.Rows.Fixed && r < 3; r++)
			{
				string s = HeaderText[r];
				// An empty lower header repeats the cell above, so when the grid merges fixed
				// cells the equal captions join into one tall header.
				if (s == string.Empty && r > 0) s = grid[r - 1, iCol].ToString();
				grid[r, iCol] = s;
			}
			col.Width = Width;
			col.Visible = !Hidden;
			col.Format = Format;
			col.TextAlign = Alignment == 1 ? TextAlignEnum.CenterCenter : (Alignment == 2 ? TextAlignEnum.RightCenter : TextAlignEnum.LeftCenter);
			// Boolean columns get the bool type so the grid shows check boxes; other columns stay
			// untyped and hold the values ToCell produces.
			col.DataType = _DataType == ColumnDataType.Boolean ? typeof(bool) : null;
			// Cleared here; callers set combo lists afterwards where a column needs one.
			col.ComboList = string.Empty;
		}
	}

	/// <summary>
	/// 按列名取列设置
	/// </summary>
	public class GridQueryAddColmnsIndex
	{
		/// <summary>
		/// Keyed by ColumnName; adding an existing name replaces the entry, and the indexer returns
		/// null for an unknown name, which every caller checks.
		/// </summary>
		private Hashtable _Colmns = new Hashtable();

		public GridQueryAddColmnsIndex()
		{
		}

		public GridColmn this[string sColumnName]
		{
			get { return (GridColmn)_Colmns[sColumnName]; }
		}

		internal void Add(GridColmn colmn)
		{
			_Colmns[colmn.ColumnName] = colmn;
		}

		internal void Clear()
		{
			_Colmns.Clear();
		}
	}

	/// <summary>
	/// GridInput的列设置索引
	/// </summary>
	public class GridInputAddColmnsIndex : GridQueryAddColmnsIndex
	{
	}
}
