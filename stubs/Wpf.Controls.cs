// Stand-in for WPF as the platform hands it to scripts (System.Windows, System.Windows.Controls,
// System.Windows.Input, System.Windows.Shapes, System.Windows.Threading): the elements hold values only.
// Nothing is drawn or laid out. The logical tree is kept (Content, Children, Items and the Parent they
// set) so that Window.GetWindow and a name search can walk it. There is no dispatcher thread:
// Dispatcher.InvokeAsync runs the action at once on the caller's thread, and an exception it throws
// reaches the caller.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace System.Windows
{
	public enum HorizontalAlignment { Left, Center, Right, Stretch }

	public enum TextAlignment { Left, Right, Center, Justify }

	public enum GridUnitType { Auto, Pixel, Star }

	public struct Thickness
	{
		public Thickness(double left, double top, double right, double bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public double Left { get; set; }

		public double Top { get; set; }

		public double Right { get; set; }

		public double Bottom { get; set; }
	}

	/// <summary>The size of a grid row or column: pixels, a star share of the rest, or automatic.</summary>
	public struct GridLength
	{
		private readonly double value;
		private readonly GridUnitType unitType;

		public GridLength(double pixels) : this(pixels, GridUnitType.Pixel) {}

		public GridLength(double value, GridUnitType type)
		{
			this.value = type == GridUnitType.Auto ? 1 : value;
			unitType = type;
		}

		public double Value { get { return value; } }

		public GridUnitType GridUnitType { get { return unitType; } }
	}

	public class RoutedEventArgs : EventArgs
	{
		public RoutedEventArgs() {}
	}

	public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

	/// <summary>A style the platform skin defines; it carries nothing here.</summary>
	public class Style
	{
	}

	/// <summary>
	/// The running application, whose skin resources the scripts look up. The stand-in holds the two
	/// resources the scripts ask for: "MarginBase" (a double, 4 here) and "BasicEntryButton" (a Style). A key
	/// it does not hold fails as WPF fails it.
	/// </summary>
	public class Application
	{
		private static readonly Application current = new Application();
		private readonly Dictionary<object, object> resources = new Dictionary<object, object>();

		private Application()
		{
			resources["MarginBase"] = 4.0;
			resources["BasicEntryButton"] = new Style();
		}

		public static Application Current { get { return current; } }

		public object FindResource(object resourceKey)
		{
			object value;
			if (!resources.TryGetValue(resourceKey, out value))
				throw new InvalidOperationException("'" + resourceKey + "' resource not found.");
			return value;
		}
	}

	public class DependencyObject
	{
		/// <summary>The dispatcher of the UI thread; the stand-in has one, which runs work at once.</summary>
		public Dispatcher Dispatcher { get { return Dispatcher.Instance; } }
	}

	public class UIElement : DependencyObject
	{
		/// <summary>The element that holds this one in the logical tree, or null.</summary>
		internal UIElement LogicalParent;

		// Grid's attached properties, as set through Grid.SetRow and its siblings.
		internal int GridRow, GridColumn, GridRowSpan = 1, GridColumnSpan = 1;

		internal void AttachTo(UIElement parent)
		{
			if (this is Window)
				throw new InvalidOperationException("Window must be the root of the tree. Cannot add Window as a child of Visual.");
			if (LogicalParent != null)
				throw new InvalidOperationException("Specified element is already the logical child of another element. Disconnect it first.");
			LogicalParent = parent;
		}

		internal void Detach()
		{
			LogicalParent = null;
		}

		/// <summary>The elements this one holds in the logical tree.</summary>
		internal virtual IEnumerable<object> LogicalChildren()
		{
			yield break;
		}
	}

	public class FrameworkElement : UIElement
	{

		public string Name { get; set; }

		public DependencyObject Parent { get { return LogicalParent; } }

		public double Width { get; set; } = double.NaN;

		public double Height { get; set; } = double.NaN;

		public Thickness Margin { get; set; }

		public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Stretch;

		public Style Style { get; set; }
	}

	/// <summary>A window; the root of a logical tree.</summary>
	public class Window : ContentControl
	{
		/// <summary>The window that holds the given element in its logical tree, or null when none does.</summary>
		public static Window GetWindow(DependencyObject dependencyObject)
		{
			for (UIElement node = dependencyObject as UIElement; node != null; node = node.LogicalParent)
				if (node is Window)
					return (Window)node;
			return null;
		}
	}
}

namespace System.Windows.Controls
{
	public class Control : FrameworkElement
	{
		public Brush Background { get; set; }

		public Brush BorderBrush { get; set; }

		public Brush Foreground { get; set; }

		public Thickness Padding { get; set; }
	}

	public class ContentControl : Control
	{
		private object content;

		/// <summary>What the control shows; an element set here becomes its logical child.</summary>
		public object Content
		{
			get { return content; }
			set
			{
				if (ReferenceEquals(value, content))
					return;
				UIElement element = value as UIElement;
				if (element != null)
					element.AttachTo(this);
				UIElement old = content as UIElement;
				if (old != null)
					old.Detach();
				content = value;
			}
		}

		internal override IEnumerable<object> LogicalChildren()
		{
			if (content != null)
				yield return content;
		}
	}

	public class Button : ContentControl
	{
		public event RoutedEventHandler Click;

		/// <summary>Clicks the button: raises Click with this button as sender, as WPF raises it.</summary>
		public void RaiseClick()
		{
			RoutedEventHandler handler = Click;
			if (handler != null)
				handler(this, new RoutedEventArgs());
		}
	}

	public class Label : ContentControl
	{
	}

	public class TabItem : ContentControl
	{
	}

	/// <summary>The children of a grid; an element added becomes the grid's logical child.</summary>
	public class UIElementCollection : Collection<UIElement>
	{
		private readonly UIElement owner;

		internal UIElementCollection(UIElement owner)
		{
			this.owner = owner;
		}

		protected override void InsertItem(int index, UIElement item)
		{
			item.AttachTo(owner);
			base.InsertItem(index, item);
		}

		protected override void SetItem(int index, UIElement item)
		{
			if (ReferenceEquals(item, this[index]))
				return;
			item.AttachTo(owner);
			this[index].Detach();
			base.SetItem(index, item);
		}

		protected override void RemoveItem(int index)
		{
			this[index].Detach();
			base.RemoveItem(index);
		}

		protected override void ClearItems()
		{
			foreach (UIElement item in this)
				item.Detach();
			base.ClearItems();
		}
	}

	public class RowDefinition
	{
		public GridLength Height { get; set; } = new GridLength(1, GridUnitType.Star);
	}

	public class ColumnDefinition
	{
		public GridLength Width { get; set; } = new GridLength(1, GridUnitType.Star);
	}

	/// <summary>A grid: its rows, columns and children, and the cell each child is set to (nothing is laid out).</summary>
	public class Grid : FrameworkElement
	{
		public Grid()
		{
			Children = new UIElementCollection(this);
			RowDefinitions = new Collection<RowDefinition>();
			ColumnDefinitions = new Collection<ColumnDefinition>();
		}

		public UIElementCollection Children { get; private set; }

		public Collection<RowDefinition> RowDefinitions { get; private set; }

		public Collection<ColumnDefinition> ColumnDefinitions { get; private set; }

		public static void SetRow(UIElement element, int value)
		{
			element.GridRow = value;
		}

		public static void SetColumn(UIElement element, int value)
		{
			element.GridColumn = value;
		}

		public static void SetRowSpan(UIElement element, int value)
		{
			element.GridRowSpan = value;
		}

		public static void SetColumnSpan(UIElement element, int value)
		{
			element.GridColumnSpan = value;
		}

		internal override IEnumerable<object> LogicalChildren()
		{
			return Children;
		}
	}

	/// <summary>The items of a tab control; an element added becomes the control's logical child.</summary>
	public class ItemCollection : Collection<object>
	{
		private readonly TabControl owner;

		internal ItemCollection(TabControl owner)
		{
			this.owner = owner;
		}

		protected override void InsertItem(int index, object item)
		{
			UIElement element = item as UIElement;
			if (element != null)
				element.AttachTo(owner);
			base.InsertItem(index, item);
		}

		protected override void SetItem(int index, object item)
		{
			if (ReferenceEquals(item, this[index]))
				return;
			UIElement element = item as UIElement;
			if (element != null)
				element.AttachTo(owner);
			object old = this[index];
			Release(old);
			base.SetItem(index, item);
			owner.ItemRemoved(old);
		}

		protected override void RemoveItem(int index)
		{
			object old = this[index];
			Release(old);
			base.RemoveItem(index);
			owner.ItemRemoved(old);
		}

		protected override void ClearItems()
		{
			List<object> old = new List<object>(this);
			foreach (object item in old)
				Release(item);
			base.ClearItems();
			foreach (object item in old)
				owner.ItemRemoved(item);
		}

		private static void Release(object item)
		{
			UIElement element = item as UIElement;
			if (element != null)
				element.Detach();
		}
	}

	public class SelectionChangedEventArgs : RoutedEventArgs
	{
		public SelectionChangedEventArgs(IList removedItems, IList addedItems)
		{
			AddedItems = Copy(addedItems);
			RemovedItems = Copy(removedItems);
		}

		/// <summary>The items selected by the change; empty when the change only took a selection away.</summary>
		public IList AddedItems { get; private set; }

		internal IList RemovedItems { get; private set; }

		private static IList Copy(IList items)
		{
			List<object> copy = new List<object>();
			foreach (object item in items)
				copy.Add(item);
			return copy.AsReadOnly();
		}
	}

	public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

	/// <summary>
	/// A tab control. Setting SelectedItem to another item of Items raises SelectionChanged (an item not
	/// in Items is ignored, as WPF ignores it); removing the selected item clears the selection and raises
	/// SelectionChanged with no added item.
	/// </summary>
	public class TabControl : Control
	{
		private object selectedItem;

		public TabControl()
		{
			Items = new ItemCollection(this);
		}

		public ItemCollection Items { get; private set; }

		public object SelectedItem
		{
			get { return selectedItem; }
			set
			{
				if (value != null && !Items.Contains(value))
					return;
				Select(value);
			}
		}

		public event SelectionChangedEventHandler SelectionChanged;

		internal void ItemRemoved(object item)
		{
			if (item != null && ReferenceEquals(item, selectedItem) && !Items.Contains(item))
				Select(null);
		}

		private void Select(object item)
		{
			if (ReferenceEquals(item, selectedItem))
				return;
			object old = selectedItem;
			selectedItem = item;
			SelectionChangedEventHandler handler = SelectionChanged;
			if (handler != null)
				handler(this, new SelectionChangedEventArgs(old == null ? new object[0] : new[] { old }, item == null ? new object[0] : new[] { item }));
		}

		internal override IEnumerable<object> LogicalChildren()
		{
			return Items;
		}
	}
}

namespace System.Windows.Shapes
{
	public class Rectangle : FrameworkElement
	{
	}
}

namespace System.Windows.Input
{
	public class MouseEventArgs : RoutedEventArgs
	{
	}

	public class MouseButtonEventArgs : MouseEventArgs
	{
	}

	public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}

namespace System.Windows.Threading
{
	/// <summary>The UI thread's work queue. The stand-in has no UI thread: work runs at once on the caller's thread.</summary>
	public sealed class Dispatcher
	{
		internal static readonly Dispatcher Instance = new Dispatcher();

		private Dispatcher() {}

		/// <summary>Runs the action now and returns when it is done; an exception it throws reaches the caller.</summary>
		public void InvokeAsync(Action callback)
		{
			callback();
		}
	}
}
