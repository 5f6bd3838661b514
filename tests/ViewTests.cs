/*
 * Drives each report view over one shared six-entry log and checks the rows, chart tables and date
 * ranges they build. Grids and charts must also follow filters changed on the LogFile after the
 * view exists. Private controls are read through Logs.Field, and Row flattens a grid row into
 * pipe-separated invariant-culture text. The print tests watch BeginPrint to see which controller
 * each form action really uses.
 */
using System;
using System.Data;
using System.Drawing.Printing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinChart;
using Infragistics.Win.UltraWinEditors;
using Xunit;
using T = LicenseLogAnalysis.LogFile.transactionTypes;

namespace LicenseLogAnalysis.Tests
{
	public class ViewTests
	{
		/// <summary>
		/// Analyzer Basic: bob issues and releases after 60, alice is denied and releases after
		/// 120; Studio Export: alice releases after 30 and is denied. Entries fall on the 7th and
		/// the 9th, leaving the 8th empty.
		/// </summary>
		private static LogFile Usage()
		{
			return Logs.Read(
				Logs.Line("2026-12-07 09:00", 1, 5, T.Issue, 1, 0, "bob", "hostB"),
				Logs.Line("2026-12-07 10:00", 1, 5, T.Release, 0, 60, "bob", "hostB"),
				Logs.Line("2026-12-07 11:00", 1, 5, T.Denial, 2, 0, "alice", "hostA"),
				Logs.Line("2026-12-09 12:00", 1, 5, T.Release, 0, 120, "alice", "hostA"),
				Logs.Line("2026-12-09 13:00", 60, 2, T.Release, 0, 30, "alice", "hostA"),
				Logs.Line("2026-12-09 14:00", 60, 2, T.Denial, 1, 0, "alice", "hostA"));
		}

		private static DataGridView Grid(Form form)
		{
			return Logs.Field<DataGridView>(form, "ultraGrid1");
		}

		private static string Row(DataGridView grid, int row)
		{
			string[] cells = new string[grid.Columns.Count];
			foreach(DataGridViewCell cell in grid.Rows[row].Cells)
				cells[cell.ColumnIndex] = Convert.ToString(cell.Value, System.Globalization.CultureInfo.InvariantCulture);
			return String.Join("|", cells);
		}

		[Fact]
		public void LogDetailShowsARowPerEntryAndFollowsTheFilters()
		{
			LogFile logFile = Usage();
			DataGridView grid = Grid(new GridForm(logFile));
			Assert.Equal(6, grid.Rows.Count);
			// Dropping everything up to the first pipe skips the first column, leaving bob's
			// release entry.
			Assert.Equal("Analyzer|Basic|Release|0|60|bob|hostB|5", Row(grid, 1).Substring(Row(grid, 1).IndexOf('|') + 1));
			logFile.hostSelect = "hostA";
			// No new form is made: the filter alone cuts the grid to alice's four hostA entries.
			Assert.Equal(4, grid.Rows.Count);
		}

		[Fact]
		public void UsageByProductAveragesEachRowsReleases()
		{
			DataGridView grid = Grid(new LicenseByProductGrid(Usage()));
			// The last value matches the mean release life over 60: Analyzer has 60 and 120,
			// giving 1.5; Studio's single 30 gives 0.5.
			Assert.Equal("Analyzer|Basic|2|1.5", Row(grid, 0));
			Assert.Equal("Studio|Export|1|0.5", Row(grid, 1));
		}

		[Fact]
		public void UsageByUserShowsAUserAndHostOnTheirFirstRowOnly()
		{
			DataGridView grid = Grid(new LicenseByUserGrid(Usage()));
			Assert.Equal(3, grid.Rows.Count);
			Assert.Equal("alice|hostA|Analyzer|Basic|2|2", Row(grid, 0));
			Assert.Equal("||Studio|Export|1|0.5", Row(grid, 1));
			Assert.Equal("bob|hostB|Analyzer|Basic|1|1", Row(grid, 2));
		}

