/*
 * Builds a multi-time-frame trend filter from four extra Renko-type series and reports it on the
 * primary chart as a bar state and a cloud state. Each secondary series, on its own bar updates,
 * stores a bar colour from the direction of its last two candles. It also stores a cloud colour
 * from crossings of a short and a long WMA of its closes. Bar updates on the primary series then
 * combine the stored values of the enabled series: bar state 1 or -1 when some agree and none
 * oppose, cloud state 2 or -2 only when all enabled series agree. The eight int fields carry
 * results from the secondary updates to the primary ones.
 */
#region Using declarations
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Drawing;
using NinjaTrader.Gui.Chart;
using NinjaTrader.Gui.Tools;
using NinjaTrader.NinjaScript;
using NinjaTrader.Custom.Indicators;
using System.Windows.Media;
#endregion

//This namespace holds Indicators in this folder and is required. Do not change it.
namespace NinjaTrader.NinjaScript.Indicators.SniperIndicators
{
/// <summary>
/// Top trend filter
/// </summary>
	public class SniperTrend : Indicator
	{
		

		
		/// <summary>
		/// Each HTFn field belongs to BarsInProgress n. Bar colours are 1, -1 or 0, and they start
		/// at 0 until the first qualifying candles.
		/// </summary>
		private int HTF1BarColor;
		private int HTF2BarColor;
		private int HTF3BarColor;
		private int HTF4BarColor;
		/// <summary>
		/// Cloud colours change only on a WMA cross and otherwise keep their last value. They start
		/// at 0, so a cloud state needs a cross on every enabled series first.
		/// </summary>
		private int HTF1CloudColor;
		private int HTF2CloudColor;
		private int HTF3CloudColor;
		private int HTF4CloudColor;
		
		public SniperTrend()
		{
			VendorLicense("ExampleVendor", "SniperIndicators", "www.vendor.example", "info@vendor.example", null);
		}

		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description									= @"Enter the description for your new custom Indicator here.";
				Name										= "SniperTrend";
				Calculate									= Calculate.OnBarClose;
				IsOverlay									= false;
				DisplayInDataBox							= true;
				DrawOnPricePanel							= true;
				DrawHorizontalGridLines						= true;
				DrawVerticalGridLines						= true;
				PaintPriceMarkers							= true;
				ScaleJustification							= NinjaTrader.Gui.Chart.ScaleJustification.Right;
				//Disable this property if your indicator requires custom values that cumulate with each new market data event. 
				//See Help Guide for additional information.
				IsSuspendedWhileInactive					= true;
				WMAHighValue								= 80;
				WMALowValue									= 40;
				DotColorBarandCloud							= Brushes.Yellow;
				DotColorBarOnly								= Brushes.SteelBlue;
// Plot 0 is the bar state and plot 1 the cloud state; their colour on each bar is set through
// PlotBrushes.
AddPlot(new Stroke(Brushes.Blue, 1), PlotStyle.Line, "BarColor");
AddPlot(new Stroke(Brushes.Blue, 1), PlotStyle.Dot, "CloudColor");

				// UseHTFn switches series n in or out of both combinations; a disabled series
				// neither blocks nor supplies a colour.
				UseHTF1			= true;
				UseHTF2			= true;
				UseHTF3			= true;
				UseHTF4			= true;

				// Each default brick size is twice its trend value: 20/40, 30/60, 40/80 and
				// 50/100.
				x2Trend		= 20;
				x2BrickSize	= 40;
				x3Trend		= 30;
				x3BrickSize	= 60;
				x4Trend		= 40;
				x4BrickSize	= 80;
				x5Trend		= 50;
				x5BrickSize	= 100;
				
			}

