// Stand-in for the Infragistics data source and grid: a small working replacement written for this
// program, not the vendor's library. The grid is a read-only DataGridView that shows the source's
// columns and rows in order, sorts on a header click, and prints its rows on as many pages as they
// need.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Infragistics.Win.Printing;

namespace Infragistics.Win.UltraWinDataSource
{
	public class UltraDataColumn
	{
		public UltraDataColumn(string key, Type dataType)
		{
			Key = key;
			DataType = dataType;
		}

		public string Key { get; private set; }
		public Type DataType { get; private set; }
	}

	public class UltraDataColumnsCollection : IEnumerable
	{
		private List<UltraDataColumn> columns = new List<UltraDataColumn>();

		public UltraDataColumn Add(string key, Type dataType)
		{
			UltraDataColumn column = new UltraDataColumn(key, dataType);
			columns.Add(column);
			return column;
		}

		public IEnumerator GetEnumerator()
		{
			return columns.GetEnumerator();
		}
	}

	public class UltraDataBand
	{
		public string Key { get; set; }
		public UltraDataColumnsCollection Columns { get; } = new UltraDataColumnsCollection();
	}

	public class UltraDataRow
	{
		private Dictionary<string, object> values = new Dictionary<string, object>();

		public object this[string key]
		{
			get
			{
				object value;
				return values.TryGetValue(key, out value) ? value : null;
			}
			set { values[key] = value; }
		}
	}

	public class UltraDataRowsCollection : IEnumerable
	{
		private List<UltraDataRow> rows = new List<UltraDataRow>();

		public UltraDataRow Add()
		{
			UltraDataRow row = new UltraDataRow();
			rows.Add(row);
			return row;
		}

		public IEnumerator GetEnumerator()
		{
			return rows.GetEnumerator();
		}
	}

	public class UltraDataSource
	{
		public UltraDataBand Band { get; } = new UltraDataBand();
		public UltraDataRowsCollection Rows { get; } = new UltraDataRowsCollection();
	}
}

namespace Infragistics.Win.UltraWinGrid
{
	using Infragistics.Win.UltraWinDataSource;

	public enum AllowAddNew { Default, Yes, No }
	public enum AllowColMoving { Default, NotAllowed, WithinBand }
	public enum AllowColSizing { Default, None, Free }
	public enum AllowColSwapping { Default, NotAllowed, WithinBand }
	public enum HeaderClickAction { Default, Select, SortSingle, SortMulti }
	public enum RowSizing { Default, Fixed, Free }
	public enum SelectType { Default, None, Single, Extended }
	public enum PerformAutoSizeType { None, VisibleRows, AllRowsInBand }

	public class UltraGridOverride
	{
		public AllowAddNew AllowAddNew { get; set; }
		public AllowColMoving AllowColMoving { get; set; }
		public AllowColSizing AllowColSizing { get; set; }
		public AllowColSwapping AllowColSwapping { get; set; }
		public DefaultableBoolean AllowDelete { get; set; }
		public DefaultableBoolean AllowRowFiltering { get; set; }
		public DefaultableBoolean AllowUpdate { get; set; }
		public HeaderClickAction HeaderClickAction { get; set; }
		public DefaultableBoolean RowSelectors { get; set; }
		public RowSizing RowSizing { get; set; }
		public SelectType SelectTypeCell { get; set; }
		public SelectType SelectTypeCol { get; set; }
		public SelectType SelectTypeRow { get; set; }
		public Appearance CellAppearance { get; } = new Appearance();
		/// <summary>
		/// None of these settings is read anywhere in this stub, so, unlike on the Infragistics
		/// grid, they change nothing. The grid is always read-only, sorts on a header click and
		/// shows no row selectors.
		/// </summary>
		public Appearance RowAppearance { get; } = new Appearance();
	}

	public class ColumnHeader
	{
		private DataGridViewColumn column;

		internal ColumnHeader(DataGridViewColumn column)
		{
			this.column = column;
		}

		public string Caption
		{
			get { return column.HeaderText; }
			set { column.HeaderText = value; }
		}

