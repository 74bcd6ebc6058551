// Replaces the third-party grid's rows and columns (C1.Win.C1FlexGrid Row/Column and their collections).
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Win.C1FlexGrid
{
	public class RowCol
	{
		internal C1FlexGridBase _Grid;
		internal IList _Owner;
		private bool _AllowEditing = true;
		private bool _Visible = true;
		private object _UserData;
		internal RowCol() { }
		public bool AllowEditing { get { return _AllowEditing; } set { _AllowEditing = value; } }
		public bool Visible { get { return _Visible; } set { _Visible = value; Changed(); } }
		public int Index { get { return _Owner.IndexOf(this); } }
		public object UserData { get { return _UserData; } set { _UserData = value; } }
		internal void Changed() { _Grid.Invalidate(); }
	}

	public class Row : RowCol
	{
		private int _Height = -1;
		private CellStyle _Style;
		internal List<object> _Values = new List<object>();
		internal Row() { }
		public int Height { get { return _Height; } set { _Height = value; Changed(); } }
		public CellStyle Style { get { return _Style; } set { _Style = value; Changed(); } }
		public object this[int col]
		{
			get { return col < _Values.Count ? _Values[col] : null; }
			set
			{
				while (_Values.Count <= col) _Values.Add(null);
				_Values[col] = value;
				Changed();
			}
		}
	}

	public class Column : RowCol
	{
		private string _Name;
		private int _Width = -1;
		private string _Format;
		private TextAlignEnum _TextAlign = TextAlignEnum.GeneralCenter;
		private string _ComboList;
		private Type _DataType;
		internal Column() { }
		public string Name { get { return _Name; } set { _Name = value; } }
		// the text of fixed row 0
		public string Caption
		{
			get { return _Grid.Rows.Count > 0 ? Convert.ToString(_Grid.Rows[0][Index]) : ""; }
			set { if (_Grid.Rows.Count > 0) _Grid.Rows[0][Index] = value; }
		}
		public int Width { get { return _Width; } set { _Width = value; Changed(); } }
		public string Format { get { return _Format; } set { _Format = value; Changed(); } }
		public TextAlignEnum TextAlign { get { return _TextAlign; } set { _TextAlign = value; Changed(); } }
		public string ComboList { get { return _ComboList; } set { _ComboList = value; Changed(); } }
		public Type DataType { get { return _DataType; } set { _DataType = value; Changed(); } }
	}

	public class RowCollection
	{
		private C1FlexGridBase _Grid;
		internal List<Row> _List = new List<Row>();
		private int _Fixed;
		internal RowCollection(C1FlexGridBase grid) { _Grid = grid; }
		// growing keeps the rows already there
		public int Count
		{
			get { return _List.Count; }
			set
			{
				while (_List.Count < value) Insert(_List.Count);
				if (_List.Count > value) _List.RemoveRange(value, _List.Count - value);
				_Grid.Settle();
			}
		}
		public int Fixed
		{
			get { return _Fixed; }
			set
			{
				_Fixed = value;
				if (Count < value) Count = value;
				_Grid.Settle();
			}
		}
		public Row this[int i] { get { return _List[i]; } }
		public void Remove(int i)
		{
			_List.RemoveAt(i);
			_Grid.Settle();
		}
		public Row Insert(int i)
		{
			Row row = new Row();
			row._Grid = _Grid;
			row._Owner = _List;
			_List.Insert(i, row);
			_Grid.Settle();
			return row;
		}
		public Row Add() { return Insert(_List.Count); }
	}

	public class ColumnCollection
	{
		private C1FlexGridBase _Grid;
		internal List<Column> _List = new List<Column>();
		private int _Fixed;
		internal ColumnCollection(C1FlexGridBase grid) { _Grid = grid; }
		public int Count
		{
			get { return _List.Count; }
			set
			{
				while (_List.Count < value) Insert(_List.Count);
				while (_List.Count > value) Remove(_List.Count - 1);
			}
		}
		public int Fixed
		{
			get { return _Fixed; }
			set
			{
				_Fixed = value;
				if (Count < value) Count = value;
				_Grid.Settle();
			}
		}
		public Column this[int i] { get { return _List[i]; } }
		// null when no column has that name
		public Column this[string name]
		{
			get
			{
				foreach (Column col in _List)
					if (col.Name == name) return col;
				return null;
			}
		}
		// the cell values move with the columns
		public void Remove(int i)
		{
			_List.RemoveAt(i);
			foreach (Row row in _Grid.Rows._List)
				if (row._Values.Count > i) row._Values.RemoveAt(i);
			_Grid.Settle();
		}
		public Column Insert(int i)
		{
			Column col = new Column();
			col._Grid = _Grid;
			col._Owner = _List;
			_List.Insert(i, col);
			foreach (Row row in _Grid.Rows._List)
				if (row._Values.Count > i) row._Values.Insert(i, null);
			_Grid.Settle();
			return col;
		}
	}
}
