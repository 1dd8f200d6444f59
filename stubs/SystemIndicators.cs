// Stand-in for the platform's system indicators, written from their standard public definitions, with
// only the overloads and outputs that the scripts call.
using System;
using System.Windows.Media;
using NinjaTrader.Gui;
using NinjaTrader.NinjaScript;

namespace NinjaTrader.NinjaScript.Indicators
{
	/// <summary>Exponential moving average: k = 2 / (period + 1), seeded with the first input value.</summary>
	public class EMA : Indicator
	{
		/// <summary>
		/// Period has no [Range] here, unlike the platform's EMA, which limits it to 1 and up.
		/// Program's range check therefore lets 0 through in this stub. The other Period properties
		/// in this file are the same.
		/// </summary>
		[NinjaScriptProperty]
		public int Period { get; set; }

		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Name = "EMA";
				Period = 14;
				AddPlot(new Stroke(Brushes.Orange, 1), PlotStyle.Line, "EMA");
			}
		}

		protected override void OnBarUpdate()
		{
			double k = 2.0 / (Period + 1);
			Value[0] = CurrentBar == 0 ? Input[0] : Input[0] * k + (1 - k) * Value[1];
		}
	}

	/// <summary>Welles Wilder's average directional index over the period.</summary>
	public class ADX : Indicator
	{
		private Series<double> trueRange, plusMove, minusMove, smoothTrueRange, smoothPlus, smoothMinus;

		[NinjaScriptProperty]
		public int Period { get; set; }

		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Name = "ADX";
				Period = 14;
				AddPlot(new Stroke(Brushes.DodgerBlue, 2), PlotStyle.Line, "ADX");
			}
			else if (State == State.DataLoaded)
			{
				smoothTrueRange = new Series<double>(this);
				smoothPlus = new Series<double>(this);
				smoothMinus = new Series<double>(this);
			}
		}

		protected override void OnBarUpdate()
		{
			if (CurrentBar == 0)
			{
				smoothTrueRange[0] = High[0] - Low[0];
				smoothPlus[0] = 0;
				smoothMinus[0] = 0;
				Value[0] = 50;
				return;
			}
			double tr = Math.Max(High[0] - Low[0], Math.Max(Math.Abs(High[0] - Close[1]), Math.Abs(Low[0] - Close[1])));
			double up = High[0] - High[1], down = Low[1] - Low[0];
			double plus = up > down && up > 0 ? up : 0;
			double minus = down > up && down > 0 ? down : 0;
			if (CurrentBar < Period)
			{
				smoothTrueRange[0] = smoothTrueRange[1] + tr;
				smoothPlus[0] = smoothPlus[1] + plus;
				smoothMinus[0] = smoothMinus[1] + minus;
			}
			else
			{
				smoothTrueRange[0] = smoothTrueRange[1] - smoothTrueRange[1] / Period + tr;
				smoothPlus[0] = smoothPlus[1] - smoothPlus[1] / Period + plus;
				smoothMinus[0] = smoothMinus[1] - smoothMinus[1] / Period + minus;
			}
			double diPlus = smoothTrueRange[0] == 0 ? 0 : 100 * smoothPlus[0] / smoothTrueRange[0];
			double diMinus = smoothTrueRange[0] == 0 ? 0 : 100 * smoothMinus[0] / smoothTrueRange[0];
			double dx = diPlus + diMinus == 0 ? 0 : 100 * Math.Abs(diPlus - diMinus) / (diPlus + diMinus);
			Value[0] = CurrentBar < Period ? (Value[1] * CurrentBar + dx) / (CurrentBar + 1) : (Value[1] * (Period - 1) + dx) / Period;
		}
	}

	/// <summary>Relative strength index with Wilder's smoothing; Avg is its EMA over smooth bars.</summary>
	public class RSI : Indicator
	{
		private Series<double> averageUp, averageDown;

		[NinjaScriptProperty]
		public int Period { get; set; }

		[NinjaScriptProperty]
		public int Smooth { get; set; }

		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Name = "RSI";
				Period = 14;
				Smooth = 3;
				AddPlot(new Stroke(Brushes.DodgerBlue, 1), PlotStyle.Line, "RSI");
				AddPlot(new Stroke(Brushes.Orange, 1), PlotStyle.Line, "Avg");
			}
			else if (State == State.DataLoaded)
			{
				averageUp = new Series<double>(this);
				averageDown = new Series<double>(this);
			}
		}

		protected override void OnBarUpdate()
		{
			if (CurrentBar == 0)
			{
				Value[0] = 50;
				Avg[0] = 50;
				return;
			}
			double change = Input[0] - Input[1];
			double up = Math.Max(change, 0), down = Math.Max(-change, 0);
			int n = Math.Min(CurrentBar, Period);
			averageUp[0] = (averageUp[1] * (n - 1) + up) / n;
			averageDown[0] = (averageDown[1] * (n - 1) + down) / n;
			Value[0] = averageDown[0] == 0 ? (averageUp[0] == 0 ? 50 : 100) : 100 - 100 / (1 + averageUp[0] / averageDown[0]);
			double k = 2.0 / (Smooth + 1);
			Avg[0] = Value[0] * k + (1 - k) * Avg[1];
		}

		public Series<double> Avg { get { return Values[1]; } }
	}

	/// <summary>Commodity channel index: (typical price - its SMA) / (0.015 x mean deviation).</summary>
	public class CCI : Indicator
	{
		[NinjaScriptProperty]
		public int Period { get; set; }

		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Name = "CCI";
				Period = 14;
				AddPlot(new Stroke(Brushes.Orange, 2), PlotStyle.Line, "CCI");
			}
		}

		protected override void OnBarUpdate()
		{
			int n = Math.Min(Period, CurrentBar + 1);
			double mean = 0, deviation = 0;
			for (int i = 0; i < n; i++)
				mean += Typical(i) / n;
			for (int i = 0; i < n; i++)
				deviation += Math.Abs(Typical(i) - mean) / n;
			Value[0] = deviation == 0 ? 0 : (Typical(0) - mean) / (0.015 * deviation);
		}

		private double Typical(int barsAgo) { return (High[barsAgo] + Low[barsAgo] + Close[barsAgo]) / 3; }
	}

	/// <summary>Double smoothed stochastics: a stochastic of the 3-bar EMA of the raw stochastic, smoothed again.</summary>
	public class DoubleStochastics : Indicator
	{
		private Series<double> raw, firstSmooth, second;

		[NinjaScriptProperty]
		public int Period { get; set; }

		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Name = "DoubleStochastics";
				Period = 10;
				AddPlot(new Stroke(Brushes.Red, 2), PlotStyle.Line, "K");
			}
			else if (State == State.DataLoaded)
			{
				raw = new Series<double>(this);
				firstSmooth = new Series<double>(this);
				second = new Series<double>(this);
			}
		}

		protected override void OnBarUpdate()
		{
			int n = Math.Min(Period, CurrentBar + 1);
			double k = 2.0 / (3 + 1);
			double highest = High[HighestBar(High, n)], lowest = Low[LowestBar(Low, n)];
			raw[0] = highest - lowest > 0 ? 100 * (Close[0] - lowest) / (highest - lowest) : (CurrentBar == 0 ? 50 : raw[1]);
			firstSmooth[0] = CurrentBar == 0 ? raw[0] : raw[0] * k + (1 - k) * firstSmooth[1];
			double top = firstSmooth[HighestBar(firstSmooth, n)], bottom = firstSmooth[LowestBar(firstSmooth, n)];
			second[0] = top - bottom > 0 ? 100 * (firstSmooth[0] - bottom) / (top - bottom) : (CurrentBar == 0 ? 50 : second[1]);
			Value[0] = CurrentBar == 0 ? second[0] : second[0] * k + (1 - k) * Value[1];
		}
	}

	/// <summary>Psychological line: the share, in percent, of the last period bars that closed above the bar before.</summary>
	public class PsychologicalLine : Indicator
	{
		[NinjaScriptProperty]
		public int Period { get; set; }

		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Name = "PsychologicalLine";
				Period = 10;
				AddPlot(new Stroke(Brushes.DodgerBlue, 1), PlotStyle.Line, "Psy");
			}
		}

		protected override void OnBarUpdate()
		{
			int up = 0;
			for (int i = 0; i < Period && i + 1 <= CurrentBar; i++)
				if (Input[i] > Input[i + 1])
					up++;
			Value[0] = 100.0 * up / Period;
		}
	}

	/// <summary>Linearly weighted moving average: weights 1 (oldest) to period (newest) over the bars there are.</summary>
	public class WMA : Indicator
	{
		[NinjaScriptProperty]
		public int Period { get; set; }

		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Name = "WMA";
				Period = 14;
				AddPlot(new Stroke(Brushes.Orange, 1), PlotStyle.Line, "WMA");
			}
		}

		protected override void OnBarUpdate()
		{
			int n = Math.Min(Period, CurrentBar + 1);
			double sum = 0, weights = 0;
			for (int i = 0; i < n; i++)
			{
				sum += (n - i) * Input[i];
				weights += n - i;
			}
			Value[0] = sum / weights;
		}
	}

	/// <summary>Simple moving average over the period (the bars there are, at first).</summary>
	public class SMA : Indicator
	{
		[NinjaScriptProperty]
		public int Period { get; set; }

		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Name = "SMA";
				Period = 14;
				AddPlot(new Stroke(Brushes.Orange, 1), PlotStyle.Line, "SMA");
			}
		}

		protected override void OnBarUpdate()
		{
			int n = Math.Min(Period, CurrentBar + 1);
			double sum = 0;
			for (int i = 0; i < n; i++)
				sum += Input[i];
			Value[0] = sum / n;
		}
	}

	/// <summary>Hull moving average: the WMA over sqrt(period) bars of 2 x WMA(period / 2) - WMA(period).</summary>
	public class HMA : Indicator
	{
		private Series<double> difference;

		[NinjaScriptProperty]
		public int Period { get; set; }

		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Name = "HMA";
				Period = 21;
				AddPlot(new Stroke(Brushes.Orange, 1), PlotStyle.Line, "HMA");
			}
			else if (State == State.DataLoaded)
				difference = new Series<double>(this);
		}

		protected override void OnBarUpdate()
		{
			difference[0] = 2 * WMA(Input, Math.Max(1, Period / 2))[0] - WMA(Input, Period)[0];
			Value[0] = WMA(difference, Math.Max(1, (int)Math.Sqrt(Period)))[0];
		}
	}

	/// <summary>MACD: Default = EMA(fast) - EMA(slow), Avg = its EMA over smooth bars, Diff = Default - Avg.</summary>
	public class MACD : Indicator
	{
		[NinjaScriptProperty]
		public int Fast { get; set; }

		[NinjaScriptProperty]
		public int Slow { get; set; }

		[NinjaScriptProperty]
		public int Smooth { get; set; }

		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Name = "MACD";
				Fast = 12;
				Slow = 26;
				Smooth = 9;
				AddPlot(new Stroke(Brushes.DodgerBlue, 1), PlotStyle.Line, "Macd");
				AddPlot(new Stroke(Brushes.Orange, 1), PlotStyle.Line, "Avg");
				AddPlot(new Stroke(Brushes.DodgerBlue, 2), PlotStyle.Bar, "Diff");
			}
		}

		protected override void OnBarUpdate()
		{
			double k = 2.0 / (Smooth + 1);
			Default[0] = EMA(Input, Fast)[0] - EMA(Input, Slow)[0];
			Avg[0] = CurrentBar == 0 ? Default[0] : Default[0] * k + (1 - k) * Avg[1];
			Diff[0] = Default[0] - Avg[0];
		}

		public Series<double> Default { get { return Values[0]; } }
		public Series<double> Avg { get { return Values[1]; } }
		public Series<double> Diff { get { return Values[2]; } }
	}

	/// <summary>The current session's open, high and low so far.</summary>
	public class CurrentDayOHL : Indicator
	{
		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Name = "CurrentDayOHL";
				AddPlot(new Stroke(Brushes.Orange, 1), PlotStyle.Square, "Current open");
				AddPlot(new Stroke(Brushes.Green, 1), PlotStyle.Square, "Current high");
				AddPlot(new Stroke(Brushes.Red, 1), PlotStyle.Square, "Current low");
			}
		}

		protected override void OnBarUpdate()
		{
			bool first = Bars.IsFirstBarOfSession;
			CurrentOpen[0] = first ? Open[0] : CurrentOpen[1];
			CurrentHigh[0] = first ? High[0] : Math.Max(CurrentHigh[1], High[0]);
			CurrentLow[0] = first ? Low[0] : Math.Min(CurrentLow[1], Low[0]);
		}

		public Series<double> CurrentOpen { get { return Values[0]; } }
		public Series<double> CurrentHigh { get { return Values[1]; } }
		public Series<double> CurrentLow { get { return Values[2]; } }
	}

	/// <summary>The prior session's open, high, low and close, from the first bar of the second session on.</summary>
	public class PriorDayOHLC : Indicator
	{
		private double open, high, low, close;
		private bool hasPrior;
		private double priorOpen, priorHigh, priorLow, priorClose;

		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Name = "PriorDayOHLC";
				AddPlot(new Stroke(Brushes.SteelBlue, 1), PlotStyle.Hash, "Prior open");
				AddPlot(new Stroke(Brushes.DodgerBlue, 1), PlotStyle.Hash, "Prior high");
				AddPlot(new Stroke(Brushes.Red, 1), PlotStyle.Hash, "Prior low");
				AddPlot(new Stroke(Brushes.SteelBlue, 1), PlotStyle.Hash, "Prior close");
			}
		}

		protected override void OnBarUpdate()
		{
			if (Bars.IsFirstBarOfSession)
			{
				if (CurrentBar > 0)
				{
					hasPrior = true;
					priorOpen = open;
					priorHigh = high;
					priorLow = low;
					priorClose = close;
				}
				open = Open[0];
				high = High[0];
				low = Low[0];
			}
			high = Math.Max(high, High[0]);
			low = Math.Min(low, Low[0]);
			close = Close[0];
			if (!hasPrior)
				return;
			PriorOpen[0] = priorOpen;
			PriorHigh[0] = priorHigh;
			PriorLow[0] = priorLow;
			PriorClose[0] = priorClose;
		}

		public Series<double> PriorOpen { get { return Values[0]; } }
		public Series<double> PriorHigh { get { return Values[1]; } }
		public Series<double> PriorLow { get { return Values[2]; } }
		public Series<double> PriorClose { get { return Values[3]; } }
	}

	public partial class Indicator
	{
		public EMA EMA(int period) { return EMA(Input, period); }
		public EMA EMA(ISeries<double> input, int period) { return CacheIndicator<EMA>(input, i => i.Period = period, period); }
		public ADX ADX(int period) { return ADX(Input, period); }
		public ADX ADX(ISeries<double> input, int period) { return CacheIndicator<ADX>(input, i => i.Period = period, period); }
		public RSI RSI(int period, int smooth) { return RSI(Input, period, smooth); }
		public RSI RSI(ISeries<double> input, int period, int smooth) { return CacheIndicator<RSI>(input, i => { i.Period = period; i.Smooth = smooth; }, period, smooth); }
		public CCI CCI(int period) { return CCI(Input, period); }
		public CCI CCI(ISeries<double> input, int period) { return CacheIndicator<CCI>(input, i => i.Period = period, period); }
		public DoubleStochastics DoubleStochastics(int period) { return DoubleStochastics(Input, period); }
		public DoubleStochastics DoubleStochastics(ISeries<double> input, int period) { return CacheIndicator<DoubleStochastics>(input, i => i.Period = period, period); }
		public PsychologicalLine PsychologicalLine(int period) { return PsychologicalLine(Input, period); }
		public PsychologicalLine PsychologicalLine(ISeries<double> input, int period) { return CacheIndicator<PsychologicalLine>(input, i => i.Period = period, period); }
		public WMA WMA(int period) { return WMA(Input, period); }
		public WMA WMA(ISeries<double> input, int period) { return CacheIndicator<WMA>(input, i => i.Period = period, period); }
		public SMA SMA(ISeries<double> input, int period) { return CacheIndicator<SMA>(input, i => i.Period = period, period); }
		public HMA HMA(ISeries<double> input, int period) { return CacheIndicator<HMA>(input, i => i.Period = period, period); }
		public MACD MACD(int fast, int slow, int smooth) { return MACD(Input, fast, slow, smooth); }
		public MACD MACD(ISeries<double> input, int fast, int slow, int smooth) { return CacheIndicator<MACD>(input, i => { i.Fast = fast; i.Slow = slow; i.Smooth = smooth; }, fast, slow, smooth); }
		public CurrentDayOHL CurrentDayOHL() { return CurrentDayOHL(Input); }
		public CurrentDayOHL CurrentDayOHL(ISeries<double> input) { return CacheIndicator<CurrentDayOHL>(input, i => {}); }
		public PriorDayOHLC PriorDayOHLC() { return PriorDayOHLC(Input); }
		public PriorDayOHLC PriorDayOHLC(ISeries<double> input) { return CacheIndicator<PriorDayOHLC>(input, i => {}); }
	}
}

