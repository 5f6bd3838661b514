using System;
using System.Collections;
using System.Windows.Forms;

namespace LicenseLogAnalysis
{
	// -- UpdateChartsAndGraphsArgs - required to pass events between UI objects and MDI parent frame
	public class UpdateChartsAndGraphsArgs : System.EventArgs 
	{
		private LogFile p_logFile;

		public UpdateChartsAndGraphsArgs( LogFile logFile ) 
		{
			p_logFile = logFile;
		}

		public LogFile logFile 
		{
			get { return p_logFile; }
			set { p_logFile = value; }
		}
	}
}

/// <summary>
/// These two tables are static, so they are shared across the whole process.
/// </summary>
internal class lac
{
	internal static Hashtable productConversIndex;
	internal static Hashtable optionsConversIndex;
}
