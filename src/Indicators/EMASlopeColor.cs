#region Using declarations
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using System.Xml.Serialization;
using NinjaTrader.Gui;
using NinjaTrader.NinjaScript;
#endregion

//This namespace holds Indicators in this folder and is required. Do not change it.
namespace NinjaTrader.NinjaScript.Indicators
{
	/// <summary>
	/// The EMA of its input over Period, plotted with RisingColor on bars where it rises and
	/// FallingColor where it falls; a bar where it is unchanged keeps the previous bar's colour.
	/// </summary>
	public class EMASlopeColor : Indicator
	{
		private EMA ema;

		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description									= @"EMA coloured by its slope.";
				Name										= "EMASlopeColor";
				Calculate									= Calculate.OnBarClose;
				IsOverlay									= true;
				DisplayInDataBox							= true;
				DrawOnPricePanel							= true;
				PaintPriceMarkers							= true;
				IsSuspendedWhileInactive					= true;
				Period										= 20;
				RisingColor									= Brushes.LimeGreen;
				FallingColor								= Brushes.Red;
				ColorBySlope								= true;
				AddPlot(new Stroke(Brushes.Orange, 2), PlotStyle.Line, "EMASlopeColor");
			}
			else if (State == State.DataLoaded)
			{
				// Created at DataLoaded, after the settings such as Period have been applied.
				ema = EMA(Input, Period);
			}
		}

		protected override void OnBarUpdate()
		{
			Value[0] = ema[0];
			// The first bar has no Value[1] to compare with, so it keeps the plot's own brush.
			if (!ColorBySlope || CurrentBar == 0)
				return;
			if (Value[0] > Value[1])
				PlotBrushes[0][0] = RisingColor;
			else if (Value[0] < Value[1])
				PlotBrushes[0][0] = FallingColor;
			else
				PlotBrushes[0][0] = PlotBrushes[0][1];
		}

		#region Properties
		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="Period", Order=1, GroupName="Parameters")]
		public int Period
		{ get; set; }

		[NinjaScriptProperty]
		[XmlIgnore]
		[Display(Name="Rising color", Order=2, GroupName="Parameters")]
		public Brush RisingColor
		{ get; set; }

		/// <summary>
		/// RisingColor is [XmlIgnore], so the brush is saved through this text form.
		/// Browsable(false) keeps it out of the property grid.
		/// </summary>
		[Browsable(false)]
		public string RisingColorSerializable
		{
			get { return Serialize.BrushToString(RisingColor); }
			set { RisingColor = Serialize.StringToBrush(value); }
		}

		[NinjaScriptProperty]
		[XmlIgnore]
		[Display(Name="Falling color", Order=3, GroupName="Parameters")]
		public Brush FallingColor
		{ get; set; }

		[Browsable(false)]
		public string FallingColorSerializable
		{
			get { return Serialize.BrushToString(FallingColor); }
			set { FallingColor = Serialize.StringToBrush(value); }
		}

		/// <summary>
		/// Whether the per-bar slope colouring is applied; when false every bar keeps the plot's
		/// own brush (Plots[0].Brush).
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Color by slope", Order=4, GroupName="Parameters")]
		public bool ColorBySlope
		{ get; set; }
		#endregion
	}
}

#region NinjaScript generated code. Neither change nor remove.

namespace NinjaTrader.NinjaScript.Indicators
{
	public partial class Indicator
	{
		public EMASlopeColor EMASlopeColor(int period, Brush risingColor, Brush fallingColor, bool colorBySlope)
		{
			return EMASlopeColor(Input, period, risingColor, fallingColor, colorBySlope);
		}

		public EMASlopeColor EMASlopeColor(ISeries<double> input, int period, Brush risingColor, Brush fallingColor, bool colorBySlope)
		{
			// All four values go to CacheIndicator with the input. Calls that differ only in a
			// colour give separate instances.
			return CacheIndicator<EMASlopeColor>(input, i => { i.Period = period; i.RisingColor = risingColor; i.FallingColor = fallingColor; i.ColorBySlope = colorBySlope; }, period, risingColor, fallingColor, colorBySlope);
		}
	}
}

namespace NinjaTrader.NinjaScript.Strategies
{
	public partial class Strategy
	{
		public NinjaTrader.NinjaScript.Indicators.EMASlopeColor EMASlopeColor(int period, Brush risingColor, Brush fallingColor, bool colorBySlope)
		{
			return EMASlopeColor(Input, period, risingColor, fallingColor, colorBySlope);
		}

		public NinjaTrader.NinjaScript.Indicators.EMASlopeColor EMASlopeColor(ISeries<double> input, int period, Brush risingColor, Brush fallingColor, bool colorBySlope)
		{
			return CacheIndicator<NinjaTrader.NinjaScript.Indicators.EMASlopeColor>(input, i => { i.Period = period; i.RisingColor = risingColor; i.FallingColor = fallingColor; i.ColorBySlope = colorBySlope; }, period, risingColor, fallingColor, colorBySlope);
		}
	}
}

#endregion
