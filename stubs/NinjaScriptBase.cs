// Stand-in for the platform's NinjaScript base class: the script lifecycle, its bars series, plots and
// the helpers that scripts call (crosses, counts, highest and lowest bars, Print and Log). Every read
// of a series shows the state as of the event that the reading script handles.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;

namespace NinjaTrader.NinjaScript
{
	public enum State { SetDefaults, Configure, DataLoaded, Historical, Transition, Realtime, Terminated }

	public enum Calculate { OnBarClose, OnEachTick, OnPriceChange }

	public enum MaximumBarsLookBack { TwoHundredFiftySix, Infinite }

	public interface ISeries<T>
	{
		T this[int barsAgo] { get; }

		int Count { get; }

		bool IsValidDataPoint(int barsAgo);
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class NinjaScriptPropertyAttribute : Attribute {}

	/// <summary>A script's own series, one value a bar of its primary series; a value never set reads as default.</summary>
	public class Series<T> : ISeries<T>
	{
		private readonly NinjaScriptBase owner;
		private readonly List<T> values = new List<T>();
		private readonly List<bool> set = new List<bool>();

		public Series(NinjaScriptBase owner) { this.owner = owner; }

		public Series(NinjaScriptBase owner, MaximumBarsLookBack maximumBarsLookBack) : this(owner) {}

		internal NinjaScriptBase Owner { get { return owner; } }

		private int Index(int barsAgo)
		{
			owner.CatchUp(owner.Host.ReaderKey);
			int current = owner.BarsArray[0].CurrentBarAt(owner.Host.ReaderKey);
			if (barsAgo < 0 || current - barsAgo < 0)
				throw new ArgumentOutOfRangeException("barsAgo", "barsAgo " + barsAgo + " is out of range on bar " + current + " of " + owner.Name + ".");
			return current - barsAgo;
		}

		public T this[int barsAgo]
		{
			get { int i = Index(barsAgo); return i < values.Count ? values[i] : default(T); }
			set
			{
				int i = Index(barsAgo);
				while (values.Count <= i)
				{
					values.Add(default(T));
					set.Add(false);
				}
				values[i] = value;
				set[i] = true;
			}
		}

		public int Count { get { return owner.BarsArray[0].CurrentBarAt(owner.Host.ReaderKey) + 1; } }

		public bool IsValidDataPoint(int barsAgo)
		{
			int i = Index(barsAgo);
			return i < set.Count && set[i];
		}

		public void Reset(int barsAgo)
		{
			int i = Index(barsAgo);
			if (i < values.Count)
			{
				values[i] = default(T);
				set[i] = false;
			}
		}
	}

	internal class VendorLicenseRequest
	{
		public string Vendor, Product, Url, Email;
	}

	public abstract class NinjaScriptBase
	{
		private readonly List<Bars> barsArray = new List<Bars>();
		private readonly List<Tuple<string, ISeries<double>, NinjaScriptBase>> cache = new List<Tuple<string, ISeries<double>, NinjaScriptBase>>();
		private ISeries<double> input;
		private bool busy;
		private PriceSeries[] closes, opens, highs, lows, medians, volumes;
		private TimeSeries[] times;

		protected NinjaScriptBase()
		{
			Plots = new List<Plot>();
			Values = new List<Series<double>>();
			PlotBrushes = new List<Series<Brush>>();
			DrawObjects = new List<NinjaTrader.NinjaScript.DrawingTools.DrawingTool>();
			BackBrushes = new Series<Brush>(this);
			BarBrushes = new Series<Brush>(this);
			AsOf = -1;
		}

		internal Host Host { get; set; }

		/// <summary>Key of the last event this script has handled.</summary>
		internal long AsOf { get; set; }

		internal VendorLicenseRequest License { get; private set; }

		#region Lifecycle
		public State State { get; private set; }

		protected virtual void OnStateChange() {}

		protected virtual void OnBarUpdate() {}

		internal void SetState(State state)
		{
			State = state;
			OnStateChange();
		}

		internal void Attach(Bars primary, ISeries<double> input)
		{
			this.input = input;
			AddBars(primary);
		}

		private void AddBars(Bars bars)
		{
			barsArray.Add(bars);
			closes = barsArray.Select(b => b.CloseSeries).ToArray();
			opens = barsArray.Select(b => b.OpenSeries).ToArray();
			highs = barsArray.Select(b => b.HighSeries).ToArray();
			lows = barsArray.Select(b => b.LowSeries).ToArray();
			medians = barsArray.Select(b => b.MedianSeries).ToArray();
			volumes = barsArray.Select(b => b.VolumeSeries).ToArray();
			times = barsArray.Select(b => b.TimeSeries).ToArray();
		}

