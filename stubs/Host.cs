// Stand-in for the NinjaTrader 8 platform as host of the scripts: it takes each script through its
// states, builds the bars from a tick file, plays the ticks in order and hands every closed bar to the
// scripts as an event. It is not the platform: nothing is drawn and no real broker or data feed is used.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui.Chart;

namespace NinjaTrader.Data
{
	/// <summary>One trade of the tick file: <c>yyyyMMdd HHmmss;price;volume</c>.</summary>
	public class Tick
	{
		public DateTime Time;
		public double Price;
		public double Volume;

		public static List<Tick> Parse(TextReader reader)
		{
			List<Tick> ticks = new List<Tick>();
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				if (line.Trim().Length == 0)
					continue;
				string[] parts = line.Split(';');
				ticks.Add(new Tick
				{
					Time = DateTime.ParseExact(parts[0].Trim(), "yyyyMMdd HHmmss", CultureInfo.InvariantCulture),
					Price = double.Parse(parts[1], CultureInfo.InvariantCulture),
					Volume = double.Parse(parts[2], CultureInfo.InvariantCulture)
				});
			}
			return ticks;
		}
	}
}

namespace NinjaTrader.NinjaScript
{
	public class Host
	{
		private readonly List<Bars> bars = new List<Bars>();
		private readonly List<NinjaScriptBase> running = new List<NinjaScriptBase>();
		private readonly List<NinjaScriptBase> topLevel = new List<NinjaScriptBase>();
		private readonly Stack<NinjaScriptBase> readers = new Stack<NinjaScriptBase>();
		private bool pastLicenceCheck;

		public Host(IList<Tick> ticks, Instrument instrument)
		{
			Ticks = ticks;
			Instrument = instrument;
			Output = Console.Out;
			Account = new Account();
			NowKey = -1;
			CurrentTick = -1;
		}

		public IList<Tick> Ticks { get; private set; }

		public Instrument Instrument { get; private set; }

		public TextWriter Output { get; set; }

		/// <summary>The one simulated account that every strategy of the run trades on.</summary>
		public Account Account { get; private set; }

		/// <summary>The first tick at or after this time, and all after it, are played as realtime.</summary>
		public DateTime? RealtimeFrom { get; set; }

		public bool IsRealtime { get; private set; }

		/// <summary>Raised after each event of a top-level script's primary series.</summary>
		public event Action<NinjaScriptBase> PrimaryBarClosed;

		internal long NowKey { get; private set; }

		internal int CurrentTick { get; private set; }

		/// <summary>The event that the script now running handles; series are read as of it.</summary>
		internal long ReaderKey { get { return readers.Count > 0 ? readers.Peek().AsOf : NowKey; } }

		internal IEnumerable<NinjaScriptBase> Scripts { get { return running; } }

		internal static long Key(int tick, int phase, int barsId, int sameTick)
		{
			return (((long)tick * 2 + phase) << 24) | ((long)barsId << 12) | (long)sameTick;
		}

		public Bars GetBars(BarsPeriod period)
		{
			foreach (Bars b in bars)
				if (b.BarsPeriod.BarsPeriodType == period.BarsPeriodType && b.BarsPeriod.Value == period.Value
					&& ((int)period.BarsPeriodType != 1596 || b.BarsPeriod.BaseBarsPeriodValue == period.BaseBarsPeriodValue))
					return b;
			Bars made = new Bars(this, period, bars.Count);
			// A series made in the middle of a run starts after the events already handed out.
			made.Dispatched = made.CurrentBarAt(NowKey) + 1;
			bars.Add(made);
			return made;
		}

		/// <summary>Starts a script on a chart of the given bars period: the licence check, then its states up to Historical.</summary>
		/// <remarks>With a chart window, the script is put on the chart of its selected tab and rendered after each primary bar.</remarks>
		public void Add(NinjaScriptBase script, BarsPeriod period, Action<NinjaScriptBase> settings = null, Chart chart = null)
		{
			if (chart != null)
			{
				script.ChartControl = ((ChartTab)((System.Windows.Controls.TabItem)chart.MainTabControl.SelectedItem).Content).ChartControl;
				script.ChartPanel = script.ChartControl.ChartPanels[0];
			}
			Start(script, GetBars(period), null, settings);
			topLevel.Add(script);
		}

		/// <summary>Runs a script past the licence check; visible to the tests alone.</summary>
		internal void AddPastLicenceCheck(NinjaScriptBase script, BarsPeriod period, Action<NinjaScriptBase> settings = null, Chart chart = null)
		{
			pastLicenceCheck = true;
			Add(script, period, settings, chart);
		}

		internal void Start(NinjaScriptBase script, Bars primary, ISeries<double> input, Action<NinjaScriptBase> settings)
		{
			script.Host = this;
			if (script.License != null && !pastLicenceCheck)
				LicenseServer.Verify(script.License, DateTime.Now);
			script.SetState(State.SetDefaults);
			if (settings != null)
				settings(script);
			script.Attach(primary, input);
			script.SetState(State.Configure);
			script.SetState(State.DataLoaded);
			script.SetState(State.Historical);
			if (IsRealtime)
			{
				script.SetState(State.Transition);
				script.SetState(State.Realtime);
			}
			running.Add(script);
			if (script is StrategyBase)
				Account.Strategies.Add((StrategyBase)script);
		}

		/// <summary>Plays every tick, then takes the scripts to Terminated.</summary>
		public void Run()
		{
			for (int t = 0; t < Ticks.Count; t++)
			{
				if (!IsRealtime && RealtimeFrom.HasValue && Ticks[t].Time >= RealtimeFrom.Value)
				{
					IsRealtime = true;
					foreach (NinjaScriptBase script in running.ToArray())
						script.SetState(State.Transition);
					foreach (NinjaScriptBase script in running.ToArray())
						script.SetState(State.Realtime);
				}
				Dispatch(Key(t, 0, 4095, 4095));
				CurrentTick = t;
				foreach (NinjaScriptBase script in running.ToArray())
					script.OnTick(Ticks[t]);
				Dispatch(Key(t, 1, 4095, 4095));
			}
			Dispatch(Key(Ticks.Count, 1, 4095, 4095));
			foreach (NinjaScriptBase script in running.ToArray())
				script.SetState(State.Terminated);
		}

		private void Dispatch(long limit)
		{
			while (true)
			{
				Bars next = null;
				foreach (Bars b in bars)
					if (b.Dispatched < b.CloseKeys.Count && b.CloseKeys[b.Dispatched] <= limit && (next == null || b.CloseKeys[b.Dispatched] < next.CloseKeys[next.Dispatched]))
						next = b;
				if (next == null)
					return;
				NowKey = next.CloseKeys[next.Dispatched++];
				foreach (NinjaScriptBase script in topLevel.ToArray())
				{
					script.CatchUp(NowKey);
					if (script.BarsArray[0] == next)
					{
						script.AfterPrimaryBar();
						script.Render();
						if (PrimaryBarClosed != null)
							PrimaryBarClosed(script);
					}
				}
				foreach (NinjaScriptBase script in running.ToArray())
					script.CatchUp(NowKey);
			}
		}

		/// <summary>Moves a working order to the price, as the chart does when the user drags it: its stop for a stop order, its limit for a limit order; the owner gets OnOrderUpdate.</summary>
		public void MoveOrder(Order order, double price)
		{
			foreach (StrategyBase strategy in Account.Strategies)
				strategy.MoveByUser(order, price);
		}

		internal void Push(NinjaScriptBase script) { readers.Push(script); }

		internal void Pop() { readers.Pop(); }
	}
}
