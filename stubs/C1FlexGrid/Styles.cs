// Replaces the third-party grid's cell styles (C1.Win.C1FlexGrid CellStyle/CellStyleCollection).
using System;
using System.Drawing;

namespace C1.Win.C1FlexGrid
{
	public class CellStyle
	{
		private Color _BackColor = Color.Empty;
		private Color _ForeColor = Color.Empty;
		private bool _WordWrap;
		public CellStyle() { }
		public Color BackColor { get { return _BackColor; } set { _BackColor = value; } }
		public Color ForeColor { get { return _ForeColor; } set { _ForeColor = value; } }
		public bool WordWrap { get { return _WordWrap; } set { _WordWrap = value; } }
	}

	public class CellStyleCollection
	{
		private CellStyle _Normal = new CellStyle();
		private CellStyle _Fixed = new CellStyle();
		private CellStyle _Highlight = new CellStyle();
		private CellStyle _Focus = new CellStyle();
		private CellStyle _EmptyArea = new CellStyle();
		private CellStyle _Alternate = new CellStyle();
		public CellStyleCollection() { }
		public CellStyleCollection(string styleDef) { }
		public CellStyle Normal { get { return _Normal; } }
		public CellStyle Fixed { get { return _Fixed; } }
		public CellStyle Highlight { get { return _Highlight; } }
		public CellStyle Focus { get { return _Focus; } }
		public CellStyle EmptyArea { get { return _EmptyArea; } }
		public CellStyle Alternate { get { return _Alternate; } }
	}
}
