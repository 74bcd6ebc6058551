/*
 * Standard print preview dialog that opens at 900 by 700 pixels.
 */
namespace IXVIDEX.Win.Reporting.Export
{
	/// <summary>
	/// 打印预览窗口
	/// </summary>
	public class PrintPreviewDialog : System.Windows.Forms.PrintPreviewDialog
	{
		public PrintPreviewDialog()
		{
			this.Width = 900;
			this.Height = 700;
		}
	}
}
