#region Using declarations
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using System.Windows.Media;
using NinjaTrader.Gui;
using NinjaTrader.NinjaScript;
#endregion

//This namespace holds Indicators in this folder and is required. Do not change it.
namespace NinjaTrader.NinjaScript.Indicators
{
	/// <summary>
	/// A ribbon of eight moving averages of the chosen type, with periods BasePeriod, BasePeriod +
	/// IncrementalPeriod, ... BasePeriod + 7 x IncrementalPeriod. Output counts the neighbouring pairs
	/// whose faster average is above the slower one, less those below: 7 when all eight are stacked
	/// rising, -7 when all are stacked falling. Output is coloured UpColor above 0 and DownColor below.
	/// </summary>
	public class MovingAverageRibbon_Color1978 : Indicator
	{
		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description									= @"Moving average ribbon order.";
				Name										= "MovingAverageRibbon_Color1978";
				Calculate									= Calculate.OnBarClose;
				IsOverlay									= false;
				ScaleJustification							= NinjaTrader.Gui.Chart.ScaleJustification.Right;
				IsSuspendedWhileInactive					= true;
				MovingAverage								= RibbonMAType1978.Exponential;
				BasePeriod									= 20;
				IncrementalPeriod							= 10;
				UpColor										= Brushes.Green;
				DownColor									= Brushes.Red;
				AddPlot(new Stroke(Brushes.DimGray, 2), PlotStyle.Bar, "Output");
			}
		}

		private double Average(int period)
		{
			switch (MovingAverage)
			{
				case RibbonMAType1978.Hull:		return HMA(Input, period)[0];
				case RibbonMAType1978.Simple:	return SMA(Input, period)[0];
				case RibbonMAType1978.Weighted:	return WMA(Input, period)[0];
				// Exponential and any value not listed above use the EMA.
				default:						return EMA(Input, period)[0];
			}
		}

		protected override void OnBarUpdate()
		{
			int order = 0;
			// With the defaults of 20 and 10, the periods are 20, 30, ... 90. Five pairs above and
			// two below give 3.
			double faster = Average(BasePeriod);
			for (int i = 1; i < 8; i++)
			{
				double slower = Average(BasePeriod + i * IncrementalPeriod);
				// An equal pair counts 0, so the total stays between -7 and 7.
				order += faster > slower ? 1 : faster < slower ? -1 : 0;
				faster = slower;
			}
			Output[0] = order;
			// At 0 no brush is set for the bar. It shows the plot's DimGray and, unlike
			// EMASlopeColor, does not carry the previous colour.
			if (order != 0)
				PlotBrushes[0][0] = order > 0 ? UpColor : DownColor;
		}

		#region Properties
		[NinjaScriptProperty]
		[Display(Name="Moving average", Order=1, GroupName="Parameters")]
		public RibbonMAType1978 MovingAverage
		{ get; set; }

		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="Base period", Order=2, GroupName="Parameters")]
		public int BasePeriod
		{ get; set; }

		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="Incremental period", Order=3, GroupName="Parameters")]
		public int IncrementalPeriod
		{ get; set; }

		[NinjaScriptProperty]
		[XmlIgnore]
		[Display(Name="Up color", Order=4, GroupName="Parameters")]
		public Brush UpColor
		{ get; set; }

		[Browsable(false)]
		public string UpColorSerializable
		{
			get { return Serialize.BrushToString(UpColor); }
			set { UpColor = Serialize.StringToBrush(value); }
		}

		[NinjaScriptProperty]
		[XmlIgnore]
		[Display(Name="Down color", Order=5, GroupName="Parameters")]
		public Brush DownColor
		{ get; set; }

		[Browsable(false)]
		public string DownColorSerializable
		{
			get { return Serialize.BrushToString(DownColor); }
			set { DownColor = Serialize.StringToBrush(value); }
		}

		/// <summary>
		/// Output is for other scripts to read, not a setting. It is Values[0], the only plot.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> Output
		{
			get { return Values[0]; }
		}
		#endregion
	}
}

#region NinjaScript generated code. Neither change nor remove.

namespace NinjaTrader.NinjaScript.Indicators
{
	public partial class Indicator
	{
		public MovingAverageRibbon_Color1978 MovingAverageRibbon_Color1978(RibbonMAType1978 movingAverage, int basePeriod, int incrementalPeriod, Brush upColor, Brush downColor)
		{
			return MovingAverageRibbon_Color1978(Input, movingAverage, basePeriod, incrementalPeriod, upColor, downColor);
		}

		public MovingAverageRibbon_Color1978 MovingAverageRibbon_Color1978(ISeries<double> input, RibbonMAType1978 movingAverage, int basePeriod, int incrementalPeriod, Brush upColor, Brush downColor)
		{
			return CacheIndicator<MovingAverageRibbon_Color1978>(input, indicator =>
			{
				indicator.MovingAverage = movingAverage; indicator.BasePeriod = basePeriod; indicator.IncrementalPeriod = incrementalPeriod; indicator.UpColor = upColor; indicator.DownColor = downColor;
			}, movingAverage, basePeriod, incrementalPeriod, upColor, downColor);
		}
	}
}

#endregion
