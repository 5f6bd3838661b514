/*
 * Tests LogFile with log files built by the Logs helper. They check which lines become entries and
 * how their product and option text is shown. They also check how the user, product and date
 * filters narrow filteredLogFile and fill the product and option lists, and that reading another
 * file starts again from no filters and a new date range.
 */
using System.Collections;
using Infragistics.Win;
using Microsoft.Win32;
using Xunit;
using T = LicenseLogAnalysis.LogFile.transactionTypes;

namespace LicenseLogAnalysis.Tests
{
	public class LogFileTests
	{
		[Fact]
		public void ReadsEntriesWithTheirDefinitionNames()
		{
			// Of the five lines, the comment and the line with too few fields are skipped, which
			// leaves three entries. The third entry is expected to show numbers where the first
			// two show names.
			LogFile logFile = Logs.Read(
				"# comment",
				Logs.Line("2026-12-07 09:00", 1, 5, T.Issue, 1, 0, "alice", "hostA"),
				"1 2 too few fields",
				Logs.Line("2026-12-07 10:00", 60, 2, T.Issue, 1, 0, "bob", "hostB"),
				Logs.Line("2026-12-08 11:00", 3, 1, T.Denial, 0, 0, "bob", "hostB"));

			ArrayList entries = logFile.filteredLogFile;
			Assert.Equal(3, entries.Count);
			Assert.Equal(new[] { "Analyzer", "Basic", "Studio", "Export", "3", "31" }, new[] {
				((LogEntry)entries[0]).ProductText, ((LogEntry)entries[0]).OptionText,
				((LogEntry)entries[1]).ProductText, ((LogEntry)entries[1]).OptionText,
				((LogEntry)entries[2]).ProductText, ((LogEntry)entries[2]).OptionText });
			Assert.Equal(System.DateTime.Parse("2026-12-08 11:00"), logFile.fileDates.end);
		}

		[Fact]
		public void AKeyWithNoFolderValueReadsTheCurrentFolder()
		{
			const string path = @"SOFTWARE\Agilent Technologies\WSP\Licensing";
			// Writing under HKEY_LOCAL_MACHINE needs the right to change that hive. The old folder
			// value is kept so that the finally block can put it back.
			RegistryKey key = Registry.LocalMachine.CreateSubKey(path);
			object folder = key.GetValue("ProductOptionFiles");
			key.DeleteValue("ProductOptionFiles", false);
			try
			{
				LogFile logFile = Logs.Read(Logs.Line("2026-12-07 09:00", 1, 5, T.Issue, 1, 0, "alice", "hostA"));
				Assert.Equal("Analyzer", ((LogEntry)logFile.filteredLogFile[0]).ProductText);
			}
			finally
			{
				if(folder != null)
					key.SetValue("ProductOptionFiles", folder);
				key.Close();
				if(folder == null)
					Registry.LocalMachine.DeleteSubKey(path);
			}
		}

		[Fact]
		public void FiltersNarrowTheEntriesAndAProductListsItsOwnOptions()
		{
			LogFile logFile = Logs.Read(
				Logs.Line("2026-12-07 09:00", 1, 5, T.Issue, 1, 0, "alice", "hostA"),
				Logs.Line("2026-12-08 09:00", 60, 2, T.Issue, 1, 0, "bob", "hostB"),
				Logs.Line("2026-12-09 09:00", 1, 5, T.Release, 0, 60, "bob", "hostB"),
				Logs.Line("2026-12-09 10:00", 1, 5, T.Issue, 1, 0, "bob", "hostB", 12));

			// bob has three of the four entries. The extra 12 on the last line gives that entry
			// its own product value, 12.1, beside 11.1.
			logFile.userSelect = "bob";
			Assert.Equal(3, logFile.filteredLogFile.Count);
			Assert.Equal(new object[] { "All", "11.1", "11.60", "12.1" }, DataValues(logFile.products));
			logFile.productSelect = "11.1";
			Assert.Single(logFile.filteredLogFile);
			Assert.Equal(new object[] { "All", "5" }, DataValues(logFile.options));
			logFile.userSelect = "All";
			// productSelect is still 11.1, so alice's first entry is the only one left in this
			// range. bob's entry on the 8th is product 60.
			logFile.filterDates = new DateRange(System.DateTime.Parse("2026-12-07 09:00"), System.DateTime.Parse("2026-12-08 09:00"));
			Assert.Single(logFile.filteredLogFile);
		}

		[Fact]
		public void ANewLogStartsFreshAndAnEmptyOneHasNoEntries()
		{
			LogFile logFile = Logs.Read(
				Logs.Line("2026-12-07 09:00", 1, 5, T.Issue, 1, 0, "alice", "hostA"));
			logFile.userSelect = "alice";

			// alice was selected before, yet the new file's one entry, from bob, still shows, so
			// reading a file resets the user filter. With one entry, the date range starts and
			// ends at its time.
			logFile.setLogFileName(Logs.Write(Logs.Line("2026-11-01 09:00", 60, 2, T.Issue, 1, 0, "bob", "hostB")));
			Assert.Single(logFile.filteredLogFile);
			Assert.Equal(new object[] { "All", "bob" }, DataValues(logFile.users));
			Assert.Equal(System.DateTime.Parse("2026-11-01 09:00"), logFile.fileDates.start);
			Assert.Equal(logFile.fileDates.start, logFile.fileDates.end);

			logFile.setLogFileName(Logs.Write());
			Assert.Empty(logFile.filteredLogFile);
		}

		/// <summary>
		/// Collects each item's DataValue in list order, so a whole filter list can be compared in
		/// one assertion.
		/// </summary>
		private static object[] DataValues(ValueList list)
		{
			ArrayList values = new ArrayList();
			foreach(ValueListItem item in list.ValueListItems)
				values.Add(item.DataValue);
			return values.ToArray();
		}
	}
}
