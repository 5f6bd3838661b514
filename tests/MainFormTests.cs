/*
 * Checks that a new MainForm enables only Open Log among these toolbar tools. It also checks that
 * a session of window size, LogFile and GridForm survives a SoapFormatter round trip through
 * SessionBinder with its user filter and a working grid, and that SessionBinder refuses a type
 * outside the session.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Soap;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Xunit;
using T = LicenseLogAnalysis.LogFile.transactionTypes;

namespace LicenseLogAnalysis.Tests
{
	public class MainFormTests
	{
		[Fact]
		public void StartsWithTheLogToolsDisabled()
		{
			UltraToolbarsManager manager = Logs.Field<UltraToolbarsManager>(new MainForm(), "ultraToolbarsManager");
			foreach(string key in new[] { "View", "Edit", "Date", "btnPrint", "Print All", "Print Preview", "Page Setup", "Save", "Save As" })
				Assert.False(manager.Tools[key].SharedProps.Enabled, key);
			Assert.True(manager.Tools["Open Log"].SharedProps.Enabled);
		}

		[Fact]
		public void ASavedSessionReopensItsViewsOnTheLogWithItsFilters()
		{
			LogFile logFile = Logs.Read(
				Logs.Line("2026-12-07 09:00", 1, 5, T.Issue, 1, 0, "bob", "hostB"),
				Logs.Line("2026-12-08 09:00", 60, 2, T.Issue, 1, 0, "alice", "hostA"));
			// Set before serializing, so the check below proves the filter survives the round
			// trip.
			logFile.userSelect = "alice";
			MemoryStream stream = new MemoryStream();
			new SoapFormatter().Serialize(stream, new ArrayList { new Size(640, 480), logFile, new GridForm(logFile) });
			stream.Position = 0;

			ArrayList list = (ArrayList)new SoapFormatter { Binder = new SessionBinder() }.Deserialize(stream);
			LogFile restored = (LogFile)list[1];
			GridForm form = (GridForm)list[2];
			// The restored form follows the restored LogFile once setData binds it: one row for
			// alice, then both rows once the filter is All.
			form.setData(restored);
			Assert.Equal("alice", restored.userSelect);
			Assert.Single(Logs.Field<DataGridView>(form, "ultraGrid1").Rows);
			restored.userSelect = "All";
			Assert.Equal(2, Logs.Field<DataGridView>(form, "ultraGrid1").Rows.Count);

			stream = new MemoryStream();
			// A StringCollection is not a session type, so deserializing it through SessionBinder
			// must throw.
			new SoapFormatter().Serialize(stream, new ArrayList { new System.Collections.Specialized.StringCollection() });
			stream.Position = 0;
			Assert.Throws<System.Runtime.Serialization.SerializationException>(() => new SoapFormatter { Binder = new SessionBinder() }.Deserialize(stream));
		}
	}
}