			else if (State == State.Configure)
			{
				// These parameters are read here in Configure, so they take effect only when the
				// series are added. The series are numbered 1 to 4 in this order and map to
				// UseHTF1 to UseHTF4.
				AddDataSeries(new BarsPeriod { BarsPeriodType = (BarsPeriodType)ExtendedBarsPeriodType.Renko, Value = x2Trend, BaseBarsPeriodValue = x2BrickSize});
				AddDataSeries(new BarsPeriod { BarsPeriodType = (BarsPeriodType)ExtendedBarsPeriodType.Renko, Value = x3Trend, BaseBarsPeriodValue = x3BrickSize});
				AddDataSeries(new BarsPeriod { BarsPeriodType = (BarsPeriodType)ExtendedBarsPeriodType.Renko, Value = x4Trend, BaseBarsPeriodValue = x4BrickSize});
				AddDataSeries(new BarsPeriod { BarsPeriodType = (BarsPeriodType)ExtendedBarsPeriodType.Renko, Value = x5Trend, BaseBarsPeriodValue = x5BrickSize});
			}
		}

		protected override void OnBarUpdate()
		{
			// Each series needs at least two bars, because the candle checks read index 1 and the
			// crosses compare against the previous bar.
			if (CurrentBars[0] < 1 || CurrentBars[1] < 1 || CurrentBars[2] < 1 || CurrentBars[3] < 1 || CurrentBars[4] < 1)
				return;

			#region Primary Bars in Progress
 			if (BarsInProgress == 0)
			{


			
			#endregion

			#region Bar and Cloud
//Bar Green
			if(UseHTF1 && HTF1BarColor > 0 || UseHTF2 && HTF2BarColor > 0 || UseHTF3 && HTF3BarColor > 0 || UseHTF4 && HTF4BarColor > 0)
			if(!UseHTF1 || HTF1BarColor >= 0 && UseHTF1)
				if(!UseHTF2 || HTF2BarColor >= 0 && UseHTF2)
					if(!UseHTF3 || HTF3BarColor >= 0 && UseHTF3)
						if(!UseHTF4 || HTF4BarColor >= 0 && UseHTF4)
						{
							// Reached when at least one enabled series has bar colour 1 and no
							// enabled series has -1; zeros are ignored. Example: enabled values 1,
							// 0, 1, 0 give 1 and green, but changing the fourth to -1 gives
							// neither green nor red.
							BarColor[0]=1;
						
                     		PlotBrushes[0][0] 	= Brushes.Green;
						}
			
//Bar Red
			if(UseHTF1 && HTF1BarColor < 0 || UseHTF2 && HTF2BarColor < 0 || UseHTF3 && HTF3BarColor < 0 || UseHTF4 && HTF4BarColor < 0)
			if(!UseHTF1 || HTF1BarColor <= 0 && UseHTF1)
				if(!UseHTF2 || HTF2BarColor <= 0 && UseHTF2)
					if(!UseHTF3 || HTF3BarColor <= 0 && UseHTF3)
						if(!UseHTF4 || HTF4BarColor <= 0 && UseHTF4)
						{
							// Mirror of the green rule: some enabled series at -1 and none at 1.
							BarColor[0]=-1;
						
                     		PlotBrushes[0][0] 	= Brushes.Red;
						}
			
			
//Cloud Green
			if(UseHTF1 || UseHTF2 || UseHTF3 || UseHTF4)
			if(!UseHTF1 || HTF1CloudColor == 1 && UseHTF1)
			if(!UseHTF2 || HTF2CloudColor == 1 && UseHTF2)
			if(!UseHTF3 || HTF3CloudColor == 1 && UseHTF3)
			if(!UseHTF4 || HTF4CloudColor == 1 && UseHTF4)
			{
			
			// Set only when at least one series is enabled and every enabled cloud colour is
			// exactly 1. A series still at 0 blocks both cloud states.
			CloudColor[0]=2;
			
			PlotBrushes[1][0] 	= Brushes.Green;
			}			

//Cloud Red
			if(UseHTF1 || UseHTF2 || UseHTF3 || UseHTF4)
			if(!UseHTF1 || HTF1CloudColor == -1 && UseHTF1)
			if(!UseHTF2 || HTF2CloudColor == -1 && UseHTF2)
			if(!UseHTF3 || HTF3CloudColor == -1 && UseHTF3)
			if(!UseHTF4 || HTF4CloudColor == -1 && UseHTF4)
			{
			
			CloudColor[0]=-2;
			
			PlotBrushes[1][0] 	= Brushes.Red;
			}
			
			}
			#endregion
			
			
			#region Trend 2
			if( BarsInProgress == 1) 
			{
				// With lookback 1, CrossAbove fires only on the bar where the low-period WMA moves
				// from at or below the high-period WMA to above it. The cloud colour then stays 1
				// until a cross below.
				if (CrossAbove(WMA(Closes[1], WMALowValue), WMA(Closes[1], WMAHighValue), 1))	
				
				HTF1CloudColor = 1; 
          
    			if (CrossBelow(WMA(Closes[1], WMALowValue), WMA(Closes[1], WMAHighValue), 1))	
				
				HTF1CloudColor = -1;

				// Series 1 differs from series 2 to 4 in two ways. Its bar colour is never reset
				// to 0. Two up candles set it to 1 only if its cloud is not -1 or if all five of
				// the last five candles of this series closed above their open; here Close refers
				// to the series in progress. Example: cloud at -1 with four of five candles up
				// leaves the value unchanged.
				if(HTF1CloudColor != -1 || CountIf(() => Close[0] > Open[0], 5) >= 5)
				if(Closes[1][0] > Opens[1][0]  && Closes[1][1] > Opens[1][1])
				{
				
				HTF1BarColor = 1;
				
				}
				// Mirror for down candles: blocked while the cloud is 1, unless all five recent
				// candles closed below their open.
				if(HTF1CloudColor != 1 || CountIf(() => Close[0] < Open[0], 5) >= 5)
				if(Closes[1][0] < Opens[1][0] && Closes[1][1] < Opens[1][1])
				{
				
				HTF1BarColor = -1;
				
				}
			}	
			if( BarsInProgress == 2) 
			{
				// Both the current and the previous candle must agree. One up candle after a down
				// candle gives 0, which the primary logic treats as neutral: it blocks neither
				// colour, and alone gives none.
				if(Closes[2][0] > Opens[2][0]  && Closes[2][1] > Opens[2][1])
				{
				
				HTF2BarColor = 1;
				
				}
				else if(Closes[2][0] < Opens[2][0] && Closes[2][1] < Opens[2][1])
				{
				
				HTF2BarColor = -1;
				
				}
				else HTF2BarColor =0;

				if (CrossAbove(WMA(Closes[2], WMALowValue), WMA(Closes[2], WMAHighValue), 1))	
				
				HTF2CloudColor = 1;

				if (CrossBelow(WMA(Closes[2], WMALowValue), WMA(Closes[2], WMAHighValue), 1))	
				
				HTF2CloudColor = -1;
			}
			
			// Same two-candle rule as series 2. A flat candle, where close equals open, also gives
			// 0.
			if( BarsInProgress == 3) 
			{
				if(Closes[3][0] > Opens[3][0]  && Closes[3][1] > Opens[3][1])
				{
				
				HTF3BarColor = 1;
				
				}
				else if(Closes[3][0] < Opens[3][0] && Closes[3][1] < Opens[3][1])
				{
				
				HTF3BarColor = -1;
				
				}
				else HTF3BarColor =0;

				if (CrossAbove(WMA(Closes[3], WMALowValue), WMA(Closes[3], WMAHighValue), 1))	
				
				HTF3CloudColor = 1;

				if (CrossBelow(WMA(Closes[3], WMALowValue), WMA(Closes[3], WMAHighValue), 1))	
				
				HTF3CloudColor = -1;
			}
			
			
			if( BarsInProgress == 4) 
			{
				if(Closes[4][0] > Opens[4][0] && Closes[4][1] > Opens[4][1])
				{
				
				HTF4BarColor = 1;
				
				}
				else if(Closes[4][0] < Opens[4][0] && Closes[4][1] < Opens[4][1])
				{
				
				HTF4BarColor = -1;
				
				}
				else HTF4BarColor =0;

				if (CrossAbove(WMA(Closes[4], WMALowValue), WMA(Closes[4], WMAHighValue), 1))	
				
				HTF4CloudColor = 1;

				if (CrossBelow(WMA(Closes[4], WMALowValue), WMA(Closes[4], WMAHighValue), 1))	
				
				HTF4CloudColor = -1;
			}
			
			#endregion
		}

		#region Properties


		/// <summary>
		/// Period of the longer WMA; the cloud colours flip when the Low Value WMA crosses this
		/// one.
		/// </summary>
		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="High Value", Order=1, GroupName="5.2 Trend Band Filter Settings")]
		public int WMAHighValue
		{ get; set; }


		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="Low Value", Order=2, GroupName="5.2 Trend Band Filter Settings")]
		public int WMALowValue
		{ get; set; }
		
		
		/// <summary>
		/// The brush is excluded from XML; the string property below carries it when settings are
		/// serialized.
		/// </summary>
		[NinjaScriptProperty]
		[XmlIgnore]
		[Display(Name="DotColor Bar and Cloud", Order=4, GroupName="Parameters")]
		public Brush DotColorBarandCloud
		{ get; set; }

		[Browsable(false)]
		public string DotColorBarandCloudSerializable
		{
			get { return Serialize.BrushToString(DotColorBarandCloud); }
			set { DotColorBarandCloud = Serialize.StringToBrush(value); }
		}
		
		[NinjaScriptProperty]
		[XmlIgnore]
		[Display(Name="DotColor Bar Only", Order=4, GroupName="Parameters")]
		public Brush DotColorBarOnly
		{ get; set; }

		[Browsable(false)]
		public string DotColorBarOnlySerializable
		{
			get { return Serialize.BrushToString(DotColorBarOnly); }
			set { DotColorBarOnly = Serialize.StringToBrush(value); }
		}
		
		/// <summary>
		/// Plot 0 for other scripts: 1 or -1 on bars where a bar state was set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> BarColor
		{
			get { return Values[0]; }
		}

		/// <summary>
		/// Plot 1 for other scripts: 2 or -2 on bars where every enabled cloud agreed.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> CloudColor
		{
			get { return Values[1]; }
		}
		
		[NinjaScriptProperty]
		[Display(Name="UseHTF1 (x2)", Order=21, GroupName="Parameters")]
		public bool UseHTF1
		{ get; set; }
		
		[NinjaScriptProperty]
		[Display(Name="UseHTF2 (x3)", Order=22, GroupName="Parameters")]
		public bool UseHTF2
		{ get; set; }

		[NinjaScriptProperty]
		[Display(Name="UseHTF3 (x4)", Order=23, GroupName="Parameters")]
		public bool UseHTF3
		{ get; set; }


		[NinjaScriptProperty]
		[Display(Name="UseHTF4 (x5)", Order=24, GroupName="Parameters")]
		public bool UseHTF4
		{ get; set; }

		/// <summary>
		/// Passed as the Value of series 1 in Configure.
		/// </summary>
		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="x2Trend", Order=11, GroupName="Parameters")]
		public int x2Trend
		{ get; set; }

		/// <summary>
		/// Passed as the BaseBarsPeriodValue of series 1 in Configure.
		/// </summary>
		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="x2BrickSize", Order=12, GroupName="Parameters")]
		public int x2BrickSize
		{ get; set; }
		
		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="x3Trend", Order=13, GroupName="Parameters")]
		public int x3Trend
		{ get; set; }
		
		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="x3BrickSize", Order=14, GroupName="Parameters")]
		public int x3BrickSize
		{ get; set; }

		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="x4Trend", Order=15, GroupName="Parameters")]
		public int x4Trend
		{ get; set; }

		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="x4BrickSize", Order=16, GroupName="Parameters")]
		public int x4BrickSize
		{ get; set; }
	
		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="x5Trend", Order=17, GroupName="Parameters")]
		public int x5Trend
		{ get; set; }

		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="x5BrickSize", Order=18, GroupName="Parameters")]
		public int x5BrickSize
		{ get; set; }

		#endregion
	}
}

