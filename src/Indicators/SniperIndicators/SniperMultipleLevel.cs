/*
 * Plots daily reference levels on the price panel: current and prior day open, high, low and
 * close; a VWAP with three bands above and below it, read from a separate VWAP indicator; and the
 * high, low, midpoint and one-range extensions of a premarket window and an initial balance
 * window. A 1-minute secondary series added in Configure drives the window logic. On each 1-minute
 * bar, crossing a window's start time records the starting bar, and crossing its end time measures
 * the range since then, stores it in fields and draws a shaded rectangle with a dashed midline.
 * Primary-series updates copy those fields and the other levels into the plots, so the window
 * levels change only when a window closes.
 */
#region Using declarations
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.Core.FloatingPoint;
using NinjaTrader.Gui.Tools;   
#endregion

//This namespace holds Indicators in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.Indicators.SniperIndicators
{
    public class SniperMultipleLevel : Indicator
    {
		private VWAP81978 myVWAP8;
		/// <summary>
		/// Value of CurrentBars[1] on the first 1-minute bar at or after the premarket start. It
		/// stays 0 until a start is recorded, and the end-of-window check uses that 0 to mean no
		/// start seen yet.
		/// </summary>
		private int lastclosebar;
		private DateTime lastclosebartime;
		/// <summary>
		/// Cleared when the premarket window opens and set when its region is drawn.
		/// </summary>
		private bool validtradinghours;
		private DateTime LastRegionTime;
		private double midlineprice;
		
		private int InitialBalancelastclosebar;
		private DateTime InitialBalancelastclosebartime;
		private bool InitialBalancevalidtradinghours;
		private DateTime InitialBalanceLastRegionTime;
		private double InitialBalancemidlineprice;
		
		/// <summary>
		/// Premarket range stored when the window ends; it is 0 until the first window closes and
		/// is then copied into the plots on every primary bar until the next close.
		/// </summary>
		private double Premarketovernighthigh;
		private double Premarketovernightlow;
		
		/// <summary>
		/// Initial balance range, kept like the premarket range above, from which the IB mid and
		/// extension plots are derived.
		/// </summary>
		private double InitialBalanceovernighthigh;
		private double InitialBalanceovernightlow;
		
		/// <summary>
		/// Window bounds; only their TimeOfDay is ever compared, so the date part filled in by
		/// DateTime.Parse has no effect.
		/// </summary>
		private DateTime PremarketStart;
		private DateTime PremarketEnd;
		private DateTime InitialBalanceStart;
		private DateTime InitialBalanceEnd;
		
		/// <summary>
		/// Registers a vendor license check when the indicator instance is constructed.
		/// </summary>
		public SniperMultipleLevel()

        {
			//************************************
			//********Declare Vendor License**************
			       VendorLicense("CalneTraLLC","SniperIndicators","www.vendor.example","info@vendor.example", null);
			//************************************
			//************************************
        }
		
        protected override void OnStateChange()
        {
            if (State == State.SetDefaults)
            {
                Description = @"Enter the description for your new custom Indicator here.";
                Name = "SniperMultipleLevel";
                Calculate = Calculate.OnBarClose;    
                IsOverlay = true;
                DisplayInDataBox = true;
                DrawOnPricePanel = true;
                DrawHorizontalGridLines = true;
                DrawVerticalGridLines = true;
                PaintPriceMarkers = true;
                ScaleJustification = NinjaTrader.Gui.Chart.ScaleJustification.Right;
                IsAutoScale = false;
				//Disable this property if your indicator requires custom values that cumulate with each new market data event. 
				//See Help Guide for additional information.
                IsSuspendedWhileInactive = true;
				
				
				//***********region inputs************
				
				PremarketStart = DateTime.Parse("03:00", System.Globalization.CultureInfo.InvariantCulture);
				// The premarket window ends at the same time of day that the initial balance
				// window begins.
				PremarketEnd = DateTime.Parse("9:30", System.Globalization.CultureInfo.InvariantCulture);
				
				
				InitialBalanceStart = DateTime.Parse("09:30", System.Globalization.CultureInfo.InvariantCulture);
				InitialBalanceEnd = DateTime.Parse("10:30", System.Globalization.CultureInfo.InvariantCulture);
				
				//**********Colors*******************
				PremarketRegionColor = Brushes.Transparent;
				InitialBalanceRegionColor = Brushes.Yellow;
				
				//******opacity*********
				PremarketRegionOpacity = 10;
				InitialBalanceRegionOpacity = 10;
				
				///Plots

				AddPlot(new Stroke(Brushes.Brown, 3), PlotStyle.PriceBox, "CDHigh");
                // Plot indexes follow AddPlot order, and the Values[n] getters below depend on
                // that order, so inserting or reordering a plot shifts every later series.
                Plots[0].DashStyleHelper = DashStyleHelper.DashDot;
				AddPlot(new Stroke(Brushes.MediumSeaGreen, 3), PlotStyle.PriceBox, "CDLow");
                Plots[1].DashStyleHelper = DashStyleHelper.DashDot;
				
				AddPlot(new Stroke(Brushes.Orange, 3), PlotStyle.Line, "CDOpen");
				
				AddPlot(new Stroke(Brushes.DarkRed, 3), PlotStyle.Line, "PDHigh");
                Plots[3].DashStyleHelper = DashStyleHelper.Dot;
				AddPlot(new Stroke(Brushes.DarkOliveGreen, 3), PlotStyle.Line, "PDLow");
                Plots[4].DashStyleHelper = DashStyleHelper.Dot;
				AddPlot(new Stroke(Brushes.Yellow, 3), PlotStyle.Line, "PDOpen");
                Plots[5].DashStyleHelper = DashStyleHelper.Dot;
				AddPlot(new Stroke(Brushes.IndianRed, 3), PlotStyle.Line, "PDClose");
                Plots[6].DashStyleHelper = DashStyleHelper.Dot;
			
				AddPlot(new Stroke(Brushes.SteelBlue, 1), PlotStyle.Line, "DevU3");
				AddPlot(new Stroke(Brushes.SteelBlue, 1), PlotStyle.Line, "DevU2");
				AddPlot(new Stroke(Brushes.SteelBlue, 1), PlotStyle.Line, "DevU1");
				AddPlot(new Stroke(Brushes.SteelBlue, 1), PlotStyle.Line, "DevL1");
				AddPlot(new Stroke(Brushes.SteelBlue, 1), PlotStyle.Line, "DevL2");
				AddPlot(new Stroke(Brushes.SteelBlue, 1), PlotStyle.Line, "DevL3");
				
				AddPlot(new Stroke(Brushes.MediumSeaGreen, 4), PlotStyle.Dot, "VWAP");
				
				AddPlot(new Stroke(Brushes.Transparent, 1), PlotStyle.Line, "OFPOC");
				AddPlot(new Stroke(Brushes.Transparent, 1), PlotStyle.Line, "OFVAH");
				AddPlot(new Stroke(Brushes.Transparent, 1), PlotStyle.Line, "OFVAL");
				
				AddPlot(new Stroke(Brushes.Green, 5), PlotStyle.Line, "PremarketHigh");
				AddPlot(new Stroke(Brushes.Maroon, 5), PlotStyle.Line, "PremarketLow");
				
				AddPlot(new Stroke(Brushes.Cyan, 5), PlotStyle.Line, "IBHigh");
				AddPlot(new Stroke(Brushes.Cyan, 5), PlotStyle.Line, "IBLow");
				AddPlot(new Stroke(Brushes.White, 3), PlotStyle.Line, "IBMid");
                // Index 21 is IBMid; 22 and 23 are the two IB extensions.
                Plots[21].DashStyleHelper = DashStyleHelper.Dot;
				AddPlot(new Stroke(Brushes.DarkMagenta, 4), PlotStyle.Line, "IBExtHigh");
                Plots[22].DashStyleHelper = DashStyleHelper.Dot;
				AddPlot(new Stroke(Brushes.DarkMagenta, 4), PlotStyle.Line, "IBExtLow");
                Plots[23].DashStyleHelper = DashStyleHelper.Dot;
	
				
				
            }
            else if (State == State.Configure)
            {
           		// Window detection runs on this 1-minute series, whatever the chart's own bar
           		// period is, so window edges land on minute bars.
           		AddDataSeries(Data.BarsPeriodType.Minute, 1);
            }
            else if (State == State.DataLoaded)
            {				
				// Created once here after data is loaded and reused on every primary bar to read
				// its VWAP and band plots.
				myVWAP8 = VWAP81978();
            }
        }
		
		
		/// <summary>
		/// Read-only accessors over the plot series, for use by strategies and other indicators;
		/// they are hidden from the property grid and from XML saving.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> CDHigh
		{
			get { return Values[0]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> CDLow
		{
			get { return Values[1]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> CDOpen
		{
			get { return Values[2]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> PDHigh
		{
			get { return Values[3]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> PDLow
		{
			get { return Values[4]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> PDOpen
		{
			get { return Values[5]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> PDClose
		{
			get { return Values[6]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> DevU3
		{
			get { return Values[7]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> DevU2
		{
			get { return Values[8]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> DevU1
		{
			get { return Values[9]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> DevL1
		{
			get { return Values[10]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> DevL2
		{
			get { return Values[11]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> DevL3
		{
			get { return Values[12]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> VWAP
		{
			get { return Values[13]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> OFPOC
		{
			get { return Values[14]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> OFVAH
		{
			get { return Values[15]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> OFVAL
		{
			get { return Values[16]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> PremarketHigh
		{
			get { return Values[17]; }
		}		
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> PremarketLow
		{
			get { return Values[18]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> IBHigh
		{
			get { return Values[19]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> IBLow
		{
			get { return Values[20]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> IBMid
		{
			get { return Values[21]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> IBExtHigh
		{
			get { return Values[22]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> IBExtLow
		{
			get { return Values[23]; }
		}
		#region Properties
		[NinjaScriptProperty]
		[XmlIgnore]
		[Display(Name = "Premarket Region Color", Order = 3, GroupName = "Parameters")]
		public Brush PremarketRegionColor { get; set; }
		/// <summary>
		/// A Brush cannot be XML-serialized, so the brush property is XmlIgnore'd and saved through
		/// this string form instead.
		/// </summary>
		[Browsable(false)]
		public string PremarketRegionColorSerializable
		{
			get { return Serialize.BrushToString(PremarketRegionColor); }
			set { PremarketRegionColor = Serialize.StringToBrush(value); }
		}
		[NinjaScriptProperty]
		[Display(Name = "Premarket Region Opacity", Order = 4, GroupName = "Parameters")]
		public int PremarketRegionOpacity { get; set; }
		
		[NinjaScriptProperty]
		[XmlIgnore]
		[Display(Name = "InitialBalance Region Color", Order = 3, GroupName = "Parameters")]
		public Brush InitialBalanceRegionColor { get; set; }
		[Browsable(false)]
		public string InitialBalanceRegionColorSerializable
		{
			get { return Serialize.BrushToString(InitialBalanceRegionColor); }
			set { InitialBalanceRegionColor = Serialize.StringToBrush(value); }
		}
		[NinjaScriptProperty]
		[Display(Name = "InitialBalance Region Opacity", Order = 4, GroupName = "Parameters")]
		public int InitialBalanceRegionOpacity { get; set; }
		
		
		
		#endregion
		
		

        protected override void OnBarUpdate()
        {
			
			// Both series need at least two bars because the window logic reads the previous
			// 1-minute bar through Times[1][1].
			if (CurrentBars[0] < 1 || CurrentBars[1] < 1)
				return;
			
			// Primary-series pass: publishes the day levels, the VWAP levels and the most recently
			// stored window ranges.
			if (BarsInProgress == 0)
            {
                CDHigh[0] = CurrentDayOHL().CurrentHigh[0];
                CDLow[0] = CurrentDayOHL().CurrentLow[0];
                CDOpen[0] = CurrentDayOHL().CurrentOpen[0];
                PDHigh[0] = PriorDayOHLC().PriorHigh[0];
                PDLow[0] = PriorDayOHLC().PriorLow[0];
                PDOpen[0] = PriorDayOHLC().PriorOpen[0];
                PDClose[0] = PriorDayOHLC().PriorClose[0];

				DevU3[0] = myVWAP8.PlotVWAP3U[0];
				DevU2[0] = myVWAP8.PlotVWAP2U[0];
				DevU1[0] = myVWAP8.PlotVWAP1U[0];
				DevL1[0] = myVWAP8.PlotVWAP1L[0];
				DevL2[0] = myVWAP8.PlotVWAP2L[0];
				DevL3[0] = myVWAP8.PlotVWAP3L[0];
				VWAP[0] = myVWAP8.PlotVWAP[0];
				
				PremarketHigh[0] = Premarketovernighthigh;
				PremarketLow[0] = Premarketovernightlow;
				
				IBHigh[0] = InitialBalanceovernighthigh;
				IBLow[0] = InitialBalanceovernightlow;
				// Example: IB low 100 and high 110 give a mid of 105, an extended high of 120 and
				// an extended low of 90, since each extension adds one full range.
				IBMid[0] = InitialBalanceovernightlow + (InitialBalanceovernighthigh-InitialBalanceovernightlow)/2;
				IBExtHigh[0] = InitialBalanceovernighthigh + ((InitialBalanceovernighthigh-InitialBalanceovernightlow));
				IBExtLow[0] = InitialBalanceovernightlow - ((InitialBalanceovernighthigh-InitialBalanceovernightlow));
				
                // Colors each VWAP bar separately by whether the close is above it.
                if (Close[0] > myVWAP8.PlotVWAP[0])
                    PlotBrushes[13][0] = Brushes.SeaGreen;
                else
                    PlotBrushes[13][0] = Brushes.Brown;

				
				
				
            }
			//-------------
			if (BarsInProgress == 1)
            {
				//PREMARKET
			    if (Times[1][0].TimeOfDay >= PremarketStart.TimeOfDay)
			    {
			        // A start is recorded only on the bar whose time of day reaches the threshold
			        // while the previous bar's is below it. If the previous bar's time of day is
			        // later, such as one from the prior evening, no start is recorded on that bar.
			        if (Times[1][1].TimeOfDay < PremarketStart.TimeOfDay)
			        {
			            lastclosebar = CurrentBars[1];
			            lastclosebartime = Times[1][0];
			            validtradinghours = false;

			        }

			    }
			
			    // The end check needs a recorded start (lastclosebar > 0) so that the lookback
			    // length below is meaningful.
			    if (Times[1][0].TimeOfDay >= PremarketEnd.TimeOfDay)
			    {
			        //if the bar is of the first bar of a session, but only call at the end of current session
			        if (Times[1][1].TimeOfDay < PremarketEnd.TimeOfDay && lastclosebar > 0)
			        {
			            // Inside BarsInProgress 1, High, Low and CurrentBar refer to the 1-minute
			            // series. The lookback is the bar count since the start; for a start at
			            // bar 1000 and an end at bar 1390 it is 390, covering bars 1001 to 1390.
			            Premarketovernighthigh = Highs[1][HighestBar(High, (CurrentBar - lastclosebar))];
			            Premarketovernightlow = Lows[1][LowestBar(Low, (CurrentBar - lastclosebar))];
			            // The tag is keyed by the window start time, so each day gets its own
			            // rectangle, and a redraw with the same tag replaces the earlier one.
			            Draw.Rectangle(this, "MyRectangle" + lastclosebartime.ToString(), false, lastclosebartime, High[HighestBar(Highs[1], CurrentBars[1] - lastclosebar)], Times[1][0], Low[LowestBar(Lows[1], CurrentBars[1] - lastclosebar)], Brushes.Transparent, PremarketRegionColor, PremarketRegionOpacity);
			            validtradinghours = true;
						// The midline is halfway between the region's low and high, for example
						// 105 for a range of 100 to 110.
						midlineprice = Low[LowestBar(Lows[1], CurrentBars[1] - lastclosebar)] + (High[HighestBar(Highs[1], CurrentBars[1] - lastclosebar)] - Low[LowestBar(Lows[1], CurrentBars[1] - lastclosebar)])/2;
						Draw.Line(this, "MyLine" + lastclosebartime.ToString(), false, lastclosebartime, midlineprice, Times[1][0], midlineprice, PremarketRegionColor, DashStyleHelper.Dash, 1);
						LastRegionTime = Times[1][0];

			        }

			    }
				
				//INITIAL BALANCE
			
			    if (Times[1][0].TimeOfDay >= InitialBalanceStart.TimeOfDay)
			    {
			        // Same start-crossing test as the premarket block, applied to the initial
			        // balance start time.
			        if (Times[1][1].TimeOfDay < InitialBalanceStart.TimeOfDay)
			        {
			            InitialBalancelastclosebar = CurrentBars[1];
			            InitialBalancelastclosebartime = Times[1][0];
			            InitialBalancevalidtradinghours = false;

			        }

			    }
			
			    // Same end-crossing test as the premarket block; it needs an IB start to have been
			    // recorded first.
			    if (Times[1][0].TimeOfDay >= InitialBalanceEnd.TimeOfDay)
			    {
			        //if the bar is of the first bar of a session, but only call at the end of current session
			        if (Times[1][1].TimeOfDay < InitialBalanceEnd.TimeOfDay && InitialBalancelastclosebar > 0)
			        {
			            // The IB range is measured over the 1-minute bars since the IB start and
			            // feeds the IB high, low, mid and extension plots.
			            InitialBalanceovernighthigh = Highs[1][HighestBar(High, (CurrentBar - InitialBalancelastclosebar))];
			            InitialBalanceovernightlow = Lows[1][LowestBar(Low, (CurrentBar - InitialBalancelastclosebar))];
			            // This rectangle's tag is built from the IB start time, which falls at a
			            // different time of day from the premarket start, so the two regions keep
			            // separate tags.
			            Draw.Rectangle(this, "MyRectangle" + InitialBalancelastclosebartime.ToString(), false, InitialBalancelastclosebartime, High[HighestBar(Highs[1], CurrentBars[1] - InitialBalancelastclosebar)], Times[1][0], Low[LowestBar(Lows[1], CurrentBars[1] - InitialBalancelastclosebar)], Brushes.Transparent, InitialBalanceRegionColor, InitialBalanceRegionOpacity);
			            validtradinghours = true;
						midlineprice = Low[LowestBar(Lows[1], CurrentBars[1] - InitialBalancelastclosebar)] + (High[HighestBar(Highs[1], CurrentBars[1] - InitialBalancelastclosebar)] - Low[LowestBar(Lows[1], CurrentBars[1] - InitialBalancelastclosebar)])/2;
						Draw.Line(this, "MyLine" + InitialBalancelastclosebartime.ToString(), false, InitialBalancelastclosebartime, midlineprice, Times[1][0], midlineprice, InitialBalanceRegionColor, DashStyleHelper.Dash, 1);
						InitialBalanceLastRegionTime = Times[1][0];

			        }

			    }
				

				

            }
			
			//---------------
		
		}
    }
}

#region NinjaScript generated code. Neither change nor remove.

namespace NinjaTrader.NinjaScript.Strategies
{
	public partial class Strategy
	{
		/// <summary>
		/// Factory used by strategies: CacheIndicator returns an existing instance with matching
		/// parameters on the same input, or builds one and applies these four settings to it.
		/// </summary>
		public Indicators.SniperIndicators.SniperMultipleLevel SniperMultipleLevel(System.Windows.Media.Brush premarketRegionColor, int premarketRegionOpacity, System.Windows.Media.Brush initialBalanceRegionColor, int initialBalanceRegionOpacity)
		{
			return CacheIndicator<Indicators.SniperIndicators.SniperMultipleLevel>(Input, indicator =>
			{
				indicator.PremarketRegionColor = premarketRegionColor; indicator.PremarketRegionOpacity = premarketRegionOpacity;
				indicator.InitialBalanceRegionColor = initialBalanceRegionColor; indicator.InitialBalanceRegionOpacity = initialBalanceRegionOpacity;
			}, premarketRegionColor, premarketRegionOpacity, initialBalanceRegionColor, initialBalanceRegionOpacity);
		}
	}
}

#endregion
