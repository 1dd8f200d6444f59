/*
 * Flags each bar as a strong or weak volume bar and plots the result as bars. OnStateChange sets
 * the defaults and plots, applies the plot width at Configure and creates the range series at
 * DataLoaded. OnBarUpdate then compares each closed bar's volume, range and close placement with
 * their EMAs and fills the four plots. The generated Strategy method at the end builds the
 * indicator with explicit parameters and reuses an instance that has the same inputs.
 */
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
namespace NinjaTrader.NinjaScript.Indicators.SniperIndicators
{
	/// <summary>
	/// Volume study. With range = High - Low, the average range its EMA over VolumeEmaPeriod, and the
	/// close's place in the range, a bar is strong when it closes up on volume at least StrongVolume x
	/// VolumeEma with its close in the top ClosePlacement of its range, or closes down on volume at most
	/// LowVolume x VolumeEma with a range at most NarrowRange x the average, or has a range at least
	/// WideRange x the average on volume at least WideRangeVolume x VolumeEma and closes in the top
	/// ClosePlacement. Weak is the mirror: bottom ClosePlacement, an up bar on low volume and a narrow
	/// range. Strong and Weak hold the bar's volume on such a bar, else 0.
	/// </summary>
	public class SniperVol : Indicator
	{
		/// <summary>
		/// Holds High minus Low for every bar, so that EMA can smooth the range the same way it
		/// smooths Volume.
		/// </summary>
		private Series<double> range;

		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description									= @"Strong and weak volume bars.";
				Name										= "SniperVol";
				Calculate									= Calculate.OnBarClose;
				IsOverlay									= false;
				DisplayInDataBox							= true;
				ScaleJustification							= NinjaTrader.Gui.Chart.ScaleJustification.Right;
				IsSuspendedWhileInactive					= true;
				VolumeEmaPeriod								= 30;
				StrongVolume								= 1.5;
				LowVolume									= 0.7;
				NarrowRange									= 0.7;
				ClosePlacement								= 0.25;
				WideRange									= 2;
				WideRangeVolume								= 1.5;
				SignalBackground							= Brushes.Transparent;
				VolumePlotWidth								= 1;
				// The order of these AddPlot calls fixes Values[0] to Values[3], which the public
				// series properties read, so reordering them would mix up the plots.
				AddPlot(new Stroke(Brushes.DimGray, 2), PlotStyle.Bar, "StrongWeak");
				AddPlot(new Stroke(Brushes.Green, 2), PlotStyle.Bar, "Strong");
				AddPlot(new Stroke(Brushes.Red, 2), PlotStyle.Bar, "Weak");
				AddPlot(new Stroke(Brushes.Orange, 1), PlotStyle.Line, "VolumeEma");
			}
			else if (State == State.Configure)
			{
				// Applied here rather than in AddPlot because a user-set width is only known after
				// SetDefaults has run.
				Plots[0].Width = VolumePlotWidth;
			}
			else if (State == State.DataLoaded)
			{
				// Created once bars exist, because a series sized to this indicator needs them.
				range = new Series<double>(this);
			}
		}

		protected override void OnBarUpdate()
		{
			// All four plots and range are written before the early return, so even the first bar
			// has values and Strong and Weak start each bar at 0.
			range[0] = High[0] - Low[0];
			StrongWeak[0] = Volume[0];
			VolumeEma[0] = EMA(Volume, VolumeEmaPeriod)[0];
			Strong[0] = 0;
			Weak[0] = 0;
			// The first bar has no Close[1] to compare with.
			if (CurrentBar < 1)
				return;
			// The EMA includes the current bar's range, so a very wide bar lifts its own average a
			// little.
			double averageRange = EMA(range, VolumeEmaPeriod)[0];
			// With High 10, Low 8 and Close 9.6, place is 0.8, which meets 1 - 0.25 = 0.75 and
			// counts as the top. A zero-range bar gets 0.5, which is in neither end unless
			// ClosePlacement is 0.5 or more.
			double place = range[0] > 0 ? (Close[0] - Low[0]) / range[0] : 0.5;
			// When both closes are equal, neither flag is set, so only the wide test can mark the
			// bar.
			bool up = Close[0] > Close[1], down = Close[0] < Close[1];
			// With VolumeEma 1000 and WideRangeVolume 1.5, the bar needs at least 1500 volume as
			// well as the wide range.
			bool wide = range[0] >= WideRange * averageRange && Volume[0] >= WideRangeVolume * VolumeEma[0];
			bool narrowQuiet = range[0] <= NarrowRange * averageRange && Volume[0] <= LowVolume * VolumeEma[0];
			// If ClosePlacement is 0.5 or more, a wide bar can meet both the strong and the weak
			// tests, and both plots then hold its volume.
			bool strong = (up && Volume[0] >= StrongVolume * VolumeEma[0] && place >= 1 - ClosePlacement) || (down && narrowQuiet) || (wide && place >= 1 - ClosePlacement);
			bool weak = (down && Volume[0] >= StrongVolume * VolumeEma[0] && place <= ClosePlacement) || (up && narrowQuiet) || (wide && place <= ClosePlacement);
			if (strong)
				Strong[0] = Volume[0];
			if (weak)
				Weak[0] = Volume[0];
			// When both flags are set, the ternaries choose green, so strong wins in every
			// colouring.
			if (ColorVolumePlot && (strong || weak))
				PlotBrushes[0][0] = strong ? Brushes.Green : Brushes.Red;
			if (PaintSignalBars && (strong || weak))
				BarBrush = strong ? Brushes.Green : Brushes.Red;
			if (ShowSignalBackground && (strong || weak))
				BackBrush = SignalBackground;
		}

		#region Properties
		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="Volume EMA period", Order=1, GroupName="Parameters")]
		public int VolumeEmaPeriod
		{ get; set; }

		[NinjaScriptProperty]
		[Display(Name="Strong volume (x EMA)", Order=2, GroupName="Parameters")]
		public double StrongVolume
		{ get; set; }

		[NinjaScriptProperty]
		[Display(Name="Low volume (x EMA)", Order=3, GroupName="Parameters")]
		public double LowVolume
		{ get; set; }

		[NinjaScriptProperty]
		[Display(Name="Narrow range (x average)", Order=4, GroupName="Parameters")]
		public double NarrowRange
		{ get; set; }

		[NinjaScriptProperty]
		[Display(Name="Close placement (share of range)", Order=5, GroupName="Parameters")]
		public double ClosePlacement
		{ get; set; }

		[NinjaScriptProperty]
		[Display(Name="Wide range (x average)", Order=6, GroupName="Parameters")]
		public double WideRange
		{ get; set; }

		[NinjaScriptProperty]
		[Display(Name="Wide range volume (x EMA)", Order=7, GroupName="Parameters")]
		public double WideRangeVolume
		{ get; set; }

		[NinjaScriptProperty]
		[Display(Name="Paint signal bars", Order=8, GroupName="Display")]
		public bool PaintSignalBars
		{ get; set; }

		[NinjaScriptProperty]
		[Display(Name="Show signal background", Order=9, GroupName="Display")]
		public bool ShowSignalBackground
		{ get; set; }

		[NinjaScriptProperty]
		[XmlIgnore]
		[Display(Name="Signal background", Order=10, GroupName="Display")]
		public Brush SignalBackground
		{ get; set; }

		/// <summary>
		/// A Brush cannot go to XML, so it is stored as a string through this hidden property while
		/// the Brush itself is XmlIgnore.
		/// </summary>
		[Browsable(false)]
		public string SignalBackgroundSerializable
		{
			get { return Serialize.BrushToString(SignalBackground); }
			set { SignalBackground = Serialize.StringToBrush(value); }
		}

		[NinjaScriptProperty]
		[Display(Name="Colour volume plot", Order=11, GroupName="Display")]
		public bool ColorVolumePlot
		{ get; set; }

		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="Volume plot width", Order=12, GroupName="Display")]
		public int VolumePlotWidth
		{ get; set; }

		/// <summary>
		/// Exposes the plot at index 0, which carries the raw volume on every bar.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> StrongWeak
		{
			get { return Values[0]; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public Series<double> Strong
		{
			get { return Values[1]; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public Series<double> Weak
		{
			get { return Values[2]; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public Series<double> VolumeEma
		{
			get { return Values[3]; }
		}
		#endregion
	}
}

#region NinjaScript generated code. Neither change nor remove.

namespace NinjaTrader.NinjaScript.Strategies
{
	public partial class Strategy
	{
		public Indicators.SniperIndicators.SniperVol SniperVol(int volumeEmaPeriod, double strongVolume, double lowVolume, double narrowRange, double closePlacement, double wideRange, double wideRangeVolume, bool paintSignalBars, bool showSignalBackground, System.Windows.Media.Brush signalBackground, bool colorVolumePlot, int volumePlotWidth)
		{
			// CacheIndicator returns an existing instance when Input and every listed argument
			// match. Otherwise it runs the lambda to set the properties on a new instance.
			return CacheIndicator<Indicators.SniperIndicators.SniperVol>(Input, indicator =>
			{
				indicator.VolumeEmaPeriod = volumeEmaPeriod; indicator.StrongVolume = strongVolume; indicator.LowVolume = lowVolume; indicator.NarrowRange = narrowRange;
				indicator.ClosePlacement = closePlacement; indicator.WideRange = wideRange; indicator.WideRangeVolume = wideRangeVolume; indicator.PaintSignalBars = paintSignalBars;
				indicator.ShowSignalBackground = showSignalBackground; indicator.SignalBackground = signalBackground; indicator.ColorVolumePlot = colorVolumePlot; indicator.VolumePlotWidth = volumePlotWidth;
			}, volumeEmaPeriod, strongVolume, lowVolume, narrowRange, closePlacement, wideRange, wideRangeVolume, paintSignalBars, showSignalBackground, signalBackground, colorVolumePlot, volumePlotWidth);
		}
	}
}

#endregion
