// Stand-in for the Infragistics editors, label and button: a small working replacement written for
// this program, not the vendor's library, built on the matching WinForms controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
	// A radio button for each item, laid out in columns from ItemOrigin.
	public class UltraOptionSet : Control, ISupportInitialize
	{
		private List<RadioButton> buttons = new List<RadioButton>();
		private int checkedIndex = -1;

		public UltraOptionSet()
		{
			ValueList = new ValueList();
		}

		public event EventHandler ValueChanged;

		public Appearance ItemAppearance { get; set; }
		public Point ItemOrigin { get; set; }
		public ValueList ValueList { get; private set; }

		public ValueListItemsCollection Items
		{
			get { return ValueList.ValueListItems; }
		}

		public int CheckedIndex
		{
			get { return checkedIndex; }
			set
			{
				if(value >= 0 && value < buttons.Count)
					buttons[value].Checked = true;
			}
		}

		public object Value
		{
			get { return checkedIndex < 0 ? null : Items[checkedIndex].DataValue; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
			const int itemHeight = 15;
			int perColumn = Math.Max(1, (Height - ItemOrigin.Y) / itemHeight);
			int columns = (Items.Count + perColumn - 1) / perColumn;
			int columnWidth = (Width - ItemOrigin.X) / Math.Max(columns, 1);
			for(int i = 0; i < Items.Count; i++)
			{
				RadioButton button = new RadioButton();
				int index = i;
				button.Text = Items[i].DisplayText;
				button.Bounds = new Rectangle(ItemOrigin.X + i / perColumn * columnWidth, ItemOrigin.Y + i % perColumn * itemHeight, columnWidth, itemHeight);
				button.CheckedChanged += delegate
				{
					if(button.Checked && checkedIndex != index)
					{
						checkedIndex = index;
						if(ValueChanged != null)
							ValueChanged(this, EventArgs.Empty);
					}
				};
				buttons.Add(button);
				Controls.Add(button);
			}
		}
	}

	// Value holds the date; a click on the editor raises Click.
	public class UltraDateTimeEditor : DateTimePicker, ISupportInitialize
	{
		public UltraDateTimeEditor()
		{
			Format = DateTimePickerFormat.Short;
		}

		public new object Value
		{
			get { return base.Value; }
			// Setting null throws here through the cast, while the Infragistics editor takes null
			// as an empty value.
			set { base.Value = (DateTime)value; }
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			OnClick(e);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}

namespace Infragistics.Win.Misc
{
	public class UltraLabel : Label
	{
		private Appearance appearance;

		public Appearance Appearance
		{
			get { return appearance; }
			set
			{
				appearance = value;
				// Only the font is taken from the appearance in this stub; its colors and
				// alignment are not applied.
				Font = value.MakeFont(Font);
			}
		}
	}

	public class UltraButton : Button
	{
	}
}
