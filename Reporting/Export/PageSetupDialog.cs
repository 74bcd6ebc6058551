/*
 * A dialog that edits a report template's title, paper, orientation and margins. OnLoad decodes
 * the ReportFile from the first row of the template table, or from the global System_Report table
 * when none is given, into dsTemplate and fills the controls. OK writes the controls back into
 * dsTemplate and re-encodes it into ReportFile, creating the table or its row when missing. Cancel
 * leaves everything unchanged.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IXVIDEX.Win.Reporting.Basics;

namespace IXVIDEX.Win.Reporting.Export
{
	/// <summary>
	/// 报表页面设置：纸张、方向、边距、标题，确定时写回ReportFile
	/// </summary>
	public class PageSetupDialog : Form
	{
		private string _GroupInputCode = string.Empty;	//组录入代码
		private DataTable _ReportTemplate = null;		//System_Report(GroupInputCode, ReportFile)
		/// <summary>
		/// Holds the decoded template between OnLoad and the OK click.
		/// </summary>
		private DataSet dsTemplate;

		private TextBox txtTitle = new TextBox();
		private ComboBox cboPaper = new ComboBox();
		private RadioButton rbPortrait = new RadioButton();
		private RadioButton rbLandscape = new RadioButton();
		private NumericUpDown nudLeft = new NumericUpDown();
		private NumericUpDown nudTop = new NumericUpDown();
		private NumericUpDown nudRight = new NumericUpDown();
		private NumericUpDown nudBottom = new NumericUpDown();
		private Button btnOK = new Button();
		private Button btnCancel = new Button();

		public PageSetupDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 组录入代码
		/// </summary>
		public string GroupInputCode
		{
			get
			{
				return _GroupInputCode;
			}
			set
			{
				_GroupInputCode = value;
			}
		}

		/// <summary>
		/// 报表模板表(GroupInputCode, ReportFile)
		/// </summary>
		public DataTable ReportTemplate
		{
			get
			{
				return _ReportTemplate;
			}
			set
			{
				_ReportTemplate = value;
			}
		}

		private void InitializeComponent()
		{
			this.Text = "页面设置";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ClientSize = new Size(330, 230);

			AddLabel("标题", 12, 15);
			txtTitle.Name = "txtTitle";
			txtTitle.SetBounds(90, 12, 225, 21);
			AddLabel("纸张", 12, 45);
			cboPaper.Name = "cboPaper";
			cboPaper.DropDownStyle = ComboBoxStyle.DropDownList;
			cboPaper.Items.AddRange(ExportPrinterDocument.PaperNames);
			cboPaper.SetBounds(90, 42, 120, 21);
			AddLabel("方向", 12, 75);
			rbPortrait.Name = "rbPortrait";
			rbPortrait.Text = "纵向";
			rbPortrait.SetBounds(90, 72, 70, 21);
			rbLandscape.Name = "rbLandscape";
			rbLandscape.Text = "横向";
			rbLandscape.SetBounds(170, 72, 70, 21);
			AddLabel("边距(毫米)", 12, 105);
			AddMargin("左", "nudLeft", nudLeft, 90, 105);
			AddMargin("右", "nudRight", nudRight, 210, 105);
			AddMargin("上", "nudTop", nudTop, 90, 140);
			AddMargin("下", "nudBottom", nudBottom, 210, 140);

			btnOK.Name = "btnOK";
			btnOK.Text = "确定";
			btnOK.DialogResult = DialogResult.OK;
			btnOK.SetBounds(150, 190, 75, 25);
			btnOK.Click += new EventHandler(btnOK_Click);
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "取消";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.SetBounds(240, 190, 75, 25);
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
			this.Controls.AddRange(new Control[] { txtTitle, cboPaper, rbPortrait, rbLandscape, btnOK, btnCancel });
		}

		private void AddLabel(string sText, int x, int y)
		{
			Label label = new Label();
			label.Text = sText;
			label.SetBounds(x, y, 75, 21);
			this.Controls.Add(label);
		}

		private void AddMargin(string sText, string sName, NumericUpDown nud, int x, int y)
		{
			Label label = new Label();
			label.Text = sText;
			label.SetBounds(x, y + 3, 20, 21);
			nud.Name = sName;
			// Margins run from 0 to 100 mm; OnLoad assigns template values directly to Value, so a
			// stored margin outside that range throws when the dialog loads.
			nud.Maximum = 100;
			nud.SetBounds(x + 22, y, 60, 21);
			this.Controls.Add(label);
			this.Controls.Add(nud);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// 无模板时取预览所用的全局模板(StaticVariable.dsReportData的System_Report)
			DataSet dsReport = IXVIDEX.Win.Common.StaticVariable.dsReportData;
			// When this fallback is taken, the OK click rewrites the shared global table itself
			// rather than a copy.
			if (_ReportTemplate == null && dsReport != null && dsReport.Tables["System_Report"] != null)
				_ReportTemplate = dsReport.Tables["System_Report"];
			string sReportFile = string.Empty;
			if (_ReportTemplate != null && _ReportTemplate.Rows.Count > 0)
				sReportFile = _ReportTemplate.Rows[0]["ReportFile"].ToString();
			dsTemplate = TemplateStructure.FromReportFile(sReportFile);
			DataRow dr = dsTemplate.Tables["ReportTemplate"].Rows[0];
			txtTitle.Text = dr["Title"].ToString();
			// A paper name the list doesn't contain selects the first entry, A4.
			cboPaper.SelectedIndex = Math.Max(0, cboPaper.Items.IndexOf(dr["PaperName"].ToString()));
			rbLandscape.Checked = Convert.ToBoolean(dr["Landscape"]);
			// Both radio buttons sit directly on the form, so they are mutually exclusive and
			// exactly one is checked.
			rbPortrait.Checked = !rbLandscape.Checked;
			nudLeft.Value = Convert.ToInt32(dr["MarginLeft"]);
			nudTop.Value = Convert.ToInt32(dr["MarginTop"]);
			nudRight.Value = Convert.ToInt32(dr["MarginRight"]);
			nudBottom.Value = Convert.ToInt32(dr["MarginBottom"]);
		}

		/// <summary>
		/// 写回模板，无模板表时新建
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			// The button's DialogResult closes the dialog after this handler returns, so the
			// caller sees the updated table through the ReportTemplate property.
			DataRow dr = dsTemplate.Tables["ReportTemplate"].Rows[0];
			dr["Title"] = txtTitle.Text;
			dr["PaperName"] = cboPaper.Text;
			dr["Landscape"] = rbLandscape.Checked;
			dr["MarginLeft"] = (int)nudLeft.Value;
			dr["MarginTop"] = (int)nudTop.Value;
			dr["MarginRight"] = (int)nudRight.Value;
			dr["MarginBottom"] = (int)nudBottom.Value;
			if (_ReportTemplate == null)
			{
				_ReportTemplate = new DataTable("System_Report");
				_ReportTemplate.Columns.Add("GroupInputCode");
				_ReportTemplate.Columns.Add("ReportFile");
			}
			if (_ReportTemplate.Rows.Count == 0)
				_ReportTemplate.Rows.Add(_ReportTemplate.NewRow());
			_ReportTemplate.Rows[0]["GroupInputCode"] = _GroupInputCode;
			_ReportTemplate.Rows[0]["ReportFile"] = TemplateStructure.ToReportFile(dsTemplate);
		}
	}
}
