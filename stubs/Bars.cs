// Stand-in for the platform's bars: Tick N, Minute N and the custom renko type 1596, built from the
// host's ticks and shared by every script of a run that asks for the same instrument and period.
using System;
using System.Collections.Generic;
using NinjaTrader.Cbi;
using NinjaTrader.NinjaScript;

namespace NinjaTrader.Data
{
	public enum BarsPeriodType { Tick = 0, Minute = 4 }

	public enum MarketDataType { Ask, Bid, Last }

	public class BarsPeriod
	{
		public BarsPeriodType BarsPeriodType { get; set; }

		public int Value { get; set; }

		public int BaseBarsPeriodValue { get; set; }

		public override string ToString()
		{
			return (int)BarsPeriodType == 1596 ? "Renko " + Value + " " + BaseBarsPeriodValue : BarsPeriodType + " " + Value;
		}
	}

	/// <summary>
	/// One bars series. All bars are built when the series is made, each with the key of the event
	/// that closes it; what a script sees is the part closed by the event it is handling (the host's
	/// reader key), so no bar is seen before it closes.
	/// </summary>
	public class Bars : ISeries<double>
	{
		private readonly Host host;
		internal readonly List<long> CloseKeys = new List<long>();
		internal readonly List<DateTime> Times = new List<DateTime>();
		internal readonly List<double> Opens = new List<double>(), Highs = new List<double>(), Lows = new List<double>(), Closes = new List<double>(), Volumes = new List<double>();
		internal readonly PriceSeries CloseSeries, OpenSeries, HighSeries, LowSeries, MedianSeries, VolumeSeries;
		internal readonly TimeSeries TimeSeries;
		internal int Dispatched;

		internal Bars(Host host, BarsPeriod period, int id)
		{
			this.host = host;
			BarsPeriod = period;
			Id = id;
			CloseSeries = new PriceSeries(this, i => Closes[i]);
			OpenSeries = new PriceSeries(this, i => Opens[i]);
			HighSeries = new PriceSeries(this, i => Highs[i]);
			LowSeries = new PriceSeries(this, i => Lows[i]);
			MedianSeries = new PriceSeries(this, i => (Highs[i] + Lows[i]) / 2);
			VolumeSeries = new PriceSeries(this, i => Volumes[i]);
			TimeSeries = new TimeSeries(this);
			Build();
		}

		internal int Id { get; private set; }

		public BarsPeriod BarsPeriod { get; private set; }

		public Instrument Instrument { get { return host.Instrument; } }

		/// <summary>Index of the last bar closed by the event with the given key (-1 before the first).</summary>
		internal int CurrentBarAt(long key)
		{
			int lo = 0, hi = CloseKeys.Count;
			while (lo < hi)
			{
				int mid = (lo + hi) / 2;
				if (CloseKeys[mid] <= key)
					lo = mid + 1;
				else
					hi = mid;
			}
			return lo - 1;
		}

		internal int CurrentBar { get { return CurrentBarAt(host.ReaderKey); } }

		internal int Index(int barsAgo)
		{
			int index = CurrentBar - barsAgo;
			if (barsAgo < 0 || index < 0)
				throw new ArgumentOutOfRangeException("barsAgo", "barsAgo " + barsAgo + " is out of range on bar " + CurrentBar + " of " + BarsPeriod + ".");
			return index;
		}

		public double this[int barsAgo] { get { return Closes[Index(barsAgo)]; } }

		public int Count { get { return CurrentBar + 1; } }

		public bool IsValidDataPoint(int barsAgo) { int index = CurrentBar - barsAgo; return index >= 0; }

		/// <summary>A session is a calendar day of the bar times.</summary>
		public bool IsFirstBarOfSession { get { return IsFirstBarOfSessionAt(CurrentBar); } }

		internal bool IsFirstBarOfSessionAt(int index)
		{
			return index == 0 || (index > 0 && Times[index].Date != Times[index - 1].Date);
		}

		private void Close(int tick, int phase, ref int sameTick, ref int lastTick)
		{
			sameTick = tick == lastTick ? sameTick + 1 : 0;
			lastTick = tick;
			CloseKeys.Add(Host.Key(tick, phase, Id, sameTick));
		}

		private void Open(DateTime time, double price, double volume)
		{
			Times.Add(time);
			Opens.Add(price);
			Highs.Add(price);
			Lows.Add(price);
			Closes.Add(price);
			Volumes.Add(volume);
		}

		private void Add(DateTime time, double price, double volume)
		{
			int i = Closes.Count - 1;
			Highs[i] = Math.Max(Highs[i], price);
			Lows[i] = Math.Min(Lows[i], price);
			Closes[i] = price;
			Volumes[i] += volume;
			if (BarsPeriod.BarsPeriodType != BarsPeriodType.Minute)
				Times[i] = time;
		}