		[Fact]
		public void GraphsShowInUseByTimeAndDenialsByDay()
		{
			LogFile logFile = Usage();
			DataTable inUse = (DataTable)Logs.Field<UltraChart>(new LicenseByTime(logFile), "ultraChart1").DataSource;
			Assert.Equal(new[] { "Time", "Analyzer Basic", "Studio Export" }, new[] { inUse.Columns[0].ColumnName, inUse.Columns[1].ColumnName, inUse.Columns[2].ColumnName });
			// Row 2 is the 11:00 denial with two in use; Studio has no entry at that time, so its
			// cell is null rather than zero.
			Assert.Equal(2, inUse.Rows[2]["Analyzer Basic"]);
			Assert.Equal(DBNull.Value, inUse.Rows[2]["Studio Export"]);

			UltraChart chart = Logs.Field<UltraChart>(new DenialsbyTimeGraph(logFile), "ultraChart1");
			// Set after the chart is built, yet the chart's table reflects it when read.
			logFile.userSelect = "alice";
			DataTable denials = (DataTable)chart.DataSource;
			// Days 7, 8 and 9 each get a row; the 8th has no denials and shows 0.
			Assert.Equal(new object[] { 1, 0, 1 }, new object[] { denials.Rows[0][1], denials.Rows[1][1], denials.Rows[2][1] });
		}

		[Fact]
		public void StandardDateRangesFillStartAndEnd()
		{
			LogFile logFile = Usage();
			datePickerForm form = new datePickerForm();
			form.LogFile = logFile;
			UltraOptionSet ranges = Logs.Field<UltraOptionSet>(form, "ultraOptionSetDate");
			UltraDateTimeEditor start = Logs.Field<UltraDateTimeEditor>(form, "ultraDateTimeEditorStart");
			UltraDateTimeEditor end = Logs.Field<UltraDateTimeEditor>(form, "ultraDateTimeEditorEnd");

			ranges.CheckedIndex = 5; // Last Month
			// First day of this month; on 15 March, Last Month runs from 1 February 00:00 to the
			// last day of February at 23:59:59.
			DateTime month = DateTime.Today.AddDays(1 - DateTime.Today.Day);
			Assert.Equal(month.AddMonths(-1), start.Value);
			Assert.Equal(month.AddSeconds(-1), end.Value);

			ranges.CheckedIndex = 0; // Earliest to Date
			Assert.Equal(logFile.fileDates.start, start.Value);
			Assert.Equal(logFile.fileDates.end, end.Value);
		}

		[Fact]
		public void PrintingAGridPutsAllItsRowsOnPages()
		{
			// 120 distinct users give 120 rows, too many for one page.
			string[] lines = new string[120];
			for(int i = 0; i < lines.Length; i++)
				lines[i] = Logs.Line("2026-12-07 09:00", 1, 5, T.Issue, 1, 0, "user" + i, "hostA");
			Infragistics.Win.Printing.UltraPrintDocument document = new Infragistics.Win.Printing.UltraPrintDocument(new System.ComponentModel.Container());
			// PreviewPrintController keeps the pages in memory instead of printing, so they can be
			// counted.
			PreviewPrintController pages = new PreviewPrintController();
			document.PrintController = pages;
			new GridForm(Logs.Read(lines)).printForm(document);
			Assert.True(pages.GetPreviewPageInfo().Length > 1);
		}

		[Fact]
		public void PrintAndPreviewEachWorkAfterTheOther()
		{
			Infragistics.Win.Printing.UltraPrintDocument document = new Infragistics.Win.Printing.UltraPrintDocument(new System.ComponentModel.Container());
			GridForm form = new GridForm(Usage());
			bool preview = false;
			// IsPreview is read when printing begins, after the form has chosen its controller.
			document.BeginPrint += delegate { preview = document.PrintController.IsPreview; };
			// the controllers that Mono's preview and print dialog leave on the document
			document.PrintController = new PrintControllerWithStatusDialog(new PreviewPrintController());
			form.printForm(document);
			// printForm must not preview even though the controller left on the document wraps a
			// preview one, and previewForm below must preview despite a standard one.
			Assert.False(preview);
			document.PrintController = new PrintControllerWithStatusDialog(new StandardPrintController());
			Timer close = new Timer();
			close.Interval = 2000;
			// The preview dialog holds previewForm until closed; this Windows Forms timer ticks on
			// the message loop the dialog runs and closes it after two seconds.
			close.Tick += delegate { close.Stop(); foreach(Form open in Application.OpenForms) if(open is PrintPreviewDialog) { open.Close(); break; } };
			close.Start();
			form.previewForm(document);
			Assert.True(preview);
		}
	}
}
