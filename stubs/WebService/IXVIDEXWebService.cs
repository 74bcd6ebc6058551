// Stand-in for the application server's web-service proxy: does the server's work in-process on a SQLite file.
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace IXVIDEX.WebService
{
	public class IXVIDEXWebService
	{
		private string _DatabaseFile;

		public IXVIDEXWebService(string sDatabaseFile)
		{
			_DatabaseFile = sDatabaseFile;
		}

		/// <summary>
		/// 建库:运行程序集旁的 schema.sql,再依次运行给出的脚本
		/// </summary>
		public static void CreateDatabase(string databaseFile, params string[] sqlScriptFiles)
		{
			string sDir = Path.GetDirectoryName(new Uri(typeof(IXVIDEXWebService).Assembly.CodeBase).LocalPath);
			SqliteConnection.CreateFile(databaseFile);
			using (SqliteConnection cn = new SqliteConnection("Data Source=" + databaseFile))
			{
				cn.Open();
				ArrayList alFiles = new ArrayList();
				alFiles.Add(Path.Combine(sDir, "schema.sql"));
				alFiles.AddRange(sqlScriptFiles);
				foreach (string sFile in alFiles)
				{
					using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(sFile), cn))
					{
						cmd.ExecuteNonQuery();
					}
				}
			}
		}

		/// <summary>
		/// 执行请求:成功返回 true 与结果表;失败回滚,返回 false,第一张表为 Exception(Message)
		/// </summary>
		public bool Execute(DataSet inDataSet, ref DataSet outDataSet)
		{
			outDataSet = new DataSet("OutDataSet");
			SqliteConnection cn = new SqliteConnection("Data Source=" + _DatabaseFile);
			SqliteTransaction tr = null;
			try
			{
				cn.Open();
				tr = cn.BeginTransaction();
				DataRow drAccess = inDataSet.Tables["AccessInfo"].Rows[0];
				string sObjectCode = drAccess["ObjectCode"].ToString();

				// 参数:QueryCondition 的 Name/Value 行,InParameter 的各列
				Hashtable htParam = new Hashtable(StringComparer.OrdinalIgnoreCase);
				DataTable dtCondition = inDataSet.Tables["QueryCondition"];
				if (dtCondition != null)
				{
					foreach (DataRow dr in dtCondition.Rows)
					{
						if (dr.RowState != DataRowState.Deleted) htParam[dr["Name"].ToString()] = dr["Value"];
					}
				}
				DataTable dtIn = inDataSet.Tables["InParameter"];
				if (dtIn != null && dtIn.Rows.Count > 0)
				{
					foreach (DataColumn dc in dtIn.Columns) htParam[dc.ColumnName] = dtIn.Rows[0][dc];
				}

				if (sObjectCode == "StylesInfo")
					StylesInfo(cn, tr, htParam, outDataSet);
				else
					RunServerObject(cn, tr, sObjectCode, inDataSet, htParam, outDataSet);

				int iPage = Convert.ToInt32(drAccess["Page"]);
				if (iPage > 0)
					Pagination(outDataSet, iPage, Convert.ToInt32(drAccess["PageRows"]));

				tr.Commit();
				outDataSet.AcceptChanges();
				return true;
			}
			catch (Exception ex)
			{
				if (tr != null)
				{
					try { tr.Rollback(); }
					catch { }
				}
				outDataSet = new DataSet("OutDataSet");
				DataTable dtException = outDataSet.Tables.Add("Exception");
				dtException.Columns.Add("Message");
				dtException.Rows.Add(new object[] { ex.Message });
				return false;
			}
			finally
			{
				cn.Close();
			}
		}

		/// <summary>
		/// 样式:类型 0 组录入(InputControl/InputControlList/InputControlExpression),类型 1 表格(BillGrid/BillGridList),另加 StylesData 的下拉数据表
		/// </summary>
		private void StylesInfo(SqliteConnection cn, SqliteTransaction tr, Hashtable htParam, DataSet ds)
		{
			string sStylesCode = htParam["StylesCode"].ToString();
			string[] sTables;
			if (htParam["StylesType"].ToString().Trim() == "1")
				sTables = new string[] { "BillGrid", "BillGridList" };
			else
				sTables = new string[] { "InputControl", "InputControlList", "InputControlExpression" };

			Hashtable htCode = new Hashtable();
			htCode["StylesCode"] = sStylesCode;
			foreach (string sTable in sTables)
			{
				string sOrder = sTable.EndsWith("List") ? "Seq, rowid" : "rowid";
				AddTable(ds, Query(cn, tr, "SELECT * FROM " + sTable + " WHERE StylesCode = @StylesCode ORDER BY " + sOrder, htCode, sTable, true));
			}
			if (ds.Tables[sTables[0]].Rows.Count == 0)
				throw new Exception("样式代码不存在: [" + sStylesCode + "]");

			DataTable dtData = Query(cn, tr, "SELECT TableName, Sql FROM StylesData WHERE StylesCode = @StylesCode ORDER BY rowid", htCode, "StylesData", true);
			foreach (DataRow dr in dtData.Rows)
			{
				AddTable(ds, Query(cn, tr, dr["Sql"].ToString(), htParam, dr["TableName"].ToString(), false));
			}
		}

		/// <summary>
		/// 服务对象:按 Seq 顺序执行 ServerObject 中登记的语句
		/// </summary>
		private void RunServerObject(SqliteConnection cn, SqliteTransaction tr, string sObjectCode, DataSet inDataSet, Hashtable htParam, DataSet ds)
		{
			Hashtable htCode = new Hashtable();
			htCode["ObjectCode"] = sObjectCode;
			DataTable dtObject = Query(cn, tr, "SELECT SourceTable, Sql, ReturnTableName FROM ServerObject WHERE ObjectCode = @ObjectCode ORDER BY Seq, rowid", htCode, "ServerObject", true);
			if (dtObject.Rows.Count == 0)
				throw new Exception("服务对象不存在: [" + sObjectCode + "]");

			foreach (DataRow drObject in dtObject.Rows)
			{
				string sSql = drObject["Sql"].ToString();
				if (sSql.Trim() == string.Empty)
					sSql = htParam["Sql"].ToString();	// 随样式行来的语句(帮助/有效性检查)
				string sReturn = drObject["ReturnTableName"].ToString().Trim();
				string sSource = drObject["SourceTable"].ToString().Trim();

				ArrayList alParams = new ArrayList();
				if (sSource == string.Empty)
				{
					alParams.Add(htParam);
				}
				else if (inDataSet.Tables[sSource] != null)
				{
					// 每一行执行一次,行的各列作为参数
					foreach (DataRow dr in inDataSet.Tables[sSource].Rows)
					{
						if (dr.RowState == DataRowState.Deleted) continue;
						Hashtable htRow = new Hashtable(htParam, StringComparer.OrdinalIgnoreCase);
						foreach (DataColumn dc in dr.Table.Columns) htRow[dc.ColumnName] = dr[dc];
						alParams.Add(htRow);
					}
				}

				foreach (Hashtable ht in alParams)
				{
					DataTable dt = Query(cn, tr, sSql, ht, sReturn, false);
					if (sReturn != string.Empty) AddTable(ds, dt);
				}
			}
		}

		/// <summary>
		/// 执行一条语句并读出结果;只绑定语句中出现的 @参数,未提供的绑定 NULL
		/// </summary>
		private DataTable Query(SqliteConnection cn, SqliteTransaction tr, string sSql, Hashtable htParam, string sTableName, bool bText)
		{
			using (SqliteCommand cmd = new SqliteCommand(sSql, cn, tr))
			{
				foreach (Match m in Regex.Matches(sSql, @"@(\w+)"))
				{
					string sName = m.Groups[1].Value;
					if (cmd.Parameters.Contains("@" + sName)) continue;
					object oValue = htParam[sName];
					cmd.Parameters.Add(new SqliteParameter("@" + sName, oValue == null ? DBNull.Value : oValue));
				}

				DataTable dt = new DataTable(sTableName);
				using (SqliteDataReader rd = cmd.ExecuteReader())
				{
					ArrayList alRows = new ArrayList();
					while (rd.Read())
					{
						object[] oValues = new object[rd.FieldCount];
						rd.GetValues(oValues);
						// REAL 列读出为 Single,按 SQLite 存的 Double 取
						for (int i = 0; i < oValues.Length; i++) if (oValues[i] is float) oValues[i] = rd.GetDouble(i);
						alRows.Add(oValues);
					}
					// 列类型取第一个非空值的类型;无值时取声明类型,类型不一用 object。样式表全部为文本
					for (int i = 0; i < rd.FieldCount; i++)
					{
						Type t = null;
						foreach (object[] oValues in alRows)
						{
							if (oValues[i] == DBNull.Value) continue;
							if (bText) oValues[i] = oValues[i].ToString();
							if (t == null) t = oValues[i].GetType();
							else if (t != oValues[i].GetType()) t = typeof(object);
						}
						if (t == null) t = bText ? typeof(string) : rd.GetFieldType(i) == typeof(float) ? typeof(double) : rd.GetFieldType(i);
						dt.Columns.Add(rd.GetName(i), t);
					}
					foreach (object[] oValues in alRows) dt.Rows.Add(oValues);
				}
				return dt;
			}
		}

		/// <summary>
		/// 加入结果集;同名表的行追加在后
		/// </summary>
		private void AddTable(DataSet ds, DataTable dt)
		{
			if (ds.Tables[dt.TableName] == null)
				ds.Tables.Add(dt);
			else
				ds.Tables[dt.TableName].Merge(dt, false, MissingSchemaAction.Add);
		}

		/// <summary>
		/// 分页:各返回表只留第 iPage 页,另加 PaginationInfo(按第一张表的全部行计算)
		/// </summary>
		private void Pagination(DataSet ds, int iPage, int iPageRows)
		{
			int iAllRows = ds.Tables.Count > 0 ? ds.Tables[0].Rows.Count : 0;
			int iAllPage = Math.Max(1, (iAllRows + iPageRows - 1) / iPageRows);
			if (iPage > iAllPage) iPage = iAllPage;
			int iBegin = (iPage - 1) * iPageRows;
			foreach (DataTable dt in ds.Tables)
			{
				for (int i = dt.Rows.Count - 1; i >= 0; i--)
				{
					if (i < iBegin || i >= iBegin + iPageRows) dt.Rows.RemoveAt(i);
				}
			}
			DataTable dtPage = ds.Tables.Add("PaginationInfo");
			dtPage.Columns.Add("Page", typeof(int));
			dtPage.Columns.Add("AllPage", typeof(int));
			dtPage.Columns.Add("AllRows", typeof(int));
			dtPage.Columns.Add("BeginRow", typeof(int));
			dtPage.Columns.Add("EndRow", typeof(int));
			dtPage.Rows.Add(new object[] { iPage, iAllPage, iAllRows, iAllRows == 0 ? 0 : iBegin + 1, Math.Min(iBegin + iPageRows, iAllRows) });
		}
	}
}
