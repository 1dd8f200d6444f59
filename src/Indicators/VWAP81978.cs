#region Using declarations
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Media;
using NinjaTrader.Gui;
using NinjaTrader.NinjaScript;
#endregion

//This namespace holds Indicators in this folder and is required. Do not change it.
namespace NinjaTrader.NinjaScript.Indicators
{
	/// <summary>
	/// The session's volume-weighted average price of the bars' typical price (H+L+C)/3, with bands
	/// one, two and three volume-weighted standard deviations of that price about it. The sums start
	/// again on the first bar of each session.
	/// </summary>
	public class VWAP81978 : Indicator
	{
		private double volumeSum;
		private double priceVolumeSum;
		private double squareVolumeSum;

		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description									= @"Session VWAP with one, two and three standard deviation bands.";
				Name										= "VWAP81978";
				Calculate									= Calculate.OnBarClose;
				IsOverlay									= true;
				DisplayInDataBox							= true;
				DrawOnPricePanel							= true;
				PaintPriceMarkers							= true;
				ScaleJustification							= NinjaTrader.Gui.Chart.ScaleJustification.Right;
				IsSuspendedWhileInactive					= true;
				AddPlot(new Stroke(Brushes.Orange, 2), PlotStyle.Line, "PlotVWAP");
				AddPlot(new Stroke(Brushes.SteelBlue, 1), PlotStyle.Line, "PlotVWAP1U");
				AddPlot(new Stroke(Brushes.SteelBlue, 1), PlotStyle.Line, "PlotVWAP2U");
				AddPlot(new Stroke(Brushes.SteelBlue, 1), PlotStyle.Line, "PlotVWAP3U");
				AddPlot(new Stroke(Brushes.SteelBlue, 1), PlotStyle.Line, "PlotVWAP1L");
				AddPlot(new Stroke(Brushes.SteelBlue, 1), PlotStyle.Line, "PlotVWAP2L");
				AddPlot(new Stroke(Brushes.SteelBlue, 1), PlotStyle.Line, "PlotVWAP3L");
			}
		}

		protected override void OnBarUpdate()
		{
			// The sums restart here, so each session's VWAP uses only that session's bars.
			if (Bars.IsFirstBarOfSession)
			{
				volumeSum = 0;
				priceVolumeSum = 0;
				squareVolumeSum = 0;
			}
			// H 10, L 8, C 9 give a typical price of 9.
			double price = (High[0] + Low[0] + Close[0]) / 3;
			volumeSum += Volume[0];
			priceVolumeSum += price * Volume[0];
			squareVolumeSum += price * price * Volume[0];
			// While the session has no volume, VWAP falls back to this bar's price and all bands
			// collapse onto it.
			double vwap = volumeSum > 0 ? priceVolumeSum / volumeSum : price;
			// The variance is the mean of price squared less VWAP squared. Max(0, ...) keeps a
			// small negative rounding result away from Sqrt. Prices 9 and 11 at volume 1 each give
			// VWAP 10 and a variance of 101 - 100 = 1. The bands are then 11, 12, 13 and 9, 8, 7.
			double deviation = volumeSum > 0 ? Math.Sqrt(Math.Max(0, squareVolumeSum / volumeSum - vwap * vwap)) : 0;
			PlotVWAP[0] = vwap;
			PlotVWAP1U[0] = vwap + deviation;
			PlotVWAP2U[0] = vwap + 2 * deviation;
			PlotVWAP3U[0] = vwap + 3 * deviation;
			PlotVWAP1L[0] = vwap - deviation;
			PlotVWAP2L[0] = vwap - 2 * deviation;
			PlotVWAP3L[0] = vwap - 3 * deviation;
		}

		#region Properties
		/// <summary>
		/// Each property reads Values by index, in AddPlot order. Moving an AddPlot line means
		/// changing these indices too.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> PlotVWAP
		{
			get { return Values[0]; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public Series<double> PlotVWAP1U
		{
			get { return Values[1]; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public Series<double> PlotVWAP2U
		{
			get { return Values[2]; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public Series<double> PlotVWAP3U
		{
			get { return Values[3]; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public Series<double> PlotVWAP1L
		{
			get { return Values[4]; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public Series<double> PlotVWAP2L
		{
			get { return Values[5]; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public Series<double> PlotVWAP3L
		{
			get { return Values[6]; }
		}
		#endregion
	}
}

#region NinjaScript generated code. Neither change nor remove.

namespace NinjaTrader.NinjaScript.Indicators
{
	public partial class Indicator
	{
		public VWAP81978 VWAP81978()
		{
			return VWAP81978(Input);
		}

		public VWAP81978 VWAP81978(ISeries<double> input)
		{
			return CacheIndicator<VWAP81978>(input, indicator => {});
		}
	}
}

namespace NinjaTrader.NinjaScript.Strategies
{
	public partial class Strategy
	{
		public Indicators.VWAP81978 VWAP81978()
		{
			return CacheIndicator<Indicators.VWAP81978>(Input, indicator => {});
		}
	}
}

#endregion
