/*
 * Static helpers that search a control tree or a tree view recursively, and that pick a value out
 * of a delimited list or a name="value" text.
 */
using System;
using System.Windows.Forms;

namespace IXVIDEX.Win.Common
{
	/// <summary>
	/// 公共函数
	/// </summary>
	public class CommonFunction
	{
		/// <summary>
		/// 在任意层级下查找指定名称的控件
		/// </summary>
		public static Control FindControl(Control cParent, string sName)
		{
			// Depth-first search: a child's whole subtree is searched before its later siblings,
			// and the first match wins; the parent itself is never compared.
			foreach (Control c in cParent.Controls)
			{
				if (c.Name == sName) return c;
				Control cFind = FindControl(c, sName);
				if (cFind != null) return cFind;
			}
			return null;
		}

		/// <summary>
		/// 在树中查找Tag为指定代码的节点
		/// </summary>
		public static TreeNode TreeCallRecursive(TreeView treeView, string sTag)
		{
			return TreeCallRecursive(treeView.Nodes, sTag);
		}

		private static TreeNode TreeCallRecursive(TreeNodeCollection nodes, string sTag)
		{
			foreach (TreeNode tn in nodes)
			{
				// Tags are compared through ToString, so any tag object whose text equals sTag
				// matches; nodes with a null tag are skipped, but their children are still
				// searched.
				if (tn.Tag != null && tn.Tag.ToString() == sTag) return tn;
				TreeNode tnFind = TreeCallRecursive(tn.Nodes, sTag);
				if (tnFind != null) return tnFind;
			}
			return null;
		}

		/// <summary>
		/// sValue是列表sList中的一项时返回sValue,否则返回空
		/// </summary>
		public static string GetStringValue(string sValue, string sList, char cSeparator)
		{
			foreach (string s in sList.Split(cSeparator))
			{
				// The match is exact and case-sensitive on each item split at cSeparator.
				if (s == sValue) return sValue;
			}
			return string.Empty;
		}

		/// <summary>
		/// 返回sText中 sName= 之后用cQuote括起的值,没有时返回空
		/// </summary>
		public static string GetStringNameValue(string sName, string sText, char cQuote)
		{
			// Example: sName "Width", sText containing Width="120" and cQuote '"' give 120; a
			// missing closing quote returns an empty string.
			string sFind = sName + "=" + cQuote;
			int iStart = sText.IndexOf(sFind);
			if (iStart < 0) return string.Empty;
			iStart += sFind.Length;
			int iEnd = sText.IndexOf(cQuote, iStart);
			if (iEnd < 0) return string.Empty;
			return sText.Substring(iStart, iEnd - iStart);
		}
	}
}
