/*
 * Helpers that create the two-column Name/Value query condition table, add an Exception table to a
 * result DataSet, and hold the grid column data type constant.
 */
using System;
using System.Data;

namespace IXVIDEX.Win.Common
{
	/// <summary>
	/// 创建查询条件表
	/// </summary>
	public class CreatorQueryConditionTable
	{
		public DataTable Creator()
		{
			DataTable dt = new DataTable("QueryCondition");
			dt.Columns.Add("Name");
			dt.Columns.Add("Value");
			return dt;
		}
	}

	/// <summary>
	/// 向数据集添加异常表,与应用服务器失败时的返回相同
	/// </summary>
	public class AddExceptionTable
	{
		/// <summary>
		/// The table's name is Exception and a DataSet's table names must be distinct, so this can
		/// be applied only once to a given DataSet.
		/// </summary>
		public AddExceptionTable(DataSet ds, string sCode, string sMessage)
		{
			DataTable dt = new DataTable("Exception");
			dt.Columns.Add("Code");
			dt.Columns.Add("Message");
			dt.Rows.Add(new object[] { sCode, sMessage });
			ds.Tables.Add(dt);
		}
	}

	public class EnumDefine
	{
		/// <summary>
		/// 表格列数据类型
		/// </summary>
		public class SUGridColumnDataType
		{
			public const int Text = 0;
		}
	}
}
