using System;
using System.Collections.Generic;
using System.IO;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript;

namespace NinjaTrader.Custom.Tests
{
	/// <summary>Makes ticks and runs one script on them through the host, as the start does.</summary>
	internal static class Run
	{
		public static readonly DateTime Day = new DateTime(2026, 12, 8);

		/// <summary>One trade a minute from the given time, at each price.</summary>
		public static List<Tick> Minutes(DateTime from, params double[] prices)
		{
			List<Tick> ticks = new List<Tick>();
			for (int i = 0; i < prices.Length; i++)
				ticks.Add(new Tick { Time = from.AddMinutes(i).AddSeconds(30), Price = prices[i], Volume = 10 });
			return ticks;
		}

		public static double[] Line(double from, double step, int count)
		{
			double[] prices = new double[count];
			for (int i = 0; i < count; i++)
				prices[i] = from + step * i;
			return prices;
		}

		public static BarsPeriod Minute(int value) { return new BarsPeriod { BarsPeriodType = BarsPeriodType.Minute, Value = value }; }

		public static BarsPeriod Tick(int value) { return new BarsPeriod { BarsPeriodType = BarsPeriodType.Tick, Value = value }; }

		public static BarsPeriod Renko(int value, int reversal) { return new BarsPeriod { BarsPeriodType = (BarsPeriodType)1596, Value = value, BaseBarsPeriodValue = reversal }; }

		public static Host NewHost(IList<Tick> ticks, TextWriter output = null)
		{
			return new Host(ticks, new Instrument("ES 03-27", 0.25, 50)) { Output = output ?? TextWriter.Null };
		}

		/// <summary>Runs the script past the licence check and calls onBar after each of its primary bars.</summary>
		public static T Script<T>(T script, IList<Tick> ticks, BarsPeriod period, Action<T> settings = null, Action<T> onBar = null, TextWriter output = null, NinjaTrader.Gui.Chart.Chart chart = null) where T : NinjaScriptBase
		{
			Host host = NewHost(ticks, output);
			if (onBar != null)
				host.PrimaryBarClosed += s => { if (s == script) onBar(script); };
			host.AddPastLicenceCheck(script, period, s => { if (settings != null) settings((T)s); }, chart);
			host.Run();
			return script;
		}
	}
}
