// Stand-in for the Infragistics print document: a small working replacement written for this
// program, not the vendor's library. The grids and charts print their pages through it.
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Infragistics.Win.Printing
{
	public class UltraPrintDocument : PrintDocument
	{
		public UltraPrintDocument(IContainer container)
		{
			container.Add(this);
		}
	}

	// Prints, or shows in a preview window, the pages that a control draws through a document.
	internal static class PagePrinter
	{
		internal static void Print(PrintDocument document, PrintPageEventHandler drawPage, bool preview)
		{
			document.PrintPage += drawPage;
			try
			{
				if(!preview)
				{
					document.Print();
					return;
				}
				using(PrintPreviewDialog dialog = new PrintPreviewDialog())
				{
					dialog.Document = document;
					dialog.ShowDialog();
				}
			}
			finally
			{
				document.PrintPage -= drawPage;
			}
		}
	}
}