		private void Build()
		{
			IList<Tick> ticks = host.Ticks;
			int sameTick = 0, lastTick = -1, type = (int)BarsPeriod.BarsPeriodType;
			int value = Math.Max(1, BarsPeriod.Value);
			double tickSize = host.Instrument.MasterInstrument.TickSize;
			int inBar = 0;
			int trend = 0;
			DateTime end = DateTime.MinValue;
			for (int t = 0; t < ticks.Count; t++)
			{
				Tick tick = ticks[t];
				if (type == (int)BarsPeriodType.Minute)
				{
					if (Closes.Count > CloseKeys.Count && tick.Time >= end)
						Close(t, 0, ref sameTick, ref lastTick);
					if (Closes.Count == CloseKeys.Count)
					{
						long interval = TimeSpan.TicksPerMinute * value;
						end = new DateTime((tick.Time.Ticks / interval + 1) * interval);
						Open(end, tick.Price, tick.Volume);
					}
					else
						Add(tick.Time, tick.Price, tick.Volume);
				}
				else if (type == (int)BarsPeriodType.Tick)
				{
					if (Closes.Count == CloseKeys.Count)
					{
						Open(tick.Time, tick.Price, tick.Volume);
						inBar = 0;
					}
					else
						Add(tick.Time, tick.Price, tick.Volume);
					if (++inBar >= value)
						Close(t, 1, ref sameTick, ref lastTick);
				}
				else
				{
					// Renko: a bar closes Value ticks on from the last close in the trend's
					// direction, or BaseBarsPeriodValue ticks against it; its open is the last close.
					if (Closes.Count == CloseKeys.Count)
						Open(tick.Time, Closes.Count == 0 ? tick.Price : Closes[Closes.Count - 1], 0);
					Add(tick.Time, tick.Price, tick.Volume);
					while (true)
					{
						int i = Closes.Count - 1;
						double from = Opens[i];
						double up = from + (trend >= 0 ? value : Math.Max(1, BarsPeriod.BaseBarsPeriodValue)) * tickSize;
						double down = from - (trend <= 0 ? value : Math.Max(1, BarsPeriod.BaseBarsPeriodValue)) * tickSize;
						double level;
						if (tick.Price >= up - tickSize / 2)
						{
							level = up;
							trend = 1;
						}
						else if (tick.Price <= down + tickSize / 2)
						{
							level = down;
							trend = -1;
						}
						else
							break;
						Closes[i] = level;
						Highs[i] = trend > 0 ? level : Math.Max(Highs[i], from);
						Lows[i] = trend < 0 ? level : Math.Min(Lows[i], from);
						Close(t, 1, ref sameTick, ref lastTick);
						Open(tick.Time, level, 0);
						Closes[i + 1] = tick.Price;
						Highs[i + 1] = Math.Max(level, tick.Price);
						Lows[i + 1] = Math.Min(level, tick.Price);
					}
				}
			}
			if (type == (int)BarsPeriodType.Minute && Closes.Count > CloseKeys.Count)
				Close(ticks.Count, 0, ref sameTick, ref lastTick);
			int closed = CloseKeys.Count;
			foreach (List<double> list in new[] { Opens, Highs, Lows, Closes, Volumes })
				list.RemoveRange(closed, list.Count - closed);
			Times.RemoveRange(closed, Times.Count - closed);
		}
	}

	/// <summary>A price field of one bars series, as of the event the reading script handles.</summary>
	public class PriceSeries : ISeries<double>
	{
		private readonly Bars bars;
		private readonly Func<int, double> field;

		internal PriceSeries(Bars bars, Func<int, double> field) { this.bars = bars; this.field = field; }

		internal Bars Bars { get { return bars; } }

		public double this[int barsAgo] { get { return field(bars.Index(barsAgo)); } }

		public int Count { get { return bars.Count; } }

		public bool IsValidDataPoint(int barsAgo) { return bars.IsValidDataPoint(barsAgo); }
	}

	public class TimeSeries : ISeries<DateTime>
	{
		private readonly Bars bars;

		internal TimeSeries(Bars bars) { this.bars = bars; }

		public DateTime this[int barsAgo] { get { return bars.Times[bars.Index(barsAgo)]; } }

		public int Count { get { return bars.Count; } }

		public bool IsValidDataPoint(int barsAgo) { return bars.IsValidDataPoint(barsAgo); }
	}
}

namespace NinjaTrader.Custom.Indicators
{
	/// <summary>The custom bars types that the scripts add by number; 1596 is the renko type built above.</summary>
	public enum ExtendedBarsPeriodType { Renko = 1596 }
}
