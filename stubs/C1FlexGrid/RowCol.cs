// Replaces the third-party grid's rows and columns (C1.Win.C1FlexGrid Row/Column and their collections).
using System;
using System.Collections.Generic;

namespace C1.Win.C1FlexGrid
{
	public class RowCol
	{
		internal C1FlexGridBase _Grid;
		internal int _Index;
		private bool _AllowEditing = true;
		private bool _Visible = true;
		private object _UserData;
		public bool AllowEditing { get { return _AllowEditing; } set { _AllowEditing = value; } }
		public bool Visible { get { return _Visible; } set { _Visible = value; } }
		public int Index { get { return _Index; } }
		public object UserData { get { return _UserData; } set { _UserData = value; } }
	}

	public class Row : RowCol
	{
		private int _Height = -1;
		private CellStyle _Style;
		internal List<object> _Values = new List<object>();
		public int Height { get { return _Height; } set { _Height = value; } }
		public CellStyle Style { get { return _Style; } set { _Style = value; } }
		public object this[int col] { get { return null; } set { } }
	}

	public class Column : RowCol
	{
		private string _Name;
		private int _Width = -1;
		private string _Format;
		private TextAlignEnum _TextAlign = TextAlignEnum.GeneralCenter;
		private string _ComboList;
		private Type _DataType;
		public string Name { get { return _Name; } set { _Name = value; } }
		public string Caption { get { return null; } set { } }
		public int Width { get { return _Width; } set { _Width = value; } }
		public string Format { get { return _Format; } set { _Format = value; } }
		public TextAlignEnum TextAlign { get { return _TextAlign; } set { _TextAlign = value; } }
		public string ComboList { get { return _ComboList; } set { _ComboList = value; } }
		public Type DataType { get { return _DataType; } set { _DataType = value; } }
	}

	public class RowCollection
	{
		internal C1FlexGridBase _Grid;
		internal List<Row> _List = new List<Row>();
		private int _Fixed;
		internal RowCollection(C1FlexGridBase grid) { _Grid = grid; }
		public int Count { get { return _List.Count; } set { } }
		public int Fixed { get { return _Fixed; } set { _Fixed = value; } }
		public Row this[int i] { get { return _List[i]; } }
		public void Remove(int i) { }
		public Row Insert(int i) { return null; }
		public Row Add() { return null; }
	}

	public class ColumnCollection
	{
		internal C1FlexGridBase _Grid;
		internal List<Column> _List = new List<Column>();
		private int _Fixed;
		internal ColumnCollection(C1FlexGridBase grid) { _Grid = grid; }
		public int Count { get { return _List.Count; } set { } }
		public int Fixed { get { return _Fixed; } set { _Fixed = value; } }
		public Column this[int i] { get { return _List[i]; } }
		public Column this[string name] { get { return null; } }
		public void Remove(int i) { }
		public Column Insert(int i) { return null; }
	}
}