namespace NinjaTrader.NinjaScript.Strategies
{
	public partial class Strategy
	{
		public NinjaTrader.NinjaScript.Indicators.EMA EMA(int period) { return EMA(Input, period); }
		public NinjaTrader.NinjaScript.Indicators.EMA EMA(ISeries<double> input, int period) { return CacheIndicator<NinjaTrader.NinjaScript.Indicators.EMA>(input, i => i.Period = period, period); }
		public NinjaTrader.NinjaScript.Indicators.WMA WMA(int period) { return WMA(Input, period); }
		public NinjaTrader.NinjaScript.Indicators.WMA WMA(ISeries<double> input, int period) { return CacheIndicator<NinjaTrader.NinjaScript.Indicators.WMA>(input, i => i.Period = period, period); }
		public NinjaTrader.NinjaScript.Indicators.ADX ADX(int period) { return CacheIndicator<NinjaTrader.NinjaScript.Indicators.ADX>(Input, i => i.Period = period, period); }
		public NinjaTrader.NinjaScript.Indicators.RSI RSI(int period, int smooth) { return CacheIndicator<NinjaTrader.NinjaScript.Indicators.RSI>(Input, i => { i.Period = period; i.Smooth = smooth; }, period, smooth); }
		public NinjaTrader.NinjaScript.Indicators.MACD MACD(int fast, int slow, int smooth) { return CacheIndicator<NinjaTrader.NinjaScript.Indicators.MACD>(Input, i => { i.Fast = fast; i.Slow = slow; i.Smooth = smooth; }, fast, slow, smooth); }
		public NinjaTrader.NinjaScript.Indicators.PsychologicalLine PsychologicalLine(int period) { return CacheIndicator<NinjaTrader.NinjaScript.Indicators.PsychologicalLine>(Input, i => i.Period = period, period); }
		public NinjaTrader.NinjaScript.Indicators.CurrentDayOHL CurrentDayOHL() { return CacheIndicator<NinjaTrader.NinjaScript.Indicators.CurrentDayOHL>(Input, i => {}); }
		public NinjaTrader.NinjaScript.Indicators.PriorDayOHLC PriorDayOHLC() { return CacheIndicator<NinjaTrader.NinjaScript.Indicators.PriorDayOHLC>(Input, i => {}); }
	}
}
