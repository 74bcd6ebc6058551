/*
 * Drives the input forms through the example host and checks them by what they show and what they
 * raise. Open creates a form by name, records it in _Forms for Dispose, can set its operation
 * state, and shows it so its start-up code runs. Get and Part look controls up under a form, and
 * Raise calls their protected event methods by reflection, so typing, leaving a field and grid
 * edits run without a window manager. Each test calls TestHost.Connect before opening a form, and
 * answers message boxes through TestHost.Answer, whose returned list the tests treat as the
 * messages that were shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using IXVIDEX.WebService;
using IXVIDEX.Win.Common;
using IXVIDEX.Win.Frm;
using IXVIDEX.Win.UserControl;
using Xunit;

namespace IXVIDEX.Tests
{
	/// <summary>
	/// The input forms as the example sets them up: FrmCommonlyInput on CustomerInput (opened in edit mode on
	/// C001), FrmCodeSchemeInput on AccountInput, FrmBill on SalesBill (browsing bill 1).
	/// </summary>
	public class FormInputTests : IDisposable
	{
		/// <summary>
		/// Every form the tests create goes into this list so Dispose can release it; xUnit builds
		/// a new instance for each test and calls Dispose when that test ends.
		/// </summary>
		private List<Form> _Forms = new List<Form>();

		public void Dispose()
		{
			foreach (Form f in _Forms) f.Dispose();
		}

		// An example form, shown so that it loads
		private T Open<T>(string sName, int iState) where T : Form
		{
			// CreateForm returns a Form, and the cast throws InvalidCastException if the named
			// form is not a T.
			T f = (T)Example.Host.CreateForm(sName);
			_Forms.Add(f);
			// A negative iState leaves the state the form was given. Any other value is set before
			// Show, so the start-up code already sees it. The double cast through object lets T be
			// any Form, but it throws at run time unless the form is a FrmCommonlyInput.
			if (iState >= 0) ((FrmCommonlyInput)(object)f).OperationState = iState;
			f.Show();
			// DoEvents runs the messages queued by Show, such as focus changes, before the test
			// inspects the form.
			Application.DoEvents();
			return f;
		}

		private static T Get<T>(Control f, string sName) where T : Control
		{
			// The cast throws if the control found under that name is not a T.
			return (T)CommonFunction.FindControl(f, sName);
		}

		// Calls a protected On<Event> method
		private static void Raise(Control c, string sMethod, EventArgs e)
		{
			// Finds the non-public instance method whose one parameter type is exactly the
			// run-time type of e, so a KeyEventArgs selects OnKeyDown(KeyEventArgs). If no such
			// method exists, GetMethod returns null and the call throws NullReferenceException.
			c.GetType().GetMethod(sMethod, BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { e.GetType() }, null).Invoke(c, new object[] { e });
		}

		private static Control Part(Control c, Type t)
		{
			// Only direct children are searched and the type must match exactly, so a subclass of
			// t is not found. The first match is returned, and null when there is none.
			foreach (Control child in c.Controls)
				if (child.GetType() == t) return child;
			return null;
		}

		private static void TypeAndLeave(MyInputText t, string sText)
		{
			// The text goes into the field's inner TextBox, not the field itself. Raising the
			// field's Leave then runs its validity check and its change handling, as if the user
			// had tabbed away.
			Part(t, typeof(TextBox)).Text = sText;
			Raise(t, "OnLeave", EventArgs.Empty);
		}

		private static void Edit(GridInput g, int iRow, string sColumn, string sText)
		{
			// StartEditing opens the grid's editor on the cell. The text placed in the editor is
			// committed by FinishEditing, which runs the grid's cell checks and formulas.
			g.StartEditing(iRow, g.Cols[sColumn].Index);
			g.Editor.Text = sText;
			g.FinishEditing();
		}

		private static int SumRow(GridInput g)
		{
			// Starts at the first row after the fixed rows and walks on while rows allow editing.
			// The first row that does not is returned as the sum row: with one fixed row and
			// editable rows 1 to 4 it returns 5, as the Events test expects.
			int i = g.Rows.Fixed;
			while (g.Rows[i].AllowEditing) i++;
			return i;
		}

		private static DataSet Layout(string sCode)
		{
			// Asks the StylesInfo object for layout sCode, with StylesType "0" and the result in a
			// table named InputControl. Execute fills dsOut by ref, and the test fails unless
			// Execute returns true.
			DataSet ds = new AccessDataSet().CreatInDataSet("StylesInfo");
			DataTable dt = ds.Tables.Add("InParameter");
			dt.Columns.Add("StylesCode");
			dt.Columns.Add("StylesType");
			dt.Columns.Add("ReturnDataTableName");
			dt.Rows.Add(sCode, "0", "InputControl");
			DataSet dsOut = null;
			Assert.True(StaticVariable.sIXVIDEXWebService.Execute(ds, ref dsOut));
			return dsOut;
		}

		[Fact]
		public void Layout_TheFormBuildsItselfFromItsLayoutAndAFailedCallShowsTheMessage()
		{
			// form-input.sql is loaded on top of the example database for this test.
			TestHost.Connect("form-input.sql");
			// With -1 the form keeps the edit state it opens in, which the caption check below
			// relies on.
			FrmCommonlyInput f = Open<FrmCommonlyInput>("FrmCommonlyInput", -1);
			Assert.Equal(520, f.Width);
			Assert.Equal(400, f.Height);
			Assert.Equal("客户资料---修改", f.Text);
			string s = string.Empty;
			// Each name is written as name:type<parent, so one comparison checks both the control
			// type the layout built and its place, including controls nested in group boxes and
			// tab pages.
			foreach (string sName in "picBanner tabMain pageBase grpBase CustomerCode lblLevel CustomerLevel IsActive CustomerType rbPerson CreditDays OpenDate Photo btnExtra gridOther SaveButton".Split(' '))
			{
				Control c = CommonFunction.FindControl(f, sName);
				s += sName + ":" + c.GetType().Name + "<" + c.Parent.Name + " ";
			}
			Assert.Equal("picBanner:PictureBox<FrmCommonlyInput tabMain:TabControl<FrmCommonlyInput pageBase:TabPage<tabMain grpBase:GroupBox<pageBase "
				+ "CustomerCode:MyInputText<grpBase lblLevel:HLabel<grpBase CustomerLevel:InputComboBox<grpBase IsActive:InputCheckBox<grpBase "
				+ "CustomerType:GroupRadioButton<grpBase rbPerson:MyRadioButton<CustomerType CreditDays:HNumericUpDown<grpCredit OpenDate:HDateTimePicker<pageOther "
				+ "Photo:HPictureBox<pageOther btnExtra:XPButton<pageOther gridOther:GridInput<pageOther SaveButton:XPButton<FrmCommonlyInput ", s);
			Assert.Equal(new System.Drawing.Rectangle(320, 330, 80, 26), f.SaveButton.Bounds);
			InputComboBox level = Get<InputComboBox>(f, "CustomerLevel");
			InputComboBox period = Get<InputComboBox>(f, "OpenPeriod");
			// GetItemText gives the text shown for each item, so the comparison is on the display
			// text rather than the stored value.
			Assert.Equal("A级 B级 C级", level.GetItemText(level.Items[0]) + " " + level.GetItemText(level.Items[1]) + " " + level.GetItemText(level.Items[2]));
			Assert.Equal(13, period.Items.Count);
			Assert.Equal("2024.12", period.GetItemText(period.Items[12]));

			// default focus: the field and its parents come first
			MyInputText name = Get<MyInputText>(f, "CustomerName");
			Assert.Equal(0, name.TabIndex);
			Assert.Equal(0, Get<Control>(f, "grpBase").TabIndex);
			Assert.Equal(0, Get<Control>(f, "tabMain").TabIndex);
			// The cancel button comes right after the tab control in the form's tab order.
			Assert.Equal(1, f.CancelOperationButton.TabIndex);

			// Enter goes on as Tab (sent keys reach no window here without a window manager)
			KeyPressEventArgs e = new KeyPressEventArgs('\r');
			Raise(f, "OnKeyPress", e);
			// Handled shows that the form consumed the carriage return instead of passing it on to
			// the control.
			Assert.True(e.Handled);

			// This form is built directly rather than through Open, so CommonlyInputInitialize is
			// called by hand with layouts that fail.
			FrmCommonlyInput g = new FrmCommonlyInput();
			_Forms.Add(g);
			// Exactly one message is expected, and it names the layout code in brackets.
			List<string> seen = TestHost.Answer(DialogResult.OK, delegate { g.CommonlyInputInitialize("NoLayout", 0); });
			Assert.Single(seen);
			Assert.Contains("[NoLayout]", seen[0]);
			// so does a layout that can't be read
			Assert.Single(TestHost.Answer(DialogResult.OK, delegate { g.CommonlyInputInitialize("BadSize", 0); }));
		}

		private static EventHandler Log(List<string> seen, string sEvent)
		{
			// Records the event name with the sender's Name, so the list shows which field raised
			// each form-level event. The sender is cast to Control, so the handler fits only
			// events raised with a control as sender.
			return delegate(object sender, EventArgs e) { seen.Add(sEvent + ":" + ((Control)sender).Name); };
		}

		[Fact]
		public void Events_TheFieldsEventsReachTheFormsEvents()
		{
			TestHost.Connect("form-input.sql");
			List<string> seen = new List<string>();
			FrmCommonlyInput f = Open<FrmCommonlyInput>("FrmCommonlyInput", -1);
			// Taking .Invoke turns the EventHandler into a method group. That lets it bind to
			// events with other delegate types, such as the key events, whose argument types
			// derive from EventArgs.
			f.InputTextKeyDown += Log(seen, "KeyDown").Invoke;
			f.InputTextKeyPress += Log(seen, "KeyPress").Invoke;
			f.InputTextHelpButtonClick += Log(seen, "Help");
			f.InputTextBeforeShowConsult += Log(seen, "Consult");
			f.InputTextBeforeValidityCheck += Log(seen, "Validity");
			f.InputTextTextChangedLeave += Log(seen, "Changed");
			f.InputCheckBoxCheckedChanged += Log(seen, "Check");
			f.RadioButtonCheckedChanged += Log(seen, "Radio");
			f.ButtonClick += Log(seen, "Button");
			f.InputComboBoxSelectedIndexChanged += Log(seen, "Combo");
			f.InputItemEnter += Log(seen, "Enter");
			f.InputItemLeave += Log(seen, "Leave");

			MyInputText name = Get<MyInputText>(f, "CustomerName");
			// Key events are raised on the inner TextBox, yet the expected entries give the field
			// CustomerName as the sender.
			Raise(Part(name, typeof(TextBox)), "OnKeyDown", new KeyEventArgs(Keys.A));
			Raise(Part(name, typeof(TextBox)), "OnKeyPress", new KeyPressEventArgs('a'));
			TypeAndLeave(name, "新名称");
			Raise(name, "OnEnter", EventArgs.Empty);
			Raise(name, "OnLeave", EventArgs.Empty);
			// The click on the lookup button is answered with Cancel. Both a Help and a Consult
			// entry for RegionCode are expected from it.
			TestHost.Answer(DialogResult.Cancel, delegate { Raise(Part(Get<Control>(f, "RegionCode"), typeof(Button)), "OnClick", EventArgs.Empty); });
			Get<InputCheckBox>(f, "IsActive").Checked = false;
			Get<MyRadioButton>(f, "rbPerson").Checked = true;
			Raise(Get<Control>(f, "btnExtra"), "OnClick", EventArgs.Empty);
			Get<InputComboBox>(f, "CustomerLevel").SelectedIndex = 2;

			FrmBill b = Open<FrmBill>("FrmBill", -1);
			// The state is set after Show, and the grid edits below depend on it.
			b.OperationState = 1;
			b.InputGridCellEditChange += Log(seen, "Cell").Invoke;
			b.InputGridBeforeCellValidityCheck += Log(seen, "CellValidity").Invoke;
			b.InputGridBeforeCellShowConsult += Log(seen, "CellConsult").Invoke;
			b.InputGridRowEditChange += Log(seen, "Row").Invoke;
			b.InputGridBeforeRowColChange += Log(seen, "BeforeRowCol").Invoke;
			b.InputGridAfterRowColChange += Log(seen, "AfterRowCol").Invoke;
			b.InputGridBeforeInsertRow += Log(seen, "Insert").Invoke;
			b.InputGridBeforeDeleteRow += Log(seen, "Delete").Invoke;
			GridInput g = Get<GridInput>(b, "Grid");
			// Selecting the cell first makes the row and column change events fire before the edit
			// starts.
			g.Select(1, g.Cols["Qty"].Index);
			Edit(g, 1, "Qty", "10");
			Assert.Equal(15m, Convert.ToDecimal(g[1, "Amount"]));		// the edited cell's formula ran
			Edit(g, 3, "GoodsCode", "G002");
			Assert.Null(g[4, "GoodsCode"]);								// typing into the empty row adds the next one
			// One fixed row and four editable rows put the sum row at 5.
			Assert.Equal(5, SumRow(g));
			g.Select(2, g.Cols["GoodsCode"].Index);
			// Reads the delegate kept in C1FlexGridBase's non-public field CellButtonClick and
			// calls it directly, in place of a mouse click on the cell's button. The value is null
			// if no handler is attached.
			RowColEventHandler button = (RowColEventHandler)typeof(C1FlexGridBase).GetField("CellButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(g);
			TestHost.Answer(DialogResult.Cancel, delegate { button(g, new RowColEventArgs(2, g.Col)); });
			// The Insert and Delete keys go through OnKeyDown and should fire the before-insert
			// and before-delete row events.
			Raise(g, "OnKeyDown", new KeyEventArgs(Keys.Insert));
			Raise(g, "OnKeyDown", new KeyEventArgs(Keys.Delete));

			// Contains is used rather than an exact sequence, so the order of the events and any
			// extra entries are not checked.
			foreach (string s in new string[] { "KeyDown:CustomerName", "KeyPress:CustomerName", "Validity:CustomerName", "Changed:CustomerName",
				"Enter:CustomerName", "Leave:CustomerName", "Help:RegionCode", "Consult:RegionCode", "Check:IsActive", "Radio:rbPerson",
				"Button:btnExtra", "Combo:CustomerLevel", "Cell:Grid", "CellValidity:Grid", "CellConsult:Grid", "Row:Grid",
				"BeforeRowCol:Grid", "AfterRowCol:Grid", "Insert:Grid", "Delete:Grid" })
				Assert.Contains(s, seen);
		}

		[Fact]
		public void Formulas_AChangedFieldRecomputesUnlessItsTextDoesNotParse()
		{
			// Without a file name, Connect uses the example database alone.
			TestHost.Connect();
			FrmCommonlyInput f = Open<FrmCommonlyInput>("FrmCommonlyInput", -1);
			// Leaving CreditLimit runs the formula that fills Deposit: 2000 gives 200.00, and both
			// fields show two decimals.
			TypeAndLeave(Get<MyInputText>(f, "CreditLimit"), "2000");
			Assert.Equal("200.00", Get<MyInputText>(f, "Deposit").Text);
			// text that doesn't parse as a number is refused: the old value comes back and no formula runs
			TypeAndLeave(Get<MyInputText>(f, "CreditLimit"), "12a");
			Assert.Equal("2000.00", Get<MyInputText>(f, "CreditLimit").Text);
			Assert.Equal("200.00", Get<MyInputText>(f, "Deposit").Text);
		}

		[Fact]
		public void CommonlyInput_AddEditBrowseSetCaptionResetFocusAndControlStates()
		{
			TestHost.Connect();
			FrmCommonlyInput f = Open<FrmCommonlyInput>("FrmCommonlyInput", -1);
			MyInputText code = Get<MyInputText>(f, "CustomerCode");
			MyInputText name = Get<MyInputText>(f, "CustomerName");
			Application.DoEvents();
			Assert.Same(name, f.ActiveControl);				// edit state: the focus goes through the tab page to DefaultFocus
			// ProcessTabKey(false) moves the focus backwards, as Shift+Tab does. It is protected
			// on ContainerControl, so it is called by reflection.
			typeof(ContainerControl).GetMethod("ProcessTabKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { false });
			Application.DoEvents();
			Assert.Same(f.SaveButton, f.ActiveControl);		// Shift+Tab leaves the tab control backwards
			// In this state the key field CustomerCode is read-only while CustomerName can be
			// edited; Deposit is read-only as well.
			Assert.True(code.ReadOnly);
			Assert.False(name.ReadOnly);
			Assert.True(Get<MyInputText>(f, "Deposit").ReadOnly);
			int iChanges = 0;
			// Counts OperationStateChange raises; the two state changes below must give exactly
			// two.
			f.OperationStateChange += delegate { iChanges++; };

			// Switching to state 2 retitles the form and shows the stored name of the record.
			f.OperationState = 2;
			Assert.Equal("客户资料---浏览", f.Text);
			Assert.Equal("上海华联商贸有限公司", name.Text);
			// The focus is moved away first, so the check below proves that state 0 itself puts
			// the focus back on the default field. State 0 also empties the text fields and the
			// combo value.
			f.SaveButton.Focus();
			f.OperationState = 0;
			Assert.Equal("客户资料---新增", f.Text);
			Assert.Equal("", name.Text);
			Assert.Equal("", Get<InputComboBox>(f, "CustomerLevel").Value);
			Assert.Same(name, f.ActiveControl);
			Assert.Equal(2, iChanges);

			// Here the state is set before Show, which the caption and enabled-state checks rely
			// on.
			FrmCommonlyInput browse = Open<FrmCommonlyInput>("FrmCommonlyInput", 2);
			Assert.Equal("客户资料---浏览", browse.Text);
			Assert.True(Get<MyInputText>(browse, "CustomerName").ReadOnly);
			Assert.False(Get<InputCheckBox>(browse, "IsActive").Enabled);
			Assert.True(browse.SaveButton.Enabled);			// StateBrowse
		}

		[Fact]
		public void Focus_TheLookupButtonAndTheCellEditorKeepTheFieldsLeaveCheckOff()
		{
			TestHost.Connect();
			List<string> seen = new List<string>();
			FrmCommonlyInput f = Open<FrmCommonlyInput>("FrmCommonlyInput", -1);
			f.InputTextTextChangedLeave += Log(seen, "Changed");
			MyInputText region = Get<MyInputText>(f, "RegionCode");
			// After "0" is typed, moving the focus onto the field's own lookup button raises no
			// message and no change event.
			Part(region, typeof(TextBox)).Focus();
			Part(region, typeof(TextBox)).Text = "0";
			Assert.Empty(TestHost.Answer(DialogResult.OK, delegate { Part(region, typeof(Button)).Focus(); Application.DoEvents(); }));
			Assert.Empty(seen);
			TestHost.Answer(DialogResult.Cancel, delegate { Raise(Part(region, typeof(Button)), "OnClick", EventArgs.Empty); });
			Assert.True(Part(region, typeof(TextBox)).Focused);			// a cancelled lookup gives the focus back to the box
			// Moving to another field, Phone, runs the check. The message quotes the refused
			// value, and the change event is logged exactly once.
			Assert.Contains("\"0\"无效", TestHost.Answer(DialogResult.OK, delegate { Get<MyInputText>(f, "Phone").Focus(); Application.DoEvents(); })[0]);
			Assert.Equal(new string[] { "Changed:RegionCode" }, seen.ToArray());

			FrmBill b = Open<FrmBill>("FrmBill", -1);
			b.OperationState = 1;
			b.InputItemEnter += Log(seen, "Enter");
			b.InputItemLeave += Log(seen, "Leave");
			GridInput g = Get<GridInput>(b, "Grid");
			seen.Clear();
			// Log is cleared first, so only the grid's own Enter and Leave appear below.
			g.Focus();
			g.StartEditing(1, g.Cols["Qty"].Index);
			Application.DoEvents();
			g.Editor.Text = "10";
			g.FinishEditing();
			Application.DoEvents();
			// A finished cell edit logs no Leave, because the focus stays with the grid.
			Assert.True(g.Focused);							// the focus went straight back to the grid
			g.StartEditing(1, g.Cols["Price"].Index);
			g.Editor.Text = "99";
			Part(Get<MyInputText>(b, "Remark"), typeof(TextBox)).Focus();		// a click on another field during an edit
			Application.DoEvents();
			// The whole edit logs one Enter and one Leave for the grid. The pending editor text 99
			// is committed when the focus moves away, and Remark ends up holding the focus.
			Assert.Equal(new string[] { "Enter:Grid", "Leave:Grid", "Enter:Remark" }, seen.ToArray());
			Assert.Equal(99m, Convert.ToDecimal(g[1, "Price"]));
			Assert.True(Get<MyInputText>(b, "Remark").ContainsFocus);
			seen.Clear();
			g.Focus();
			g.StartEditing(1, g.Cols["GoodsCode"].Index);
			g.Editor.Text = "G999";
			// G999 is refused with a message. The logged order below shows the focus went back
			// into the grid and out again to Remark.
			Assert.Contains("\"G999\"无效", TestHost.Answer(DialogResult.OK, delegate { Part(Get<MyInputText>(b, "Remark"), typeof(TextBox)).Focus(); Application.DoEvents(); })[0]);
			Assert.Equal(new string[] { "Leave:Remark", "Enter:Grid", "Leave:Grid", "Enter:Remark" }, seen.ToArray());		// a refused value leaves the grid too
		}

		[Fact]
		public void CommonlyInput_UpdateQueryConditionTakesTheKeyFields()
		{
			TestHost.Connect();
			FrmCommonlyInput f = Open<FrmCommonlyInput>("FrmCommonlyInput", -1);
			// The extra field CustomerLevel joins the condition after the key field, giving two
			// rows.
			f.QueryConditionComObjectCode = "CustomerLevel";
			f.UpdateQueryCondition();
			Assert.Equal(2, f.QueryCondition.Rows.Count);
			Assert.Equal("CustomerCode=C001", f.QueryCondition.Rows[0]["Name"] + "=" + f.QueryCondition.Rows[0]["Value"]);
			Assert.Equal("CustomerLevel=A", f.QueryCondition.Rows[1]["Name"] + "=" + f.QueryCondition.Rows[1]["Value"]);
			Assert.Equal("北京京华百货", f.QueryData.Rows[1]["CustomerName"]);
			f.QueryCondition.Rows[0]["Value"] = "C002";
			f.QueryCondition.Rows[1]["Value"] = "B";
			// After the condition is rewritten to C002 and B, FindCurrentRecordNo returns the
			// matching QueryData row itself, the second row, rather than its number.
			Assert.Same(f.QueryData.Rows[1], f.FindCurrentRecordNo());

			// With an unknown key field name and no extra field, the condition keeps one row,
			// whose Name is DBNull.
			f.QueryConditionObjectCode = "NoField";
			f.QueryConditionComObjectCode = "";
			f.UpdateQueryCondition();
			Assert.Equal(1, f.QueryCondition.Rows.Count);
			Assert.Equal(DBNull.Value, f.QueryCondition.Rows[0]["Name"]);
		}

		[Fact]
		public void CommonlyInput_GetDataReadsTheFields()
		{
			TestHost.Connect("form-input.sql");
			FrmCommonlyInput f = Open<FrmCommonlyInput>("FrmCommonlyInput", -1);
			Get<MyInputText>(f, "CustomerName").Text = "新名称";

			DataSet ds = new AccessDataSet().CreatInDataSet("CustomerUpdate");
			// Fills the request: AccessInfo stays the first table, the grid adds an empty
			// BillDetail table, and the fields fill one row of BaseSetDataTable.
			f.CommonlyInputGetData(ds);
			Assert.Equal("AccessInfo", ds.Tables[0].TableName);
			Assert.Equal(0, ds.Tables["BillDetail"].Rows.Count);		// the grid's table
			DataRow dr = ds.Tables["BaseSetDataTable"].Rows[0];
			Assert.Equal("C001|新名称|A|1", dr["CustomerCode"] + "|" + dr["CustomerName"] + "|" + dr["CustomerLevel"] + "|" + dr["CustomerType"]);
		}

		[Fact]
		public void CommonlyInput_UpdateQueryDataReplacesTheEditedRowAndAddsANewOne()
		{
			TestHost.Connect();
			FrmCommonlyInput f = Open<FrmCommonlyInput>("FrmCommonlyInput", -1);
			Get<MyInputText>(f, "CustomerName").Text = "华联商贸";
			// A save in this state raises no message and changes C001's row in QueryData in place,
			// so the row count stays at 5.
			Assert.Empty(TestHost.Answer(DialogResult.OK, delegate { Raise(f.SaveButton, "OnClick", EventArgs.Empty); }));
			Assert.Equal(5, f.QueryData.Rows.Count);
			Assert.Equal("华联商贸", f.QueryData.Rows[0]["CustomerName"]);
			// a saved record that QueryData doesn't hold leaves it as it is
			DataTable dtAll = f.QueryData;
			// Clone copies only the schema, so QueryData is empty during this save and stays empty
			// after it.
			f.QueryData = dtAll.Clone();
			Assert.Empty(TestHost.Answer(DialogResult.OK, delegate { Raise(f.SaveButton, "OnClick", EventArgs.Empty); }));
			Assert.Equal(0, f.QueryData.Rows.Count);
			f.QueryData = dtAll;

			// In state 0 the saved record is appended as a sixth row, and its RegionName shows 华南
			// although only the code 03 was typed.
			f.OperationState = 0;
			Get<MyInputText>(f, "CustomerCode").Text = "C006";
			Get<MyInputText>(f, "CustomerName").Text = "新客户";
			Get<MyInputText>(f, "RegionCode").Text = "03";
			Assert.Empty(TestHost.Answer(DialogResult.OK, delegate { Raise(f.SaveButton, "OnClick", EventArgs.Empty); }));
			Assert.Equal(6, f.QueryData.Rows.Count);
			DataRow dr = f.QueryData.Rows[5];
			Assert.Equal("C006|新客户|华南", dr["CustomerCode"] + "|" + dr["CustomerName"] + "|" + dr["RegionName"]);
		}

		[Fact]
		public void CommonlyInput_ClosesWhenOperationIsNotAllowed()
		{
			TestHost.Connect();
			// The form is built without Open so that IsAllowOperation can be cleared before Show.
			// Refresh and DoEvents let its start-up code run; closing a shown form disposes it.
			FrmCommonlyInput f = (FrmCommonlyInput)Example.Host.CreateForm("FrmCommonlyInput");
			_Forms.Add(f);
			f.IsAllowOperation = false;
			f.Show();
			f.Refresh();
			Application.DoEvents();
			Assert.True(f.IsDisposed);
		}

		[Fact]
		public void CodeScheme_GetCodeSchemeShowsEachLevelAsAsterisks()
		{
			TestHost.Connect();
			FrmCodeSchemeInput f = Open<FrmCodeSchemeInput>("FrmCodeSchemeInput", -1);
			// Each digit of CodeScheme becomes that many asterisks followed by a space: 4, 2, 2
			// give "**** ** ** ".
			Assert.Equal("422", f.CodeScheme);
			Assert.Equal("**** ** ** ", Get<Control>(f, "lblCodeScheme").Text);
		}

		[Fact]
		public void Design_TheLookAlikesArePlaced()
		{
			TestHost.Connect();
			Form f = new Form();
			_Forms.Add(f);
			CommonProcess cp = new CommonProcess();
			// With bDesign set, InputControlInitialize builds design look-alikes. The combo and
			// numeric fields become their Design types at the same bounds, the date and picture
			// fields have Design set, the lookup SQL is empty, and the save button stays an
			// XPButton.
			cp.bDesign = true;
			DataSet ds = Layout("CustomerInput");
			cp.InputControlInitialize(f, ds.Tables["InputControlList"], 0, ds);
			Control level = Get<Control>(f, "CustomerLevel");
			Control days = Get<Control>(f, "CreditDays");
			Assert.IsType<InputComboBoxDesign>(level);
			Assert.Equal("grpBase", level.Parent.Name);
			Assert.Equal(new System.Drawing.Rectangle(312, 52, 90, 22), level.Bounds);
			Assert.IsType<HNumericUpDownDesign>(days);
			Assert.Equal("grpCredit", days.Parent.Name);
			Assert.Equal(new System.Drawing.Rectangle(80, 52, 80, 22), days.Bounds);
			Assert.True(Get<HDateTimePicker>(f, "OpenDate").Design);
			Assert.True(Get<HPictureBox>(f, "Photo").Design);
			Assert.Equal("", Get<MyInputText>(f, "RegionCode").ConsultSql);
			Assert.IsType<XPButton>(Get<Control>(f, "SaveButton"));

			// A second layout is loaded into the same form, and its grid keeps the top-left
			// anchor.
			ds = Layout("SalesBill");
			cp.InputControlInitialize(f, ds.Tables["InputControlList"], 0, ds);
			Assert.Equal(AnchorStyles.Top | AnchorStyles.Left, Get<GridInput>(f, "Grid").Anchor);
		}
	}
}
