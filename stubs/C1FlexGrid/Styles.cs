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

		public CellStyleCollection()
		{
			_Fixed.BackColor = SystemColors.Control;
			_Fixed.ForeColor = SystemColors.ControlText;
			_Highlight.BackColor = SystemColors.Highlight;
			_Highlight.ForeColor = SystemColors.HighlightText;
			_EmptyArea.BackColor = SystemColors.AppWorkspace;
		}

		// "Name{BackColor:..;ForeColor:..;WordWrap:True;}" parts separated by tabs; other names and keys are ignored
		public CellStyleCollection(string styleDef) : this()
		{
			if (styleDef == null) return;
			foreach (string sPart in styleDef.Split('\t'))
			{
				int k = sPart.IndexOf('{');
				CellStyle st = k < 0 ? null : Get(sPart.Substring(0, k).Trim());
				if (st == null) continue;
				foreach (string sItem in sPart.Substring(k + 1).TrimEnd('}').Split(';'))
				{
					int m = sItem.IndexOf(':');
					if (m < 0) continue;
					string sKey = sItem.Substring(0, m).Trim();
					string sValue = sItem.Substring(m + 1).Trim();
					if (sKey == "BackColor") st.BackColor = ParseColor(sValue);
					else if (sKey == "ForeColor") st.ForeColor = ParseColor(sValue);
					else if (sKey == "WordWrap") st.WordWrap = string.Compare(sValue, "True", true) == 0;
				}
			}
		}

		public CellStyle Normal { get { return _Normal; } }
		public CellStyle Fixed { get { return _Fixed; } }
		public CellStyle Highlight { get { return _Highlight; } }
		public CellStyle Focus { get { return _Focus; } }
		public CellStyle EmptyArea { get { return _EmptyArea; } }

		private CellStyle Get(string sName)
		{
			switch (sName)
			{
				case "Normal": return _Normal;
				case "Fixed": return _Fixed;
				case "Highlight": return _Highlight;
				case "Focus": return _Focus;
				case "EmptyArea": return _EmptyArea;
			}
			return null;
		}

		// "r, g, b", "a, r, g, b" or a colour name (system colours included)
		private static Color ParseColor(string s)
		{
			string[] a = s.Split(',');
			if (a.Length == 3) return Color.FromArgb(int.Parse(a[0]), int.Parse(a[1]), int.Parse(a[2]));
			if (a.Length == 4) return Color.FromArgb(int.Parse(a[0]), int.Parse(a[1]), int.Parse(a[2]), int.Parse(a[3]));
			return Color.FromName(s);
		}
	}
}
