/*
 * Colours two hidden plots on the primary chart by how far a moving-average ribbon agrees across
 * three time frames: the primary series, a 5-minute series and a 10-minute series. Bar updates on
 * the two secondary series only store the ribbon's latest output in Direction5m and Direction10m.
 * Bar updates on the primary series read the ribbon on the primary bars and compare all three
 * values against 7 for long and -7 for short. The plot values and per-bar brushes written there
 * are the indicator's output, exposed through BarColor and BarColor2.
 */
#region Using declarations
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
	public class SniperSuperTrend : Indicator
	{
		/// <summary>
		/// Latest ribbon output from the 5-minute series (BarsInProgress 1). It stays at its
		/// default 0 until the warm-up guard first lets a 5-minute bar through, so no
		/// five/ten-minute case can match before then.
		/// </summary>
		private double Direction5m;
		private double Direction10m;
		private double DirectionCurrentChart;
		
		public SniperSuperTrend()
		{
			VendorLicense("ExampleVendor", "SniperIndicators", "www.vendor.example", "info@vendor.example", null);
		}
		
		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description									= @"Enter the description for your new custom Indicator here.";
				Name										= "SniperSuperTrend";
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
				// Both plots are transparent, so any visible colour comes only from the per-bar
				// PlotBrushes set in OnBarUpdate. Plot 0 carries the long states and plot 1 the
				// short states.
				AddPlot(new Stroke(Brushes.Transparent, 1), PlotStyle.Line, "BarColor");
				AddPlot(new Stroke(Brushes.Transparent, 1), PlotStyle.Line, "BarColor2");	
				FiveTenLong=Brushes.Lime;
				FiveTenShort=Brushes.Brown;
				CurrentRainbowLong=Brushes.LightGreen;
				CurrentRainbowShort=Brushes.IndianRed;
				AllThreeLong=Brushes.DarkGreen;
				AllThreeShort=Brushes.DarkRed;
			}
			else if (State == State.Configure)
			{
				// Secondary series are indexed in the order they are added: index 1 is 5-minute
				// and index 2 is 10-minute. OnBarUpdate relies on this order.
				AddDataSeries(Data.BarsPeriodType.Minute, 5);
				AddDataSeries(Data.BarsPeriodType.Minute, 10);
			}
		}

		protected override void OnBarUpdate()
		{
			// Every series must have reached bar index 20, which means 21 bars, before any series
			// is processed at all.
			if (CurrentBars[0] < 20 || CurrentBars[1] < 20 || CurrentBars[2] < 20)
				return;

			if (BarsInProgress == 0)
			{
				// The three long checks run from weakest to strongest, and each later match
				// overwrites the earlier value and brush, so the strongest matching state wins.
				// Example: ribbon output 7 with both directions at 7 sets 100, then 101, then 102,
				// ending with AllThreeLong.
				if(MovingAverageRibbon_Color1978(BarsArray[0], RibbonMAType1978.Exponential, 20, 10, Brushes.Transparent, Brushes.Transparent).Output[0]==7)
				{
					PlotBrushes[0][0] = CurrentRainbowLong;
					BarColor[0]=100;
				}
         		if(Direction5m==7 && Direction10m==7)
				{
					PlotBrushes[0][0] = FiveTenLong;
					BarColor[0]=101;
				}
         		if(MovingAverageRibbon_Color1978(BarsArray[0], RibbonMAType1978.Exponential, 20, 10, Brushes.Transparent, Brushes.Transparent).Output[0]==7 && Direction5m==7 && Direction10m==7)
				{
					PlotBrushes[0][0] = AllThreeLong;
					BarColor[0]=102;
				}
				
				// Short checks write to the second plot, apart from the long plot, so one bar can
				// carry both. For example, ribbon 7 with both directions at -7 gives BarColor 100
				// and BarColor2 -101.
				if(MovingAverageRibbon_Color1978(BarsArray[0], RibbonMAType1978.Exponential, 20, 10, Brushes.Transparent, Brushes.Transparent).Output[0]==-7)
				{
					PlotBrushes[1][0] = CurrentRainbowShort;
					BarColor2[0]=-100;
				}
         		if(Direction5m==-7 && Direction10m==-7)
				{
					PlotBrushes[1][0] = FiveTenShort;
					BarColor2[0]=-101;
				}
         		if(MovingAverageRibbon_Color1978(BarsArray[0], RibbonMAType1978.Exponential, 20, 10, Brushes.Transparent, Brushes.Transparent).Output[0]==-7 && Direction5m==-7 && Direction10m==-7)
				{
					PlotBrushes[1][0] = AllThreeShort;
					BarColor2[0]=-102;
				}
			}

			if (BarsInProgress == 1)
			{
				// Stores the ribbon output of the 5-minute bar just processed. Primary bars keep
				// reading this value until the next 5-minute bar replaces it.
				Direction5m=MovingAverageRibbon_Color1978(BarsArray[1], RibbonMAType1978.Exponential, 20, 10, Brushes.Transparent, Brushes.Transparent).Output[0];
			}

			if (BarsInProgress == 2)
			{
				Direction10m=MovingAverageRibbon_Color1978(BarsArray[2], RibbonMAType1978.Exponential, 20, 10, Brushes.Transparent, Brushes.Transparent).Output[0];
			}
		}

		#region Properties

		/// <summary>
		/// Plot 0 exposed for other scripts: 100, 101 or 102 on bars where a long state matched.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> BarColor
		{
			get { return Values[0]; }
		}
		
		/// <summary>
		/// Plot 1 exposed for other scripts: -100, -101 or -102 on bars where a short state
		/// matched.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> BarColor2
		{
			get { return Values[1]; }
		}
		
		
		/// <summary>
		/// Brushes are excluded from XML serialization; the string property below is what gets
		/// serialized and turned back into a brush on load.
		/// </summary>
		[NinjaScriptProperty]
		[XmlIgnore]
		[Display(Name="FiveTenLong", Order=4, GroupName="Parameters")]
		public Brush FiveTenLong
		{ get; set; }

		[Browsable(false)]
		public string FiveTenLongSerializable
		{
			get { return Serialize.BrushToString(FiveTenLong); }
			set { FiveTenLong = Serialize.StringToBrush(value); }
		}
		
		[NinjaScriptProperty]
		[XmlIgnore]
		[Display(Name="FiveTenShort", Order=4, GroupName="Parameters")]
		public Brush FiveTenShort
		{ get; set; }

		[Browsable(false)]
		public string FiveTenShortSerializable
		{
			get { return Serialize.BrushToString(FiveTenShort); }
			set { FiveTenShort = Serialize.StringToBrush(value); }
		}
		
		[NinjaScriptProperty]
		[XmlIgnore]
		[Display(Name="CurrentRainbowShort", Order=4, GroupName="Parameters")]
		public Brush CurrentRainbowShort
		{ get; set; }

		[Browsable(false)]
		public string CurrentRainbowShortSerializable
		{
			get { return Serialize.BrushToString(CurrentRainbowShort); }
			set { CurrentRainbowShort = Serialize.StringToBrush(value); }
		}
		
		[NinjaScriptProperty]
		[XmlIgnore]
		[Display(Name="CurrentRainbowLong", Order=4, GroupName="Parameters")]
		public Brush CurrentRainbowLong
		{ get; set; }

		[Browsable(false)]
		public string CurrentRainbowLongSerializable
		{
			get { return Serialize.BrushToString(CurrentRainbowLong); }
			set { CurrentRainbowLong = Serialize.StringToBrush(value); }
		}
		
		[NinjaScriptProperty]
		[XmlIgnore]
		[Display(Name="AllThreeLong", Order=4, GroupName="Parameters")]
		public Brush AllThreeLong
		{ get; set; }

		[Browsable(false)]
		public string AllThreeLongSerializable
		{
			get { return Serialize.BrushToString(AllThreeLong); }
			set { AllThreeLong = Serialize.StringToBrush(value); }
		}
		
		[NinjaScriptProperty]
		[XmlIgnore]
		[Display(Name="AllThreeShort", Order=4, GroupName="Parameters")]
		public Brush AllThreeShort
		{ get; set; }

		[Browsable(false)]
		public string AllThreeShortSerializable
		{
			get { return Serialize.BrushToString(AllThreeShort); }
			set { AllThreeShort = Serialize.StringToBrush(value); }
		}
		
		#endregion
	}
}

