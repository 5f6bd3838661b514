// Stand-in for the Infragistics.Win value lists and appearances that the program uses: a small
// working replacement written for this program, not the vendor's library.
using System;
using System.Collections;

namespace Infragistics.Win
{
	public enum DefaultableBoolean { Default, True, False }
	public enum HAlign { Default, Left, Center, Right }
	public enum Alpha { Default, Opaque, Transparent }

	// An item shows its DisplayText and stands for its DataValue.
	[Serializable]
	public class ValueListItem
	{
		private object dataValue;
		private string displayText;

		public object DataValue
		{
			get { return dataValue; }
			set { dataValue = value; }
		}

		public string DisplayText
		{
			get { return displayText; }
			set { displayText = value; }
		}

		public override string ToString()
		{
			return displayText;
		}
	}

	// Holds no generic collection, so that SoapFormatter can write it.
	[Serializable]
	public class ValueListItemsCollection : IEnumerable
	{
		private ArrayList items = new ArrayList();

		public int Count
		{
			get { return items.Count; }
		}

		public ValueListItem this[int index]
		{
			get { return (ValueListItem)items[index]; }
		}

		public void Add(ValueListItem item)
		{
			items.Add(item);
		}

		public void Clear()
		{
			items.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}

	[Serializable]
	public class ValueList
	{
		private ValueListItemsCollection valueListItems = new ValueListItemsCollection();
		private int selectedIndex = -1;
		private int dropDownListMinWidth;

		public ValueList()
		{
		}

		public ValueList(int key)
		{
		}

		public ValueListItemsCollection ValueListItems
		{
			get { return valueListItems; }
		}

		public int SelectedIndex
		{
			get { return selectedIndex; }
			set { selectedIndex = value; }
		}

		public int DropDownListMinWidth
		{
			get { return dropDownListMinWidth; }
			set { dropDownListMinWidth = value; }
		}

		public ValueListItem FindByDataValue(object dataValue)
		{
			foreach(ValueListItem item in valueListItems)
			{
				if(Object.Equals(item.DataValue, dataValue))
					return item;
			}
			return null;
		}
	}

	public class FontData
	{
		public string BoldAsString { get; set; }
		public float SizeInPoints { get; set; }
	}

	// Changed tells the control that shows this appearance to apply it again.
	public class Appearance
	{
		private HAlign textHAlign;
		internal event EventHandler Changed;

		public FontData FontData { get; } = new FontData();
		public Alpha BorderAlpha { get; set; }

		public HAlign TextHAlign
		{
			get { return textHAlign; }
			set
			{
				textHAlign = value;
				if(Changed != null)
					Changed(this, EventArgs.Empty);
			}
		}

		internal System.Drawing.Font MakeFont(System.Drawing.Font font)
		{
			return new System.Drawing.Font(font.FontFamily, FontData.SizeInPoints > 0 ? FontData.SizeInPoints : font.SizeInPoints,
				FontData.BoldAsString == "True" ? System.Drawing.FontStyle.Bold : font.Style);
		}
	}
}
