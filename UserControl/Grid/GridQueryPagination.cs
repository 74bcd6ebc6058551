/*
 * A query grid with a paging bar underneath it. The constructor builds the bar: four named buttons
 * and an info label. Every button goes through Command, which clamps the requested page to
 * 1..AllPage, stores it in Page and raises CommandClick. The host sets AllPage, AllRows, BeginRow
 * and EndRow after each page loads, and every one of those setters, like Page, rewrites the label
 * through ShowInfo.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace IXVIDEX.Win.UserControl
{
	/// <summary>
	/// 带分页栏的查询网格
	/// </summary>
	public class GridQueryPagination : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The event carries no page number. When it fires, Page already holds the clamped target
		/// page, so handlers read it from the sender.
		/// </summary>
		[Category("新增"), Description("翻页命令, Page为要查询的页")]
		public event EventHandler CommandClick;

		private GridQuery _Grid;
		private Panel pnlBar;
		private Label lblInfo;
		private int _Page = 1;
		private int _AllPage = 1;
		private int _AllRows = 0;
		private int _BeginRow = 0;
		private int _EndRow = 0;
		private bool _Help = false;

		public GridQueryPagination()
		{
			_Grid = new GridQuery();
			_Grid.Dock = DockStyle.Fill;
			_Grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			pnlBar = new Panel();
			pnlBar.Dock = DockStyle.Bottom;
			pnlBar.Height = 28;
			// Button_Click matches on these names, so this array and that switch must change
			// together.
			string[] sNames = new string[] { "btnFirst", "btnPrevious", "btnNext", "btnLast" };
			string[] sTexts = new string[] { "首页", "上页", "下页", "末页" };
			int iLeft = 4;
			// Buttons are placed 50 pixels apart starting at 4, giving left edges 4, 54, 104 and
			// 154. iLeft ends at 204, which puts the label at 208.
			for (int i = 0; i < 4; i++)
			{
				Button btn = new Button();
				btn.Name = sNames[i];
				btn.Text = sTexts[i];
				btn.Bounds = new Rectangle(iLeft, 2, 48, 24);
				btn.Click += new EventHandler(Button_Click);
				pnlBar.Controls.Add(btn);
				iLeft += 50;
			}
			lblInfo = new Label();
			lblInfo.AutoSize = true;
			lblInfo.Location = new Point(iLeft + 4, 7);
			pnlBar.Controls.Add(lblInfo);
			// The fill grid is added before the bar. The bottom-docked bar is therefore laid out
			// first, and the grid takes only the space left above it.
			Controls.Add(_Grid);
			Controls.Add(pnlBar);
			ShowInfo();
		}

		#region 属性
		[Category("新增"), Description("查询网格"), Browsable(false)]
		public GridQuery Grid
		{
			get { return _Grid; }
		}

		[Category("新增"), Description("当前页")]
		public int Page
		{
			get { return _Page; }
			set { _Page = value; ShowInfo(); }
		}

		[Category("新增"), Description("总页数")]
		public int AllPage
		{
			get { return _AllPage; }
			set { _AllPage = value; ShowInfo(); }
		}

		[Category("新增"), Description("总行数")]
		public int AllRows
		{
			get { return _AllRows; }
			set { _AllRows = value; ShowInfo(); }
		}

		[Category("新增"), Description("本页起始行")]
		public int BeginRow
		{
			get { return _BeginRow; }
			set { _BeginRow = value; ShowInfo(); }
		}

		[Category("新增"), Description("本页结束行")]
		public int EndRow
		{
			get { return _EndRow; }
			set { _EndRow = value; ShowInfo(); }
		}

		[Category("新增"), Description("帮助")]
		public bool Help
		{
			get { return _Help; }
			// Unlike the other setters, this one does not refresh the label; the value is only
			// stored.
			set { _Help = value; }
		}

		[Category("新增"), Description("网格设置(BillGrid)"), Browsable(false)]
		public DataTable StylesData
		{
			get { return _Grid.StylesData; }
			set { _Grid.StylesData = value; }
		}

		[Category("新增"), Description("网格列设置(BillGridList)"), Browsable(false)]
		public DataTable StylesDataColmns
		{
			get { return _Grid.StylesDataColmns; }
			set { _Grid.StylesDataColmns = value; }
		}
		#endregion

		private void ShowInfo()
		{
			lblInfo.Text = "第 " + _Page + "/" + _AllPage + " 页    第 " + _BeginRow + "-" + _EndRow + " 行, 共 " + _AllRows + " 行";
		}

		/// <summary>
		/// 翻到某页(限于1..AllPage)并发出命令
		/// </summary>
		private void Command(int iPage)
		{
			// The upper bound is clamped before the lower one. With AllPage 0, a request for page
			// 2 becomes 0 and then 1, so Page never drops below 1.
			if (iPage > _AllPage) iPage = _AllPage;
			if (iPage < 1) iPage = 1;
			Page = iPage;
			if (CommandClick != null) CommandClick(this, EventArgs.Empty);
		}

		private void Button_Click(object sender, EventArgs e)
		{
			switch (((Control)sender).Name)
			{
				case "btnFirst": Command(1); break;
				case "btnPrevious": Command(_Page - 1); break;
				case "btnNext": Command(_Page + 1); break;
				// The default branch handles btnLast, along with any other name.
				default: Command(_AllPage); break;
			}
		}
	}
}
