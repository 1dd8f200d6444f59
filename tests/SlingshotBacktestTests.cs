using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript.Strategies.CalneTra;
using Xunit;

namespace NinjaTrader.Custom.Tests
{
	/// <summary>SniperSlingshot in a backtest (IsBacktesting) on swinging ticks from a Tuesday into Wednesday, behind the licence check.</summary>
	public class SlingshotBacktestTests
	{
		private static readonly DateTime Tuesday = new DateTime(2026, 12, 8, 20, 0, 0);

		/// <summary>An order as it was submitted, with the bid then.</summary>
		private class Submitted
		{
			public string Name, From;
			public double Stop, Limit, Bid;
			public DateTime Time;
		}

		private class Backtest
		{
			public SniperSlingshot Strategy = new SniperSlingshot();
			public List<Submitted> Orders = new List<Submitted>();
			public List<Trade> Trades = new List<Trade>();
			public StringWriter Output = new StringWriter();

			/// <summary>
			/// Entry names are exactly three characters (LE1, SE3). This excludes "Stop loss",
			/// "Profit target" and the exit orders.
			/// </summary>
			public IEnumerable<Submitted> Entries { get { return Orders.Where(o => o.Name.Length == 3 && (o.Name.StartsWith("LE") || o.Name.StartsWith("SE"))); } }

			public int Drawn(string tag) { return Strategy.DrawObjects.Count(d => d.Tag.StartsWith(tag)); }
		}

		private static Backtest Run(Action<SniperSlingshot> settings, Action<SniperSlingshot> onBar = null, int seed = 5)
		{
			Backtest run = new Backtest();
			// The bid is read when the order is submitted, because the emergency-stop check
			// measures from it.
			run.Strategy.OrderUpdated += o => { if (o.OrderState == OrderState.Submitted) run.Orders.Add(new Submitted { Name = o.Name, From = o.FromEntrySignal, Stop = o.StopPrice, Limit = o.LimitPrice, Bid = run.Strategy.GetCurrentBid(), Time = o.Time }); };
			run.Strategy.TradeClosed += run.Trades.Add;
			// IsBacktesting and the rule groups are set before settings(s), so a test can override
			// them.
			Tests.Run.Script(run.Strategy, Slingshot.Swings(Tuesday, 300, seed), Tests.Run.Renko(2, 4), s => { s.IsBacktesting = true; Slingshot.AllRuleGroups(s); settings(s); }, onBar, run.Output);
			return run;
		}

		/// <summary>Stop and target of each entry fill, in ticks from the fill.</summary>
		private static List<double[]> Brackets(Backtest run, string signal)
		{
			List<double[]> brackets = new List<double[]>();
			foreach (Trade trade in run.Trades.Where(t => t.Entry.Order.Name == signal))
			{
				Submitted stop = run.Orders.LastOrDefault(o => o.Name == "Stop loss" && o.From == signal && o.Time <= trade.Entry.Time);
				Submitted target = run.Orders.LastOrDefault(o => o.Name == "Profit target" && o.From == signal && o.Time <= trade.Entry.Time);
				// A bracket counts only when its stop was submitted at the fill time. An older
				// bracket from the same signal is skipped. Example: a stop 12 points from the fill
				// gives 12 / 0.25 = 48 ticks.
				if (stop != null && target != null && stop.Time == trade.Entry.Time)
					brackets.Add(new[] { Math.Abs(stop.Stop - trade.Entry.Price) / 0.25, Math.Abs(target.Limit - trade.Entry.Price) / 0.25 });
			}
			return brackets;
		}

