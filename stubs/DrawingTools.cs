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
	}
}
