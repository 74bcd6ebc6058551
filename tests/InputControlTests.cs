using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using IXVIDEX.WebService;
using IXVIDEX.Win.Common;
using IXVIDEX.Win.UserControl;
using IXVIDEX.Tests;
using Xunit;

public class InputControlTests
{
	private static TextBox Box(MyInputText t)
	{
		foreach (Control c in t.Controls)
			if (c is TextBox) return (TextBox)c;
		return null;
	}

	// Types one character after sBefore; true when the box accepts it
	private static bool Typed(MyInputText t, string sBefore, char c)
	{
		TextBox tb = Box(t);
		tb.Text = sBefore;
		tb.SelectionStart = sBefore.Length;
		KeyPressEventArgs e = new KeyPressEventArgs(c);
		typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tb, new object[] { e });
		return !e.Handled;
	}

	// Leaves the text box after typing sText
	private static void TypeAndLeave(MyInputText t, string sText)
	{
		Box(t).Text = sText;
		typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(t, new object[] { EventArgs.Empty });
	}

	[Fact]
	public void TypingKeepsToTheDataType()
	{
		MyInputText t = new MyInputText();
		t.DataType = 1;
		t.IntLength = 3;
		Assert.True(Typed(t, "12", '3'));
		Assert.False(Typed(t, "123", '4'));
		Assert.False(Typed(t, "12", '.'));
		Assert.False(Typed(t, "12", 'a'));
		Assert.True(Typed(t, "", '-'));
		Assert.False(Typed(t, "1", '-'));
		t.Positive = true;
		Assert.False(Typed(t, "", '-'));

		t.DataType = 2;
		t.DecimalLength = 2;
		Assert.True(Typed(t, "1.2", '3'));
		Assert.False(Typed(t, "1.23", '4'));
		Assert.False(Typed(t, "1.", '.'));
		Assert.False(Typed(t, "123", '4'));

		t.DataType = 0;
		Assert.True(Typed(t, "ab", 'c'));
		Assert.False(Typed(t, "ab", '\''));
		t.InputAllChar = true;
		Assert.True(Typed(t, "ab", '\''));
	}

	[Fact]
	public void LeavingAChangedFieldChecksTheRangeThenRaisesTextChangedLeave()
	{
		MyInputText t = new MyInputText();
		t.LabelText = "数量:";
		t.DataType = 1;
		t.MinLimit = 1;
		t.MaxLimit = 10;
		string sOrder = string.Empty;
		t.BeforeValidityCheck += delegate { sOrder += "B"; };
		t.TextChangedLeave += delegate { sOrder += "L" + t.ValidityValue; };

		TypeAndLeave(t, "20");
		Assert.Contains("数量", t.ValidityValue);
		Assert.Equal("BL" + t.ValidityValue, sOrder);

		TypeAndLeave(t, "5");
		Assert.Equal(string.Empty, t.ValidityValue);
		Assert.False(t.bTextChanged);
	}

	[Fact]
	public void ServerCheckPassesForAStoredValueOnly()
	{
		TestHost.Database(TestHost.Data("input-controls.sql"));
		MyInputText t = new MyInputText();
		t.ErrorMessageName = "商品";
		t.ValidityCheckCode = "GoodsCheck";
		t.ValidityCheckSql = "SELECT GoodsCode FROM Goods WHERE GoodsCode = @Value";
		TypeAndLeave(t, "G01");
		Assert.Equal(string.Empty, t.ValidityValue);
		TypeAndLeave(t, "X99");
		Assert.Contains("商品", t.ValidityValue);
	}

	[Fact]
	public void ComboValueWorksBothWaysAndHoldsBackTheEvent()
	{
		DataTable dt = new DataTable();
		dt.Columns.Add("Name");
		dt.Columns.Add("Value");
		dt.Rows.Add(new object[] { "甲", "A" });
		dt.Rows.Add(new object[] { "乙", "B" });
		dt.Rows.Add(new object[] { "丙", "C" });
		InputComboBox cb = new InputComboBox();
		cb.BindingContext = new BindingContext();
		cb.DataSource = dt.DefaultView;
		cb.DisplayMember = "Name";
		cb.ValueMember = "Value";
		cb.Value = "B";
		Assert.Equal(1, cb.SelectedIndex);
		cb.SelectedIndex = 2;
		Assert.Equal("C", cb.Value);
		cb.Value = "Z";
		Assert.Equal(string.Empty, cb.Value);

		int iRaised = 0;
		cb.SelectedIndexChanged += delegate { iRaised++; };
		cb.bSelectedIndexChanged = false;
		cb.Value = "A";
		Assert.Equal("A", cb.Value);
		Assert.Equal(0, iRaised);
		cb.bSelectedIndexChanged = true;
		cb.Value = "B";
		Assert.Equal(1, iRaised);
	}

	[Fact]
	public void RadioGroupValueIsTheCheckedButton()
	{
		GroupRadioButton g = new GroupRadioButton();
		g.DefaultValue = "F";
		Assert.Equal("F", g.value.ToString());
		MyRadioButton rbM = new MyRadioButton();
		rbM.value = "M";
		rbM.Text = "男";
		MyRadioButton rbF = new MyRadioButton();
		rbF.value = "F";
		rbF.Text = "女";
		g.Controls.Add(rbM);
		g.Controls.Add(rbF);

		g.value = "F";
		Assert.True(rbF.Checked);
		Assert.False(rbM.Checked);
		Assert.Equal("女", g.GetItemText());
		g.value = "M";
		Assert.Equal("M", g.value.ToString());
		Assert.Equal("男", g.GetItemText());
	}

	[Fact]
	public void DateAndPictureDataValueWorkBothWays()
	{
		HDateTimePicker d = new HDateTimePicker();
		d.DataValue = "2024-03-05 00:00:00";
		Assert.Equal(new DateTime(2024, 3, 5), d.Value.Date);
		Assert.Equal("2024-03-05", d.DataValue.ToString());

		string sImage;
		using (Bitmap bmp = new Bitmap(3, 2))
		using (MemoryStream ms = new MemoryStream())
		{
			bmp.Save(ms, ImageFormat.Png);
			sImage = Convert.ToBase64String(ms.ToArray());
		}
		HPictureBox p = new HPictureBox();
		p.DataValue = sImage;
		Assert.Equal(new Size(3, 2), p.Image.Size);
		Assert.Equal(sImage, p.DataValue.ToString());
		p.ResumeDefaultValue();
		Assert.Null(p.Image);
		Assert.Equal(string.Empty, p.DataValue.ToString());
	}
}