		/// <summary>
		/// VisiblePosition is only stored in this stub; unlike on the Infragistics grid, setting it
		/// does not move the column.
		/// </summary>
		public int VisiblePosition { get; set; }
	}

	public class UltraGridColumn
	{
		private DataGridViewColumn column;

		public UltraGridColumn(string key) : this(new DataGridViewTextBoxColumn())
		{
			column.Name = key;
			column.HeaderText = key;
		}

		internal UltraGridColumn(DataGridViewColumn column)
		{
			this.column = column;
			Header = new ColumnHeader(column);
			CellAppearance = new Appearance();
			CellAppearance.Changed += delegate
			{
				HAlign align = CellAppearance.TextHAlign;
				column.DefaultCellStyle.Alignment = align == HAlign.Right ? DataGridViewContentAlignment.MiddleRight :
					align == HAlign.Center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft;
			};
		}

		public string Key
		{
			get { return column.Name; }
		}

		public ColumnHeader Header { get; private set; }
		public Appearance CellAppearance { get; private set; }

		public int Width
		{
			get { return column.Width; }
			set { column.Width = value; }
		}

		public string Format
		{
			get { return column.DefaultCellStyle.Format; }
			set { column.DefaultCellStyle.Format = value; }
		}

		// The width that the widest header or cell text of the rows in view needs.
		public int CalculateAutoResizeWidth(PerformAutoSizeType type, bool includeHeader)
		{
			UltraGrid grid = (UltraGrid)column.DataGridView;
			int width = includeHeader ? TextRenderer.MeasureText(column.HeaderText, grid.Font).Width : 0;
			int first = Math.Max(grid.FirstDisplayedScrollingRowIndex, 0);
			int last = Math.Min(grid.Rows.Count, first + grid.Height / grid.RowTemplate.Height + 1);
			for(int i = first; i < last; i++)
				width = Math.Max(width, TextRenderer.MeasureText(UltraGrid.CellText(column, grid.Rows[i].Cells[column.Index].Value), grid.Font).Width);
			return width + 10;
		}
	}

	public class ColumnsCollection : IEnumerable
	{
		private List<UltraGridColumn> columns = new List<UltraGridColumn>();

		public UltraGridColumn this[string key]
		{
			get { return columns.Find(delegate(UltraGridColumn c) { return c.Key == key; }); }
		}

		public void AddRange(object[] columns)
		{
			foreach(UltraGridColumn column in columns)
				this.columns.Add(column);
		}

		public IEnumerator GetEnumerator()
		{
			return columns.GetEnumerator();
		}
	}

	public class UltraGridBand
	{
		public UltraGridBand(string key, int parentIndex)
		{
			// parentIndex is ignored in this stub, so bands form no hierarchy and rows always show
			// as one flat band.
			Key = key;
			Columns = new ColumnsCollection();
		}

		public string Key { get; private set; }
		public ColumnsCollection Columns { get; private set; }
	}

	public class BandsCollection
	{
		private List<UltraGridBand> bands = new List<UltraGridBand>();

		public UltraGridBand this[string key]
		{
			get { return bands.Find(delegate(UltraGridBand b) { return b.Key == key; }); }
		}

		public void Add(UltraGridBand band)
		{
			bands.Add(band);
		}

		internal void Clear()
		{
			bands.Clear();
		}
	}

	public class UltraGridLayout
	{
		public BandsCollection Bands { get; } = new BandsCollection();
		public UltraGridOverride Override { get; } = new UltraGridOverride();

		public BandsCollection BandsSerializer
		{
			get { return Bands; }
		}
	}

	public class UltraGrid : DataGridView
	{
		private object dataSource;
		private int printRow;

		public UltraGrid()
		{
			DisplayLayout = new UltraGridLayout();
			ReadOnly = true;
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			RowHeadersVisible = false;
		}

		public UltraGridLayout DisplayLayout { get; private set; }

