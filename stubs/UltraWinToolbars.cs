// Stand-in for the Infragistics toolbars manager: a small working replacement written for this
// program, not the vendor's library. It builds the toolbars as WinForms tool strips: the main menu
// bar as the form's menu bar and the others as tool bars under it. A tool placed in a toolbar or a
// popup is an instance of the root tool with the same Key in the manager's Tools, and shows that
// root's properties as they are now.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	public enum DockedPosition { Left, Right, Top, Bottom }
	public enum ToolDisplayStyle { Default, ImageAndText, TextOnlyAlways }

	public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);
	public delegate void ToolDropdownEventHandler(object sender, ToolDropdownEventArgs e);

	public class ToolClickEventArgs : EventArgs
	{
		public ToolClickEventArgs(ToolBase tool)
		{
			Tool = tool;
		}

		public ToolBase Tool { get; private set; }
	}

	public class ToolDropdownEventArgs : EventArgs
	{
		public ToolDropdownEventArgs(ToolBase tool)
		{
			Tool = tool;
		}

		public ToolBase Tool { get; private set; }
	}

	public class SharedProps
	{
		private ToolBase tool;
		private string caption;
		private bool enabled = true;
		private string toolTipText;

		internal SharedProps(ToolBase tool)
		{
			this.tool = tool;
		}

		public string Caption
		{
			get { return caption; }
			set { caption = value; tool.Refresh(); }
		}

		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; tool.Refresh(); }
		}

		public string ToolTipText
		{
			get { return toolTipText; }
			set { toolTipText = value; tool.Refresh(); }
		}

		public int Width { get; set; }
		/// <summary>
		/// Width is read when an item is made, but DisplayStyle is never read in this stub, so the
		/// style set has no effect.
		/// </summary>
		public ToolDisplayStyle DisplayStyle { get; set; }
	}

	public class InstanceProps
	{
		public int Width { get; set; }
	}

	public class ToolsCollection : IEnumerable
	{
		private UltraToolbarsManager manager;
		private List<ToolBase> tools = new List<ToolBase>();

		internal ToolsCollection(UltraToolbarsManager manager)
		{
			this.manager = manager;
		}

		public ToolBase this[string key]
		{
			get { return tools.Find(delegate(ToolBase t) { return t.Key == key; }); }
		}

		public void AddRange(ToolBase[] tools)
		{
			foreach(ToolBase tool in tools)
			{
				tool.manager = manager;
				this.tools.Add(tool);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return tools.GetEnumerator();
		}
	}

	public abstract class ToolBase
	{
		internal UltraToolbarsManager manager;
		protected List<ToolStripItem> items = new List<ToolStripItem>();

		protected ToolBase(string key)
		{
			Key = key;
			SharedProps = new SharedProps(this);
			InstanceProps = new InstanceProps();
		}

		public string Key { get; private set; }
		public SharedProps SharedProps { get; private set; }
		public InstanceProps InstanceProps { get; private set; }

		// Makes the strip item that shows an instance of this root tool.
		internal ToolStripItem CreateItem(ToolBase instance)
		{
			ToolStripItem item = NewItem();
			int width = instance.InstanceProps.Width > 0 ? instance.InstanceProps.Width : SharedProps.Width;
			// Mono sizes a text box to its text, and gives it no width when it is not auto-sized.
			if(width > 0 && !(item is ToolStripTextBox))
			{
				item.AutoSize = false;
				item.Width = width;
			}
			items.Add(item);
			Refresh();
			return item;
		}

		protected abstract ToolStripItem NewItem();

		internal virtual void Refresh()
		{
			foreach(ToolStripItem item in items)
			{
				if(!(item is ToolStripControlHost))
					item.Text = SharedProps.Caption != null ? SharedProps.Caption : Key;
				item.Enabled = SharedProps.Enabled;
				item.ToolTipText = SharedProps.ToolTipText;
			}
		}
	}

	public class ButtonTool : ToolBase
	{
		public ButtonTool(string key) : base(key)
		{
		}

		protected override ToolStripItem NewItem()
		{
			ToolStripMenuItem item = new ToolStripMenuItem();
			item.Click += delegate { manager.OnToolClick(this); };
			return item;
		}
	}

	public class StateButtonTool : ButtonTool
	{
		/// <summary>
		/// optionSetKey is ignored in this stub. The tool becomes a plain menu item with no checked
		/// state, and no option set keeps one button of a group pressed as in Infragistics.
		/// </summary>
		public StateButtonTool(string key, string optionSetKey) : base(key)
		{
		}
	}

	public class LabelTool : ToolBase
	{
		public LabelTool(string key) : base(key)
		{
		}

		protected override ToolStripItem NewItem()
		{
			return new ToolStripLabel();
		}
	}

	public class TextBoxTool : ToolBase
	{
		private string text = "";

		public TextBoxTool(string key) : base(key)
		{
		}

		public string Text
		{
			get { return text; }
			set { text = value; Refresh(); }
		}

		protected override ToolStripItem NewItem()
		{
			ToolStripTextBox item = new ToolStripTextBox();
			item.ReadOnly = true;
			return item;
		}

		internal override void Refresh()
		{
			base.Refresh();
			foreach(ToolStripItem item in items)
			{
				item.Text = text;
				if(item.Owner != null)
				{
					// Mono lays the item out again for its new text, but leaves its text box as it was.
					item.Owner.PerformLayout();
					((ToolStripTextBox)item).Control.Bounds = item.Bounds;
				}
			}
		}
	}

	// Its drop-down lists the ValueList's items as they are when it opens; choosing one sets
	// SelectedItem and raises the manager's AfterToolCloseup.
	public class ComboBoxTool : ToolBase
	{
		private ValueList valueList;
		private object selectedItem;
		private bool filling;

		public ComboBoxTool(string key) : base(key)
		{
		}

		public ValueList ValueList
		{
			get { return valueList; }
			set { valueList = value; Refresh(); }
		}

		public object SelectedItem
		{
			get { return selectedItem; }
			set { selectedItem = value; Refresh(); }
		}

		public int SelectedIndex
		{
			get { return selectedItem == null ? -1 : IndexOf((ValueListItem)selectedItem); }
			set { SelectedItem = value >= 0 && value < valueList.ValueListItems.Count ? valueList.ValueListItems[value] : null; }
		}

		private int IndexOf(ValueListItem item)
		{
			int i = 0;
			foreach(ValueListItem listItem in valueList.ValueListItems)
			{
				if(Object.Equals(listItem.DataValue, item.DataValue))
					return i;
				i++;
			}
			return -1;
		}

		protected override ToolStripItem NewItem()
		{
			ToolStripComboBox item = new ToolStripComboBox();
			item.DropDownStyle = ComboBoxStyle.DropDownList;
			item.DropDown += delegate { Fill(item); };
			item.SelectedIndexChanged += delegate
			{
				if(!filling && item.SelectedItem != null && item.SelectedItem != selectedItem)
				{
					selectedItem = item.SelectedItem;
					manager.OnAfterToolCloseup(this);
				}
			};
			return item;
		}

		internal override void Refresh()
		{
			base.Refresh();
			foreach(ToolStripComboBox item in items)
				Fill(item);
		}

		private void Fill(ToolStripComboBox item)
		{
			filling = true;
			item.Items.Clear();
			if(valueList != null)
			{
				foreach(ValueListItem listItem in valueList.ValueListItems)
					item.Items.Add(listItem);
				item.SelectedIndex = SelectedIndex;
			}
			filling = false;
		}
	}

	// Lists the container's open MDI children where it stands in a popup; choosing one activates it.
	public class MdiWindowListTool : ToolBase
	{
		public MdiWindowListTool(string key) : base(key)
		{
		}

		protected override ToolStripItem NewItem()
		{
			ToolStripSeparator item = new ToolStripSeparator();
			item.Visible = false;
			return item;
		}

		internal void ListWindows(ToolStripMenuItem menu, ToolStripItem place)
		{
			foreach(ToolStripItem old in new ArrayList(menu.DropDownItems))
			{
				if(old.Tag == this)
					menu.DropDownItems.Remove(old);
			}
			Form form = manager.DockWithinContainer as Form;
			int index = menu.DropDownItems.IndexOf(place);
			foreach(Form child in form.MdiChildren)
			{
				if(!child.Visible)
					continue;
				Form window = child;
				ToolStripMenuItem item = new ToolStripMenuItem(child.Text);
				item.Tag = this;
				item.Checked = child == form.ActiveMdiChild;
				item.Click += delegate { window.Activate(); };
				menu.DropDownItems.Insert(++index, item);
			}
		}
	}

	public class PopupMenuTool : ToolBase
	{
		/// <summary>
		/// The popup's items are built once, when its strip item is made. In this stub, tools added
		/// to Tools later never show, unlike Infragistics, which updates the menu.
		/// </summary>
		public PopupMenuTool(string key) : base(key)
		{
			Tools = new ToolsCollection(null);
		}

		public ToolsCollection Tools { get; private set; }

		protected override ToolStripItem NewItem()
		{
			ToolStripMenuItem menu = new ToolStripMenuItem();
			// Only ColumnChart and LineChart exist in this stub, where the Infragistics ChartType
			// has many more; every value but ColumnChart is drawn as a line chart.
			foreach(ToolBase instance in Tools)
			{
				ToolBase root = manager.Root(instance);
				ToolStripItem item = root.CreateItem(instance);
				menu.DropDownItems.Add(item);
				if(root is MdiWindowListTool)
					menu.DropDownOpening += delegate { ((MdiWindowListTool)root).ListWindows(menu, item); };
			}
			return menu;
		}
	}

	public class UltraToolbar
	{
		public UltraToolbar(string key)
		{
			Key = key;
			Tools = new ToolsCollection(null);
		}

		public string Key { get; private set; }
		/// <summary>
		/// DockedColumn is ignored in this stub; each toolbar gets a row of its own, ordered only
		/// by DockedRow.
		/// </summary>
		public int DockedColumn { get; set; }
		public int DockedRow { get; set; }
		public bool IsMainMenuBar { get; set; }
		public string Text { get; set; }
		public ToolsCollection Tools { get; private set; }
	}

	public class UltraToolbarsCollection : IEnumerable
	{
		private List<UltraToolbar> toolbars = new List<UltraToolbar>();

		public void AddRange(UltraToolbar[] toolbars)
		{
			this.toolbars.AddRange(toolbars);
		}

		public IEnumerator GetEnumerator()
		{
			return toolbars.GetEnumerator();
		}
	}

	public class ToolbarSettings
	{
		/// <summary>
		/// AllowCustomize is only stored in this stub; no customizing is offered whatever its
		/// value.
		/// </summary>
		public DefaultableBoolean AllowCustomize { get; set; }
	}

	public class UltraToolbarsDockArea : Control
	{
		private DockedPosition dockedPosition;
		private UltraToolbarsManager toolbarsManager;

		public DockedPosition DockedPosition
		{
			get { return dockedPosition; }
			set
			{
				dockedPosition = value;
				Dock = value == DockedPosition.Top ? DockStyle.Top : value == DockedPosition.Bottom ? DockStyle.Bottom : value == DockedPosition.Left ? DockStyle.Left : DockStyle.Right;
			}
		}

		public UltraToolbarsManager ToolbarsManager
		{
			get { return toolbarsManager; }
			set { toolbarsManager = value; value.dockAreas.Add(this); }
		}

		// The area is as tall as the toolbars that it holds.
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			int height = 0;
			foreach(Control strip in Controls)
				height += strip.Height;
			if(Controls.Count > 0)
				Height = height;
		}
	}

	public class UltraToolbarsManager : Component, ISupportInitialize
	{
		internal List<UltraToolbarsDockArea> dockAreas = new List<UltraToolbarsDockArea>();

		public UltraToolbarsManager(IContainer container)
		{
			container.Add(this);
			Tools = new ToolsCollection(this);
			Toolbars = new UltraToolbarsCollection();
			ToolbarSettings = new ToolbarSettings();
		}

		public event ToolClickEventHandler ToolClick;
		public event ToolDropdownEventHandler AfterToolCloseup;

		public int DesignerFlags { get; set; }
		public ContainerControl DockWithinContainer { get; set; }
		/// <summary>
		/// ShowFullMenusDelay and DesignerFlags are only stored in this stub and change nothing.
		/// </summary>
		public int ShowFullMenusDelay { get; set; }
		public UltraToolbarsCollection Toolbars { get; private set; }
		public ToolbarSettings ToolbarSettings { get; private set; }
		public ToolsCollection Tools { get; private set; }

		internal ToolBase Root(ToolBase instance)
		{
			ToolBase root = Tools[instance.Key];
			return root != null ? root : instance;
		}

		internal void OnToolClick(ToolBase tool)
		{
			if(ToolClick != null)
				ToolClick(this, new ToolClickEventArgs(tool));
		}

		internal void OnAfterToolCloseup(ToolBase tool)
		{
			if(AfterToolCloseup != null)
				AfterToolCloseup(this, new ToolDropdownEventArgs(tool));
		}

		public void BeginInit()
		{
		}

		// The designer adds the root tools after the toolbars, so the strips are built here.
		public void EndInit()
		{
			// Only the dock area on top gets strips in this stub; the other areas stay empty.
			// EndInit throws if no top area was registered.
			Control area = dockAreas.Find(delegate(UltraToolbarsDockArea a) { return a.DockedPosition == DockedPosition.Top; });
			List<UltraToolbar> toolbars = new List<UltraToolbar>();
			foreach(UltraToolbar toolbar in Toolbars)
				toolbars.Add(toolbar);
			// A strip docked on top goes above those added before it, so the last row comes first.
			toolbars.Sort(delegate(UltraToolbar a, UltraToolbar b) { return b.DockedRow.CompareTo(a.DockedRow); });
			foreach(UltraToolbar toolbar in toolbars)
			{
				ToolStrip strip = toolbar.IsMainMenuBar ? new MenuStrip() : new ToolStrip();
				strip.Text = toolbar.Text;
				strip.GripStyle = ToolStripGripStyle.Hidden;
				foreach(ToolBase instance in toolbar.Tools)
				{
					ToolBase root = Root(instance);
					ToolStripItem item = root.CreateItem(instance);
					strip.Items.Add(item);
				}
				strip.Dock = DockStyle.Top;
				area.Controls.Add(strip);
				if(toolbar.IsMainMenuBar && DockWithinContainer is Form)
					((Form)DockWithinContainer).MainMenuStrip = (MenuStrip)strip;
			}
		}
	}
}
