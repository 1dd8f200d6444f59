using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Media;
using NinjaTrader.Cbi;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.Strategies.CalneTra;
using Xunit;

namespace NinjaTrader.Custom.Tests
{
	/// <summary>SniperSlingshot's chart-trader panel on a chart window: clicks on its buttons, then realtime ticks.</summary>
	public class SlingshotPanelTests
	{
		/// <summary>Trading ON, news filter OFF, both directions: Auto and Manual clear the directions, so these come after them.</summary>
		private static readonly string[] Armed = { "OFF", "News ON", "Long", "Short" };

		/// <summary>
		/// One SniperSlingshot on a chart window over swing ticks. It records each entry submission
		/// with its wall-clock time and the order name of every fill.
		/// </summary>
		private sealed class Panel
		{
			public readonly Chart Chart = Chart.Create();
			public readonly SniperSlingshot S = new SniperSlingshot();
			public readonly Host Host;
			public readonly DateTime From;
			public readonly List<Order> Entries = new List<Order>();
			public readonly List<DateTime> WallTimes = new List<DateTime>();
			public readonly List<string> Fills = new List<string>();

			public Panel(Action<SniperSlingshot> settings = null)
			{
				List<NinjaTrader.Data.Tick> ticks = Slingshot.Swings(new DateTime(2026, 12, 8, 3, 5, 0), 200);
				Host = Run.NewHost(ticks);
				// Integer division puts the realtime start at the tick a third of the way in, so
				// the bars before it run historically and the panel exists before any realtime
				// tick.
				Host.RealtimeFrom = From = ticks[ticks.Count / 3].Time;
				S.OrderUpdated += o =>
				{
					// The anchored pattern admits only entry names (LE1, LE3, SE1, SE3, Long,
					// Short), so exits and stops are never counted. WallTimes is filled in the
					// same step, so its indexes match Entries.
					if (o.OrderState == OrderState.Submitted && Regex.IsMatch(o.Name, "^([LS]E[13]|Long|Short)$")) { Entries.Add(o); WallTimes.Add(DateTime.Now); }
				};
				S.ExecutionUpdated += e => Fills.Add(e.Order.Name);
				Host.AddPastLicenceCheck(S, Run.Renko(2, 4), s => { if (settings != null) settings((SniperSlingshot)s); }, Chart);
			}

			/// <summary>
			/// The cast throws if the chart has no chart trader control under that name.
			/// </summary>
			public Grid Trader { get { return (Grid)((ChartTrader)Chart.FindFirst("ChartWindowChartTraderControl")).Content; } }

			/// <summary>The script's button grid in the chart trader, or null when it is not inserted.</summary>
			public Grid Buttons { get { return Trader.Children.OfType<Grid>().Skip(1).FirstOrDefault(); } }

			/// <summary>
			/// First throws when no button carries that exact label, and labels change with state
			/// ("OFF"/"ON", "Auto"/"Auto (C)"), so look buttons up by their current text.
			/// </summary>
			public Button this[string content] { get { return Buttons.Children.OfType<Button>().First(b => (string)b.Content == content); } }

			public object Get(string name) { return Slingshot.Get(S, name); }

			public Panel Click(params string[] contents)
			{
				foreach (string content in contents)
					this[content].RaiseClick();
				return this;
			}

			/// <summary>Acts once, after the first primary bar at which the condition holds.</summary>
			public Panel When(Func<bool> condition, Action action)
			{
				bool done = false;
				// The handler stays attached for the whole run, and the done flag keeps the action
				// to its first matching bar.
				Host.PrimaryBarClosed += s => { if (!done && condition()) { done = true; action(); } };
				return this;
			}

			public Panel Play() { Host.Run(); return this; }
		}

		private static void Cycle(Panel p, string content, string field, params object[] states)
		{
			// The button is fetched once, so clicks still reach it after its label changes.
			Button button = p[content];
			foreach (object state in states)
			{
				button.RaiseClick();
				Assert.Equal(state, p.Get(field));
			}
		}

