/*
 * Evaluates configured formulas against a form's controls and grid cells, using DataColumn
 * expressions. Execute looks up each semicolon-separated code in the expression table. Depending
 * on the row's ColumnId and on Row, it sends the formula to Decompose for a form control target,
 * GridDecompose for every editable grid row, or GridRowDecompose for one row. Each evaluator first
 * substitutes [[column]] and [control] tokens, then lets a one-column DataTable compute the
 * result. Row is the only state kept between calls and must be set before Execute to pick the
 * single-row path.
 */
using System;
using System.Data;
using System.Windows.Forms;
using IXVIDEX.Win.Common;
using IXVIDEX.Win.UserControl;
namespace IXVIDEX.Win.Frm
{
	/// <summary>
	/// 表达式计算
	/// </summary>
	public class ExpressionExecute
	{
		/// <summary>
		/// Grid row index used by GridRowDecompose; the value 0 makes Execute recompute the whole
		/// grid instead of one row.
		/// </summary>
		int _Row=0;									//+当前行

		/// <summary>
		/// 构造函数
		/// </summary>
		public ExpressionExecute()
		{
		}

		/// <summary>
		/// 当前行
		/// </summary>
		public int Row
		{
			set{_Row=value;}
			get{return _Row;}
		}

		/// <summary>
		/// 执行表达式
		/// </summary>
		public void Execute(System.Windows.Forms.Control cCurrentlyForm,System.Windows.Forms.Control cCurrentlyControl,System.Data.DataTable dtExpression,string sExpressionCode)
		{
			// Codes run left to right, so for "A;B" formula B can read a control text or grid cell
			// already written by A.
			string[] sExpressionCodes=sExpressionCode.Split(new char[]{';'});
			int iCount=sExpressionCodes.Length;
			for(int i=0;i<iCount;i++)
			{
				// Single quotes are doubled so a code containing ' stays a valid filter literal;
				// only the first matching row is used below, and codes with no row are skipped.
				System.Data.DataRow[] drExpressions=dtExpression.Select("Code='"+sExpressionCodes[i].Replace("'","''")+"'");
				if(drExpressions==null||drExpressions.Length==0)continue;

				string sColumnId=drExpressions[0]["ColumnId"].ToString().Trim();
				string sItemId=drExpressions[0]["ItemID"].ToString();
				// An empty ColumnId means ItemID names an ordinary form control; otherwise ItemID
				// names a GridInput and ColumnId the grid column that receives the result.
				if(sColumnId=="")
				{
					Decompose(cCurrentlyForm,sItemId,drExpressions[0]["Expression"].ToString());
				}
				else if(Row==0)
				{
					GridDecompose(cCurrentlyForm,sItemId,drExpressions[0]["Expression"].ToString(),sColumnId);
				}
				else
				{
					GridRowDecompose(cCurrentlyForm,sItemId,drExpressions[0]["Expression"].ToString(),sColumnId);
				}
			}
		}

		/// <summary>
		/// 计算窗体控件表达式
		/// </summary>
		public void Decompose(System.Windows.Forms.Control cCurrentlyForm,string sResultObj,string sExpression)
		{
			// Tokens are resolved from the right: for "[a]+[b]" the last '[' and last ']' give the
			// name "b", every "[b]" is replaced by that control's Text, then "[a]" is handled the
			// same way. A control that is not found contributes an empty string.
			while(true)
			{
				int iStart=sExpression.LastIndexOf("[");
				if(iStart==-1)break;
				int iEnd=sExpression.LastIndexOf("]");
				if(iEnd==-1)break;

				string sControlName=sExpression.Substring(iStart+1,iEnd-iStart-1);
				string sValue=string.Empty;
				System.Windows.Forms.Control control=IXVIDEX.Win.Common.CommonFunction.FindControl(cCurrentlyForm,sControlName);
				if(control!=null)
				{
					sValue=control.Text;
				}
				sExpression=sExpression.Replace("["+sControlName+"]",sValue);
			}

			// The formula is evaluated by a computed column on a fresh single-row table; the
			// column has no explicit type, so it defaults to string and the result is read as
			// text.
			System.Data.DataTable dtResult=new System.Data.DataTable();
			System.Data.DataColumn dcValue=new System.Data.DataColumn("Value");
			dcValue.Expression=sExpression;
			dtResult.Columns.Add(dcValue);
			System.Data.DataRow drResult=dtResult.NewRow();
			dtResult.Rows.Add(drResult);

			System.Windows.Forms.Control resultControl=IXVIDEX.Win.Common.CommonFunction.FindControl(cCurrentlyForm,sResultObj);
			// If the target control is not found, the computed value is dropped without error.
			if(resultControl!=null)
			{
				resultControl.Text=dtResult.Rows[0]["Value"].ToString();
			}
		}