		[Fact]
		public void Rule_groups_and_explosions_enter_with_the_LE1_and_SE1_stop_and_target()
		{
			Backtest run = Run(s => { s.Entry1bStopLoss = 40; s.Entry1bProfitTarget = 12; }, seed: 12);
			string[] groups = { "VolatilityCrusherBEnabled", "OBOSbEnabled", "HDEntry", "ExtendedWMEnabled", "Trend Change Entry", "DoubleDivergence", "ExplosionLong", "ExplosionShort" };

			// The message lists the tag prefixes that were drawn, with trailing bar numbers
			// trimmed.
			Assert.All(groups, g => Assert.True(run.Drawn(g) > 0, g + " " + string.Join(",", run.Strategy.DrawObjects.Select(d => d.Tag.TrimEnd("0123456789".ToCharArray())).Distinct())));
			// 48/16 comes from settings not changed here. 40/12 comes from the 1b values set
			// above. Both must appear under LE1 and SE1.
			Assert.Contains(new double[] { 48, 16 }, Brackets(run, "LE1"));
			Assert.Contains(new double[] { 48, 16 }, Brackets(run, "SE1"));
			Assert.Contains(new double[] { 40, 12 }, Brackets(run, "SE1"));
			Assert.Contains(new double[] { 40, 12 }, Brackets(run, "LE1"));
		}

		[Fact]
		public void The_runner_trails_on_bar_close_and_the_emergency_stop_sits_five_ticks_beyond_the_market()
		{
			Backtest run = Run(s => {}, s => { if (s.CurrentBar == 0) Slingshot.Set(s, "RunnerTradeEnabled", true); });
			List<Trade> runners = run.Trades.Where(t => t.Entry.Order.Name == "LE3" || t.Entry.Order.Name == "SE3").ToList();
			List<Submitted> emergency = run.Orders.Where(o => o.Name.StartsWith("Emergency Exit")).ToList();

			Assert.NotEmpty(runners);
			// The runner leaves through a target within 100 ticks (25 points) of entry, although
			// its first target is 1500 ticks away.
			Assert.Contains(runners, t => t.Exit.Order.Name == "Profit target" && Math.Abs(t.Exit.Price - t.Entry.Price) < 100 * 0.25);
			Assert.Contains(new double[] { 45, 1500 }, Brackets(run, "LE3"));
			Assert.NotEmpty(emergency);
			// The emergency stop is 1.25 = 5 ticks of 0.25 from the bid: below the bid for a long
			// and above it for a short.
			Assert.All(emergency, o => Assert.Equal(o.Name.EndsWith("Long") ? o.Bid - 1.25 : o.Bid + 1.25, o.Stop));
		}

		[Fact]
		public void Each_side_s_rules_read_their_own_side_s_trend_pivots_and_levels()
		{
			List<string> seen = new List<string>(), wrong = new List<string>();
			bool armed = true;
			Run(s => {}, s =>
			{
				List<SniperSlingshot.MyPivot> pivots = (List<SniperSlingshot.MyPivot>)Slingshot.Get(s, "MyPivotList");
				double barColor = ((NinjaTrader.NinjaScript.Series<double>)Slingshot.Get(s, "BarColor"))[0];
				int wma = (int)Slingshot.Get(s, "WMAdirection"), direction = (int)Slingshot.Get(s, "direction");
				// A dot counts if it was drawn this bar with that brush. A long dot sits below the
				// bar's midpoint.
				Func<string, Brush, bool, bool> dot = (tag, brush, isLong) => s.DrawObjects.Any(d => d.Tag == tag + s.CurrentBar && d.Brush == brush && d.StartY < (s.High[0] + s.Low[0]) / 2 == isLong);
				Action<string, bool> check = (rule, right) => { seen.Add(rule); if (!right) wrong.Add(rule + " " + s.Time[0]); };
				if ((bool)Slingshot.Get(s, "OPEntryTrendFilterPassShort"))
					check("filter", direction == -1 && (wma == -1 || barColor == -1 || s.EMA(8)[0] < s.EMA(13)[0]));
				// This checks only the bar on which the flag turns on, since armed holds the
				// previous bar's value.
				if (!armed && (bool)Slingshot.Get(s, "lookingforVolatilityCrusherBEnabledRule2Short"))
					check("crusher", pivots.Skip(pivots.Count - 2).Any(p => p.PivotBrickHighPrice + 0.75 >= p.CurrentDayH));
				armed = (bool)Slingshot.Get(s, "lookingforVolatilityCrusherBEnabledRule2Short");
				if (dot("OBOSbEnabled", Brushes.OrangeRed, false))
					check("OBOS", s.RSI(20, 3)[1] >= 70);
				if (dot("VolatilityOB3-", Brushes.Cyan, true))
					check("OB3", wma == 1 || barColor == 1 || s.SniperSuperTrend(Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green).BarColor[0] > 0);
				if (dot("VADExtreme", Brushes.MediumVioletRed, false))
					check("WM", pivots[pivots.Count - 3].PivotBrickHighPrice > pivots[pivots.Count - 1].PivotBrickHighPrice);
			}, seed: 12);

			// WM need not fire. The other four must fire at least once.
			Assert.Subset(new HashSet<string> { "OB3", "OBOS", "crusher", "filter" }, new HashSet<string>(seen));
			Assert.Empty(wrong);
		}