		[Fact]
		public void Panel_is_built_in_Historical_follows_its_tab_and_goes_at_Terminated()
		{
			Panel p = new Panel();
			Assert.Equal(new[] { "OFF", "Close", "Auto", "Manual", "Long", "Short", "Explosion entry", "News ON", "Band Crossover", "EMA Crossover", "M/E", "S&R", "Breakeven", "Auto Trail", "Runner" },
				p.Buttons.Children.OfType<Button>().Select(b => (string)b.Content));
			Assert.Equal(2, p.Trader.RowDefinitions.Count);
			Assert.IsType<ImageBrush>(((Button)p.Chart.MainMenu[0]).Background);
			Assert.IsType<Label>(p.Chart.MainMenu[1]);

			TabControl tabs = p.Chart.MainTabControl;
			object own = tabs.SelectedItem;
			TabItem other = new TabItem { Content = new ChartTab(new ChartControl()) };
			tabs.Items.Add(other);
			tabs.SelectedItem = other;
			Assert.Null(p.Buttons);
			Assert.Single(p.Trader.RowDefinitions);
			tabs.SelectedItem = own;
			Assert.NotNull(p.Buttons);
			Assert.Equal(2, p.Trader.RowDefinitions.Count);

			Button off = p["OFF"];
			// Play runs to the end, and Terminated takes out the grid, the extra chart-trader row
			// and the menu items.
			p.Play();
			Assert.Null(p.Buttons);
			Assert.Single(p.Trader.RowDefinitions);
			Assert.Empty(p.Chart.MainMenu);
			tabs.SelectedItem = other;
			tabs.SelectedItem = own;
			// A click on the kept button no longer reaches the strategy, so StopTrading keeps the
			// true it starts with.
			off.RaiseClick();
			Assert.Null(p.Buttons);
			Assert.Equal(true, p.Get("StopTrading"));
		}

		[Fact]
		public void Each_button_cycles_its_state()
		{
			Panel p = new Panel(s => s.AutoCEnabled = false);
			Cycle(p, "OFF", "StopTrading", false, true);
			Cycle(p, "Long", "TradeLong", true, false);
			Cycle(p, "Short", "TradeShort", true, false);
			Cycle(p, "News ON", "NewsFilterEnabled", false, true);
			// Three clicks step FullAuto 1, 2, 3 and turn AutoCEnabled on, after which the button
			// is found as "Auto (C)".
			Cycle(p, "Auto", "FullAuto", 1, 2, 3);
			Assert.Equal(true, p.Get("AutoCEnabled"));
			Cycle(p, "Auto (C)", "FullAuto", 0);
			Assert.Equal(false, p.Get("AutoCEnabled"));
			Cycle(p, "Explosion entry", "ExplosionOnlyOnePerLeg", true, false);
			// Turning one-per-leg off lifts the per-leg limit to 1000.
			Assert.Equal(1000, p.Get("ExplosionMaxTradesperLegCurrent"));
			Cycle(p, "Manual", "FullAuto", 6);
			Assert.Equal(false, p.S.ExplosionEntryEnabled);
			Cycle(p, "Manual", "FullAuto", 0);
			// The second click leaves explosion entry on, and only the third turns it off.
			Cycle(p, "Explosion entry", "ExplosionEntryEnabled", true, true, false);
			Cycle(p, "M/E", "MEEntryEnabled", 1, 2, 0);
			Cycle(p, "S&R", "StopandReverseEnabled", true, false);
			Cycle(p, "Auto Trail", "AutoTrailType", 1, 2, 0);
			Cycle(p, "Runner", "RunnerTradeEnabled", true, false);
			Cycle(p, "Breakeven", "Breakeventriggered", true);

			// Band and EMA crossover exclude each other; each clears M/E and Auto, and Auto clears both.
			string[] modes = { "FullAuto", "BandCrossoverEntryEnabled", "EMACrossoverEntryNumber", "MEEntryEnabled" };
			p.Click("M/E", "Auto", "Band Crossover");
			Assert.Equal(new object[] { 0, true, 0, 0 }, modes.Select(p.Get));
			p.Click("EMA Crossover");
			Assert.Equal(new object[] { 0, false, 2, 0 }, modes.Select(p.Get));
			p.Click("Auto");
			Assert.Equal(new object[] { 1, false, 0, 0 }, modes.Select(p.Get));
		}

