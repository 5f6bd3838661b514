/*
 * Dialog that picks a date range and writes it to a log file's filter, either from preset ranges
 * or two custom editors. Choosing a preset fills both editors through the option set's change
 * handler, and clicking either editor switches the option set to its last item. Ok and Apply read
 * the editors into startDate, endDate and logFile.filterDates, and Ok also hides the form. The
 * LogFile property must be set before "All" is chosen or Ok or Apply is pressed, because those
 * paths dereference logFile.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;


namespace LicenseLogAnalysis
{
	public partial class datePickerForm : System.Windows.Forms.Form
	{
		private Infragistics.Win.UltraWinEditors.UltraOptionSet ultraOptionSetDate;
		private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor ultraDateTimeEditorStart;
		private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor ultraDateTimeEditorEnd;
		private Infragistics.Win.Misc.UltraLabel ultraLabelEnd;
		private Infragistics.Win.Misc.UltraLabel ultraLabelCustom;
		private Infragistics.Win.Misc.UltraLabel ultraLabelStart;
		private Infragistics.Win.Misc.UltraLabel ultraLabelStandard;
		private Infragistics.Win.Misc.UltraButton ultraButtonOk;
		private Infragistics.Win.Misc.UltraButton ultraButtonApply;
		private Infragistics.Win.Misc.UltraButton ultraButtonCancel;
		private System.DateTime startDate;
		private System.DateTime endDate;
		private LogFile logFile;

		/// <summary>
		/// The setter updates both the field and the editor but leaves the option set's selection
		/// unchanged.
		/// </summary>
		public System.DateTime StartDate
		{
			get
			{
				return startDate;
			}
			set
			{
				startDate = value;
				ultraDateTimeEditorStart.Value = startDate;
			}
		}

		public System.DateTime EndDate
		{
			get
			{
				return endDate;
			}
			set
			{
				endDate = value;
				ultraDateTimeEditorEnd.Value = endDate;
			}
		}

		public LogFile LogFile
		{
			set
			{
				logFile = value;
			}
		}
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Handlers are attached only after InitializeComponent, because that is where the controls
		/// are created.
		/// </summary>
		public datePickerForm()
		{
			InitializeComponent();
			this.ultraButtonOk.Click += new System.EventHandler(this.ultraButtonOk_Click);
			this.ultraButtonApply.Click += new System.EventHandler(this.ultraButtonApply_Click);
			this.ultraButtonCancel.Click += new System.EventHandler(this.ultraButtonCancel_Click);
			this.ultraOptionSetDate.ValueChanged += new System.EventHandler(this.ultraOptionSetDate_ValueChanged);
			this.ultraDateTimeEditorStart.Click += new System.EventHandler(this.ultraDateTimeEditor_Click);
			this.ultraDateTimeEditorEnd.Click += new System.EventHandler(this.ultraDateTimeEditor_Click);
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
			base.Dispose( disposing );
		}

		/// <summary>
		/// The order of the option items matters: "custom" is added last, and
		/// ultraDateTimeEditor_Click selects it by index Count - 1.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem6 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem7 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem8 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem9 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem10 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem11 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem12 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem13 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem14 = new Infragistics.Win.ValueListItem();
			this.ultraDateTimeEditorStart = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
			this.ultraOptionSetDate = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
			this.ultraDateTimeEditorEnd = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
			this.ultraLabelEnd = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabelCustom = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabelStart = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabelStandard = new Infragistics.Win.Misc.UltraLabel();
			this.ultraButtonOk = new Infragistics.Win.Misc.UltraButton();
			this.ultraButtonApply = new Infragistics.Win.Misc.UltraButton();
			this.ultraButtonCancel = new Infragistics.Win.Misc.UltraButton();

			((System.ComponentModel.ISupportInitialize)(this.ultraDateTimeEditorStart)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraOptionSetDate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraDateTimeEditorEnd)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraDateTimeEditorStart
			// 
			this.ultraDateTimeEditorStart.Location = new System.Drawing.Point(256, 56);
			this.ultraDateTimeEditorStart.Name = "ultraDateTimeEditorStart";
			this.ultraDateTimeEditorStart.Size = new System.Drawing.Size(96, 21);
			this.ultraDateTimeEditorStart.TabIndex = 5;
			// 
			// ultraOptionSetDate
			// 
			this.ultraOptionSetDate.ItemAppearance = appearance1;
			this.ultraOptionSetDate.ItemOrigin = new System.Drawing.Point(5, 5);
			valueListItem1.DataValue = "All";
			valueListItem1.DisplayText = "Earliest to Date";
			valueListItem2.DataValue = "thisWeek";
			valueListItem2.DisplayText = "This Week";
			valueListItem3.DataValue = "lastWeek";
			valueListItem3.DisplayText = "Last Week";
			valueListItem4.DataValue = "last7Days";
			valueListItem4.DisplayText = "Last 7 Days";
			valueListItem5.DataValue = "thisMonth";
			valueListItem5.DisplayText = "This Month";
			valueListItem6.DataValue = "lastMonth";
			valueListItem6.DisplayText = "Last Month";
			valueListItem7.DataValue = "last4Weeks";
			valueListItem7.DisplayText = "Last 4 Weeks";
			valueListItem8.DataValue = "thisQuarter";
			valueListItem8.DisplayText = "This Quarter";
			valueListItem9.DataValue = "lastQuarter";
			valueListItem9.DisplayText = "Last Quarter";
			valueListItem10.DataValue = "last12Weeks";
			valueListItem10.DisplayText = "Last 12 Weeks";
			valueListItem11.DataValue = "thisYear";
			valueListItem11.DisplayText = "This Year";
			valueListItem12.DataValue = "lastYear";
			valueListItem12.DisplayText = "Last Year";
			valueListItem13.DataValue = "last12Months";
			valueListItem13.DisplayText = "Last 12 Months";
			valueListItem14.DataValue = "custom";
			valueListItem14.DisplayText = "Custom Date Range";

			this.ultraOptionSetDate.Items.Add(valueListItem1);
			this.ultraOptionSetDate.Items.Add(valueListItem2);
			this.ultraOptionSetDate.Items.Add(valueListItem3);
			this.ultraOptionSetDate.Items.Add(valueListItem4);
			this.ultraOptionSetDate.Items.Add(valueListItem5);
			this.ultraOptionSetDate.Items.Add(valueListItem6);
			this.ultraOptionSetDate.Items.Add(valueListItem7);
			this.ultraOptionSetDate.Items.Add(valueListItem8);
			this.ultraOptionSetDate.Items.Add(valueListItem9);
			this.ultraOptionSetDate.Items.Add(valueListItem10);
			this.ultraOptionSetDate.Items.Add(valueListItem11);
			this.ultraOptionSetDate.Items.Add(valueListItem12);
			this.ultraOptionSetDate.Items.Add(valueListItem13);
			this.ultraOptionSetDate.Items.Add(valueListItem14);
			this.ultraOptionSetDate.Location = new System.Drawing.Point(8, 24);
			this.ultraOptionSetDate.Name = "ultraOptionSetDate";
			this.ultraOptionSetDate.Size = new System.Drawing.Size(240, 112);
			this.ultraOptionSetDate.TabIndex = 6;
			// 
			// ultraDateTimeEditorEnd
			// 
			this.ultraDateTimeEditorEnd.Location = new System.Drawing.Point(256, 96);
			this.ultraDateTimeEditorEnd.Name = "ultraDateTimeEditorEnd";
			this.ultraDateTimeEditorEnd.Size = new System.Drawing.Size(96, 21);
			this.ultraDateTimeEditorEnd.TabIndex = 9;
			// 
			// ultraLabelEnd
			// 
			this.ultraLabelEnd.Location = new System.Drawing.Point(256, 80);
			this.ultraLabelEnd.Name = "ultraLabelEnd";
			this.ultraLabelEnd.Size = new System.Drawing.Size(112, 16);
			this.ultraLabelEnd.TabIndex = 10;
			this.ultraLabelEnd.Text = "End";
			// 
			// ultraLabelCustom
			// 
			this.ultraLabelCustom.Location = new System.Drawing.Point(256, 24);
			this.ultraLabelCustom.Name = "ultraLabelCustom";
			this.ultraLabelCustom.Size = new System.Drawing.Size(112, 16);
			this.ultraLabelCustom.TabIndex = 11;
			this.ultraLabelCustom.Text = "Custom Data Range";
			// 
			// ultraLabelStart
			// 
			this.ultraLabelStart.Location = new System.Drawing.Point(256, 40);
			this.ultraLabelStart.Name = "ultraLabelStart";
			this.ultraLabelStart.Size = new System.Drawing.Size(112, 16);
			this.ultraLabelStart.TabIndex = 12;
			this.ultraLabelStart.Text = "Start";
			// 
			// ultraLabelStandard
			// 
			this.ultraLabelStandard.Location = new System.Drawing.Point(8, 8);
			this.ultraLabelStandard.Name = "ultraLabelStandard";
			this.ultraLabelStandard.Size = new System.Drawing.Size(144, 16);
			this.ultraLabelStandard.TabIndex = 13;
			this.ultraLabelStandard.Text = "Standard Date Ranges";
			// 
			// ultraButtonOk
			// 
			this.ultraButtonOk.Location = new System.Drawing.Point(8, 144);
			this.ultraButtonOk.Name = "ultraButtonOk";
			this.ultraButtonOk.Size = new System.Drawing.Size(56, 24);
			this.ultraButtonOk.TabIndex = 14;
			this.ultraButtonOk.Text = "Ok";
			// 
			// ultraButtonApply
			// 
			this.ultraButtonApply.Location = new System.Drawing.Point(160, 144);
			this.ultraButtonApply.Name = "ultraButtonApply";
			this.ultraButtonApply.Size = new System.Drawing.Size(56, 24);
			this.ultraButtonApply.TabIndex = 15;
			this.ultraButtonApply.Text = "Apply";
			// 
			// ultraButtonCancel
			// 
			this.ultraButtonCancel.DialogResult = DialogResult.Cancel;
			this.ultraButtonCancel.Location = new System.Drawing.Point(296, 144);
			this.ultraButtonCancel.Name = "ultraButtonCancel";
			this.ultraButtonCancel.Size = new System.Drawing.Size(56, 24);
			this.ultraButtonCancel.TabIndex = 16;
			this.ultraButtonCancel.Text = "Cancel";
			// 
			// datePickerForm
			// 
			this.AcceptButton = this.ultraButtonOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.ultraButtonCancel;
			this.ClientSize = new System.Drawing.Size(360, 174);
			this.ControlBox = false;
			this.Controls.Add(this.ultraButtonCancel);
			this.Controls.Add(this.ultraButtonApply);
			this.Controls.Add(this.ultraButtonOk);
			this.Controls.Add(this.ultraLabelStandard);
			this.Controls.Add(this.ultraLabelStart);
			this.Controls.Add(this.ultraLabelCustom);
			this.Controls.Add(this.ultraLabelEnd);
			this.Controls.Add(this.ultraDateTimeEditorEnd);
			this.Controls.Add(this.ultraOptionSetDate);
			this.Controls.Add(this.ultraDateTimeEditorStart);
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(368, 208);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(368, 208);
			this.Name = "datePickerForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Date Selection";
			((System.ComponentModel.ISupportInitialize)(this.ultraDateTimeEditorStart)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraOptionSetDate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraDateTimeEditorEnd)).EndInit();
			this.ResumeLayout(false);

		}

		private void ultraDateTimeEditor_Click(object sender, System.EventArgs e)
		{
			// Selects the last item, "custom". Its change handler takes the default branch, so the
			// dates already in the editors stay as they are.
			ultraOptionSetDate.CheckedIndex = ultraOptionSetDate.ValueList.ValueListItems.Count - 1;
		}

		/// <summary>
		/// Fills Start and End for the checked standard range: whole days by the calendar from
		/// today, the week starting on the culture's first day. Custom leaves the editors as they are.
		/// </summary>
		private void ultraOptionSetDate_ValueChanged(object sender, System.EventArgs e)
		{
			System.DateTime today = System.DateTime.Today;
			// Finds the days since the week's first day. For example, a Wednesday (3) with Sunday
			// (0) first gives (3-0+7)%7=3, and a Sunday (0) with Monday (1) first gives 6. Adding
			// 7 keeps the operand non-negative.
			System.DateTime week = today.AddDays(-(((int)today.DayOfWeek - (int)System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7));
			System.DateTime month = today.AddDays(1 - today.Day);
			// For a date in May, (5-1)%3=1, so the first of May moves back one month to April 1.
			System.DateTime quarter = month.AddMonths(-((today.Month - 1) % 3));
			System.DateTime year = month.AddMonths(1 - today.Month);
			System.DateTime start;
			System.DateTime end = today.AddDays(1);
			switch((string)ultraOptionSetDate.Value)
			{
				case "All":
					// Uses the log file's own range without the one-second adjustment, so logFile
					// must already be set.
					ultraDateTimeEditorStart.Value = logFile.fileDates.start;
					ultraDateTimeEditorEnd.Value = logFile.fileDates.end;
					return;
				case "thisWeek": start = week; break;
				case "lastWeek": start = week.AddDays(-7); end = week; break;
				case "last7Days": start = today.AddDays(-6); break;
				case "thisMonth": start = month; break;
				case "lastMonth": start = month.AddMonths(-1); end = month; break;
				case "last4Weeks": start = today.AddDays(-27); break;
				case "thisQuarter": start = quarter; break;
				case "lastQuarter": start = quarter.AddMonths(-3); end = quarter; break;
				case "last12Weeks": start = today.AddDays(-83); break;
				case "thisYear": start = year; break;
				case "lastYear": start = year.AddYears(-1); end = year; break;
				// For today May 15, the range starts May 16 of the previous year.
				case "last12Months": start = today.AddMonths(-12).AddDays(1); break;
				default: return;
			}
			ultraDateTimeEditorStart.Value = start;
			ultraDateTimeEditorEnd.Value = end.AddSeconds(-1);
		}

		private void ultraButtonOk_Click(object sender, System.EventArgs e)
		{
			// A cleared editor holds no date, so nothing is applied until both hold one.
			if(ultraDateTimeEditorStart.Value == null || ultraDateTimeEditorEnd.Value == null)
				return;
			startDate = (System.DateTime)ultraDateTimeEditorStart.Value;
			endDate = (System.DateTime)ultraDateTimeEditorEnd.Value;
			logFile.filterDates = new DateRange(startDate,endDate);
			// Hides the form without disposing it, so the instance and its editor values remain.
			this.Visible = false;
		}

		private void ultraButtonApply_Click(object sender, System.EventArgs e)
		{
			// Does the same as Ok but keeps the form visible.
			if(ultraDateTimeEditorStart.Value == null || ultraDateTimeEditorEnd.Value == null)
				return;
			startDate = (System.DateTime)ultraDateTimeEditorStart.Value;
			endDate = (System.DateTime)ultraDateTimeEditorEnd.Value;
			logFile.filterDates = new DateRange(startDate,endDate);

		}

		/// <summary>
		/// Hides the form without touching startDate, endDate or the filter. Any change already
		/// applied stays in place.
		/// </summary>
		private void ultraButtonCancel_Click(object sender, System.EventArgs e)
		{
			this.Visible = false;

		}

	}
	/// <summary>
	/// Serializable range that is stored in LogFile.filterDates.
	/// </summary>
	[Serializable]
	public class DateRange
	{
		// Kept as ticks: Mono's SoapFormatter cannot read a DateTime field back.
		private long startDateTime;
		private long endDateTime;

		public DateRange()
		{
			// A default DateTime has 0 ticks, so both ends start at DateTime.MinValue.
			startDateTime = new System.DateTime().Ticks;
			endDateTime = new System.DateTime().Ticks;
		}
		public DateRange(System.DateTime start, System.DateTime end)
		{
			startDateTime = start.Ticks;
			endDateTime = end.Ticks;
		}

		public System.DateTime start
		{
			// Building from ticks gives a DateTime with Kind Unspecified, so the Kind of the
			// assigned value is not kept.
			get	{return new System.DateTime(startDateTime);}
			set {startDateTime = value.Ticks;}
		}

		public System.DateTime end
		{
			get	{return new System.DateTime(endDateTime);}
			set {endDateTime = value.Ticks;}
		}
	}
}