		[Fact]
		public void With_no_higher_timeframe_on_the_bar_colour_and_cloud_stay_neutral()
		{
			List<double> colours = new List<double>();
			Run(s => { foreach (string htf in new[] { "UseHTF1", "UseHTF2", "UseHTF3", "UseHTF4" }) Slingshot.Set(s, htf, false); },
				s => colours.AddRange(new[] { "BarColor", "CloudColor" }.Select(c => ((NinjaTrader.NinjaScript.Series<double>)Slingshot.Get(s, c))[0])));

			Assert.NotEmpty(colours);
			Assert.All(colours, c => Assert.Equal(0, c));
		}

		[Fact]
		public void The_flow_rules_wait_for_a_fifth_pivot_in_a_rise_with_two_pullbacks()
		{
			List<Tick> ticks = new List<Tick>();
			double price = 6000;
			DateTime time = Tuesday;
			// The ticks fall 20 points, rise 75, dip 2, rise 7.5, dip 2, then rise 50.
			foreach (int step in Enumerable.Repeat(-1, 80).Concat(Enumerable.Repeat(1, 300)).Concat(Enumerable.Repeat(-1, 8)).Concat(Enumerable.Repeat(1, 30)).Concat(Enumerable.Repeat(-1, 8)).Concat(Enumerable.Repeat(1, 200)))
				ticks.Add(new Tick { Time = time = time.AddSeconds(10), Price = price += step * 0.25, Volume = 10 });
			List<int> pivots = new List<int>();
			Slingshot.Run(ticks, s => { s.IsBacktesting = true; s.ShortWMEnabled = true; }, s => pivots.Add(((List<SniperSlingshot.MyPivot>)Slingshot.Get(s, "MyPivotList")).Count));

			Assert.Equal(4, pivots.Last());
		}

		[Fact]
		public void Two_opposite_bar_closes_force_the_position_out_through_its_target()
		{
			Backtest run = Run(s => s.OppositebarcloseSR = true);

			Assert.Contains("Opposite bar close set to true", run.Output.ToString());
			Assert.Contains(run.Trades, t => t.Exit.Order.Name == "Profit target" && t.ProfitCurrency < 0);
		}

		[Fact]
		public void Swings_keep_pivots_with_leg_volume_ratios_and_draw_bands_trend_lines_and_back_brushes()
		{
			Dictionary<int, int> colour = new Dictionary<int, int>();
			Dictionary<int, Brush> back = new Dictionary<int, Brush>();
			Backtest run = Run(s => {}, s => { colour[s.CurrentBar] = Math.Sign(s.Close[0] - s.Open[0]); back[s.CurrentBar] = s.BackBrushes[0]; });
			List<SniperSlingshot.MyPivot> pivots = (List<SniperSlingshot.MyPivot>)Slingshot.Get(run.Strategy, "MyPivotList");

			Assert.True(pivots.Count > 20);
			for (int i = 1; i < pivots.Count; i++)
			{
				// Each pivot sits where the bar colour changes, at a later bar than the previous
				// pivot.
				Assert.True(colour[pivots[i].CurrentBar] != colour[pivots[i].CurrentBar - 1] && pivots[i].CurrentBar > pivots[i - 1].CurrentBar);
				// Both ratios need two earlier pivots, so they are checked from the fourth pivot
				// on.
				if (i > 2)
				{
					Assert.Equal(pivots[i].PivotVolume / pivots[i - 1].PivotVolume * 100, pivots[i].SecondPercentage, 6);
					Assert.Equal(pivots[i].PivotVolume / pivots[i - 2].PivotVolume * 100, pivots[i].FirstPercentage, 6);
				}
			}
			Assert.True(run.Drawn("MyRegion") > 2);
			Assert.Equal(new[] { 1, 1 }, new[] { run.Drawn("UpperTrendLine"), run.Drawn("LowerTrendLine") });
			// This is compared by colour, because a brush at opacity 0.2 cannot be the frozen
			// Brushes.DarkGray.
			Assert.Contains(back.Values, b => b != null && ((SolidColorBrush)b).Color.Equals(Brushes.DarkGray.Color) && b.Opacity == 0.2);
			Assert.Contains(back.Values, b => b != null && ((SolidColorBrush)b).Color.Equals(Brushes.DimGray.Color));
		}

