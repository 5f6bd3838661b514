/*
 * Summarizes the filtered entries of a LogFile into one row per product and option, showing the
 * peak NumKeys and the mean checkout length in hours, and rebuilds itself when the LogFile raises
 * dataUpdated. setData sorts the filtered list with SortByProductUser, then walks it once with
 * running values prod, opt, peak, time and total. A change of product or option starts a new row
 * and resets those values; any other entry updates the current row in place. The first row of a
 * product shows its name and later option rows of that product leave Product blank. As in
 * GridForm, serialization keeps only window size and location, and Dispose drops the event
 * subscription.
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
    [Serializable()] 
	public class LicenseByProductGrid : System.Windows.Forms.Form, IlogAnalForm, ISerializable
	{
		/// <summary>
		/// Placed below the title label; the resize handler keeps it clear of the label.
		/// </summary>
		private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid1;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        /// <summary>
        /// Subscribed LogFile; null until setData runs, which setData and Dispose check before
        /// unsubscribing.
        /// </summary>
        private LogFile logFile=null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public LicenseByProductGrid(LogFile logFile)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Resize += new EventHandler(GridForm_Resize);
			// setData subscribes to logFile and fills the grid, so a null logFile throws here.
			this.setData(logFile);
		}

        public LicenseByProductGrid(SerializationInfo info, StreamingContext context) 
        {
            // Without a LogFile the grid stays unbound until a caller runs setData.
            InitializeComponent();
            this.Resize += new EventHandler(GridForm_Resize);

            // Reset the property value using the GetValue method.
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            // The restored Size and Location use the same keys that GetObjectData writes.
            this.Size = (Size)info.GetValue("Size", typeof(Size));
            this.Location = (Point)info.GetValue("Location", typeof(Point));
        } 

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components are disposed only when disposing is true; the event removal below runs on
			// both paths.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			if (this.logFile != null)
			{
				this.logFile.dataUpdated -= new LogFile.UpdateChartsAndGraphsEventHandler(this.logFile_dataUpdated);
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
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			this.ultraGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraGrid1
			// 
			this.ultraGrid1.Cursor = System.Windows.Forms.Cursors.Default;
			this.ultraGrid1.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.ultraGrid1.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
			this.ultraGrid1.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
			this.ultraGrid1.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.ultraGrid1.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			this.ultraGrid1.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.ultraGrid1.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
			this.ultraGrid1.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.ultraGrid1.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.ultraGrid1.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.ultraGrid1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ultraGrid1.Location = new System.Drawing.Point(8, 48);
			this.ultraGrid1.Name = "ultraGrid1";
			this.ultraGrid1.Size = new System.Drawing.Size(608, 320);
			this.ultraGrid1.TabIndex = 0;
			this.ultraGrid1.Text = "Usage by Product";
			// 
			// ultraLabel1
			// 
			appearance1.FontData.BoldAsString = "True";
			appearance1.FontData.SizeInPoints = 18F;
			this.ultraLabel1.Appearance = appearance1;
			this.ultraLabel1.Location = new System.Drawing.Point(0, 0);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(488, 40);
			this.ultraLabel1.TabIndex = 1;
			this.ultraLabel1.Text = "License Usage by Product";
			// 
			// LicenseByProductGrid
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(624, 382);
			this.Controls.Add(this.ultraLabel1);
			this.Controls.Add(this.ultraGrid1);
			this.Name = "LicenseByProductGrid";
			this.Text = "LicenseByProductGrid";
			((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

        public void setData(LogFile logFile)
        {
            // These hold the current group's key (prod, opt) and running values: peak is the
            // largest NumKeys, time the summed hours of ending checkouts, total how many there
            // were.
            string prod = "";
            string opt="";
            int peak=0, total=0;
            double time=0.0;
            // Unsubscribing from the old LogFile stops it from refreshing this form after a
            // switch; re-adding below keeps the handler count at one even when the same LogFile is
            // passed again.
            if (this.logFile != null)
            {
                this.logFile.dataUpdated -= new LogFile.UpdateChartsAndGraphsEventHandler(this.logFile_dataUpdated);
            }
            logFile.dataUpdated +=new LogFile.UpdateChartsAndGraphsEventHandler(this.logFile_dataUpdated);
            this.logFile = logFile;

            LogEntry le;
            Infragistics.Win.UltraWinDataSource.UltraDataSource us = new Infragistics.Win.UltraWinDataSource.UltraDataSource();
            us.Band.Key = "RootBand";
            us.Band.Columns.Add("Product", typeof(String));
            us.Band.Columns.Add("Option", typeof(String));
            us.Band.Columns.Add("Peak Usage", typeof(int));
            us.Band.Columns.Add("Avg Checkout (Hrs)", typeof(double));
            // al is the list the walk below reads in sorted order.
            ArrayList al = logFile.filteredLogFile;
            // Grouping below depends on entries with the same product and option being adjacent.
            al.Sort(new SortByProductUser());
            IEnumerator myEnumerator = al.GetEnumerator();

            // The first row is added before checking for entries, so an empty list leaves one row
            // with all cells empty.
            Infragistics.Win.UltraWinDataSource.UltraDataRow udr= us.Rows.Add();
            if (myEnumerator.MoveNext())
            {
                le = (LogEntry)myEnumerator.Current;
                udr["Product"] = prod = le.ProductText;
                udr["Option"] = opt = le.OptionText;
                if(le.NumKeys>peak)peak=le.NumKeys;
                // Only entries that end a checkout add their KeyLife in hours to time and count
                // toward total, so the row shows their mean.
                if(le.EndsCheckout)
                {
                    // A KeyLife of 90 adds 1.5 here; two ending entries of 90 and 30 give time
                    // 2.0, total 2 and an average of 1.0.
                    time += le.KeyLife / 60.0;
                    total++;
                }
                udr["Peak Usage"] = peak;
                // Without this zero check, a group with no ending checkouts would divide 0.0 by 0
                // and show NaN.
                if (total == 0)
                    udr["Avg Checkout (Hrs)"] = 0;
                else
                    udr["Avg Checkout (Hrs)"] = time / total;
            }
            while (myEnumerator.MoveNext())
            {
                le = (LogEntry)myEnumerator.Current;
                // CompareTo compares by culture, as the sort comparer does; ordering products any
                // other way could split one product into several rows.
                if(le.ProductText.CompareTo(prod)!=0)
                {
                    // A new product starts a new group whose running values come from this entry
                    // alone.
                    udr= us.Rows.Add();
                    peak=le.NumKeys;
                    udr["Product"] = prod = le.ProductText;
                    udr["Option"] = opt = le.OptionText;
                    total = le.EndsCheckout ? 1 : 0;
                    // total is 0 or 1 here, so time is either 0 or this entry's hours, which is
                    // why the next lines store time directly as the mean.
                    time = total * le.KeyLife / 60.0;
                    udr["Peak Usage"] = peak;
                    udr["Avg Checkout (Hrs)"] = time;
                }
                else if(le.OptionText.CompareTo(opt)!=0)
                {
                    udr= us.Rows.Add();
                    peak=le.NumKeys;
                    udr["Product"] = "";
                    prod = le.ProductText;
                    udr["Option"] = opt = le.OptionText;
                    total = le.EndsCheckout ? 1 : 0;
                    time = total * le.KeyLife / 60.0;
                    udr["Peak Usage"] = peak;
                    udr["Avg Checkout (Hrs)"] = time;
                }
                else
                {
                    // Same product and option: peak and the mean are updated on the current row,
                    // so the row always reflects every entry seen so far.
                    if(le.NumKeys>peak)peak=le.NumKeys;
                    if(le.EndsCheckout)
                    {
                        time += le.KeyLife / 60.0;
                        total++;
                    }
                    udr["Peak Usage"] = peak;
                    if (total == 0)
                        udr["Avg Checkout (Hrs)"] = 0;
                    else
                        udr["Avg Checkout (Hrs)"] = time / total;
                }
            }
            ultraGrid1.DataSource = us;

            // Transparent cell and row borders make the grid read like a plain table.
            ultraGrid1.DisplayLayout.Override.CellAppearance.BorderAlpha = Infragistics.Win.Alpha.Transparent;
            ultraGrid1.DisplayLayout.Override.RowAppearance.BorderAlpha = Infragistics.Win.Alpha.Transparent;
            // Widths fit the rows visible right after binding; both numeric columns are centered.
            ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Product"].Width = ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Product"].CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, true);
            ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Option"].Width = ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Option"].CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, true);
            ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Peak Usage"].Width = ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Peak Usage"].CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, true);
            ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Avg Checkout (Hrs)"].Width = ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Avg Checkout (Hrs)"].CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, true);
            ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Peak Usage"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            ultraGrid1.DisplayLayout.Bands["RootBand"].Columns["Avg Checkout (Hrs)"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            ultraGrid1.Refresh();
        }

        private void GridForm_Resize(object sender, EventArgs e)
        {
            // The larger height margin leaves room for the title label above the grid: a 640 by
            // 420 form gives a 625 by 330 grid.
            this.ultraGrid1.Width = Size.Width - 15;
            this.ultraGrid1.Height = Size.Height - 90;
        }

        private void logFile_dataUpdated(UpdateChartsAndGraphsArgs e)
        {
            // Rebuilding goes through setData, which also moves the subscription to the LogFile in
            // the arguments.
            this.setData(e.logFile);
        }

        #region IlogAnalForm Members

        public void printForm(Infragistics.Win.Printing.UltraPrintDocument printDoc)
        {
            try
            {
                // Errors are shown in a message box and not rethrown, so the caller carries on.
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
        /// Only size and location are stored; the deserialization constructor reads these two keys
        /// back.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("Size", this.Size);
            info.AddValue("Location", this.Location);
        }
    }
}
