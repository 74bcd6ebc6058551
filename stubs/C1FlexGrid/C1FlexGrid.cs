// Replaces the third-party grid library's enums, event arguments and delegates (C1.Win.C1FlexGrid).
using System;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid.Util.BaseControls
{
	public enum BorderStyleEnum { None, FixedSingle, Fixed3D, Light3D, XpThemes }
}

namespace C1.Win.C1FlexGrid
{
	public delegate void RowColEventHandler(object sender, RowColEventArgs e);
	public delegate void RangeEventHandler(object sender, RangeEventArgs e);

	/// <summary>
	/// Unlike the library's class, which also has a Cancel property for cancelling events such as
	/// BeforeEdit, these arguments carry only the row and column.
	/// </summary>
	public class RowColEventArgs : EventArgs
	{
		private int _Row;
		private int _Col;
		public RowColEventArgs(int row, int col) { _Row = row; _Col = col; }
		public int Row { get { return _Row; } }
		public int Col { get { return _Col; } }
	}

	public struct CellRange
	{
		public int r1, c1, r2, c2;
	}

	public class RangeEventArgs : EventArgs
	{
		private CellRange _OldRange;
		private CellRange _NewRange;
		public RangeEventArgs(CellRange oldRange, CellRange newRange) { _OldRange = oldRange; _NewRange = newRange; }
		public CellRange OldRange { get { return _OldRange; } }
		public CellRange NewRange { get { return _NewRange; } }
	}

	public enum AllowDraggingEnum { None, Columns, Rows, Both }
	public enum AllowFreezingEnum { None, Columns, Rows, Both }
	public enum AllowMergingEnum { None, Free, RestrictRows, RestrictCols, RestrictAll, FixedOnly, Spill, Nodes }
	public enum SelectionModeEnum { Default, Cell, CellRange, Row, RowRange, Column, ColumnRange, ListBox }
	public enum TextAlignEnum { LeftTop, LeftCenter, LeftBottom, CenterTop, CenterCenter, CenterBottom, RightTop, RightCenter, RightBottom, GeneralTop, GeneralCenter, GeneralBottom }
}
