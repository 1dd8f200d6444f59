#region Using declarations
using NinjaTrader.Cbi;
using NinjaTrader.Gui;
using NinjaTrader.Gui.NinjaScript;
using NinjaTrader.NinjaScript.Indicators;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
#endregion

namespace NinjaTrader.NinjaScript.Indicators.SniperIndicators
{
	public class SniperExplosion : Indicator
	{
		public SniperExplosion()
			: base()
		{
			VendorLicense("CalneTraLLC", "SniperIndicators", "www.calnetra.com", "info@calnetra.com");
		}
        
		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description					= @"Enter the description for your new custom Indicator here.";
				Name						= "SniperExplosion";
				Calculate					= Calculate.OnPriceChange;
				IsOverlay					= false;
				DisplayInDataBox			= true;
				DrawOnPricePanel			= true;
				DrawHorizontalGridLines		= true;
				DrawVerticalGridLines		= true;
				PaintPriceMarkers			= true;
				ScaleJustification			= NinjaTrader.Gui.Chart.ScaleJustification.Right;
				//Disable this property if your indicator requires custom values that cumulate with each new market data event. 
				IsSuspendedWhileInactive	= true;
				AddPlot(new Stroke(System.Windows.Media.Brushes.Orange, 2), PlotStyle.Bar, "Output");
				AddPlot(new Stroke(System.Windows.Media.Brushes.Transparent, 2), PlotStyle.Bar, "Direction");
				
				// Nothing requires Fastma to be below Slowma. If they are swapped, the sign of the
				// gap and the colours invert.
				Fastma=20;
				Slowma=40;
				Plots[0].AutoWidth = true;
				Plots[1].AutoWidth = true;
			}
		}

		protected override void OnBarUpdate()
		{
			// The calculation reads the previous bar's averages.
			if (CurrentBar < 1)return;
			
			// This is the change in the fast-minus-slow gap since the previous bar. For example, a
			// gap of 105 - 100 = 5 now and 103 - 100 = 3 before gives 2, green, Direction 1. A
			// change of zero falls to the red branch.
			if (EMA(Fastma)[0] - EMA(Slowma)[0]-(EMA(Fastma)[1] - EMA(Slowma)[1])>0)
			{
				Output[0] = EMA(Fastma)[0] - EMA(Slowma)[0]-(EMA(Fastma)[1] - EMA(Slowma)[1]);
				Direction[0] = 1;
				PlotBrushes[0][0] = System.Windows.Media.Brushes.Green;	
			}else
			{
				// Output holds the size of the change either way. Its sign is kept in Direction,
				// whose plot is transparent.
				Output[0] = -(EMA(Fastma)[0] - EMA(Slowma)[0]-(EMA(Fastma)[1] - EMA(Slowma)[1]));
				Direction[0] = -1;
				PlotBrushes[0][0] = System.Windows.Media.Brushes.Red;
			}
		}

		#region Properties
		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="Fastma", Order=1, GroupName="Parameters")]
		public int Fastma
		{ get; set; }

		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="Slowma", Order=2, GroupName="Parameters")]
		public int Slowma
		{ get; set; }


		[Browsable(false)]
		[System.Xml.Serialization.XmlIgnore]
		public Series<double> Output
		{
			get { return Values[0]; }
		}

		[Browsable(false)]
		[System.Xml.Serialization.XmlIgnore]
		public Series<double> Direction
		{
			get { return Values[1]; }
		}
		#endregion
	}
}

#region NinjaScript generated code. Neither change nor remove.

namespace NinjaTrader.NinjaScript.Strategies
{
	public partial class Strategy
	{
		public Indicators.SniperIndicators.SniperExplosion SniperExplosion(int fastma, int slowma)
		{
			return CacheIndicator<Indicators.SniperIndicators.SniperExplosion>(Input, indicator => { indicator.Fastma = fastma; indicator.Slowma = slowma; }, fastma, slowma);
		}
	}
}

#endregion
