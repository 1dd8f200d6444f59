// Stand-in for the platform's chart window and the chart types that scripts reach through it (chart
// control, panel, tab, chart trader) and for the platform's user data folder: they hold values only,
// nothing is drawn or laid out. A host builds a chart window with Chart.Create() and hands the chart
// control and its panel to a script.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NinjaTrader.Gui.Chart
{
	/// <summary>A panel of a chart; the host raises its MouseUp as a mouse button released over it.</summary>
	public class ChartPanel : FrameworkElement
	{
		public event MouseButtonEventHandler MouseUp;

		/// <summary>Releases a mouse button over the panel: raises MouseUp with this panel as sender.</summary>
		public void RaiseMouseUp()
		{
			MouseButtonEventHandler handler = MouseUp;
			if (handler != null)
				handler(this, new MouseButtonEventArgs());
		}
	}

	/// <summary>The scale a chart panel renders against; it carries nothing here.</summary>
	public class ChartScale
	{
	}

	/// <summary>The chart of a chart tab, with one panel.</summary>
	public class ChartControl : FrameworkElement
	{
		public ChartControl()
		{
			ChartPanels = new ObservableCollection<ChartPanel> { new ChartPanel() };
		}

		public ObservableCollection<ChartPanel> ChartPanels { get; private set; }
	}

	/// <summary>What a tab of the chart window shows: a chart control, whose logical parent it is.</summary>
	public class ChartTab : FrameworkElement
	{
		public ChartTab(ChartControl chartControl)
		{
			chartControl.AttachTo(this);
			ChartControl = chartControl;
		}

		public ChartControl ChartControl { get; private set; }

		internal override IEnumerable<object> LogicalChildren()
		{
			yield return ChartControl;
		}
	}

	/// <summary>The chart trader beside the chart; its Content is the chart trader grid.</summary>
	public class ChartTrader : ContentControl
	{
	}

	/// <summary>
	/// The chart window: a main menu, a tab control whose tabs show chart tabs, and the chart trader,
	/// named "ChartWindowChartTraderControl", whose Content is a grid of one row whose first child is the
	/// grid of its own buttons.
	/// </summary>
	public class Chart : Window
	{
		/// <summary>A chart window with no tab.</summary>
		public Chart()
		{
			MainMenu = new ObservableCollection<object>();
			MainTabControl = new TabControl();

			Grid chartTraderGrid = new Grid();
			chartTraderGrid.RowDefinitions.Add(new RowDefinition());
			chartTraderGrid.Children.Add(new Grid());
			ChartTrader chartTrader = new ChartTrader { Name = "ChartWindowChartTraderControl", Content = chartTraderGrid };

			Grid root = new Grid();
			root.ColumnDefinitions.Add(new ColumnDefinition());
			root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
			root.Children.Add(MainTabControl);
			Grid.SetColumn(chartTrader, 1);
			root.Children.Add(chartTrader);
			Content = root;
		}

		/// <summary>
		/// A chart window with one selected tab whose Content is a ChartTab holding a new ChartControl (with
		/// one ChartPanel), so that Window.GetWindow(chartControl.Parent) gives this window back.
		/// </summary>
		public static Chart Create()
		{
			Chart chart = new Chart();
			TabItem tab = new TabItem { Content = new ChartTab(new ChartControl()) };
			chart.MainTabControl.Items.Add(tab);
			chart.MainTabControl.SelectedItem = tab;
			return chart;
		}

		/// <summary>The items of the window's main menu bar.</summary>
		public ObservableCollection<object> MainMenu { get; private set; }

		public TabControl MainTabControl { get; private set; }

		/// <summary>The first element in the window's logical tree (depth first) with the given Name, or null.</summary>
		public DependencyObject FindFirst(string name)
		{
			Stack<object> pending = new Stack<object>();
			pending.Push(this);
			while (pending.Count > 0)
			{
				UIElement node = pending.Pop() as UIElement;
				if (node == null)
					continue;
				FrameworkElement element = node as FrameworkElement;
				if (element != null && element != this && element.Name == name)
					return element;
				List<object> children = new List<object>(node.LogicalChildren());
				for (int i = children.Count - 1; i >= 0; i--)
					pending.Push(children[i]);
			}
			return null;
		}
	}
}

namespace NinjaTrader.Core
{
	public static class Globals
	{
		/// <summary>
		/// The user data folder, ending with a folder separator as the scripts expect when they append a
		/// relative path. In the stand-in it is the "userdata" folder beside the running application
		/// (AppContext.BaseDirectory), where a placeholder logo can live under templates/SniperSlingshot/.
		/// </summary>
		public static string UserDataDir
		{
			get { return Path.Combine(AppContext.BaseDirectory, "userdata") + Path.DirectorySeparatorChar; }
		}
	}
}

// Imported by the scripts, which take no type from them.
namespace NinjaTrader.BarsPeriodTypes {}
namespace NinjaTrader.Custom {}
namespace NinjaTrader.Gui.SuperDom {}
