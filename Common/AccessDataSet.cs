/*
 * Builds the request DataSet for the application server: one AccessInfo row holding the object
 * code, page number, rows per page and execute flag.
 */
using System;
using System.Data;

namespace IXVIDEX.Win.Common
{
	/// <summary>
	/// 生成访问应用服务器的请求数据集
	/// </summary>
	public class AccessDataSet
	{
		public DataSet CreatInDataSet(string sObjectCode)
		{
			// The short form asks for page 0 with 0 rows per page and execution on.
			return CreatInDataSet(sObjectCode, 0, 0, true);
		}

		public DataSet CreatInDataSet(string sObjectCode, int iPage, int iPageRows, bool bExecute)
		{
			DataSet ds = new DataSet("InDataSet");
			DataTable dt = ds.Tables.Add("AccessInfo");
			dt.Columns.Add("ObjectCode");
			dt.Columns.Add("Page", typeof(int));
			dt.Columns.Add("PageRows", typeof(int));
			dt.Columns.Add("Execute", typeof(bool));
			dt.Rows.Add(new object[] { sObjectCode, iPage, iPageRows, bExecute });
			return ds;
		}
	}
}
