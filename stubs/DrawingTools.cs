// Stand-in for the platform's drawing tools (Draw.*): each call keeps a drawing object under its tag on
// the script (the same tag replaces it); nothing is drawn.
using System;
using System.Collections.Generic;
using System.Windows.Media;
using NinjaTrader.Gui;
using NinjaTrader.NinjaScript;

namespace NinjaTrader.NinjaScript.DrawingTools
{
	public class DrawingTool
	{
		public string Tag { get; internal set; }

		public DateTime StartTime { get; internal set; }

		public double StartY { get; internal set; }

		public DateTime EndTime { get; internal set; }

		public double EndY { get; internal set; }

		public Brush Brush { get; internal set; }
	}

	public class Rectangle : DrawingTool
	{
		public Brush AreaBrush { get; internal set; }

		public int AreaOpacity { get; internal set; }
	}

	public class Line : DrawingTool
	{
		public DashStyleHelper DashStyle { get; internal set; }

		public int Width { get; internal set; }
	}

	public class Ray : Line {}

	public class Region : Rectangle {}

	/// <summary>A chart marker at one bar and price: Dot, Diamond or Square.</summary>
	public class Dot : DrawingTool {}

	public class Diamond : DrawingTool {}

	public class Square : DrawingTool {}

	public class VerticalLine : DrawingTool {}

	public class TextFixed : DrawingTool
	{
		public string Text { get; internal set; }

		public TextPosition TextPosition { get; internal set; }
	}

	public static partial class Draw
	{
		private static T Keep<T>(NinjaScriptBase owner, T tool) where T : DrawingTool
		{
			owner.DrawObjects.RemoveAll(d => d.Tag == tool.Tag);
			owner.DrawObjects.Add(tool);
			return tool;
		}

		public static Rectangle Rectangle(NinjaScriptBase owner, string tag, bool isAutoScale, DateTime startTime, double startY, DateTime endTime, double endY, Brush brush, Brush areaBrush, int areaOpacity)
		{
			return Keep(owner, new Rectangle { Tag = tag, StartTime = startTime, StartY = startY, EndTime = endTime, EndY = endY, Brush = brush, AreaBrush = areaBrush, AreaOpacity = areaOpacity });
		}

		public static Line Line(NinjaScriptBase owner, string tag, bool isAutoScale, DateTime startTime, double startY, DateTime endTime, double endY, Brush brush, DashStyleHelper dashStyle, int width)
		{
			return Keep(owner, new Line { Tag = tag, StartTime = startTime, StartY = startY, EndTime = endTime, EndY = endY, Brush = brush, DashStyle = dashStyle, Width = width });
		}

		private static T Marker<T>(NinjaScriptBase owner, string tag, int barsAgo, double y, Brush brush) where T : DrawingTool, new()
		{
			return Keep(owner, new T { Tag = tag, StartTime = owner.Time[barsAgo], StartY = y, EndTime = owner.Time[barsAgo], EndY = y, Brush = brush });
		}

		public static Dot Dot(NinjaScriptBase owner, string tag, bool isAutoScale, int barsAgo, double y, Brush brush) { return Marker<Dot>(owner, tag, barsAgo, y, brush); }

		public static Diamond Diamond(NinjaScriptBase owner, string tag, bool isAutoScale, int barsAgo, double y, Brush brush) { return Marker<Diamond>(owner, tag, barsAgo, y, brush); }

		public static Square Square(NinjaScriptBase owner, string tag, bool isAutoScale, int barsAgo, double y, Brush brush) { return Marker<Square>(owner, tag, barsAgo, y, brush); }

		public static Ray Ray(NinjaScriptBase owner, string tag, bool isAutoScale, int startBarsAgo, double startY, int endBarsAgo, double endY, Brush brush, DashStyleHelper dashStyle, int width)
		{
			return Keep(owner, new Ray { Tag = tag, StartTime = owner.Time[startBarsAgo], StartY = startY, EndTime = owner.Time[endBarsAgo], EndY = endY, Brush = brush, DashStyle = dashStyle, Width = width });
		}

		/// <summary>The area between two series from startBarsAgo to endBarsAgo; StartY and EndY hold the two series at its end.</summary>
		public static Region Region(NinjaScriptBase owner, string tag, int startBarsAgo, int endBarsAgo, ISeries<double> series1, ISeries<double> series2, Brush outlineBrush, Brush areaBrush, int areaOpacity, int displacement)
		{
			return Keep(owner, new Region { Tag = tag, StartTime = owner.Time[startBarsAgo], StartY = series1[endBarsAgo], EndTime = owner.Time[endBarsAgo], EndY = series2[endBarsAgo], Brush = outlineBrush, AreaBrush = areaBrush, AreaOpacity = areaOpacity });
		}

		public static VerticalLine VerticalLine(NinjaScriptBase owner, string tag, DateTime time, Brush brush)
		{
			return Keep(owner, new VerticalLine { Tag = tag, StartTime = time, EndTime = time, Brush = brush });
		}

		public static TextFixed TextFixed(NinjaScriptBase owner, string tag, string text, TextPosition textPosition, Brush textBrush, NinjaTrader.Gui.Tools.SimpleFont font, Brush outlineBrush, Brush areaBrush, int areaOpacity)
		{
			// The font, outline brush, area brush and opacity are dropped in this stub. The
			// platform's TextFixed draws with them.
			return Keep(owner, new TextFixed { Tag = tag, Text = text, TextPosition = textPosition, Brush = textBrush });
		}
	}
}
