using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Runtime.Serialization;
using Infragistics.Win;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.Win.Printing;

namespace LicenseLogAnalysis
{
    /// <summary>
    /// This form graphs how many Denial transactions the filtered log holds each day, as columns. It can be serialized, but only its size and location are stored.
    /// </summary>
    [Serializable()] 
	public class DenialsbyTimeGraph : System.Windows.Forms.Form, IlogAnalForm, ISerializable
	{
		private Infragistics.Win.UltraWinChart.UltraChart ultraChart1;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private LogFile logFile=null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DenialsbyTimeGraph(LogFile logFile)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Resize += new EventHandler(GraphForm_Resize);
			this.setData(logFile);
		}

        /// <summary>
        /// This rebuilds the form from its stored size and location only. No log file is attached
        /// until setData is called.
        /// </summary>
        public DenialsbyTimeGraph(SerializationInfo info, StreamingContext context) 
        {
            InitializeComponent();
            this.Resize += new EventHandler(GraphForm_Resize);

            // Reset the property value using the GetValue method.
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Size = (Size)info.GetValue("Size", typeof(Size));
            this.Location = (Point)info.GetValue("Location", typeof(Point));
        } 

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
			this.ultraChart1 = new Infragistics.Win.UltraWinChart.UltraChart();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			((System.ComponentModel.ISupportInitialize)(this.ultraChart1)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraChart1
			// 
			this.ultraChart1.ChartType = Infragistics.UltraChart.Shared.Styles.ChartType.ColumnChart;
			this.ultraChart1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ultraChart1.Location = new System.Drawing.Point(8, 48);
			this.ultraChart1.Name = "ultraChart1";
			this.ultraChart1.Size = new System.Drawing.Size(608, 320);
			this.ultraChart1.TabIndex = 0;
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
			this.ultraLabel1.Text = "Denials by Time";
			// 
			// DenialsbyTimeGraph
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(624, 382);
			this.Controls.Add(this.ultraLabel1);
			this.Controls.Add(this.ultraChart1);
			this.Name = "DenialsbyTimeGraph";
			this.Text = "Denials by Time";
			((System.ComponentModel.ISupportInitialize)(this.ultraChart1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// This builds the graph from logFile's filtered entries: a row per day from the first
        /// entry's day to the last, holding that day's count of Denial transactions. It is called
        /// again on every dataUpdated event.
        /// </summary>
        public void setData(LogFile logFile)
        {
            if (this.logFile != null)
            {
                this.logFile.dataUpdated -= new LogFile.UpdateChartsAndGraphsEventHandler(this.logFile_dataUpdated);
            }
            logFile.dataUpdated +=new LogFile.UpdateChartsAndGraphsEventHandler(this.logFile_dataUpdated);
            this.logFile = logFile;

            LogEntry le;
            Hashtable denials = new Hashtable();
            DateTime first = DateTime.MaxValue, last = DateTime.MinValue;
            IEnumerator myEnumerator = logFile.filteredLogFile.GetEnumerator();
            while (myEnumerator.MoveNext())
            {
                le = (LogEntry)myEnumerator.Current;
                if (le.EntryDate.Date < first) first = le.EntryDate.Date;
                if (le.EntryDate.Date > last) last = le.EntryDate.Date;
                if (le.Transaction == (int)LogFile.transactionTypes.Denial)
                    denials[le.EntryDate.Date] = (denials[le.EntryDate.Date] == null ? 0 : (int)denials[le.EntryDate.Date]) + 1;
            }
            DataTable table = new DataTable();
            table.Columns.Add("Day", typeof(DateTime));
            table.Columns.Add("Denials", typeof(int));
            for (DateTime day = first; day <= last; day = day.AddDays(1))
                table.Rows.Add(new object[] { day, denials[day] == null ? 0 : denials[day] });
            ultraChart1.DataSource = table;
        }

        private void GraphForm_Resize(object sender, EventArgs e)
        {
            this.ultraChart1.Width = Size.Width - 15;
            this.ultraChart1.Height = Size.Height - 90;
        }

        /// <summary>
        /// This runs on every log data change and rebuilds from the event's log file.
        /// </summary>
        private void logFile_dataUpdated(UpdateChartsAndGraphsArgs e)
        {
            this.setData(e.logFile);
        }

        #region IlogAnalForm Members

        public void printForm(Infragistics.Win.Printing.UltraPrintDocument printDoc)
        {
            try
            {
                ultraChart1.Print(printDoc);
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
                ultraChart1.PrintPreview(printDoc);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error occured while printing.\n" + ex.Message, "Error printing", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("Size", this.Size);
            info.AddValue("Location", this.Location);
        }
    }
}