#region NinjaScript generated code. Neither change nor remove.

namespace NinjaTrader.NinjaScript.Strategies
{
	public partial class Strategy
	{
		/// <summary>
		/// Generated factory: returns a cached instance on Input with the same sixteen settings, or
		/// creates one and applies them through the lambda.
		/// </summary>
		public Indicators.SniperIndicators.SniperTrend SniperTrend(int wMAHighValue, int wMALowValue, System.Windows.Media.Brush dotColorBarandCloud, System.Windows.Media.Brush dotColorBarOnly, bool useHTF1, bool useHTF2, bool useHTF3, bool useHTF4, int x2Trend, int x2BrickSize, int x3Trend, int x3BrickSize, int x4Trend, int x4BrickSize, int x5Trend, int x5BrickSize)
		{
			return CacheIndicator<Indicators.SniperIndicators.SniperTrend>(Input, indicator =>
			{
				indicator.WMAHighValue = wMAHighValue; indicator.WMALowValue = wMALowValue; indicator.DotColorBarandCloud = dotColorBarandCloud; indicator.DotColorBarOnly = dotColorBarOnly;
				indicator.UseHTF1 = useHTF1; indicator.UseHTF2 = useHTF2; indicator.UseHTF3 = useHTF3; indicator.UseHTF4 = useHTF4;
				indicator.x2Trend = x2Trend; indicator.x2BrickSize = x2BrickSize; indicator.x3Trend = x3Trend; indicator.x3BrickSize = x3BrickSize;
				indicator.x4Trend = x4Trend; indicator.x4BrickSize = x4BrickSize; indicator.x5Trend = x5Trend; indicator.x5BrickSize = x5BrickSize;
			}, wMAHighValue, wMALowValue, dotColorBarandCloud, dotColorBarOnly, useHTF1, useHTF2, useHTF3, useHTF4, x2Trend, x2BrickSize, x3Trend, x3BrickSize, x4Trend, x4BrickSize, x5Trend, x5BrickSize);
		}
	}
}

#endregion
