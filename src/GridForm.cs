/*
 * Shows the filtered entries of a LogFile in a read-only grid, one row per entry, and rebuilds the
 * grid whenever that LogFile raises dataUpdated. setData is the one path that fills the grid: it
 * moves the event subscription to the given LogFile, builds a fresh nine-column UltraDataSource,
 * copies each entry into a row, binds it and sizes the columns. Serialization saves and restores
 * only window size and location. The deserialization constructor does not call setData, so such a
 * form has no LogFile and an unbound grid until setData is called. Dispose removes the
 * subscription so the LogFile stops referencing the form.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Printing;
using Infragistics.Win.UltraWinDataSource;

namespace LicenseLogAnalysis
{
	/// <summary>
	/// printForm and previewForm satisfy IlogAnalForm by handing the grid itself to the print
	/// document with a null layout.
	/// </summary>
	[Serializable()] 
    public class GridForm : System.Windows.Forms.Form, ISerializable, IlogAnalForm  
	{
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid1;

        /// <summary>
        /// The LogFile this form is subscribed to; it stays null until setData runs, which is why
        /// setData and Dispose test it before unsubscribing.
        /// </summary>
        private LogFile logFile=null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public GridForm(LogFile logFile)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The designer gives the grid a fixed size, so without this handler it would not
			// follow the form when resized.
			this.Resize += new EventHandler(GridForm_Resize);
            // setData both fills the grid and subscribes to logFile, so a null logFile throws at
            // the subscription step.
            this.setData(logFile);
		}

        // Deserialization constructor. 
        public GridForm(SerializationInfo info, StreamingContext context) 
        {
            // No LogFile is available here, so logFile stays null and the grid stays unbound until
            // a caller runs setData.
            InitializeComponent();
            this.Resize += new EventHandler(GridForm_Resize);

            // Reset the property value using the GetValue method.
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            // Manual start position keeps the restored Location from being overridden; the keys
            // must match those written in GetObjectData.
            this.Size = (Size)info.GetValue("Size", typeof(Size));
            this.Location = (Point)info.GetValue("Location", typeof(Point));
        } 

        public void setData(LogFile logFile)
        {
            // Unsubscribing from the previous LogFile stops it from calling this form after a
            // switch; removing with a new delegate works because delegates with the same target
            // and method compare equal.
            if (this.logFile != null)
            {
                this.logFile.dataUpdated -= new LogFile.UpdateChartsAndGraphsEventHandler(this.logFile_dataUpdated);
            }
            // When setData is called again with the same LogFile, the lines above remove the
            // handler and this re-adds it, so it stays subscribed once.
            logFile.dataUpdated +=new LogFile.UpdateChartsAndGraphsEventHandler(this.logFile_dataUpdated);
            this.logFile = logFile;
            // A new data source per call replaces all earlier rows instead of merging; the band
            // key "RootBand" is what the layout lookups below use.
            Infragistics.Win.UltraWinDataSource.UltraDataSource us = new Infragistics.Win.UltraWinDataSource.UltraDataSource();
            us.Band.Key = "RootBand";
            // These column names are also the keys for the row assignments and the layout lookups
            // below, so renaming one means changing all three places.
            us.Band.Columns.Add("Time", typeof(DateTime));
            us.Band.Columns.Add("Product", typeof(String));
            us.Band.Columns.Add("Option", typeof(String));
            us.Band.Columns.Add("Type", typeof(String));
            us.Band.Columns.Add("In Use", typeof(int));
            us.Band.Columns.Add("Life", typeof(int));
            us.Band.Columns.Add("User", typeof(String));
            us.Band.Columns.Add("Host", typeof(String));
            us.Band.Columns.Add("Current", typeof(int));

            LogEntry le;
            Infragistics.Win.UltraWinDataSource.UltraDataRow udr = null;
            // Rows appear in filteredLogFile's order; any other order comes from clicking headers,
            // which the designer sets to multi-column sort.
            IEnumerator myEnumerator = logFile.filteredLogFile.GetEnumerator();
            while (myEnumerator.MoveNext())
            {
                le = (LogEntry)myEnumerator.Current;
                udr = us.Rows.Add();
                udr["Time"] = le.EntryDate;
                udr["Product"] = le.ProductText;
                udr["Option"] = le.OptionText;
                // Out-of-range codes are shown as the raw number: with five descriptions,
                // Transaction 7 shows "7" and Transaction -1 shows "-1".
                if (le.Transaction >= 0 && le.Transaction < logFile.transactionDescriptions.Length)
                {
                    udr["Type"] = logFile.transactionDescriptions[le.Transaction];
                }
                else
                {
                    udr["Type"] = le.Transaction.ToString();
                }
                udr["In Use"] = le.NumKeys;
                udr["Life"] = le.KeyLife;
                udr["User"] = le.User;
                udr["Host"] = le.Host;
                udr["Current"] = le.NumLicenses;
            }

            // After binding, the layout's bands come from this data source, so the lookups below
            // address "RootBand" rather than the designer's band.
            ultraGrid1.DataSource = us;
            if (ultraGrid1.DisplayLayout != null)
            {
                // Widths are measured over the rows visible at this moment, so they fit the
                // content shown right after binding; the three integer columns are right-aligned.
                ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Time"].Format = "MM/dd/yyyy hh:mm:ss tt";
                ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Time"].Width = ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Time"].CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, true);
                ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Type"].Width = ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Type"].CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, true);
                ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Product"].Width = ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Product"].CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, true);
                ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Option"].Width = ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Option"].CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, true);
                ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["User"].Width = ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["User"].CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, true);
                ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Host"].Width = ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Host"].CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, true);
                ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Current"].Width = ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Current"].CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, true);
                ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Current"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
                ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Life"].Width = ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Life"].CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, true);
                ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Life"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
                ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["In Use"].Width = ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["In Use"].CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, true);
                ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["In Use"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            }
            ultraGrid1.Refresh();
         }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components are released only when disposing is true, while the event is removed on
			// both paths.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
            if (logFile != null)
            {
                logFile.dataUpdated -= new LogFile.UpdateChartsAndGraphsEventHandler(this.logFile_dataUpdated);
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
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", 
                -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("customerEnc");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("vendorEnc");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("EntryTime");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("family");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("product");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("option");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("transaction");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("numKeys");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn9 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("keyLife");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn10 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("user");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn11 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("host");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn12 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("lsVer");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn13 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("numLicenses");
            this.ultraGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraGrid1
            // 
            this.ultraGrid1.Cursor = System.Windows.Forms.Cursors.Default;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Width = 76;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.Width = 64;
            ultraGridColumn3.Header.Caption = "Entry Time";
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn3.Width = 63;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridColumn4.Width = 45;
            ultraGridColumn5.Header.VisiblePosition = 4;
            ultraGridColumn5.Width = 45;
            ultraGridColumn6.Header.VisiblePosition = 5;
            ultraGridColumn6.Width = 45;
            ultraGridColumn7.Header.VisiblePosition = 6;
            ultraGridColumn7.Width = 45;
            ultraGridColumn8.Header.VisiblePosition = 7;
            ultraGridColumn8.Width = 45;
            ultraGridColumn9.Header.VisiblePosition = 8;
            ultraGridColumn9.Width = 45;
            ultraGridColumn10.Header.VisiblePosition = 9;
            ultraGridColumn10.Width = 45;
            ultraGridColumn11.Header.VisiblePosition = 10;
            ultraGridColumn11.Width = 45;
            ultraGridColumn12.Header.VisiblePosition = 11;
            ultraGridColumn12.Width = 49;
            ultraGridColumn13.Header.VisiblePosition = 12;
            ultraGridColumn13.Width = 106;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn6,
            ultraGridColumn7,
            ultraGridColumn8,
            ultraGridColumn9,
            ultraGridColumn10,
            ultraGridColumn11,
            ultraGridColumn12,
            ultraGridColumn13});
            this.ultraGrid1.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.ultraGrid1.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ultraGrid1.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.ultraGrid1.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
            this.ultraGrid1.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.ultraGrid1.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid1.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGrid1.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid1.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ultraGrid1.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid1.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ultraGrid1.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ultraGrid1.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ultraGrid1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraGrid1.Location = new System.Drawing.Point(0, 0);
            this.ultraGrid1.Name = "ultraGrid1";
            this.ultraGrid1.Size = new System.Drawing.Size(720, 416);
            this.ultraGrid1.TabIndex = 0;
            this.ultraGrid1.Text = "License Activity";
            // 
            // GridForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(728, 422);
            this.Controls.Add(this.ultraGrid1);
            this.Name = "GridForm";
            this.Text = "Log Detail";
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Size is the outer window size, so fixed margins cover the border and title bar: a 738 by
        /// 460 form gives a 728 by 420 grid.
        /// </summary>
        private void GridForm_Resize(object sender, EventArgs e)
        {
            this.ultraGrid1.Width = Size.Width - 10;
            this.ultraGrid1.Height = Size.Height - 40;
        }

        /// <summary>
        /// Rebuilding goes through setData, which moves the subscription to the LogFile carried in
        /// the event arguments.
        /// </summary>
        private void logFile_dataUpdated(UpdateChartsAndGraphsArgs e)
        {
            this.setData(e.logFile);
        }

        #region IlogAnalForm Members

        /// <summary>
        /// Print errors are shown to the user and not rethrown, so the caller continues as if
        /// printing had returned.
        /// </summary>
        public void printForm(Infragistics.Win.Printing.UltraPrintDocument printDoc)
        {
            try
            {
                ultraGrid1.Print((UltraGridLayout)null, printDoc);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error occured while printing.\n" + ex.Message, "Error printing", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void previewForm(Infragistics.Win.Printing.UltraPrintDocument printDoc)
        {
            try
            {
                ultraGrid1.PrintPreview((UltraGridLayout)null, printDoc);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error occured while printing.\n" + ex.Message, "Error printing", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        /// <summary>
        /// Only these two values are written; the deserialization constructor reads them back under
        /// the same keys.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("Size", this.Size);
            info.AddValue("Location", this.Location);
        }
    }
}
