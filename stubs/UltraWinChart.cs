// Stand-in for the Infragistics chart: a plain chart written for this program, not the vendor's
// library. It draws the DataTable it is given, with axes, labels and a legend, on screen and on
// printed pages: the first column holds the X values, each other column is a series.
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.Win.Printing;

namespace Infragistics.UltraChart.Shared.Styles
{
	public enum ChartType { ColumnChart, LineChart }
}

namespace Infragistics.Win.UltraWinChart
{
	public class UltraChart : Control, ISupportInitialize
	{
		private static readonly Color[] colors = { Color.Blue, Color.Red, Color.Green, Color.Orange, Color.Purple, Color.Brown, Color.Teal, Color.Magenta };
		private object dataSource;

		public UltraChart()
		{
			BackColor = Color.White;
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
		}

		public ChartType ChartType { get; set; }

		public object DataSource
		{
			get { return dataSource; }
			set { dataSource = value; Invalidate(); }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public void Print(PrintDocument document)
		{
			PagePrinter.Print(document, PrintPage, false);
		}

		public void PrintPreview(PrintDocument document)
		{
			PagePrinter.Print(document, PrintPage, true);
		}

		private void PrintPage(object sender, PrintPageEventArgs e)
		{
			Draw(e.Graphics, e.MarginBounds);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Draw(e.Graphics, ClientRectangle);
		}

		private void Draw(Graphics g, Rectangle bounds)
		{
			// Only a DataTable is drawn in this stub; any other source leaves the chart blank,
			// while the Infragistics chart also binds lists and arrays.
			DataTable table = dataSource as DataTable;
			if(table == null)
				return;
			int series = table.Columns.Count - 1;
			Rectangle plot = Rectangle.FromLTRB(bounds.Left + 50, bounds.Top + 10, bounds.Right - 160, bounds.Bottom - 40);
			if(plot.Width <= 0 || plot.Height <= 0)
				return;

			double max = 1;
			foreach(DataRow row in table.Rows)
				for(int j = 1; j <= series; j++)
					if(row[j] != DBNull.Value)
						max = Math.Max(max, Convert.ToDouble(row[j]));
			int step = (int)Math.Ceiling(max / 5);
			max = step * 5;
			Func<double, float> yOf = v => (float)(plot.Bottom - v / max * plot.Height);

			// the Y axis and its ticks
			g.DrawLine(Pens.Black, plot.Left, plot.Top, plot.Left, plot.Bottom);
			g.DrawLine(Pens.Black, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
			for(int v = 0; v <= max; v += step)
			{
				g.DrawLine(Pens.LightGray, plot.Left + 1, yOf(v), plot.Right, yOf(v));
				g.DrawString(v.ToString(), Font, Brushes.Black, plot.Left - 5 - g.MeasureString(v.ToString(), Font).Width, yOf(v) - Font.GetHeight(g) / 2);
			}

			// the series and their X labels
			int count = table.Rows.Count;
			if(ChartType == ChartType.ColumnChart)
			{
				float slot = (float)plot.Width / Math.Max(count, 1);
				float labelWidth = g.MeasureString("00/00/0000", Font).Width;
				int every = (int)Math.Ceiling(labelWidth / slot);
				for(int i = 0; i < count; i++)
				{
					for(int j = 1; j <= series; j++)
					{
						if(table.Rows[i][j] == DBNull.Value)
							continue;
						float top = yOf(Convert.ToDouble(table.Rows[i][j]));
						using(Brush brush = new SolidBrush(colors[(j - 1) % colors.Length]))
							g.FillRectangle(brush, plot.Left + i * slot + slot * (j - 0.9f) / (series + 0.2f), top, slot * 0.8f / series, plot.Bottom - top);
					}
					if(i % every == 0)
						g.DrawString(Label(table.Rows[i][0], "d"), Font, Brushes.Black, plot.Left + i * slot, plot.Bottom + 4);
				}
			}
			else if(count > 0)
			{
				DateTime first = (DateTime)table.Rows[0][0];
				double span = Math.Max(((DateTime)table.Rows[count - 1][0] - first).TotalSeconds, 1);
				Func<object, float> xOf = t => (float)(plot.Left + ((DateTime)t - first).TotalSeconds / span * plot.Width);
				for(int j = 1; j <= series; j++)
				{
					// a count holds until the next entry changes it
					PointF last = PointF.Empty;
					bool started = false;
					using(Pen pen = new Pen(colors[(j - 1) % colors.Length], 2))
					{
						foreach(DataRow row in table.Rows)
						{
							if(row[j] == DBNull.Value)
								continue;
							PointF point = new PointF(xOf(row[0]), yOf(Convert.ToDouble(row[j])));
							if(started)
							{
								// In this stub, points are joined by a flat then a vertical step,
								// while the Infragistics line chart joins them with straight
								// lines.
								g.DrawLine(pen, last.X, last.Y, point.X, last.Y);
								g.DrawLine(pen, point.X, last.Y, point.X, point.Y);
							}
							else
								g.FillEllipse(pen.Brush, point.X - 2, point.Y - 2, 4, 4);
							last = point;
							started = true;
						}
					}
				}
				for(int i = 0; i <= 4; i++)
					g.DrawString(Label(first.AddSeconds(span * i / 4), "g"), Font, Brushes.Black, plot.Left + plot.Width * i / 4 - 40, plot.Bottom + 4 + (i % 2) * Font.GetHeight(g));
			}

			// the legend
			for(int j = 1; j <= series; j++)
			{
				float y = plot.Top + (j - 1) * (Font.GetHeight(g) + 4);
				using(Brush brush = new SolidBrush(colors[(j - 1) % colors.Length]))
					g.FillRectangle(brush, plot.Right + 10, y + 2, 10, 10);
				PagePrinter.DrawText(g, table.Columns[j].ColumnName, Font, new RectangleF(plot.Right + 24, y, 136, Font.GetHeight(g) + 2), StringAlignment.Near);
			}
		}

		private static string Label(object value, string format)
		{
			return value is DateTime ? ((DateTime)value).ToString(format) : value.ToString();
		}
	}
}