		// Binding shows the source's columns and rows, and puts its band in place of the designer's.
		public new object DataSource
		{
			get { return dataSource; }
			set
			{
				dataSource = value;
				// Only an UltraDataSource can be bound in this stub: any other source, a DataTable
				// included, fails the cast, and null throws. The Infragistics grid binds any list
				// or table and clears on null.
				UltraDataSource source = (UltraDataSource)value;
				Rows.Clear();
				Columns.Clear();
				UltraGridBand band = new UltraGridBand(source.Band.Key, -1);
				foreach(UltraDataColumn dataColumn in source.Band.Columns)
				{
					DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
					column.Name = dataColumn.Key;
					column.HeaderText = dataColumn.Key;
					column.ValueType = dataColumn.DataType;
					column.SortMode = DataGridViewColumnSortMode.Automatic;
					Columns.Add(column);
					band.Columns.AddRange(new object[] { new UltraGridColumn(column) });
				}
				List<DataGridViewRow> rows = new List<DataGridViewRow>();
				foreach(UltraDataRow dataRow in source.Rows)
				{
					DataGridViewRow row = new DataGridViewRow();
					row.CreateCells(this);
					foreach(DataGridViewColumn column in Columns)
						row.Cells[column.Index].Value = dataRow[column.Name];
					rows.Add(row);
				}
				Rows.AddRange(rows.ToArray());
				DisplayLayout.Bands.Clear();
				DisplayLayout.Bands.Add(band);
			}
		}

		internal static string CellText(DataGridViewColumn column, object value)
		{
			IFormattable formattable = value as IFormattable;
			if(formattable != null && !String.IsNullOrEmpty(column.DefaultCellStyle.Format))
				return formattable.ToString(column.DefaultCellStyle.Format, null);
			return value == null ? "" : value.ToString();
		}

		/// <summary>
		/// The layout argument is ignored in this stub. Printing always uses the grid's own columns
		/// and font, while the Infragistics grid prints with the layout it is given.
		/// </summary>
		public void Print(UltraGridLayout layout, PrintDocument document)
		{
			PagePrinter.Print(document, PrintPage, false);
		}

		public void PrintPreview(UltraGridLayout layout, PrintDocument document)
		{
			PagePrinter.Print(document, PrintPage, true);
		}

		// Draws the headers and the rows that fit on the page, in the grid's order, scaled to the
		// page's width; the next page goes on from there.
		private void PrintPage(object sender, PrintPageEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle margins = e.MarginBounds;
			List<DataGridViewColumn> columns = new List<DataGridViewColumn>();
			int width = 0;
			foreach(DataGridViewColumn column in Columns)
			{
				columns.Add(column);
				width += column.Width;
			}
			columns.Sort(delegate(DataGridViewColumn a, DataGridViewColumn b) { return a.DisplayIndex.CompareTo(b.DisplayIndex); });
			float scale = Math.Min(1f, (float)margins.Width / Math.Max(width, 1));
			float lineHeight = Font.GetHeight(g) + 4;
			g.TranslateTransform(margins.Left, margins.Top);
			g.ScaleTransform(scale, scale);
			using(Font bold = new Font(Font, FontStyle.Bold))
			{
				float x = 0;
				foreach(DataGridViewColumn column in columns)
				{
					PagePrinter.DrawText(g, column.HeaderText, bold, new RectangleF(x, 0, column.Width, lineHeight), StringAlignment.Near);
					x += column.Width;
				}
				g.DrawLine(Pens.Black, 0, lineHeight, width, lineHeight);
			}
			float y = lineHeight + 2;
			for(; printRow < Rows.Count && (y + lineHeight) * scale <= margins.Height; printRow++, y += lineHeight)
			{
				float x = 0;
				foreach(DataGridViewColumn column in columns)
				{
					DataGridViewContentAlignment align = column.DefaultCellStyle.Alignment;
					PagePrinter.DrawText(g, CellText(column, Rows[printRow].Cells[column.Index].Value), Font, new RectangleF(x, y, column.Width, lineHeight),
						align == DataGridViewContentAlignment.MiddleRight ? StringAlignment.Far : align == DataGridViewContentAlignment.MiddleCenter ? StringAlignment.Center : StringAlignment.Near);
					x += column.Width;
				}
			}
			e.HasMorePages = printRow < Rows.Count;
			if(!e.HasMorePages)
				printRow = 0;
		}
	}
}