#region NinjaScript generated code. Neither change nor remove.

namespace NinjaTrader.NinjaScript.Strategies
{
	public partial class Strategy
	{
		/// <summary>
		/// Generated factory: returns a cached instance on Input with the same six brushes, or
		/// creates one and applies the brushes through the lambda.
		/// </summary>
		public Indicators.SniperIndicators.SniperSuperTrend SniperSuperTrend(System.Windows.Media.Brush fiveTenLong, System.Windows.Media.Brush fiveTenShort, System.Windows.Media.Brush currentRainbowShort, System.Windows.Media.Brush currentRainbowLong, System.Windows.Media.Brush allThreeLong, System.Windows.Media.Brush allThreeShort)
		{
			return CacheIndicator<Indicators.SniperIndicators.SniperSuperTrend>(Input, indicator =>
			{
				indicator.FiveTenLong = fiveTenLong; indicator.FiveTenShort = fiveTenShort; indicator.CurrentRainbowShort = currentRainbowShort;
				indicator.CurrentRainbowLong = currentRainbowLong; indicator.AllThreeLong = allThreeLong; indicator.AllThreeShort = allThreeShort;
			}, fiveTenLong, fiveTenShort, currentRainbowShort, currentRainbowLong, allThreeLong, allThreeShort);
		}
	}
}

#endregion
