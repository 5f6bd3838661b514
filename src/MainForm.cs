/*
 * Loads a log file into one LogFile object, lets the user filter it through toolbar combo boxes
 * and a date dialog, and opens MDI child views that each take that same LogFile. ToolClick handles
 * every menu and toolbar command by tool key. AfterToolCloseup writes combo choices back into the
 * LogFile, whose dataUpdated event refreshes the date range text. After each load,
 * populateLogFileData must run to bind the filter lists and re-enable the commands InitGUIControls
 * disabled. Save writes the window size, window place, the LogFile and the serializable views to a
 * SOAP file, and Open reads them back in that order through SessionBinder.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.Printing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;

namespace LicenseLogAnalysis
{
	public class MainForm : System.Windows.Forms.Form
	{
		const string aboutMessage = "Sentinal LM Log Analysis\n\n" +
														    " A.00.00\n\n" + // Product Version
															"Copyright Agilent 2005";

		#region DockAreas
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _MainForm_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _MainForm_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _MainForm_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _MainForm_Toolbars_Dock_Area_Bottom;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea ultraToolbarsDockArea1;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea ultraToolbarsDockArea2;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea ultraToolbarsDockArea3;
		#endregion
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Shared by every view and filter; null until the first log is opened or a session is
		/// restored, which is why the commands that read it start disabled.
		/// </summary>
		private LogFile logFile;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private Infragistics.Win.Printing.UltraPrintDocument ultraPrintDocument1;
		private System.Windows.Forms.PrintDialog printDialog1;
		private System.Windows.Forms.PageSetupDialog pageSetupDialog1;
		/// <summary>
		/// One date dialog lasts for the form's whole life and is only shown again after that, so
		/// its dates carry over between uses; as an MDI child it also appears in MdiChildren.
		/// </summary>
		private datePickerForm dateForm;
		/// <summary>
		/// Path of the current session file; while it is null, Save asks for a name through SaveAs.
		/// </summary>
		private string fileName = null;
		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.IsMdiContainer = true;
			// Attached here because the designer code wires only ToolClick; without it, combo
			// choices would never reach the LogFile.
			ultraToolbarsManager.AfterToolCloseup += new ToolDropdownEventHandler(this.ultraToolbarsManager_AfterToolCloseup);
			
			// Must follow InitializeComponent: it looks tools up by key in the manager, and those
			// keys exist only once the designer code has added them.
			InitGUIControls();
			dateForm = new datePickerForm();
			dateForm.MdiParent = this;		
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new MainForm());
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are disposed only on an explicit Dispose call, not from the
			// finalizer path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("UltraToolbar");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool3 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("File");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool4 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Edit");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool5 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("View");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool6 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Window");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool7 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Help");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool8 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Date");
			Infragistics.Win.UltraWinToolbars.TextBoxTool textBoxTool1 = new Infragistics.Win.UltraWinToolbars.TextBoxTool("txtDateRange");
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar2 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("UltraToolbarFilters");
			Infragistics.Win.UltraWinToolbars.LabelTool labelTool1 = new Infragistics.Win.UltraWinToolbars.LabelTool("lblUser");
			Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool1 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("cmboUser");
			Infragistics.Win.UltraWinToolbars.LabelTool labelTool2 = new Infragistics.Win.UltraWinToolbars.LabelTool("Host:");
			Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool2 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("cmboHost");
			Infragistics.Win.UltraWinToolbars.LabelTool labelTool3 = new Infragistics.Win.UltraWinToolbars.LabelTool("lblProduct");
			Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool3 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("cmboProduct");
			Infragistics.Win.UltraWinToolbars.LabelTool labelTool4 = new Infragistics.Win.UltraWinToolbars.LabelTool("lblOption");
			Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool4 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("cmboOption");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("PopupMenuTool1");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("File");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool60 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Open Log");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool61 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Open");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool62 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Save");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool63 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Save As");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool64 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnPrint");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print All");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool65 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print Preview");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool66 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Page Setup");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool9 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Edit");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool67 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Date Range");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool10 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("View");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool68 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Log Detail");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool69 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Licenses by Time Graph");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool70 = new Infragistics.Win.UltraWinToolbars.ButtonTool("License Usage by User");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool71 = new Infragistics.Win.UltraWinToolbars.ButtonTool("License Usage by Product");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool72 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Denials by Time");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool11 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Window");
			Infragistics.Win.UltraWinToolbars.MdiWindowListTool mdiWindowListTool1 = new Infragistics.Win.UltraWinToolbars.MdiWindowListTool("MDIWindowListTool");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool12 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Help");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool73 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Description");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool74 = new Infragistics.Win.UltraWinToolbars.ButtonTool("About");
			Infragistics.Win.UltraWinToolbars.LabelTool labelTool16 = new Infragistics.Win.UltraWinToolbars.LabelTool("User");
			Infragistics.Win.UltraWinToolbars.LabelTool labelTool17 = new Infragistics.Win.UltraWinToolbars.LabelTool("Host");
			Infragistics.Win.UltraWinToolbars.LabelTool labelTool18 = new Infragistics.Win.UltraWinToolbars.LabelTool("License");
			Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool5 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("cmboLicense");
			Infragistics.Win.ValueList valueList4 = new Infragistics.Win.ValueList(0);
			Infragistics.Win.UltraWinToolbars.MdiWindowListTool mdiWindowListTool2 = new Infragistics.Win.UltraWinToolbars.MdiWindowListTool("MDIWindowListTool");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Tile", "");
			Infragistics.Win.UltraWinToolbars.LabelTool labelTool19 = new Infragistics.Win.UltraWinToolbars.LabelTool("Cascade");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool75 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Open");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool76 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Date Range");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool77 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Licenses by Time Graph");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool78 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Description");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool79 = new Infragistics.Win.UltraWinToolbars.ButtonTool("About");
			Infragistics.Win.UltraWinToolbars.LabelTool labelTool20 = new Infragistics.Win.UltraWinToolbars.LabelTool("Option");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool80 = new Infragistics.Win.UltraWinToolbars.ButtonTool("License Usage by User");
			Infragistics.Win.UltraWinToolbars.LabelTool labelTool21 = new Infragistics.Win.UltraWinToolbars.LabelTool("lblUser");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool13 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("lblDate");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool81 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnSelectRange");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool82 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnFullRange");
			Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool6 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("cmboUser");
			Infragistics.Win.ValueList valueList6 = new Infragistics.Win.ValueList(0);
			Infragistics.Win.UltraWinToolbars.LabelTool labelTool22 = new Infragistics.Win.UltraWinToolbars.LabelTool("Host:");
			Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool7 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("cmboHost");
			Infragistics.Win.ValueList valueList7 = new Infragistics.Win.ValueList(0);
			Infragistics.Win.UltraWinToolbars.LabelTool labelTool23 = new Infragistics.Win.UltraWinToolbars.LabelTool("lblProduct");
			Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool8 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("cmboProduct");
			Infragistics.Win.ValueList valueList8 = new Infragistics.Win.ValueList(0);
			Infragistics.Win.UltraWinToolbars.LabelTool labelTool24 = new Infragistics.Win.UltraWinToolbars.LabelTool("lblOption");
			Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool9 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("cmboOption");
			Infragistics.Win.ValueList valueList9 = new Infragistics.Win.ValueList(0);
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool83 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnSelectRange");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool84 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnFullRange");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool85 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnPrint");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool14 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Date");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool86 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Select Range");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool87 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Full Range");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool88 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Select Range");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool89 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Full Range");
			Infragistics.Win.UltraWinToolbars.TextBoxTool textBoxTool2 = new Infragistics.Win.UltraWinToolbars.TextBoxTool("txtDateRange");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool90 = new Infragistics.Win.UltraWinToolbars.ButtonTool("License Usage by Product");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool91 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print Preview");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool92 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Page Setup");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool93 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print All");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool94 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Denials by Time");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool95 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Log Detail");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool96 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Save");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool97 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Open Log");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool98 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Save As");
			this.ultraToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._MainForm_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._MainForm_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._MainForm_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._MainForm_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.ultraToolbarsDockArea1 = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.ultraToolbarsDockArea2 = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.ultraToolbarsDockArea3 = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.ultraPrintDocument1 = new Infragistics.Win.Printing.UltraPrintDocument(this.components);
			this.printDialog1 = new System.Windows.Forms.PrintDialog();
			this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
			((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraToolbarsManager
			// 
			this.ultraToolbarsManager.DesignerFlags = 1;
			this.ultraToolbarsManager.DockWithinContainer = this;
			this.ultraToolbarsManager.ShowFullMenusDelay = 500;
			ultraToolbar1.DockedColumn = 0;
			ultraToolbar1.DockedRow = 0;
			ultraToolbar1.IsMainMenuBar = true;
			ultraToolbar1.Text = "UltraToolbar";
			ultraToolbar1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																							 popupMenuTool3,
																							 popupMenuTool4,
																							 popupMenuTool5,
																							 popupMenuTool6,
																							 popupMenuTool7,
																							 popupMenuTool8,
																							 textBoxTool1});
			ultraToolbar2.DockedColumn = 0;
			ultraToolbar2.DockedRow = 1;
			ultraToolbar2.Text = "UltraToolbarFilters";
			labelTool1.InstanceProps.Width = 56;
			labelTool2.InstanceProps.Width = 56;
			ultraToolbar2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																							  labelTool1,
																							  comboBoxTool1,
																							  labelTool2,
																							  comboBoxTool2,
																							  labelTool3,
																							  comboBoxTool3,
																							  labelTool4,
																							  comboBoxTool4});
			this.ultraToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
																												 ultraToolbar1,
																												 ultraToolbar2});
			this.ultraToolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			popupMenuTool1.SharedProps.Caption = "PopupMenuTool1";
			popupMenuTool2.SharedProps.Caption = "File";
			popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																							   buttonTool60,
																							   buttonTool61,
																							   buttonTool62,
																							   buttonTool63,
																							   buttonTool64,
																							   buttonTool1,
																							   buttonTool65,
																							   buttonTool66});
			popupMenuTool9.SharedProps.Caption = "Edit";
			popupMenuTool9.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																							   buttonTool67});
			popupMenuTool10.SharedProps.Caption = "View";
			popupMenuTool10.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																								buttonTool68,
																								buttonTool69,
																								buttonTool70,
																								buttonTool71,
																								buttonTool72});
			popupMenuTool11.SharedProps.Caption = "Window";
			popupMenuTool11.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																								mdiWindowListTool1});
			popupMenuTool12.SharedProps.Caption = "Help";
			popupMenuTool12.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																								buttonTool73,
																								buttonTool74});
			labelTool16.SharedProps.Caption = "User";
			labelTool17.SharedProps.Caption = "Host";
			labelTool18.SharedProps.Caption = "Product";
			valueList4.DropDownListMinWidth = 0;
			comboBoxTool5.ValueList = valueList4;
			mdiWindowListTool2.SharedProps.Caption = "MDIWindowListTool";
			stateButtonTool1.SharedProps.Caption = "Tile";
			labelTool19.SharedProps.Caption = "Cascade";
			buttonTool75.SharedProps.Caption = "Open";
			buttonTool76.SharedProps.Caption = "Date Range";
			buttonTool77.SharedProps.Caption = "Licenses by Time Graph";
			buttonTool78.SharedProps.Caption = "Description";
			buttonTool79.SharedProps.Caption = "About";
			labelTool20.SharedProps.Caption = "Option";
			buttonTool80.SharedProps.Caption = "License Usage by User";
			buttonTool80.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
			labelTool21.SharedProps.Caption = "User:";
			labelTool21.SharedProps.Width = 8;
			popupMenuTool13.SharedProps.Caption = "Date:";
			popupMenuTool13.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																								buttonTool81,
																								buttonTool82});
			comboBoxTool6.SharedProps.Caption = "cmboUser";
			valueList6.DropDownListMinWidth = 0;
			comboBoxTool6.ValueList = valueList6;
			labelTool22.SharedProps.Caption = "Host:";
			comboBoxTool7.SharedProps.Caption = "cmboHost";
			valueList7.DropDownListMinWidth = 0;
			comboBoxTool7.ValueList = valueList7;
			labelTool23.SharedProps.Caption = "Product:";
			comboBoxTool8.SharedProps.Caption = "cmboProduct";
			valueList8.DropDownListMinWidth = 0;
			comboBoxTool8.ValueList = valueList8;
			labelTool24.SharedProps.Caption = "Option:";
			comboBoxTool9.SharedProps.Caption = "cmboOption";
			valueList9.DropDownListMinWidth = 0;
			comboBoxTool9.ValueList = valueList9;
			buttonTool83.SharedProps.Caption = "Select Range";
			buttonTool84.SharedProps.Caption = "Full Range";
			buttonTool85.SharedProps.Caption = "Print";
			popupMenuTool14.SharedProps.Caption = "Date";
			popupMenuTool14.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																								buttonTool86,
																								buttonTool87});
			buttonTool88.SharedProps.Caption = "Select Range";
			buttonTool89.SharedProps.Caption = "Eariest to Date";
			textBoxTool2.SharedProps.Caption = "txtDateRange";
			textBoxTool2.SharedProps.Enabled = false;
			textBoxTool2.SharedProps.Width = 260;
			buttonTool90.SharedProps.Caption = "License Usage by Product";
			buttonTool91.SharedProps.Caption = "Print Preview";
			buttonTool92.SharedProps.Caption = "Page Setup";
			buttonTool93.SharedProps.Caption = "Print All";
			buttonTool94.SharedProps.Caption = "Denials by Time";
			buttonTool95.SharedProps.Caption = "Log Detail";
			buttonTool96.SharedProps.Caption = "Save";
			buttonTool97.SharedProps.Caption = "Open Log";
			buttonTool98.SharedProps.Caption = "Save As";
			this.ultraToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																										  popupMenuTool1,
																										  popupMenuTool2,
																										  popupMenuTool9,
																										  popupMenuTool10,
																										  popupMenuTool11,
																										  popupMenuTool12,
																										  labelTool16,
																										  labelTool17,
																										  labelTool18,
																										  comboBoxTool5,
																										  mdiWindowListTool2,
																										  stateButtonTool1,
																										  labelTool19,
																										  buttonTool75,
																										  buttonTool76,
																										  buttonTool77,
																										  buttonTool78,
																										  buttonTool79,
																										  labelTool20,
																										  buttonTool80,
																										  labelTool21,
																										  popupMenuTool13,
																										  comboBoxTool6,
																										  labelTool22,
																										  comboBoxTool7,
																										  labelTool23,
																										  comboBoxTool8,
																										  labelTool24,
																										  comboBoxTool9,
																										  buttonTool83,
																										  buttonTool84,
																										  buttonTool85,
																										  popupMenuTool14,
																										  buttonTool88,
																										  buttonTool89,
																										  textBoxTool2,
																										  buttonTool90,
																										  buttonTool91,
																										  buttonTool92,
																										  buttonTool93,
																										  buttonTool94,
																										  buttonTool95,
																										  buttonTool96,
																										  buttonTool97,
																										  buttonTool98});
			this.ultraToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ultraToolbarsManager_ToolClick);
			// 
			// _MainForm_Toolbars_Dock_Area_Left
			// 
			this._MainForm_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._MainForm_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
			this._MainForm_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._MainForm_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._MainForm_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 48);
			this._MainForm_Toolbars_Dock_Area_Left.Name = "_MainForm_Toolbars_Dock_Area_Left";
			this._MainForm_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 486);
			this._MainForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager;
			// 
			// _MainForm_Toolbars_Dock_Area_Right
			// 
			this._MainForm_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._MainForm_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
			this._MainForm_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._MainForm_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._MainForm_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(892, 48);
			this._MainForm_Toolbars_Dock_Area_Right.Name = "_MainForm_Toolbars_Dock_Area_Right";
			this._MainForm_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 486);
			this._MainForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager;
			// 
			// _MainForm_Toolbars_Dock_Area_Top
			// 
			this._MainForm_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._MainForm_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
			this._MainForm_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._MainForm_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._MainForm_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._MainForm_Toolbars_Dock_Area_Top.Name = "_MainForm_Toolbars_Dock_Area_Top";
			this._MainForm_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(892, 48);
			this._MainForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager;
			// 
			// _MainForm_Toolbars_Dock_Area_Bottom
			// 
			this._MainForm_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._MainForm_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
			this._MainForm_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._MainForm_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._MainForm_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 534);
			this._MainForm_Toolbars_Dock_Area_Bottom.Name = "_MainForm_Toolbars_Dock_Area_Bottom";
			this._MainForm_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(892, 0);
			this._MainForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager;
			// 
			// ultraToolbarsDockArea1
			// 
			this.ultraToolbarsDockArea1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.ultraToolbarsDockArea1.BackColor = System.Drawing.SystemColors.Control;
			this.ultraToolbarsDockArea1.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this.ultraToolbarsDockArea1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.ultraToolbarsDockArea1.Location = new System.Drawing.Point(0, 534);
			this.ultraToolbarsDockArea1.Name = "ultraToolbarsDockArea1";
			this.ultraToolbarsDockArea1.Size = new System.Drawing.Size(892, 0);
			this.ultraToolbarsDockArea1.ToolbarsManager = this.ultraToolbarsManager;
			// 
			// ultraToolbarsDockArea2
			// 
			this.ultraToolbarsDockArea2.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.ultraToolbarsDockArea2.BackColor = System.Drawing.SystemColors.Control;
			this.ultraToolbarsDockArea2.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this.ultraToolbarsDockArea2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.ultraToolbarsDockArea2.Location = new System.Drawing.Point(0, 48);
			this.ultraToolbarsDockArea2.Name = "ultraToolbarsDockArea2";
			this.ultraToolbarsDockArea2.Size = new System.Drawing.Size(0, 486);
			this.ultraToolbarsDockArea2.ToolbarsManager = this.ultraToolbarsManager;
			// 
			// ultraToolbarsDockArea3
			// 
			this.ultraToolbarsDockArea3.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.ultraToolbarsDockArea3.BackColor = System.Drawing.SystemColors.Control;
			this.ultraToolbarsDockArea3.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this.ultraToolbarsDockArea3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.ultraToolbarsDockArea3.Location = new System.Drawing.Point(892, 48);
			this.ultraToolbarsDockArea3.Name = "ultraToolbarsDockArea3";
			this.ultraToolbarsDockArea3.Size = new System.Drawing.Size(0, 486);
			this.ultraToolbarsDockArea3.ToolbarsManager = this.ultraToolbarsManager;
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(892, 534);
			this.Controls.Add(this.ultraToolbarsDockArea3);
			this.Controls.Add(this._MainForm_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._MainForm_Toolbars_Dock_Area_Right);
			this.Controls.Add(this.ultraToolbarsDockArea2);
			this.Controls.Add(this.ultraToolbarsDockArea1);
			this.Controls.Add(this._MainForm_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._MainForm_Toolbars_Dock_Area_Bottom);
			this.IsMdiContainer = true;
			this.Name = "MainForm";
			this.Text = "Sentinel LM Log Analysis";
			this.Load += new System.EventHandler(this.MainForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Disables every command that needs a loaded log and makes landscape the default page;
		/// populateLogFileData turns the same tools back on once a log is present.
		/// </summary>
		private void InitGUIControls()
		{
			this.ultraToolbarsManager.Tools["View"].SharedProps.Enabled = false;
			this.ultraToolbarsManager.Tools["btnPrint"].SharedProps.Enabled = false;
			this.ultraToolbarsManager.Tools["Edit"].SharedProps.Enabled = false;
			this.ultraToolbarsManager.Tools["Date"].SharedProps.Enabled = false;
			this.ultraToolbarsManager.Tools["Print All"].SharedProps.Enabled = false;
			this.ultraToolbarsManager.Tools["Print Preview"].SharedProps.Enabled = false;
			this.ultraToolbarsManager.Tools["Page Setup"].SharedProps.Enabled = false;
			this.ultraToolbarsManager.Tools["Save"].SharedProps.Enabled = false;
			this.ultraToolbarsManager.Tools["Save As"].SharedProps.Enabled = false;
			this.ultraPrintDocument1.DefaultPageSettings.Landscape = true;
			//Set Tool Tip Text -----------------------------------
			this.ultraToolbarsManager.Tools["cmboUser"].SharedProps.ToolTipText = "Filter on User";
			this.ultraToolbarsManager.Tools["cmboHost"].SharedProps.ToolTipText = "Filter on Host";
			this.ultraToolbarsManager.Tools["cmboProduct"].SharedProps.ToolTipText = "Filter on Product";
			this.ultraToolbarsManager.Tools["cmboOption"].SharedProps.ToolTipText = "Filter on Option";
			this.ultraToolbarsManager.Tools["txtDateRange"].SharedProps.ToolTipText = "Date Range Filter";
		}

		private void MainForm_Load(object sender, System.EventArgs e)
		{

		}
		/// <summary>
		/// Commands are matched on the tool's Key, not its caption, so one case serves every copy
		/// of a key in the menus and toolbars, and a visible caption can differ from the key
		/// matched here.
		/// </summary>
		private void ultraToolbarsManager_ToolClick(object sender, 
			Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			switch(e.Tool.Key)
			{
				case "Open Log":
					// Cleared first so that a cancelled dialog leaves an empty name, and the case
					// ends without touching the current log.
					this.openFileDialog1.FileName = "";
					this.openFileDialog1.Title="Open LMServer Log File";
					this.openFileDialog1.CheckFileExists = true;
					this.openFileDialog1.InitialDirectory = "\\";
					this.openFileDialog1.ShowDialog();
					string logFileName = this.openFileDialog1.FileName;
					if(logFileName == "")
						break;
					// The LogFile is made once and reused for later logs, so the dataUpdated
					// handler is attached only a single time.
					if(logFile == null)
					{
						logFile = new LogFile();
						logFile.setLogFileName(logFileName);
						logFile.dataUpdated+=new LogFile.UpdateChartsAndGraphsEventHandler(logFile_dataUpdated);
					} 
					else
					{
						logFile.setLogFileName(logFileName);
					}
					// A log that yields no filtered entries is reported and not shown; the
					// toolbars keep whatever state they had before.
					if(logFile.filteredLogFile.Count == 0) 
					{
						MessageBox.Show("Invalid log file!");
						break;
					}
					// Filters are bound before the detail view opens; createForm does nothing if a
					// GridForm is already a child.
					populateLogFileData();
					createForm(new GridForm(logFile));
					break;
				// Prints only the active child, and only if it implements IlogAnalForm; the dialog
				// writes its choices into the shared print document.
				case "btnPrint": //Print Selected
					this.printDialog1.Document = this.ultraPrintDocument1;
					if(printDialog1.ShowDialog() == DialogResult.OK )
						if(this.ActiveMdiChild is IlogAnalForm)
							((IlogAnalForm)this.ActiveMdiChild).printForm(this.ultraPrintDocument1);
					break;
				case "Print Preview":
					if(this.ActiveMdiChild is IlogAnalForm)
						((IlogAnalForm)this.ActiveMdiChild).previewForm(this.ultraPrintDocument1);
					break;
				// Page settings live on the single ultraPrintDocument1 that every print and
				// preview uses, so a change here applies to all later output.
				case "Page Setup":
					this.pageSetupDialog1.Document = this.ultraPrintDocument1;
					this.pageSetupDialog1.ShowDialog();
					break;
				case "Print All":
					this.printDialog1.Document = this.ultraPrintDocument1;
					if(printDialog1.ShowDialog() == DialogResult.OK)
					{
						// Each child that implements IlogAnalForm prints in turn with the same
						// document; children that do not implement it are skipped.
						IEnumerator e1 = this.MdiChildren.GetEnumerator();
						while(e1.MoveNext())
						{
							IlogAnalForm form = e1.Current as IlogAnalForm;
							if(form != null)
								form.printForm(this.ultraPrintDocument1);
						}
					}
					break;
				case "Date Range":
					this.dateForm.Visible = true;
					// Shown again, the dialog keeps its place first among the children but is drawn under the views; moving it back and then to the front raises it.
					this.dateForm.SendToBack();
					this.dateForm.BringToFront();
					this.dateForm.Refresh();
					break;
				// Each view receives the shared LogFile; createForm allows only one open child of
				// each view type.
				case "Log Detail":
					createForm(new GridForm(logFile));
					break;
				case "Licenses by Time Graph":
					createForm(new LicenseByTime(logFile));
					break;
				case "Denials by Time":
					createForm(new DenialsbyTimeGraph(logFile));
					break;
				case "License Usage by User":
					createForm(new LicenseByUserGrid(logFile));
					break;
				case "License Usage by Product":
					createForm(new LicenseByProductGrid(logFile));
					break;
				case "Description":
					break;
				case "About":
					MessageBox.Show(aboutMessage);
					break;
				// Same steps as Date Range: both keys raise the single date dialog.
				case "Select Range":
					this.dateForm.Visible = true;
					this.dateForm.SendToBack();
					this.dateForm.BringToFront();
					this.dateForm.Refresh();
					break;
				case "Full Range":
					// Resets the filter to the whole file span: a log covering the first to the
					// tenth day gets filterDates from the first to the tenth. This is reached only
					// after a load, because the Date menu stays disabled until then.
					dateForm.StartDate = logFile.fileDates.start;
					dateForm.EndDate = logFile.fileDates.end;
					logFile.filterDates = new DateRange(logFile.fileDates.start, logFile.fileDates.end);
					break;
				case "Open":
					Open();
					break;
				case "Save":
					Save();
					break;
				case "Save As":
					SaveAs();
					break;
			}
		}

		/// <summary>
		/// Shows the form as a child unless a child of exactly the same type is already open; in
		/// that case the new instance is dropped without being shown. GetType equality is used, so
		/// a subclass of an open view's type counts as different.
		/// </summary>
		private void createForm(Form form)
		{
			IEnumerator e1 = this.MdiChildren.GetEnumerator();
			while(e1.MoveNext())
			{
				if(e1.Current.GetType() == form.GetType())
				{
					return;
				}
			}
			form.MdiParent = this;
			form.Show();
		}

		/// <summary>
		/// Binds each filter combo to the LogFile's value list and selects the entry whose data
		/// value equals the LogFile's current choice. It then enables the commands InitGUIControls
		/// disabled. It is called after Open Log and for each LogFile a session restores.
		/// </summary>
		private void populateLogFileData()
		{
			// The date text is written only when the file has dates, and it shows the filter range
			// rather than the whole file span.
			if(logFile.fileDates != null)
				((Infragistics.Win.UltraWinToolbars.TextBoxTool)this.ultraToolbarsManager.Tools["txtDateRange"]).Text = 
				logFile.filterDates.start + " - " + logFile.filterDates.end;
			((Infragistics.Win.UltraWinToolbars.ComboBoxTool)this.ultraToolbarsManager.Tools["cmboUser"]).ValueList = logFile.users;
			((Infragistics.Win.UltraWinToolbars.ComboBoxTool)this.ultraToolbarsManager.Tools["cmboUser"]).SelectedItem = 
				((Infragistics.Win.UltraWinToolbars.ComboBoxTool)this.ultraToolbarsManager.Tools["cmboUser"]).ValueList.FindByDataValue(logFile.userSelect);
			((Infragistics.Win.UltraWinToolbars.ComboBoxTool)this.ultraToolbarsManager.Tools["cmboHost"]).ValueList = logFile.hosts;
			((Infragistics.Win.UltraWinToolbars.ComboBoxTool)this.ultraToolbarsManager.Tools["cmboHost"]).SelectedItem = 
				((Infragistics.Win.UltraWinToolbars.ComboBoxTool)this.ultraToolbarsManager.Tools["cmboHost"]).ValueList.FindByDataValue(logFile.hostSelect);
			((Infragistics.Win.UltraWinToolbars.ComboBoxTool)this.ultraToolbarsManager.Tools["cmboProduct"]).ValueList = logFile.products;
			((Infragistics.Win.UltraWinToolbars.ComboBoxTool)this.ultraToolbarsManager.Tools["cmboProduct"]).SelectedItem = 
				((Infragistics.Win.UltraWinToolbars.ComboBoxTool)this.ultraToolbarsManager.Tools["cmboProduct"]).ValueList.FindByDataValue(logFile.productSelect);
			((Infragistics.Win.UltraWinToolbars.ComboBoxTool)this.ultraToolbarsManager.Tools["cmboOption"]).ValueList = logFile.options;
			((Infragistics.Win.UltraWinToolbars.ComboBoxTool)this.ultraToolbarsManager.Tools["cmboOption"]).SelectedItem = 
				((Infragistics.Win.UltraWinToolbars.ComboBoxTool)this.ultraToolbarsManager.Tools["cmboOption"]).ValueList.FindByDataValue(logFile.optionSelect);
			if(logFile.fileDates != null)
			{
				// The dates are assigned after LogFile, which resets the form, so the filter range
				// is what the dialog ends up showing.
				dateForm.LogFile = logFile; //resets form to take new filter into account
				dateForm.StartDate = logFile.filterDates.start;
				dateForm.EndDate = logFile.filterDates.end;
			}
			this.ultraToolbarsManager.Tools["View"].SharedProps.Enabled = true;
			this.ultraToolbarsManager.Tools["btnPrint"].SharedProps.Enabled = true;
			this.ultraToolbarsManager.Tools["Print All"].SharedProps.Enabled = true;
			this.ultraToolbarsManager.Tools["Print Preview"].SharedProps.Enabled = true;
			this.ultraToolbarsManager.Tools["Page Setup"].SharedProps.Enabled = true;
			this.ultraToolbarsManager.Tools["Edit"].SharedProps.Enabled = true;
			this.ultraToolbarsManager.Tools["Date"].SharedProps.Enabled = true;
			this.ultraToolbarsManager.Tools["Save"].SharedProps.Enabled = true;
			this.ultraToolbarsManager.Tools["Save As"].SharedProps.Enabled = true;
		}
		/// <summary>
		/// Runs whenever a dropdown closes; only a combo tool with a selection, and only while a
		/// log is loaded, changes anything. Each key stores the chosen item's DataValue, cast to
		/// string, in the matching LogFile selection.
		/// </summary>
		private void ultraToolbarsManager_AfterToolCloseup (object sender, 
			ToolDropdownEventArgs e)
		{
			if(e.Tool.GetType() == typeof(ComboBoxTool))
			{
				if(logFile != null)
				{
					ComboBoxTool tool = (ComboBoxTool)e.Tool;
					if(tool.SelectedItem != null)
					{
						switch(e.Tool.Key)
						{
							case "cmboUser":
								this.logFile.userSelect = (string)((ValueListItem)tool.SelectedItem).DataValue;
								break;
							case "cmboHost":
								this.logFile.hostSelect = (string)((ValueListItem)tool.SelectedItem).DataValue;
								break;
							case "cmboProduct":
								this.logFile.productSelect = (string)((ValueListItem)tool.SelectedItem).DataValue;
								((Infragistics.Win.UltraWinToolbars.ComboBoxTool)this.ultraToolbarsManager.Tools["cmboOption"]).SelectedIndex = 0;
								break;
							case "cmboOption":
								this.logFile.optionSelect = (string)((ValueListItem)tool.SelectedItem).DataValue;
								break;					
						}
					}	
				}
			}
		}

		/// <summary>
		/// Keeps the toolbar date text in step with the LogFile's filter range whenever the LogFile
		/// reports new data.
		/// </summary>
		private void logFile_dataUpdated(UpdateChartsAndGraphsArgs e)
		{
			if(logFile.fileDates != null)
			((Infragistics.Win.UltraWinToolbars.TextBoxTool)this.ultraToolbarsManager.Tools["txtDateRange"]).Text = 
				logFile.filterDates.start + " - " + logFile.filterDates.end;
		}

		/// <summary>
		/// Writes a SOAP list in a fixed order: form Size, form Location, the LogFile, then each
		/// child view that implements ISerializable. Open depends on the LogFile coming before the
		/// views. With no file name yet, it hands off to SaveAs, which sets the name and calls back
		/// here.
		/// </summary>
		private bool Save()
		{
			if(fileName == null) 
				return SaveAs();
			
			Stream stream = File.Create(fileName);
			if(stream != null)
			{
				IFormatter formatter = new SoapFormatter();
				try
				{
					// Nine is only the starting capacity; the list grows with the number of views.
					ArrayList list = new ArrayList(9);
					list.Add(this.Size);
					list.Add(this.Location);
					list.Add(this.logFile);
					for(int i = 0; i<this.MdiChildren.Length; i++)
					{
						if(this.MdiChildren[i] is ISerializable)
						{
							list.Add(this.MdiChildren[i]);
						}
					}
					formatter.Serialize(stream, list); 
				}
				catch(SerializationException e)
				{
					MessageBox.Show("Error saving!\n" + e.Message);
				}
				stream.Close();
				return true;
			}
			return false;				
		}

		/// <summary>
		/// Sets fileName only when the user confirms the dialog, so later Save calls reuse that
		/// path without asking.
		/// </summary>
		private bool SaveAs()
		{
			SaveFileDialog dialog = new SaveFileDialog();
			if(dialog.ShowDialog() == DialogResult.OK)
			{
				fileName = dialog.FileName;
				return Save();
			}
			else
			{
				return false;
			}
		}
		
		/// <summary>
		/// Reads a session written by Save, with SessionBinder limiting which types may be built.
		/// Any deserialization failure, including a refused type, is shown to the user and returns
		/// false before any view is closed or fileName is changed.
		/// </summary>
		private bool Open()
		{
			OpenFileDialog dialog = new OpenFileDialog();
			if(dialog.ShowDialog() == DialogResult.OK)
			{
				Stream stream = File.OpenRead(dialog.FileName);
				if(stream != null)
				{
					ArrayList list;
					IFormatter formatter = new SoapFormatter();
					formatter.Binder = new SessionBinder();
					try
					{
						list = (ArrayList)formatter.Deserialize(stream);
					}
					catch(Exception e)
					{
						MessageBox.Show("Error reading " + dialog.FileName + "!\n" + e.Message);
						return false;
					}
					finally
					{
						stream.Close();
					}
					// Only after a successful read are the name adopted and the old views closed.
					fileName = dialog.FileName;
					// MdiChildren is an array, so closing forms inside the loop does not disturb
					// the enumeration; only children implementing ISerializable, the kind Save
					// writes, are closed.
					IEnumerator e1 = this.MdiChildren.GetEnumerator();
					while(e1.MoveNext())
					{
						if(e1.Current is ISerializable)
						{
							((Form)e1.Current).Close();
							((Form)e1.Current).Dispose();
						}
					}
					// Entries are handled in saved order. Because the LogFile comes before the
					// views, setData hands each restored view the newly read LogFile rather than
					// the previous one. The Size and Point entries restore the window.
					IEnumerator e2 = list.GetEnumerator();
					while(e2.MoveNext())
					{
						if(e2.Current.GetType() == typeof(LogFile))
						{
							this.logFile = (LogFile)e2.Current;
							// Attached to the restored object so later date changes keep updating
							// the toolbar text.
							this.logFile.dataUpdated+=new LogFile.UpdateChartsAndGraphsEventHandler(logFile_dataUpdated);
							populateLogFileData();
						}
						else if(e2.Current.GetType() == typeof(System.Drawing.Size))
						{
							this.Size = (System.Drawing.Size)e2.Current;
						}
						else if(e2.Current.GetType() == typeof(System.Drawing.Point))
						{
							this.Location = (System.Drawing.Point)e2.Current;
						}
						else if(e2.Current is IlogAnalForm)
						{
							IlogAnalForm form = (IlogAnalForm)e2.Current;
							form.setData(this.logFile);
							((Form)form).MdiParent = this;
							((Form)form).Show();
						}
					}
					this.StartPosition = FormStartPosition.Manual;
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// A session file makes only the types that Save writes: this program's own, the filter
	/// lists, and the collections, size and place they are kept in. Any other type is refused.
	/// </summary>
	public class SessionBinder : SerializationBinder
	{
		/// <summary>
		/// Resolves the assembly-qualified name: a LogFile entry resolves through this program's
		/// assembly, and a ValueList through the Infragistics.Win assembly. A name that does not
		/// resolve, or resolves anywhere else, throws, and Open's catch reports it.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if(type != null && (type.Assembly == typeof(MainForm).Assembly || type.Assembly == typeof(ValueList).Assembly ||
				type == typeof(ArrayList) || type == typeof(Hashtable) || type == typeof(Size) || type == typeof(Point)))
				return type;
			throw new SerializationException("A session cannot hold " + typeName + "!");
		}
	}
}