		/// <summary>Hands this script every event of its series after the last one it handled, up to the given key.</summary>
		internal void CatchUp(long target)
		{
			if (busy || AsOf >= target || barsArray.Count == 0 || State == State.Terminated)
				return;
			busy = true;
			Host.Push(this);
			try
			{
				int[] next = barsArray.Select(b => b.CurrentBarAt(AsOf) + 1).ToArray();
				while (true)
				{
					long key = long.MaxValue;
					for (int i = 0; i < barsArray.Count; i++)
						if (next[i] < barsArray[i].CloseKeys.Count && barsArray[i].CloseKeys[next[i]] <= target)
							key = Math.Min(key, barsArray[i].CloseKeys[next[i]]);
					if (key == long.MaxValue)
						break;
					AsOf = key;
					for (int i = 0; i < barsArray.Count; i++)
						if (next[i] < barsArray[i].CloseKeys.Count && barsArray[i].CloseKeys[next[i]] == key)
						{
							next[i]++;
							BarsInProgress = i;
							OnBarUpdate();
						}
				}
				AsOf = target;
			}
			finally
			{
				BarsInProgress = 0;
				Host.Pop();
				busy = false;
			}
		}

		internal virtual void OnTick(Tick tick) {}

		protected virtual void OnRender(ChartControl chartControl, ChartScale chartScale) {}

		/// <summary>The chart's render pass, which the host runs after each primary bar while the script is on a chart.</summary>
		internal void Render()
		{
			if (ChartControl != null && State != State.Terminated)
				OnRender(ChartControl, new ChartScale());
		}

		internal virtual void AfterPrimaryBar() {}

		protected void VendorLicense(string vendor, string product, string url, string email)
		{
			VendorLicense(vendor, product, url, email, null);
		}

		protected void VendorLicense(string vendor, string product, string url, string email, Func<bool> callback)
		{
			License = new VendorLicenseRequest { Vendor = vendor, Product = product, Url = url, Email = email };
		}
		#endregion

		#region Settings
		public string Name { get; set; }
		public virtual string DisplayName { get { return Name; } }
		public string Description { get; set; }
		public Calculate Calculate { get; set; }
		public bool IsOverlay { get; set; }
		public bool DisplayInDataBox { get; set; }
		public bool DrawOnPricePanel { get; set; }
		public bool DrawHorizontalGridLines { get; set; }
		public bool DrawVerticalGridLines { get; set; }
		public bool PaintPriceMarkers { get; set; }
		public ScaleJustification ScaleJustification { get; set; }
		public bool IsSuspendedWhileInactive { get; set; }
		public bool IsAutoScale { get; set; }
		public MaximumBarsLookBack MaximumBarsLookBack { get; set; }
		public bool ArePlotsConfigurable { get; set; }
		#endregion

		#region Plots
		public List<Plot> Plots { get; private set; }

		public List<Series<double>> Values { get; private set; }

		public List<Series<Brush>> PlotBrushes { get; private set; }

		public Series<double> Value { get { return Values[0]; } }

		/// <summary>The chart background and bar colours, stored per primary bar.</summary>
		public Series<Brush> BackBrushes { get; private set; }

		public Series<Brush> BarBrushes { get; private set; }

		public Brush BackBrush
		{
			get { return BackBrushes[0]; }
			set { BackBrushes[0] = value; }
		}

		public Brush BarBrush
		{
			get { return BarBrushes[0]; }
			set { BarBrushes[0] = value; }
		}

		public void AddPlot(Stroke stroke, PlotStyle plotStyle, string name)
		{
			Plots.Add(new Plot(stroke, plotStyle, name));
			Values.Add(new Series<double>(this));
			PlotBrushes.Add(new Series<Brush>(this));
		}
		#endregion

		/// <summary>The drawings this script made, one a tag.</summary>
		public List<NinjaTrader.NinjaScript.DrawingTools.DrawingTool> DrawObjects { get; private set; }

		/// <summary>The chart the script is on: null unless the host puts it on a chart window.</summary>
		public ChartControl ChartControl { get; internal set; }

		public ChartPanel ChartPanel { get; internal set; }

		#region Bars
		public int BarsInProgress { get; private set; }

		public List<Bars> BarsArray { get { return barsArray; } }

		public Bars Bars { get { return barsArray[BarsInProgress]; } }

		public BarsPeriod BarsPeriod { get { return Bars.BarsPeriod; } }

		public Instrument Instrument { get { return Host.Instrument; } }

		public double TickSize { get { return Instrument.MasterInstrument.TickSize; } }

		public int[] CurrentBars { get { return barsArray.Select(b => b.CurrentBar).ToArray(); } }

		public int CurrentBar { get { return barsArray.Count == 0 ? -1 : Bars.CurrentBar; } }

		public PriceSeries[] Closes { get { return closes; } }
		public PriceSeries[] Opens { get { return opens; } }
		public PriceSeries[] Highs { get { return highs; } }
		public PriceSeries[] Lows { get { return lows; } }
		public PriceSeries[] Medians { get { return medians; } }
		public PriceSeries[] Volumes { get { return volumes; } }
		public TimeSeries[] Times { get { return times; } }

		public PriceSeries Close { get { return closes[BarsInProgress]; } }
		public PriceSeries Open { get { return opens[BarsInProgress]; } }
		public PriceSeries High { get { return highs[BarsInProgress]; } }
		public PriceSeries Low { get { return lows[BarsInProgress]; } }
		public PriceSeries Median { get { return medians[BarsInProgress]; } }
		public PriceSeries Volume { get { return volumes[BarsInProgress]; } }
		public TimeSeries Time { get { return times[BarsInProgress]; } }

