// Stand-in for the platform's chart-side script types (plots, strokes, brush serialisation, property
// attributes): values only, nothing is drawn.
using System;
using System.Windows.Media;

namespace NinjaTrader.Gui
{
	public enum DashStyleHelper { Dash, DashDot, DashDotDot, Dot, Solid }

	public enum PlotStyle { Bar, Dot, Hash, Line, PriceBox, Square }

	public class Stroke
	{
		public Stroke(Brush brush, float width) { Brush = brush; Width = width; }

		public Brush Brush { get; set; }

		public float Width { get; set; }
	}

	public class Plot
	{
		public Plot(Stroke stroke, PlotStyle plotStyle, string name)
		{
			Brush = stroke.Brush;
			Width = stroke.Width;
			PlotStyle = plotStyle;
			Name = name;
			DashStyleHelper = DashStyleHelper.Solid;
		}

		public bool AutoWidth { get; set; }

		public Brush Brush { get; set; }

		public DashStyleHelper DashStyleHelper { get; set; }

		public string Name { get; set; }

		public PlotStyle PlotStyle { get; set; }

		public float Width { get; set; }
	}

	/// <summary>Brush to text and back, as the platform saves a brush property with the workspace.</summary>
	public static class Serialize
	{
		public static string BrushToString(Brush brush)
		{
			SolidColorBrush solid = brush as SolidColorBrush;
			return solid == null ? string.Empty : solid.ToString();
		}

		public static Brush StringToBrush(string text)
		{
			SolidColorBrush known;
			if (string.IsNullOrEmpty(text))
				return null;
			if (Brushes.ByName.TryGetValue(text, out known))
				return known;
			uint argb = Convert.ToUInt32(text.TrimStart('#'), 16);
			SolidColorBrush brush = new SolidColorBrush(Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb));
			brush.Freeze();
			return brush;
		}
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class PropertyEditorAttribute : Attribute
	{
		/// <summary>
		/// The editor key is dropped in this stub. On the platform it picks the property grid's
		/// editor.
		/// </summary>
		public PropertyEditorAttribute(string editorKey) {}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class CategoryOrderAttribute : Attribute
	{
		public CategoryOrderAttribute(string category, int order) {}
	}
}

namespace NinjaTrader.Gui.Chart
{
	public enum ScaleJustification { Left, Right, Overlay }
}

namespace NinjaTrader.Gui.Tools
{
	public class SimpleFont
	{
		public SimpleFont(string familySerialize, double size) { Family = familySerialize; Size = size; }

		public string Family { get; set; }

		public double Size { get; set; }
	}
}
