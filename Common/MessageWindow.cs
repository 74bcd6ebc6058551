/*
 * A modal message box built from a form, with a wrapping label above OK or OK/Cancel buttons.
 * After it closes, it hands keyboard focus back to the form that had it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXVIDEX.Win.Common
{
	/// <summary>
	/// 模式消息窗口
	/// </summary>
	public class MessageWindow : Form
	{
		private MessageWindow(string sText, string sCaption, MessageBoxButtons buttons)
		{
			this.Text = sCaption;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.ShowInTaskbar = false;
			this.AutoSize = true;
			// The form sizes itself to the label, which is capped at 480 pixels wide, so long text
			// wraps rather than widening the dialog.
			this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.FlowDirection = FlowDirection.TopDown;
			panel.AutoSize = true;
			panel.Padding = new Padding(12);
			Label label = new Label();
			label.Text = sText;
			label.AutoSize = true;
			label.MaximumSize = new Size(480, 0);
			panel.Controls.Add(label);
			FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
			buttonPanel.AutoSize = true;
			buttonPanel.Anchor = AnchorStyles.Right;
			panel.Controls.Add(buttonPanel);
			switch (buttons)
			{
				// Only OKCancel gets two buttons; every other button choice falls back to a single
				// OK.
				case MessageBoxButtons.OKCancel: AddButtons(buttonPanel, DialogResult.OK, DialogResult.Cancel); break;
				default: AddButtons(buttonPanel, DialogResult.OK); break;
			}
			this.Controls.Add(panel);
		}

		private void AddButtons(Control cPanel, params DialogResult[] results)
		{
			foreach (DialogResult result in results)
			{
				Button button = new Button();
				button.Text = result == DialogResult.OK ? "确定" : "取消";
				button.DialogResult = result;
				cPanel.Controls.Add(button);
				// The first button added becomes AcceptButton and the last becomes CancelButton,
				// so Enter means OK and Esc means Cancel; with only OK, Esc also returns OK.
				if (this.AcceptButton == null) this.AcceptButton = button;
				this.CancelButton = button;
			}
		}

		public static DialogResult Show(string sText)
		{
			return Show(sText, StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public static DialogResult Show(string sText, string sCaption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			// Mono: a message shown while the focus moves leaves no control with the keyboard, and the pressed one with the mouse;
			// once it closes, the form that held the focus gives both back to its active field
			Form fOwner = null;
			// If more than one open form reports focus, the last one in OpenForms is used.
			foreach (Form f in Application.OpenForms) if (f.ContainsFocus) fOwner = f;
			using (MessageWindow window = new MessageWindow(sText, sCaption, buttons))
			{
				DialogResult result = window.ShowDialog();
				// BeginInvoke runs the restore only after the dialog has closed and the message
				// loop resumes. It walks the ActiveControl chain down to the innermost focused
				// control, releases that control's mouse capture and focuses it again.
				if (fOwner != null) fOwner.BeginInvoke(new MethodInvoker(delegate
				{
					Control c = fOwner;
					while (c is ContainerControl && ((ContainerControl)c).ActiveControl != null) c = ((ContainerControl)c).ActiveControl;
					c.Capture = false;
					c.Focus();
				}));
				return result;
			}
		}
	}
}