		/// <summary>
		/// 计算表格当前行表达式
		/// </summary>
		public void GridRowDecompose(System.Windows.Forms.Control cCurrentlyForm,string sResultObj,string sExpression,string sResultColumnId)
		{
			// The result object is cast to GridInput, so it must be that control type; a missing
			// control ends the method.
			IXVIDEX.Win.UserControl.GridInput gridInput=(IXVIDEX.Win.UserControl.GridInput)IXVIDEX.Win.Common.CommonFunction.FindControl(cCurrentlyForm,sResultObj);
			if(gridInput==null)return;

			//表格列
			while(true)
			{
				// Double-bracket column tokens are replaced before single-bracket control tokens,
				// because the control pass would otherwise misread "[[name]]" as a control name.
				int iStart=sExpression.LastIndexOf("[[");
				if(iStart==-1)break;
				int iEnd=sExpression.LastIndexOf("]]");
				if(iEnd==-1)break;

				string sColumnName=sExpression.Substring(iStart+2,iEnd-iStart-2);
				string sValue=string.Empty;
				// Cell values become expression literals by column type. Text and dates are quoted
				// with ' doubled. Numbers get at least two decimals, so 5 becomes "5.00" and
				// 12.345 stays "12.345". Empty cells become '', 0 or false. Any other data type
				// replaces the token with an empty string.
				switch(gridInput.Colmns[sColumnName].DataType)
				{
					case IXVIDEX.Win.UserControl.ColumnDataType.String:
					case IXVIDEX.Win.UserControl.ColumnDataType.DateTime:
						if(gridInput[Row,sColumnName]==null)
							sValue="''";
						else
							sValue="'"+gridInput[Row,sColumnName].ToString().Replace("'","''")+"'";
						break;
					case IXVIDEX.Win.UserControl.ColumnDataType.Integer:
					case IXVIDEX.Win.UserControl.ColumnDataType.Double:
					case IXVIDEX.Win.UserControl.ColumnDataType.Decimal:
					case IXVIDEX.Win.UserControl.ColumnDataType.Money:
					case IXVIDEX.Win.UserControl.ColumnDataType.Numeric:
						if(gridInput[Row,sColumnName]==null)
							sValue="0";
						else
							sValue=decimal.Parse(gridInput[Row,sColumnName].ToString()).ToString("#.00##########################");
						break;
					case IXVIDEX.Win.UserControl.ColumnDataType.Boolean:
						if(gridInput[Row,sColumnName]==null)
							sValue="false";
						else
							sValue=gridInput[Row,sColumnName].ToString();
						break;
				}
				sExpression=sExpression.Replace("[["+sColumnName+"]]",sValue);
			}

			//窗体控件
			while(true)
			{
				int iStart=sExpression.LastIndexOf("[");
				if(iStart==-1)break;
				int iEnd=sExpression.LastIndexOf("]");
				if(iEnd==-1)break;

				string sControlName=sExpression.Substring(iStart+1,iEnd-iStart-1);
				string sValue=string.Empty;
				System.Windows.Forms.Control control=IXVIDEX.Win.Common.CommonFunction.FindControl(cCurrentlyForm,sControlName);
				if(control!=null)
				{
					sValue=control.Text;
				}
				sExpression=sExpression.Replace("["+sControlName+"]",sValue);
			}

			System.Data.DataTable dtResult=new System.Data.DataTable();
			// Here the result column is typed string, so an empty computed result is written to
			// the cell as null rather than as "".
			System.Data.DataColumn dcValue=new System.Data.DataColumn("Value",typeof(string));
			dcValue.Expression=sExpression;
			dtResult.Columns.Add(dcValue);
			System.Data.DataRow drResult=dtResult.NewRow();
			dtResult.Rows.Add(drResult);

			if(dtResult.Rows[0]["Value"].ToString()=="")
				gridInput[Row,sResultColumnId]=null;
			else
				gridInput[Row,sResultColumnId]=dtResult.Rows[0]["Value"];
		}

