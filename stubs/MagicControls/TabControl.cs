// Replaces the third-party tab control (Crownwood.Magic.Controls TabControl/TabPage): a thin layer over WinForms'.
using System;
using System.Windows.Forms;

namespace Crownwood.Magic.Controls
{
	public class TabControl : System.Windows.Forms.TabControl
	{
		public enum VisualAppearance { MultiDocument }
		private VisualAppearance _Appearance;
		private bool _ShowClose;
		private bool _ShowArrows;
		private bool _IDEPixelArea;
		private bool _IDEPixelBorder;
		public new VisualAppearance Appearance { get { return _Appearance; } set { _Appearance = value; } }
		public bool ShowClose { get { return _ShowClose; } set { _ShowClose = value; } }
		public bool ShowArrows { get { return _ShowArrows; } set { _ShowArrows = value; } }
		public bool IDEPixelArea { get { return _IDEPixelArea; } set { _IDEPixelArea = value; } }
		public bool IDEPixelBorder { get { return _IDEPixelBorder; } set { _IDEPixelBorder = value; } }

		// Tab and Shift+Tab pass over the control itself, into or out of its pages
		public TabControl()
		{
			TabStop = false;
		}

		// the focus goes on into the selected page, once the page is filled
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			BeginInvoke(new MethodInvoker(FocusPage));
		}

		private void FocusPage()
		{
			if (Focused && SelectedTab != null) SelectedTab.SelectNextControl(null, true, true, true, false);
		}
	}

	public class TabPage : System.Windows.Forms.TabPage
	{
		public string Title { get { return Text; } set { Text = value; } }
		public bool Selected
		{
			get { return Parent is TabControl && ((TabControl)Parent).SelectedTab == this; }
			set { if (value && Parent is TabControl) ((TabControl)Parent).SelectedTab = this; }
		}
	}
}
