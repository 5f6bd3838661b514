/*
 * Sets up a unique temporary folder holding two definition files for family 11, builds synthetic
 * log lines, writes them to fresh .log files and loads them into a LogFile with the current
 * directory pointed at that folder. Field reads private instance fields by reflection so tests can
 * inspect form controls.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LicenseLogAnalysis.Tests
{
	// Writes usage logs and, in the current folder, the definitions of family 11: product 1
	// "Analyzer" with option 5 "Basic", and product 60 "Studio" with option 2 "Export".
	public static class Logs
	{
		public static readonly string Folder = Path.Combine(Path.GetTempPath(), "llt-" + Guid.NewGuid().ToString("N"));

		static Logs()
		{
			Directory.CreateDirectory(Path.Combine(Folder, "11.00"));
			File.WriteAllText(Path.Combine(Folder, "11.00", "1.txt"), "Analyzer\n5 Basic\n");
			File.WriteAllText(Path.Combine(Folder, "11.00", "60.txt"), "Studio\n2 Export\n");
		}

		public static string Line(string time, int product, int option, LogFile.transactionTypes transaction, int inUse, int life, string user, string host, int family = 11)
		{
			// The multipliers are 2^25 and 2^15, so family 11, product 60, option 2 gives
			// 369098752 + 1966080 + 2 = 371064834; the long literal keeps large families from
			// overflowing int.
			long id = family * 33554432L + product * 32768 + option;
			DateTime t = DateTime.Parse(time);
			// Invariant culture keeps the day and month names in English whatever the machine's
			// locale.
			return "1 2 x " + t.ToString("ddd MMM dd HH:mm:ss yyyy", System.Globalization.CultureInfo.InvariantCulture) +
				" a b " + id + " c " + (int)transaction + " " + inUse + " " + life + " " + user + " " + host + " 8.0 5";
		}

		public static LogFile Read(params string[] lines)
		{
			Directory.SetCurrentDirectory(Folder);
			LogFile logFile = new LogFile();
			logFile.setLogFileName(Write(lines));
			return logFile;
		}

		public static string Write(params string[] lines)
		{
			string path = Path.Combine(Folder, Guid.NewGuid().ToString("N") + ".log");
			File.WriteAllLines(path, lines);
			return path;
		}

		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}
	}
}
