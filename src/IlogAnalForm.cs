/*
 * Interface a form implements to receive a LogFile, then print or preview it through an
 * UltraPrintDocument.
 */
using Infragistics.Win.Printing; 

namespace LicenseLogAnalysis
{
	public interface IlogAnalForm
	{
		 void setData( LogFile logFile );
		 void printForm( UltraPrintDocument printDoc );
		 void previewForm( UltraPrintDocument printDoc );
	}
}