		[Fact]
		public void Render_shows_OFF_when_stopped_greys_ME_and_colours_the_position()
		{
			Panel p = new Panel();
			p.Click("M/E").Click(Armed);
			// The indexes follow the button order asserted in the first test: 0 OFF/ON, 3 Manual,
			// 4 Long, 5 Short, 10 M/E.
			Button[] b = p.Buttons.Children.OfType<Button>().ToArray();
			b[3].Background = Brushes.SlateGray; // no click paints it so; OnRender colours the position only then
			HashSet<MarketPosition> seen = new HashSet<MarketPosition>();
			p.Host.PrimaryBarClosed += s =>
			{
				MarketPosition position = p.S.Position.MarketPosition;
				// Position colours are checked once per distinct position, and only while trading
				// is on.
				if ((string)b[0].Content == "ON" && seen.Add(position))
				{
					Assert.Same(position == MarketPosition.Long ? Brushes.DarkGreen : Brushes.DimGray, b[4].Background);
					Assert.Same(position == MarketPosition.Short ? Brushes.DarkRed : Brushes.DimGray, b[5].Background);
				}
				Assert.Same((int)p.Get("MEEntryEnabled") > 0 ? Brushes.SeaGreen : Brushes.Silver, b[10].Background);
			};
			// Once a second fill has left the position flat, trading is stopped, so the final bars
			// must show OFF in Brown.
			p.When(() => p.Fills.Count > 1 && p.S.Position.MarketPosition == MarketPosition.Flat, () => Slingshot.Set(p.S, "StopTrading", true));
			p.Play();
			Assert.Equal(2, seen.Count);
			Assert.Equal("OFF", b[0].Content);
			Assert.Same(Brushes.Brown, b[0].Background);
		}

		[Theory]
		[InlineData(true, "Auto", "OBOSbEnabled,VolatilityCrusherBEnabled")]
		[InlineData(false, "Auto", "")]
		[InlineData(false, "Auto,Auto (A)", "VolatilityOB,ExtendedWMEnabled")]
		public void Auto_A_and_B_take_their_rule_groups_in_realtime(bool allGroups, string clicks, string dots)
		{
			Panel p = new Panel(s => { if (allGroups) Slingshot.AllRuleGroups(s); });
			p.Click(clicks.Split(',')).Click(Armed).Play();
			// A case with no expected dots must produce no entries, and every other case must
			// produce some.
			Assert.Equal(dots == "", p.Entries.Count == 0);
			Assert.All(p.Entries, e => Assert.True(e.Time >= p.From && Regex.IsMatch(e.Name, "^[LS]E1$")));
			// Dot tags end in digits, which are stripped to leave the rule-group name. The
			// expected groups must all be drawn, and other dots may appear as well.
			HashSet<string> drawn = new HashSet<string>(p.S.DrawObjects.Where(d => d.GetType().Name == "Dot").Select(d => Regex.Replace(d.Tag, "[0-9]+$", "")));
			Assert.Subset(drawn, new HashSet<string>(dots.Split(',').Where(d => d != "")));
		}

		[Theory]
		[InlineData(false, "LE1,SE1")]
		[InlineData(true, "LE1,LE3,SE1,SE3")]
		public void Auto_C_enters_on_the_second_bar_of_a_new_colour_with_the_runner_when_on(bool runner, string entries)
		{
			Panel p = new Panel(s => s.SecondBarEntry = true);
			p.S.OrderUpdated += o =>
			{
				if (o.OrderState == OrderState.Submitted && Regex.IsMatch(o.Name, "^[LS]E[13]$"))
				{
					// The colour is the sign of close minus open, with index 0 as the current bar.
					// An entry needs two bars of its side after one of the other side.
					Func<int, int> colour = i => Math.Sign(p.S.Close[i] - p.S.Open[i]);
					int side = o.Name[0] == 'L' ? 1 : -1;
					Assert.Equal(new[] { side, side, -side }, new[] { colour(0), colour(1), colour(2) });
				}
			};
			p.Click("Auto", "Auto (A)", "Auto (B)").Click(Armed);
			if (runner)
				p.Click("Runner");
			p.Play();
			Assert.Equal(entries, string.Join(",", p.Entries.Select(e => e.Name).Distinct().OrderBy(n => n)));
		}

		[Fact]
		public void Manual_enters_at_once_then_waits_two_wall_clock_seconds()
		{
			Panel p = new Panel();
			p.Click("Manual").Click(Armed).Play();
			Assert.NotEmpty(p.Entries);
			// The gap is measured in wall-clock time, not bar time.
			for (int i = 1; i < p.Entries.Count; i++)
				Assert.True(p.WallTimes[i] >= p.WallTimes[i - 1].AddSeconds(2));

			Panel waiting = new Panel();
			waiting.Click("Manual").Click(Armed);
			// A trigger an hour ahead blocks every manual entry in the run.
			Slingshot.Set(waiting.S, "ManualDelayTriggerTime", DateTime.Now.AddHours(1));
			Assert.Empty(waiting.Play().Entries);
		}

