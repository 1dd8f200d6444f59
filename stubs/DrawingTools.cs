// Stand-in for the platform's drawing tools (Draw.*): each call keeps a drawing object under its tag on
// the script (the same tag replaces it); nothing is drawn.
using System;
using System.Collections.Generic;
using System.Windows.Media;
using NinjaTrader.NinjaScript;

namespace NinjaTrader.NinjaScript.DrawingTools
{
	public class DrawingTool
	{
		public string Tag { get; internal set; }

		public string Kind { get { return GetType().Name; } }
	}
}
