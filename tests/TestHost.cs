using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace IXVIDEX.Tests
{
	/// <summary>
	/// Joins the tests to the example host: a fresh example database, and answers to modal windows.
	/// </summary>
	public static class TestHost
	{
		public static void Connect()
		{
			Example.Host.Connect(Path.Combine(Path.GetTempPath(), "IXVIDEX-Tests-" + Guid.NewGuid().ToString("N") + ".db"));
		}

		/// <summary>
		/// Runs action, answering every modal window it opens with result; returns the texts they showed.
		/// </summary>
		public static List<string> Answer(DialogResult result, Action action)
		{
			List<string> seen = new List<string>();
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					if (!f.Modal || f.DialogResult != DialogResult.None) continue;
					seen.Add(f.Text + "|" + TextOf(f));
					f.DialogResult = result;
					break;
				}
			};
			timer.Start();
			try { action(); }
			finally { timer.Stop(); timer.Dispose(); }
			return seen;
		}

		private static string TextOf(Control c)
		{
			string s = c is Label ? c.Text : string.Empty;
			foreach (Control child in c.Controls) s += TextOf(child);
			return s;
		}
	}
}