		[Theory]
		[InlineData("M/E", true)]
		[InlineData("M/E,Manual E/C", false)]
		public void ME_enters_once_and_exits_on_its_cross(string clicks, bool ema)
		{
			Panel p = new Panel();
			bool crossed = false;
			// A cross is a change of sign in the difference between the previous and current bar,
			// and a zero difference on either bar also counts.
			Func<ISeries<double>, ISeries<double>, bool> cross = (x, y) => Math.Sign(x[0] - y[0]) != Math.Sign(x[1] - y[1]);
			p.S.OrderUpdated += o =>
			{
				if (o.OrderState == OrderState.Submitted && o.Name == "Exit long")
					crossed = ema ? cross(p.S.EMA(13), p.S.EMA(21)) : cross(p.S.WMA(40), p.S.WMA(80));
			};
			p.Click(clicks.Split(',')).Click(Armed).Play();
			Assert.Single(p.Entries);
			Assert.Equal(new[] { "Long", "Exit long" }, p.Fills);
			Assert.True(crossed);
			// M/E clears itself to 0 after its single trade.
			Assert.Equal(0, p.Get("MEEntryEnabled"));
		}

		[Theory]
		[InlineData("Band Crossover", false)]
		[InlineData("Band Crossover", true)]
		[InlineData("EMA Crossover", false)]
		[InlineData("EMA Crossover", true)]
		public void Crossover_entries_reverse_and_grow_under_SR(string mode, bool stopAndReverse)
		{
			Panel p = new Panel();
			p.Click(mode).Click(Armed);
			if (stopAndReverse)
				p.Click("S&R");
			p.Play();
			Assert.True(p.Entries.Count > 10);
			// Under S&R each entry's size is its 1-based index (1, 2, 3, …). Without it, every
			// entry has size 1.
			Assert.Equal(Enumerable.Range(1, p.Entries.Count).Select(i => stopAndReverse ? i : 1), p.Entries.Select(e => e.Quantity));
			Assert.Contains("Close position", p.Fills);
		}

		[Theory]
		[InlineData(0, 0, 0)]
		[InlineData(1, 20, int.MaxValue)]
		[InlineData(2, 1, int.MaxValue)]
		public void Trails_move_the_stop(int trail, int least, int most)
		{
			Panel p = new Panel(s => s.EnableBreakevenon1stTarget = false);
			p.Click("Auto", "Auto (A)", "Auto (B)").Click(Armed);
			// The first click gives type 1 and relabels the button "Bar Trail", and a second click
			// gives type 2.
			for (int i = 0; i < trail; i++)
				p.Click(i == 0 ? "Auto Trail" : "Bar Trail");
			Dictionary<Order, double> stops = new Dictionary<Order, double>();
			int moves = 0;
			p.S.OrderUpdated += o =>
			{
				if (o.Name == "Stop loss" && o.OrderState == OrderState.Working)
				{
					// Only a Working update of an already seen order at a new price counts as a
					// move, while the first sighting only records the price.
					if (stops.ContainsKey(o) && stops[o] != o.StopPrice)
						moves++;
					stops[o] = o.StopPrice;
				}
			};
			p.Play();
			Assert.Equal(trail, p.Get("AutoTrailType"));
			Assert.InRange(moves, least, most);
		}

		[Theory]
		[InlineData("EMA Crossover", "EMA Crossover")]
		[InlineData("Band Crossover", "Band Crossover")]
		[InlineData("Auto,Auto (A),Auto (B)", "Auto (C)")]
		[InlineData("EMA Crossover", "ON")]
		[InlineData("EMA Crossover", "Long,Short")]
		public void Switching_a_mode_off_stops_its_entries(string on, string off)
		{
			Panel p = new Panel();
			int before = -1;
			p.Click(on.Split(',')).Click(Armed);
			// Halfway between the realtime start and the last tick.
			DateTime half = p.From.AddTicks((p.Host.Ticks.Last().Time - p.From).Ticks / 2);
			// The count is taken when the mode is switched off and must not grow afterwards. "ON"
			// is the relabelled OFF button.
			p.When(() => p.S.Time[0] >= half, () => { p.Click(off.Split(',')); before = p.Entries.Count; });
			p.Play();
			Assert.True(before > 0);
			Assert.Equal(before, p.Entries.Count);
		}

		[Fact]
		public void Close_exits_the_open_position()
		{
			Panel p = new Panel();
			p.Click("EMA Crossover").Click(Armed);
			p.When(() => p.S.Position.MarketPosition == MarketPosition.Long, () => p.Click("Close"));
			Assert.Contains("Exit long", p.Play().Fills);
		}
	}
}
