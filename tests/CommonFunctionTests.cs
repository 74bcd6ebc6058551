using System.Windows.Forms;
using IXVIDEX.Win.Common;
using Xunit;

namespace IXVIDEX.Tests
{
	public class CommonFunctionTests
	{
		[Fact]
		public void FindControlSearchesAtAnyDepthAndReturnsNullWhenAbsent()
		{
			Panel parent = new Panel();
			GroupBox group = new GroupBox();
			TextBox text = new TextBox();
			text.Name = "txtCode";
			group.Controls.Add(text);
			parent.Controls.Add(group);
			Assert.Same(text, CommonFunction.FindControl(parent, "txtCode"));
			Assert.Null(CommonFunction.FindControl(parent, "txtName"));
		}

		[Fact]
		public void TreeCallRecursiveFindsNodeByTagAtAnyDepth()
		{
			TreeView tree = new TreeView();
			TreeNode root = new TreeNode("root");
			TreeNode child = new TreeNode("child");
			child.Tag = "0101";
			root.Nodes.Add(child);
			tree.Nodes.Add(root);
			Assert.Same(child, CommonFunction.TreeCallRecursive(tree, "0101"));
			Assert.Null(CommonFunction.TreeCallRecursive(tree, "02"));
		}

		[Fact]
		public void GetStringValueReturnsValueOnlyWhenItIsAnItemOfTheList()
		{
			Assert.Equal("B2", CommonFunction.GetStringValue("B2", "A1,B2,C3", ','));
			Assert.Equal("", CommonFunction.GetStringValue("B", "A1,B2,C3", ','));
		}

		[Fact]
		public void GetStringNameValueReturnsTheQuotedValueAfterTheName()
		{
			Assert.Equal("01", CommonFunction.GetStringNameValue("Code", "Code='01' and Name='x'", '\''));
			Assert.Equal("", CommonFunction.GetStringNameValue("Code", "01", '\''));
		}
	}
}