		/// <summary>
		/// 计算表格所有行表达式
		/// </summary>
		public void GridDecompose(System.Windows.Forms.Control cCurrentlyForm,string sResultObj,string sExpression,string sResultColumnId)
		{
			IXVIDEX.Win.UserControl.GridInput gridInput=(IXVIDEX.Win.UserControl.GridInput)IXVIDEX.Win.Common.CommonFunction.FindControl(cCurrentlyForm,sResultObj);
			if(gridInput==null)return;

			// Holds one typed column per referenced grid column, plus the computed result column,
			// which is added last.
			System.Data.DataTable dtCalculate=new System.Data.DataTable();

			//表格列
			while(true)
			{
				int iStart=sExpression.LastIndexOf("[[");
				if(iStart==-1)break;
				int iEnd=sExpression.LastIndexOf("]]");
				if(iEnd==-1)break;

				string sColumnName=sExpression.Substring(iStart+2,iEnd-iStart-2);
				// Unlike the single-row path, each [[name]] becomes the bare column name so the
				// formula refers to a dtCalculate column; Replace handles every occurrence at
				// once, so a column used twice is added only once.
				sExpression=sExpression.Replace("[["+sColumnName+"]]",sColumnName);
				switch(gridInput.Colmns[sColumnName].DataType)
				{
					case IXVIDEX.Win.UserControl.ColumnDataType.String:
						dtCalculate.Columns.Add(sColumnName,typeof(string));
						break;
					case IXVIDEX.Win.UserControl.ColumnDataType.Integer:
						dtCalculate.Columns.Add(sColumnName,typeof(int));
						break;
					case IXVIDEX.Win.UserControl.ColumnDataType.DateTime:
						dtCalculate.Columns.Add(sColumnName,typeof(System.DateTime));
						break;
					case IXVIDEX.Win.UserControl.ColumnDataType.Double:
					case IXVIDEX.Win.UserControl.ColumnDataType.Decimal:
					case IXVIDEX.Win.UserControl.ColumnDataType.Money:
					case IXVIDEX.Win.UserControl.ColumnDataType.Numeric:
						dtCalculate.Columns.Add(sColumnName,typeof(decimal));
						break;
					case IXVIDEX.Win.UserControl.ColumnDataType.Boolean:
						dtCalculate.Columns.Add(sColumnName,typeof(bool));
						break;
				}
			}

			//窗体控件
			while(true)
			{
				int iStart=sExpression.LastIndexOf("[");
				if(iStart==-1)break;
				int iEnd=sExpression.LastIndexOf("]");
				if(iEnd==-1)break;

				string sControlName=sExpression.Substring(iStart+1,iEnd-iStart-1);
				string sValue=string.Empty;
				System.Windows.Forms.Control control=IXVIDEX.Win.Common.CommonFunction.FindControl(cCurrentlyForm,sControlName);
				if(control!=null)
				{
					sValue=control.Text;
				}
				sExpression=sExpression.Replace("["+sControlName+"]",sValue);
			}

			// The result column is added last, so the copy loop below stops at Count-1 to leave it
			// out.
			System.Data.DataColumn dcResult=new System.Data.DataColumn(sResultColumnId);
			dcResult.Expression=sExpression;
			dtCalculate.Columns.Add(dcResult);

			int iColumnCount=dtCalculate.Columns.Count;
			int iRowCount=gridInput.Rows.Count;
			// Rows start after the fixed header rows and stop at the first row that does not allow
			// editing; rows after it are not recalculated.
			for(int i=gridInput.Rows.Fixed;i<iRowCount;i++)
			{
				//遇到不可编辑行结束
				if(!gridInput.Rows[i].AllowEditing)break;

				System.Data.DataRow drCalculate=dtCalculate.NewRow();
				for(int j=0;j<iColumnCount-1;j++)
				{
					string sColumnName=dtCalculate.Columns[j].ColumnName;
					// Empty grid cells stay DBNull in the calculation row.
					if(gridInput[i,sColumnName]!=null)
					{
						drCalculate[sColumnName]=gridInput[i,sColumnName];
					}
				}
				dtCalculate.Rows.Add(drCalculate);
				// Each row is kept in dtCalculate, and its computed value is copied back into the
				// grid's result column.
				gridInput[i,sResultColumnId]=drCalculate[sResultColumnId];
			}

			gridInput.SumOperation();
		}
	}
}
