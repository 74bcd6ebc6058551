/*
 * Adds a print toolbar (setup, print, preview and a separator) and a title picture box to list
 * forms, and sends each toolbar click to inherited print routines along with the form's style
 * code. Before preview or print, the form picks the grid to print. It uses the control named by
 * PrintGridName when that is set. Otherwise it uses a control named gridQuery1, and failing that
 * the inner grid of a control named gridQueryPagination1. ShowPrintButton hides or shows all four
 * toolbar items together.
 */
namespace IXVIDEX.Win.Frm
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing.Printing;

	using IXVIDEX.Win.Common;	

	public class FrmBaseList : FrmBaseInput
	{
		private System.Windows.Forms.Panel panel1;
		public System.Windows.Forms.ToolBar toolBarBase;
		private System.Windows.Forms.ToolBarButton PrintSetButton;
		private System.Windows.Forms.ToolBarButton PrintButton;
		private System.Windows.Forms.ToolBarButton PrintViewButton;
		private System.Windows.Forms.ToolBarButton toolBarButton;
		public System.Windows.Forms.ImageList imageListBase;
		/// <summary>
		/// Starts hidden and is docked under the toolbar panel.
		/// </summary>
		public System.Windows.Forms.PictureBox TitleBar;
		private System.ComponentModel.IContainer components;

		#region 定义变量
		private string _InputControlsStylesCode = string.Empty;
		private string _ReportCode = string.Empty;
		/// <summary>
		/// Starts true to match the toolbar buttons, which are visible when created; the setter
		/// relies on this when it skips unchanged values.
		/// </summary>
		private bool _ShowPrintButton = true;
		private string _PrintGridName = string.Empty;
		#endregion

		public FrmBaseList()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmBaseList));
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolBarBase = new System.Windows.Forms.ToolBar();
			this.PrintSetButton = new System.Windows.Forms.ToolBarButton();
			this.PrintButton = new System.Windows.Forms.ToolBarButton();
			this.PrintViewButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton = new System.Windows.Forms.ToolBarButton();
			this.imageListBase = new System.Windows.Forms.ImageList(this.components);
			this.TitleBar = new System.Windows.Forms.PictureBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(230)), ((System.Byte)(230)), ((System.Byte)(230)));
			this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
			this.panel1.Controls.Add(this.toolBarBase);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(424, 42);
			this.panel1.TabIndex = 12;
			// 
			// toolBarBase
			// 
			this.toolBarBase.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.toolBarBase.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							this.PrintSetButton,
																							this.PrintButton,
																							this.PrintViewButton,
																							this.toolBarButton});
			this.toolBarBase.ButtonSize = new System.Drawing.Size(37, 39);
			this.toolBarBase.Divider = false;
			this.toolBarBase.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBarBase.DropDownArrows = true;
			this.toolBarBase.ImageList = this.imageListBase;
			this.toolBarBase.Location = new System.Drawing.Point(10, 1);
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.ShowToolTips = true;
			this.toolBarBase.Size = new System.Drawing.Size(425, 43);
			this.toolBarBase.TabIndex = 13;
			this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarBase_ButtonClick);
			// 
			// PrintSetButton
			// 
			this.PrintSetButton.ImageIndex = 1;
			this.PrintSetButton.Tag = "PrintSetButton";
			this.PrintSetButton.Text = "设置";
			this.PrintSetButton.ToolTipText = "打印设置";
			// 
			// PrintButton
			// 
			this.PrintButton.ImageIndex = 0;
			this.PrintButton.Tag = "PrintButton";
			this.PrintButton.Text = "打印";
			this.PrintButton.ToolTipText = "打印当前表格内容";
			// 
			// PrintViewButton
			// 
			this.PrintViewButton.ImageIndex = 2;
			this.PrintViewButton.Tag = "PrintViewButton";
			this.PrintViewButton.Text = "预览";
			this.PrintViewButton.ToolTipText = "打印预览";
			// 
			// toolBarButton
			// 
			this.toolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// imageListBase
			// 
			this.imageListBase.ColorDepth = ColorDepth.Depth32Bit;
			this.imageListBase.ImageSize = new System.Drawing.Size(20, 20);
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			this.imageListBase.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(221)), ((System.Byte)(231)));
			// 
			// TitleBar
			// 
			this.TitleBar.BackColor = System.Drawing.Color.White;
			this.TitleBar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.TitleBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.TitleBar.Image = ((System.Drawing.Image)(resources.GetObject("TitleBar.Image")));
			this.TitleBar.Location = new System.Drawing.Point(0, 42);
			this.TitleBar.Name = "TitleBar";
			this.TitleBar.Size = new System.Drawing.Size(424, 62);
			this.TitleBar.TabIndex = 14;
			this.TitleBar.TabStop = false;
			this.TitleBar.Visible = false;
			// 
			// FrmBaseList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(424, 273);
			this.Controls.Add(this.TitleBar);
			this.Controls.Add(this.panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FrmBaseList";
			this.Text = "FrmBaseList";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region 定义属性
		/// <summary>
		/// 获取设置控件组外观编码
		/// </summary>
		[Category("新增")]
		[Browsable(true)]
		[Description("控件组外观编码")]
		public string InputControlsStylesCode
		{
			get
			{
				return _InputControlsStylesCode;
			}
			set
			{
				_InputControlsStylesCode = value; 
			}
		}

		/// <summary>
		/// 获取设置启动打印按钮
		/// </summary>
		[Category("新增")]
		[Browsable(true)]
		[Description("启动打印按钮")]
		public bool ShowPrintButton
		{
			get
			{
				return _ShowPrintButton;
			}
			set
			{
				// Assigning the current value does nothing, so button visibility changes only on a
				// real change; the separator is hidden or shown with the three buttons.
				if (_ShowPrintButton != value)
				{
					_ShowPrintButton = value;
					if (!value)
					{
						PrintSetButton.Visible = false;
						PrintButton.Visible = false;
						PrintViewButton.Visible = false;
						toolBarButton.Visible = false;
					}
					else
					{
						PrintSetButton.Visible = true;
						PrintButton.Visible = true;
						PrintViewButton.Visible = true;
						toolBarButton.Visible = true;
					}
				}
			}
		}

		/// <summary>
		/// 获取设置打印Grid名称
		/// </summary>
		[Category("新增")]
		[Browsable(true)]
		[Description("打印Grid名称")]
		public string PrintGridName
		{
			get
			{
				return _PrintGridName;
			}
			set
			{
				_PrintGridName = value;
			}
		}
		#endregion

		#region 打印控制
		#region 处理打印按钮
		private void toolBarBase_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Buttons are matched by reference; a click on any other toolbar button, the separator
			// included, does nothing here.
			if ( e.Button.Equals(PrintSetButton) )
			{
				PrintSetButtonOperation();
			}
			else if ( e.Button.Equals(PrintViewButton) )
			{
				PrintViewButtonOperation();
			}
			else if( e.Button.Equals(PrintButton) )
			{
				PrintButtonOperation();
			}
		}

		/// <summary>
		/// 打印设置
		/// </summary>
		private void PrintSetButtonOperation()
		{
			PrintSetupOperation(InputControlsStylesCode);
		}

		/// <summary>
		/// 打印预览操作
		/// </summary>
		private void PrintViewButtonOperation()
		{
			Control BaseGrid;
			// A name of only spaces counts as unset; a set name is trimmed before the lookup, so "
			// grid2 " finds grid2.
			if (PrintGridName.Trim() == string.Empty)
			{
				BaseGrid = CommonFunction.FindControl(this,"gridQuery1");

				if (BaseGrid == null)
				{
					BaseGrid = CommonFunction.FindControl(this,"gridQueryPagination1");
					// If neither is found, the null control is passed on as for a misspelled name.
					if (BaseGrid != null) BaseGrid = ((IXVIDEX.Win.UserControl.GridQueryPagination)BaseGrid).Grid;
				}
			}
			else
			{
				BaseGrid = CommonFunction.FindControl(this,PrintGridName.Trim());
			}

			PrintViewOperation(InputControlsStylesCode,BaseGrid);
		}

		/// <summary>
		/// 打印操作
		/// </summary>
		private void PrintButtonOperation()
		{
			// Uses the same grid choice as PrintViewButtonOperation, so a change to the lookup
			// order belongs in both methods.
			Control BaseGrid;
			if (PrintGridName.Trim() == string.Empty)
			{
				BaseGrid = CommonFunction.FindControl(this,"gridQuery1");

				if (BaseGrid == null)
				{
					BaseGrid = CommonFunction.FindControl(this,"gridQueryPagination1");
					if (BaseGrid != null) BaseGrid = ((IXVIDEX.Win.UserControl.GridQueryPagination)BaseGrid).Grid;
				}
			}
			else
			{
				BaseGrid = CommonFunction.FindControl(this,PrintGridName.Trim());
			}

			PrintOperation(InputControlsStylesCode,BaseGrid);
		}
		#endregion
		#endregion

	}
}