		/// <summary>The series this script was given as input on BarsInProgress 0, else the close of the current series.</summary>
		public ISeries<double> Input { get { return input != null && BarsInProgress == 0 ? input : Close; } }

		public void AddDataSeries(BarsPeriod barsPeriod)
		{
			AddBars(Host.GetBars(barsPeriod));
		}

		public void AddDataSeries(BarsPeriodType barsPeriodType, int barsPeriodTypeValue)
		{
			AddDataSeries(new BarsPeriod { BarsPeriodType = barsPeriodType, Value = barsPeriodTypeValue });
		}

		public void AddDataSeries(string instrumentName, BarsPeriodType barsPeriodType, int barsPeriodTypeValue, MarketDataType marketDataType)
		{
			AddDataSeries(barsPeriodType, barsPeriodTypeValue);
		}
		#endregion

		#region Child indicators
		/// <summary>
		/// The platform's generated factory methods end here: a call with equal arguments and input
		/// returns the instance made by the first such call, which the host starts on the input's bars.
		/// </summary>
		protected T CacheIndicator<T>(ISeries<double> input, Action<T> apply, params object[] arguments) where T : NinjaScriptBase, new()
		{
			string key = typeof(T).FullName + "(" + string.Join(",", arguments.Select(a => Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture))) + ")";
			foreach (Tuple<string, ISeries<double>, NinjaScriptBase> entry in cache)
				if (entry.Item1 == key && ReferenceEquals(entry.Item2, input))
					return (T)entry.Item3;
			T made = new T();
			Host.Start(made, PrimaryOf(input), input, s => apply((T)s));
			cache.Add(Tuple.Create(key, input, (NinjaScriptBase)made));
			return made;
		}

		private static Bars PrimaryOf(ISeries<double> input)
		{
			if (input is PriceSeries)
				return ((PriceSeries)input).Bars;
			if (input is Bars)
				return (Bars)input;
			if (input is Series<double>)
				return ((Series<double>)input).Owner.BarsArray[0];
			return ((NinjaScriptBase)input).BarsArray[0];
		}
		#endregion

		#region Helpers
		public bool CrossAbove(ISeries<double> series1, ISeries<double> series2, int lookBackPeriod)
		{
			for (int i = 0; i < lookBackPeriod && i + 1 <= CurrentBar; i++)
				if (series1[i] > series2[i] && series1[i + 1] <= series2[i + 1])
					return true;
			return false;
		}

		public bool CrossBelow(ISeries<double> series1, ISeries<double> series2, int lookBackPeriod)
		{
			for (int i = 0; i < lookBackPeriod && i + 1 <= CurrentBar; i++)
				if (series1[i] < series2[i] && series1[i + 1] >= series2[i + 1])
					return true;
			return false;
		}

		/// <summary>How many of the last period bars of the current series meet the condition, each tried as of its own bar.</summary>
		public int CountIf(Func<bool> condition, int period)
		{
			long asOf = AsOf;
			int count = 0;
			try
			{
				for (int i = 0; i < period && CurrentBar - i >= 0; i++)
				{
					AsOf = Bars.CloseKeys[Bars.CurrentBarAt(asOf) - i];
					if (condition())
						count++;
				}
			}
			finally
			{
				AsOf = asOf;
			}
			return count;
		}

		/// <summary>Bars ago of the highest value over the last period bars (the most recent on ties).</summary>
		public int HighestBar(ISeries<double> series, int period)
		{
			int best = 0;
			for (int i = 1; i < period && i < series.Count; i++)
				if (series[i] > series[best])
					best = i;
			return best;
		}

		public int LowestBar(ISeries<double> series, int period)
		{
			int best = 0;
			for (int i = 1; i < period && i < series.Count; i++)
				if (series[i] < series[best])
					best = i;
			return best;
		}

		public void Print(object value)
		{
			Host.Output.WriteLine(value);
		}

		public void Log(string message, LogLevel logLevel)
		{
			Host.Output.WriteLine("Log " + logLevel + ": " + message);
		}
		#endregion
	}

	/// <summary>Base of every indicator; an indicator is read as a series through its first plot.</summary>
	public abstract class IndicatorBase : NinjaScriptBase, ISeries<double>
	{
		public double this[int barsAgo] { get { return Value[barsAgo]; } }

		public int Count { get { return Value.Count; } }

		public bool IsValidDataPoint(int barsAgo) { return Value.IsValidDataPoint(barsAgo); }
	}
}

namespace NinjaTrader.Gui.NinjaScript
{
	/// <summary>The layer of an indicator that the chart renders (nothing is rendered here).</summary>
	public abstract class IndicatorRenderBase : NinjaTrader.NinjaScript.IndicatorBase {}
}

namespace NinjaTrader.NinjaScript.Indicators
{
	/// <summary>Indicator is partial: each indicator file's generated region adds the factory methods it is called by.</summary>
	public partial class Indicator : NinjaTrader.Gui.NinjaScript.IndicatorRenderBase {}
}
