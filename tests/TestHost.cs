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
		/// <summary>
		/// The example's settings and database; with scripts (files under data/), the server runs on a database
		/// made from the example's SQL and those scripts instead.
		/// </summary>
		public static void Connect(params string[] scripts)
		{
			Example.Host.Connect(NewDatabase());
			if (scripts.Length == 0) return;
			string[] files = new string[scripts.Length + 1];
			files[0] = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "example.sql");
			for (int i = 0; i < scripts.Length; i++) files[i + 1] = Data(scripts[i]);
			Database(files);
		}

		/// <summary>
		/// Points the server at a new database made from the given SQL files.
		/// </summary>
		public static void Database(params string[] files)
		{
			string db = NewDatabase();
			IXVIDEX.WebService.IXVIDEXWebService.CreateDatabase(db, files);
			IXVIDEX.Win.Common.StaticVariable.sIXVIDEXWebService = new IXVIDEX.WebService.IXVIDEXWebService(db);
		}

		public static string Data(string name)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
		}

		private static string NewDatabase()
		{
			return Path.Combine(Path.GetTempPath(), "IXVIDEX-Tests-" + Guid.NewGuid().ToString("N") + ".db");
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
