/*
 * Two server round trips built the same way. A DataSet comes from AccessDataSet.CreatInDataSet for
 * a code, an InParameter table holding the statement (and for a check, the value) is added, and
 * the set is passed to StaticVariable.sIXVIDEXWebService.Execute. ShowConsult puts the first
 * returned table into a modal ConsultWindow and returns the row picked by double-click, OK or
 * Enter, or null. ServerCheck reduces the reply to a yes or no.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IXVIDEX.Win.Common;

namespace IXVIDEX.Win.UserControl
{
	/// <summary>
	/// 参照窗口: 列出服务器返回的行, 选择一行
	/// </summary>
	internal class ConsultWindow : Form
	{
		private DataGridView dgvList;
		/// <summary>
		/// This stays null until Choose stores a row. ShowConsult reads it only after the dialog
		/// returns OK.
		/// </summary>
		private DataRow drSelected = null;

		private ConsultWindow(DataTable dtData, string sTitle)
		{
			this.Text = sTitle;
			this.Size = new Size(480, 360);
			this.StartPosition = FormStartPosition.CenterScreen;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.ShowInTaskbar = false;
			// KeyPreview lets the form's KeyDown see Enter while the grid has focus, so Enter
			// chooses the current row.
			this.KeyPreview = true;
			dgvList = new DataGridView();
			dgvList.Dock = DockStyle.Fill;
			dgvList.ReadOnly = true;
			dgvList.AllowUserToAddRows = false;
			dgvList.AllowUserToDeleteRows = false;
			dgvList.MultiSelect = false;
			dgvList.RowHeadersVisible = false;
			dgvList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dgvList.DataSource = dtData;
			dgvList.CellDoubleClick += new DataGridViewCellEventHandler(dgvList_CellDoubleClick);
			Panel pnlButton = new Panel();
			pnlButton.Dock = DockStyle.Bottom;
			pnlButton.Height = 36;
			Button btnOK = new Button();
			btnOK.Text = "确定";
			btnOK.Click += new EventHandler(btnOK_Click);
			Button btnCancel = new Button();
			btnCancel.Text = "取消";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			// Positions are computed from the panel's width before it is docked. The right anchor
			// then keeps each button's distance to the right edge once docking widens the panel.
			btnCancel.Location = new Point(pnlButton.Width - btnCancel.Width - 8, 6);
			btnOK.Location = new Point(btnCancel.Left - btnOK.Width - 8, 6);
			pnlButton.Controls.Add(btnOK);
			pnlButton.Controls.Add(btnCancel);
			this.Controls.Add(dgvList);
			this.Controls.Add(pnlButton);
			this.CancelButton = btnCancel;
			this.KeyDown += new KeyEventHandler(ConsultWindow_KeyDown);
		}

		/// <summary>
		/// If there is no current row or the row is not bound to a DataRowView, nothing is stored
		/// and the window stays open. Otherwise, setting DialogResult closes the modal form with
		/// OK.
		/// </summary>
		private void Choose()
		{
			if (dgvList.CurrentRow == null) return;
			DataRowView drv = dgvList.CurrentRow.DataBoundItem as DataRowView;
			if (drv == null) return;
			drSelected = drv.Row;
			this.DialogResult = DialogResult.OK;
		}

		private void dgvList_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// A row index of -1 is the column header, and double-clicking it must not choose
			// anything.
			if (e.RowIndex >= 0) Choose();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			Choose();
		}

		private void ConsultWindow_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				e.Handled = true;
				Choose();
			}
		}

		/// <summary>
		/// 向服务器取参照数据并显示, 返回选中的行(取消时为null)
		/// </summary>
		internal static DataRow ShowConsult(string sConsultCode, string sConsultSql, string sTitle)
		{
			DataSet inDataSet = new AccessDataSet().CreatInDataSet(sConsultCode);
			DataTable dtIn = inDataSet.Tables.Add("InParameter");
			dtIn.Columns.Add("Sql");
			dtIn.Rows.Add(new object[] { sConsultSql });
			DataSet outDataSet = new DataSet();
			if (!StaticVariable.sIXVIDEXWebService.Execute(inDataSet, ref outDataSet))
			{
				// After a failed call, the error text is read from the Message column of the first
				// row of the first returned table.
				MessageWindow.Show(outDataSet.Tables[0].Rows[0]["Message"].ToString(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
			// A successful call with no tables returns null without opening the window.
			if (outDataSet.Tables.Count == 0) return null;
			using (ConsultWindow window = new ConsultWindow(outDataSet.Tables[0], sTitle))
			{
				if (window.ShowDialog() != DialogResult.OK) return null;
				// The row belongs to the returned table, not to the window, so it stays usable
				// after the window is disposed.
				return window.drSelected;
			}
		}
	}

	/// <summary>
	/// 服务器有效性检查
	/// </summary>
	internal class ValidityCheck
	{
		/// <summary>
		/// 服务器返回的第一个表至少有一行时为真
		/// </summary>
		internal static bool ServerCheck(string sCheckCode, string sCheckSql, string sValue)
		{
			DataSet inDataSet = new AccessDataSet().CreatInDataSet(sCheckCode);
			DataTable dtIn = inDataSet.Tables.Add("InParameter");
			dtIn.Columns.Add("Sql");
			dtIn.Columns.Add("Value");
			dtIn.Rows.Add(new object[] { sCheckSql, sValue });
			DataSet outDataSet = new DataSet();
			if (!StaticVariable.sIXVIDEXWebService.Execute(inDataSet, ref outDataSet)) return false;
			// This is true only when the call succeeds and the first table has at least one row. A
			// failed call, no tables or an empty first table all give false.
			return outDataSet.Tables.Count > 0 && outDataSet.Tables[0].Rows.Count > 0;
		}
	}
}
