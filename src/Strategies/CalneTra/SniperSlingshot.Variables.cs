/*
 * Declares part of a NinjaTrader strategy: a user-set contract count parameter, private fields
 * holding a pivot list and trading flags, a nested pivot record type, and wrappers that forward to
 * WPF control creation and disposal. Outside the strategy it adds an empty performance metric
 * class and several enums.
 */
#region Using declarations
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing.Drawing2D;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Tools;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.Indicators;
using NinjaTrader.NinjaScript.DrawingTools;
#endregion

//This namespace holds Strategies in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.Strategies.CalneTra
{
	public partial class SniperSlingshot : Strategy
	{ 
		#region Variables
		
		/// <summary>
		/// NinjaScriptProperty makes this a strategy parameter, and Display sets its label, order
		/// and group in the property grid.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Add # of Contracts (S&R)", Order=4, GroupName="Band Crossover Entry")]
		public int NumberofcontractsAutoE
		{ get; set; }
		#endregion
		
		#region Variables
		
		// User defined variables (add any user defined variables below)
		private List<MyPivot> MyPivotList = new List<MyPivot>();
		private bool StopTrading = true;
		private double upperline = 1e+06;
		private int direction = 1;
		private double HTFupperline = 1e+06;
		
		#endregion	
		public SniperSlingshot() {}
		private void InvokeCreateWPFControls() { CreateWPFControls(); }
		private void InvokeDisposeWPFControls() { DisposeWPFControls(); }
		/// <summary>
		/// Plain data holder for one pivot's values: brick prices, deltas, volume, percentages,
		/// indicator readings, day range and the bar index. It has no behavior, and instances
		/// collect in MyPivotList.
		/// </summary>
		public class MyPivot
		{
			public double PivotBrickClosePrice { get; set; }
			public double PivotBrickHighPrice { get; set; }
			public double PivotBrickLowPrice { get; set; }
			public double PivotHighDelta { get; set; }
			public double PivotLowDelta { get; set; }
			public double PivotVolume { get; set; }
			public double FirstPercentage { get; set; }
			public double SecondPercentage { get; set; }
			public double RSIAvg { get; set; }
			public double ADX { get; set; }
			public double CurrentDayH { get; set; }
			public double CurrentDayL { get; set; }
			public int CurrentBar { get; set; }
		}
	}
}
namespace NinjaTrader.NinjaScript.PerformanceMetrics
{
	/// <summary>
	/// Adds no members to PerformanceMetricBase.
	/// </summary>
	public class PerformanceMetric : PerformanceMetricBase {}
}
public enum DrawSelection1978 { Triangle, Arrow, Dot, Diamond }
/// <summary>
/// Same members as DrawSelection1978, but a separate type, so values need a cast to move between
/// them.
/// </summary>
public enum DrawSelection2 { Triangle, Arrow, Dot, Diamond }
public enum RibbonMAType1978 { Exponential, Hull, Simple, Weighted }
namespace NinjaTrader.NinjaScript.DrawingTools
{
	internal enum RegionHighlightMode {Time, Price}
	/// <summary>
	/// The converter is named by a string, so it is found at runtime.
	/// </summary>
	[TypeConverter("NinjaTrader.Custom.ResourceEnumConverter")] public enum TextPosition { BottomLeft, BottomRight, Center, TopLeft, TopRight }
}