		[Fact]
		public void The_ADX_filter_leaves_a_square_instead_of_the_entry()
		{
			Backtest run = Run(s => { s.AutoCEnabled = false; s.ADXFilterMinimum = 100; });

			Assert.True(run.Drawn("ADXFilter") > 0);
			Assert.Empty(run.Entries);
		}

		private static bool InNewsWindow(DateTime time)
		{
			string[] windows = { "01:58-02:02", "02:58-03:02", "08:14-08:16", "08:28-08:32", "09:28-09:32", "09:58-10:02", "13:58-14:02", "14:28-14:32", "18:00-18:02", "18:58-19:02" };
			if (time.DayOfWeek == DayOfWeek.Wednesday)
				windows = windows.Concat(new[] { "10:28-10:32" }).ToArray();
			// Both ends of a window are included. Substring(6) skips the dash.
			return windows.Any(w => time.TimeOfDay >= TimeSpan.Parse(w.Substring(0, 5)) && time.TimeOfDay <= TimeSpan.Parse(w.Substring(6)));
		}

		[Fact]
		public void News_windows_including_Wednesday_10_30_and_the_time_filter_block_entries()
		{
			// The private check is called by reflection on every bar and must agree with the
			// windows above.
			MethodInfo isNewsTime = typeof(SniperSlingshot).GetMethod("IsNewsTime", BindingFlags.NonPublic | BindingFlags.Instance);
			List<DateTime> news = new List<DateTime>();
			Backtest run = Run(s => { s.UseTimeFilter = true; s.StartTradingTime = new DateTime(1, 1, 1, 4, 0, 0); s.EndTradingTime = new DateTime(1, 1, 1, 16, 0, 0); },
				s => { Assert.Equal(InNewsWindow(s.Time[0]), (bool)isNewsTime.Invoke(s, null)); if (InNewsWindow(s.Time[0])) news.Add(s.Time[0]); });

			Assert.Contains(news, t => t.DayOfWeek == DayOfWeek.Wednesday && t.Hour == 10 && t.Minute >= 28);
			Assert.NotEmpty(run.Entries);
			// Entries exactly at 04:00 or 16:00 also count as outside the allowed time.
			Assert.DoesNotContain(run.Entries, o => InNewsWindow(o.Time) || o.Time.TimeOfDay <= TimeSpan.FromHours(4) || o.Time.TimeOfDay >= TimeSpan.FromHours(16));
		}

		[Fact]
		public void Daily_loss_and_profit_limits_latch_for_the_rest_of_the_session_with_their_line_and_text()
		{
			foreach (bool loss in new[] { true, false })
			{
				Backtest run = Run(s => { s.UseMaxDailyLoss = loss; s.UseMaxDailyProfit = !loss; s.MaxDailyLoss = 150; s.MaxDailyProfit = 150; });
				List<DrawingTool> lines = run.Strategy.DrawObjects.Where(d => d.Tag.StartsWith(loss ? "MaxLoss" : "MaxProfit") && d is VerticalLine).ToList();

				Assert.NotEmpty(lines);
				// A limit draws at most one line per day, because once hit it stays hit until the
				// session ends.
				Assert.Equal(lines.Count, lines.Select(l => l.StartTime.Date).Distinct().Count());
				Assert.StartsWith("DAILY PNL $", ((TextFixed)run.Strategy.DrawObjects.Single(d => d.Tag == "MyTextFixed")).Text);
			}
		}
	}
}
