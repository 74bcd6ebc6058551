/*
 * Process-wide settings shared by the host program: the application server proxy, message box
 * title, help file, business date, digit counts for quantities, prices and amounts, the report
 * template set, and page size.
 */
using System;
using System.Data;
using IXVIDEX.WebService;

namespace IXVIDEX.Win.Common
{
	/// <summary>
	/// 宿主程序的全局设置
	/// </summary>
	public class StaticVariable
	{
		public static IXVIDEXWebService sIXVIDEXWebService = null;	//应用服务器
		public static string MessageBoxTitle = "提示";
		public static string HelpNamespace = string.Empty;			//帮助文件
		/// <summary>
		/// This is set to the date on which the class is first used and is not updated afterwards.
		/// </summary>
		public static DateTime NewDateTime = DateTime.Today;		//业务日期
		public static int NumberIntDigits = 12;						//数量
		/// <summary>
		/// ExportPrinterDocument builds its default N format for quantity and amount cells from the
		/// decimal digit counts.
		/// </summary>
		public static int NumberDecimalDigits = 2;
		public static int UnitPriceIntDigits = 12;					//单价
		public static int UnitPriceDecimalDigits = 4;
		public static int MoneyIntDigits = 14;						//金额
		public static int MoneyDecimalDigits = 2;
		/// <summary>
		/// PageSetupDialog falls back to this set's System_Report table when it is given no
		/// template table.
		/// </summary>
		public static DataSet dsReportData = new DataSet();		//报表模板(System_Report)
		public static int iPageRows = 20;							//分页行数
	}
}
