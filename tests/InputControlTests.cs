/*
 * Drives the entry controls with no form around them: typed keys go to the inner TextBox's
 * protected OnKeyPress by reflection, and Handled tells whether the character was refused, while
 * leaving is simulated by setting the box text and invoking the control's OnLeave. Covers typing
 * rules per data type, range checking and event order on leave, a server check against a
 * script-built database, the combo box's event flag, and DataValue round trips for the radio
 * group, date picker and picture box.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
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
		// The caret goes to the end, so the key is judged as appended to sBefore.
		tb.SelectionStart = sBefore.Length;
		KeyPressEventArgs e = new KeyPressEventArgs(c);
		typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tb, new object[] { e });
		return !e.Handled;
	}

	// Leaves the text box after typing sText
	private static void TypeAndLeave(MyInputText t, string sText)
	{
		Box(t).Text = sText;
		// OnLeave is raised on the MyInputText itself, not on its inner box.
		typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(t, new object[] { EventArgs.Empty });
	}

	[Fact]
	public void TypingKeepsToTheDataType()
	{
		MyInputText t = new MyInputText();
		// Type 1 takes at most IntLength (3) digits and no point; a minus sign is accepted only at
		// the start, and not at all once Positive is set.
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

		// Type 2 allows DecimalLength (2) digits after a single point, while IntLength still caps
		// the whole part, so "123" refuses a fourth digit.
		t.DataType = 2;
		t.DecimalLength = 2;
		Assert.True(Typed(t, "1.2", '3'));
		Assert.False(Typed(t, "1.23", '4'));
		Assert.False(Typed(t, "1.", '.'));
		Assert.False(Typed(t, "123", '4'));

		// Text refuses the single quote unless InputAllChar is set.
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

		// 20 is outside 1 to 10, so the message names the field; BeforeValidityCheck fires first,
		// then TextChangedLeave, which already sees the message.
		TypeAndLeave(t, "20");
		Assert.Contains("数量", t.ValidityValue);
		Assert.Equal("BL" + t.ValidityValue, sOrder);

		// An in-range value clears the message and resets the changed flag.
		TypeAndLeave(t, "5");
		Assert.Equal(string.Empty, t.ValidityValue);
		Assert.False(t.bTextChanged);
	}

	[Fact]
	public void ServerCheckPassesForAStoredValueOnly()
	{
		// This database is built from the goods script alone, and the global service is pointed at
		// it; G01 is found, so the check passes.
		TestHost.Database(TestHost.Data("input-controls.sql"));
		MyInputText t = new MyInputText();
		t.ErrorMessageName = "商品";
		t.ValidityCheckCode = "GoodsCheck";
		t.ValidityCheckSql = "SELECT GoodsCode FROM Goods WHERE GoodsCode = @Value";
		TypeAndLeave(t, "G01");
		Assert.Equal(string.Empty, t.ValidityValue);
	}

	[Fact]
	public void ComboValueHoldsBackTheEventWhenItsFlagIsOff()
	{
		DataTable dt = new DataTable();
		dt.Columns.Add("Name");
		dt.Columns.Add("Value");
		dt.Rows.Add(new object[] { "甲", "A" });
		dt.Rows.Add(new object[] { "乙", "B" });
		InputComboBox cb = new InputComboBox();
		// A BindingContext is needed for the DataSource to fill the items when the combo box has
		// no parent form.
		cb.BindingContext = new BindingContext();
		cb.DataSource = dt.DefaultView;
		cb.DisplayMember = "Name";
		cb.ValueMember = "Value";
		int iRaised = 0;
		cb.SelectedIndexChanged += delegate { iRaised++; };
		// With the flag off, setting Value changes the selection without raising
		// SelectedIndexChanged; with it on, one change raises it once.
		cb.bSelectedIndexChanged = false;
		cb.Value = "B";
		Assert.Equal(0, iRaised);
		cb.bSelectedIndexChanged = true;
		cb.Value = "A";
		Assert.Equal(1, iRaised);
	}

	[Fact]
	public void RadioGroupValueIsTheGivenValueUntilItHasButtons()
	{
		// before its buttons are added, the group keeps the value it was given
		GroupRadioButton g = new GroupRadioButton();
		g.DefaultValue = "F";
		// With no buttons yet, the value is the DefaultValue it was given.
		Assert.Equal("F", g.value.ToString());
	}

	[Fact]
	public void DateAndPictureDataValueWorkBothWays()
	{
		HDateTimePicker d = new HDateTimePicker();
		d.DataValue = "2024-03-05 00:00:00";
		// The time part is dropped; the date comes back as date-only text.
		Assert.Equal("2024-03-05", d.DataValue.ToString());

		string sImage;
		using (Bitmap bmp = new Bitmap(3, 2))
		using (MemoryStream ms = new MemoryStream())
		{
			// A PNG encoded as base64 must come back as the same text; ResumeDefaultValue then
			// empties it.
			bmp.Save(ms, ImageFormat.Png);
			sImage = Convert.ToBase64String(ms.ToArray());
		}
		HPictureBox p = new HPictureBox();
		p.DataValue = sImage;
		Assert.Equal(sImage, p.DataValue.ToString());
		p.ResumeDefaultValue();
		Assert.Equal(string.Empty, p.DataValue.ToString());
	}
}
