// Stand-in for the Infragistics print document: a small working replacement written for this
// program, not the vendor's library. The grids and charts print their pages through it.
using System.ComponentModel;
using System.Drawing;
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
		// Draws text cut to its cell's width, less a margin on each side.
		internal static void DrawText(Graphics g, string text, Font font, RectangleF cell, StringAlignment alignment)
		{
			cell.Inflate(-3, 0);
			while(text.Length > 0 && g.MeasureString(text, font).Width > cell.Width)
				text = text.Substring(0, text.Length - 1);
			float width = g.MeasureString(text, font).Width;
			float x = alignment == StringAlignment.Far ? cell.Right - width : alignment == StringAlignment.Center ? cell.X + (cell.Width - width) / 2 : cell.X;
			g.DrawString(text, font, Brushes.Black, x, cell.Y);
		}

		// Mono's print dialog and preview each leave a controller with a status dialog on the document,
		// and a preview keeps one it finds there, so such a controller gives way to the plain one.
		internal static void Print(PrintDocument document, PrintPageEventHandler drawPage, bool preview)
		{
			if(document.PrintController is PrintControllerWithStatusDialog)
				document.PrintController = new StandardPrintController();
			PrintPageEventHandler printPage = new PageImage(drawPage).PrintPage;
			document.PrintPage += printPage;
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
				document.PrintPage -= printPage;
			}
		}
	}

	// Mono's print graphics place text apart from lines, so a page is drawn on an image at twice
	// the page's resolution, and the image is printed in the page's margins.
	internal class PageImage
	{
		private PrintPageEventHandler drawPage;

		internal PageImage(PrintPageEventHandler drawPage)
		{
			this.drawPage = drawPage;
		}

		internal void PrintPage(object sender, PrintPageEventArgs e)
		{
			Rectangle margins = e.MarginBounds;
			using(Bitmap image = new Bitmap(margins.Width * 2, margins.Height * 2))
			{
				using(Graphics g = Graphics.FromImage(image))
				{
					g.Clear(Color.White);
					g.ScaleTransform(2, 2);
					g.TranslateTransform(-margins.Left, -margins.Top);
					PrintPageEventArgs page = new PrintPageEventArgs(g, margins, e.PageBounds, e.PageSettings);
					drawPage(sender, page);
					e.HasMorePages = page.HasMorePages;
				}
				e.Graphics.DrawImage(image, margins);
			}
		}
	}
}
