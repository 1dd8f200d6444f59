using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NinjaTrader.Cbi;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript.Strategies.CalneTra;
using Xunit;

namespace NinjaTrader.Custom.Tests
{
	/// <summary>SniperSlingshot's risk handling in backtests on swinging ticks, behind the licence check.</summary>
	public class SlingshotRiskTests
	{
		/// <summary>
		/// Converts tick counts to prices, e.g. 100 ticks is 25 points.
		/// </summary>
		private const double Tick = 0.25;
		private static readonly DateTime Start = new DateTime(2026, 12, 8, 3, 5, 0);

		private static T Read<T>(SniperSlingshot s, string name) { return (T)Slingshot.Get(s, name); }

		/// <summary>
		/// Returns null while no AccountPnL text is drawn.
		/// </summary>
		private static string AccountText(SniperSlingshot s) { return s.DrawObjects.OfType<TextFixed>().Where(t => t.Tag == "AccountPnL").Select(t => t.Text).FirstOrDefault(); }

		/// <summary>
		/// Flat also gives -1, so callers check for Flat first.
		/// </summary>
		private static int Side(SniperSlingshot s) { return s.Position.MarketPosition == MarketPosition.Long ? 1 : -1; }

		/// <summary>Every rule group on; S&amp;R, if asked, switched on at the first bar (Configure turns it off; the panel's button would).</summary>
		private static void Backtest(SniperSlingshot s, Action<SniperSlingshot> settings, Action<SniperSlingshot> onBar = null, TextWriter output = null, Chart chart = null, bool stopAndReverse = false)
		{
			// Configure turns S&R off, so it is switched back on at the first bar.
			Run.Script(s, Slingshot.Swings(Start, 300), Run.Renko(2, 4), x => { x.IsBacktesting = true; Slingshot.AllRuleGroups(x); settings(x); },
				x => { if (x.CurrentBar == 0 && stopAndReverse) Slingshot.Set(x, "StopandReverseEnabled", true); if (onBar != null) onBar(x); }, output, chart);
		}

		/// <summary>Stop-outs by an 8-tick first-entry stop; no emergency exit (off with a zero runner stop).</summary>
		private static void TightStops(SniperSlingshot s) { s.Entry1StopLoss = 8; Slingshot.Set(s, "Entry3StopLoss", 0); }

		/// <summary>Instances on one account, realtime from a third of the ticks, the first with a 12000 profit limit. Halts: targets moved 100 ticks through the market.</summary>
		private static List<(int Strategy, bool Stopped, double Figure, string Text)> OnOneAccount(int count, StringWriter output, out SniperSlingshot first)
		{
			var ticks = Slingshot.Swings(Start, 300);
			var host = Run.NewHost(ticks, output);
			host.RealtimeFrom = ticks[ticks.Count / 3].Time;
			var all = Enumerable.Range(0, count).Select(i => new SniperSlingshot()).ToArray();
			var halts = new List<(int, bool, double, string)>();
			for (int i = 0; i < count; i++)
			{
				SniperSlingshot s = all[i];
				// This copy of the loop index is captured per instance, whereas the loop variable
				// itself would be shared by every handler.
				int k = i;
				s.OrderUpdated += o =>
				{
					// A target 100 ticks from the bid marks a halt. Record which instance halted,
					// its StopTrading, and the account figure and text of the first instance.
					if (o.Name == "Profit target" && o.OrderState == OrderState.Working && Math.Abs(o.LimitPrice - s.GetCurrentBid()) == 100 * Tick)
						halts.Add((k, Read<bool>(s, "StopTrading"), Read<double>(all[0], "accountPnL"), AccountText(all[0])));
				};
				// Only the first instance watches the profit limit, so halts on both show that it
				// stops every SniperSlingshot on the account.
				host.AddPastLicenceCheck(s, Run.Renko(2, 4), x => { s.IsBacktesting = true; Slingshot.AllRuleGroups(s); s.UseMaxAccountProfit = k == 0; s.MaxAccountProfit = 12000; });
			}
			host.Run();
			first = all[0];
			return halts;
		}

		[Fact]
		public void Account_profit_limit_adds_up_the_strategies_on_the_account_and_halts_every_SniperSlingshot()
		{
			StringWriter alone = new StringWriter(), twins = new StringWriter();
			Assert.Empty(OnOneAccount(1, alone, out SniperSlingshot first));
			Assert.StartsWith("MASTER ACCOUNT PNL $", AccountText(first));
			Assert.DoesNotContain("Maximum Account Profit reached", alone.ToString());

			// A twin trading the same makes the account figure twice as large: it passes the limit.
			var halts = OnOneAccount(2, twins, out first);
			Assert.Contains("Log Information: Maximum Account Profit reached. Exiting all positions", twins.ToString());
			Assert.Equal(new[] { 0, 1 }, halts.Select(h => h.Strategy).Distinct().OrderBy(k => k));
			Assert.All(halts, h => { Assert.True(h.Stopped); Assert.True(h.Figure > 12000); Assert.Equal("ACCOUNT PNL LIMITS HIT", h.Text); });
		}

		[Fact]
		public void Historical_trades_leave_the_account_untouched()
		{
			var ticks = Slingshot.Swings(Start, 300);
			var host = Run.NewHost(ticks);
			host.RealtimeFrom = ticks[ticks.Count / 3].Time;
			var s = new SniperSlingshot();
			var atRealtime = new List<object>();
			// This snapshot is taken once, at the first realtime bar.
			host.PrimaryBarClosed += x => { if (host.IsRealtime && atRealtime.Count == 0) atRealtime.AddRange(new object[] { s.SystemPerformance.AllTrades.Count > 0, s.Account.Get(AccountItem.RealizedProfitLoss, Currency.UsDollar), AccountText(s) }); };
			// A 1-dollar loss limit: any historical loss on the account would halt it before realtime.
			host.AddPastLicenceCheck(s, Run.Renko(2, 4), x => { s.IsBacktesting = true; Slingshot.AllRuleGroups(s); s.UseMaxAccountLoss = true; s.MaxAccountLoss = 1; });
			host.Run();

			Assert.Equal(new object[] { true, 0.0 }, atRealtime.Take(2));
			Assert.NotEqual("ACCOUNT PNL LIMITS HIT", atRealtime[2]);
			// Afterwards the account's realized figure equals the profit of the realtime-entered
			// trades, to 6 decimals.
			Assert.Equal(s.SystemPerformance.AllTrades.Trades.Where(t => t.Entry.Time >= host.RealtimeFrom).Sum(t => t.ProfitCurrency), s.Account.Get(AccountItem.RealizedProfitLoss, Currency.UsDollar), 6);
			Assert.NotNull(AccountText(s));
		}

		[Fact]
		public void Account_limits_are_exclusive_bounds()
		{
			var seen = new List<string>();
			Slingshot.Run(Slingshot.Swings(Start, 20), s => { s.UseMaxAccountLoss = s.UseMaxAccountProfit = true; s.MaxAccountLoss = 2500; s.MaxAccountProfit = 2500; }, s =>
			{
				if (s.CurrentBar != 1)
					return;
				// Exactly ±2500 stays inside the limits, a quarter point beyond halts, and 0 shows
				// the counter back at rest.
				foreach (double unrealized in new[] { -2500, -2500.25, 2500, 2500.25, 0 })
				{
					// StopTrading is reset before each value so that each one is judged alone.
					Slingshot.Set(s, "StopTrading", false);
					s.AccountItemUpdate(s.Account, AccountItem.UnrealizedProfitLoss, unrealized);
					seen.Add(AccountText(s) + " " + Read<bool>(s, "StopTrading"));
				}
			});
			Assert.Equal(new[] { "MASTER ACCOUNT PNL $-2500 False", "ACCOUNT PNL LIMITS HIT True", "MASTER ACCOUNT PNL $2500 False", "ACCOUNT PNL LIMITS HIT True", "MASTER ACCOUNT PNL $0 False" }, seen);
		}

		[Theory]
		[InlineData("wait addition", "SR Addition 1")]
		[InlineData("wait multiply", "SR Multiply 1")]
		[InlineData("opposite bar close", "Multiply sent")]
		public void Stop_and_reverse_once_switched_on_reverses_with_the_first_size(string variant, string line)
		{
			var output = new StringWriter();
			var s = new SniperSlingshot();
			var reversals = new List<int>();
			// Market fills of first entries are the reversals, and a size 2 must appear among
			// them.
			s.ExecutionUpdated += e => { if (e.Order.OrderType == OrderType.Market && e.Name.EndsWith("E1")) reversals.Add(e.Quantity); };
			Backtest(s, x =>
			{
				TightStops(x);
				x.StopAndReverseAdditionEnabled = variant == "wait addition";
				x.StopandReverseDynamicEnabled = variant != "wait addition";
				x.StopAndReverseWaitForNextValidTrade2 = x.StopAndReverseWaitForNextValidTrade = variant.StartsWith("wait");
				x.OppositebarcloseSR = variant == "opposite bar close";
			}, output: output, stopAndReverse: true);
			Assert.Contains(line, output.ToString());
			Assert.Contains(2, reversals);
		}

		/// <summary>A first-entry stop-out before the first target reverses at once, each attempt bigger, up to and including the cap.</summary>
		[Theory]
		[InlineData(false, 1, 2)] // addition: Entry1Qty + attempt x 2, up to attempt 1
		[InlineData(true, 1, 3)]  // multiply: Entry1Qty x 3^attempt, up to attempt 1
		public void Immediate_reversals_grow_by_attempt_up_to_the_cap(bool multiply, int cap, int step)
		{
			var s = new SniperSlingshot();
			var stopOuts = new List<int[]>(); // attempts before, reversal size
			s.ExecutionUpdated += e =>
			{
				if (e.Name == "Stop loss" && e.Order.FromEntrySignal.EndsWith("E1") && !Read<bool>(s, "FirstTargetHit"))
					stopOuts.Add(new[] { Read<int>(s, multiply ? "StopandReverseDynamicAttempts" : "StopandReverseAdditionAttempts"), 0 });
			};
			// Sets the size of the latest stop-out's reversal.
			s.OrderUpdated += o => { if (o.OrderState == OrderState.Submitted && o.OrderType == OrderType.Market && o.Name.EndsWith("E1")) stopOuts.Last()[1] = o.Quantity; };
			Backtest(s, x =>
			{
				TightStops(x);
				// Exactly one of multiply and addition is on.
				x.StopAndReverseAdditionEnabled = !(x.StopandReverseDynamicEnabled = multiply);
				x.StopAndReverseContractstoAdd1 = step;
				x.StopandReverseDynamicMultiplier = step;
				x.StopandReverseAdditionMaxAttempts = x.StopandReverseDynamicMaxAttempts = cap;
			}, stopAndReverse: true);
			foreach (int[] o in stopOuts)
				Assert.Equal(o[0] < cap ? (multiply ? (int)Math.Pow(step, o[0] + 1) : 1 + (o[0] + 1) * step) : 0, o[1]);
			// The run must show both a reversal and a capped stop-out.
			Assert.Contains(stopOuts, o => o[1] > 0);
			Assert.Contains(stopOuts, o => o[1] == 0);
		}

		[Fact]
		public void Addition_reversals_grow_the_runner_by_its_own_contracts_to_add()
		{
			var s = new SniperSlingshot();
			var runners = new List<int>();
			s.OrderUpdated += o => { if (o.OrderState == OrderState.Submitted && o.OrderType == OrderType.Market && o.Name.EndsWith("E3")) runners.Add(o.Quantity); };
			Backtest(s, x => { TightStops(x); x.StopAndReverseAdditionEnabled = true; x.StopAndReverseContractstoAdd2 = 3; }, x => { if (x.CurrentBar == 0) Slingshot.Set(x, "RunnerTradeEnabled", true); }, stopAndReverse: true);
			// RunnerTradeQty 1, plus 3 on the first attempt.
			Assert.Contains(4, runners);
			Assert.DoesNotContain(2, runners);
		}

		/// <summary>First-target fills leaving a runner: level, the runner stop's next move (or NaN), 1 if the market is past the level.</summary>
		private static List<double[]> BreakevenMoves(SniperSlingshot s, int ticks, Action<SniperSlingshot> onBar = null)
		{
			var moves = new List<double[]>();
			double[] open = null;
			s.OrderUpdated += o =>
			{
				// Only first-target fills that leave a runner open are recorded.
				if (o.Name == "Profit target" && o.OrderState == OrderState.Filled && o.FromEntrySignal.EndsWith("E1") && s.Position.MarketPosition != MarketPosition.Flat)
				{
					// The level is the average price plus the given ticks in the position's
					// direction, e.g. a long at 6000 with 2 ticks gives 6000.5.
					double level = s.Position.AveragePrice + Side(s) * ticks * Tick;
					moves.Add(open = new[] { level, double.NaN, Side(s) * (s.GetCurrentBid() - level) > 0 ? 1 : 0 });
				}
				else if (open != null && o.Name == "Stop loss" && o.FromEntrySignal.EndsWith("E3"))
				{
					if (o.OrderState == OrderState.Working)
						open[1] = o.StopPrice;
					// The next runner-stop update closes the record, and an update that is not
					// Working leaves NaN.
					open = null;
				}
			};
			Backtest(s, x => x.BreakevenTicksafter1stTarget = ticks, x => { if (x.CurrentBar == 0) Slingshot.Set(x, "RunnerTradeEnabled", true); if (onBar != null) onBar(x); });
			return moves;
		}

		[Fact]
		public void Breakeven_after_the_first_target_and_from_the_button()
		{
			var s = new SniperSlingshot();
			var button = new List<double[]>();
			double? pending = null;
			int tried = 0, entries = 0;
			// A three-letter fill that makes up the whole position marks a new position. Any fill
			// clears pending, so later stop updates are not credited to the button.
			s.ExecutionUpdated += e => { pending = null; if (e.Name.Length == 3 && s.Position.Quantity == e.Quantity) entries++; };
			s.OrderUpdated += o => { if (pending.HasValue && o.Name == "Stop loss" && o.OrderState == OrderState.Working) button.Add(new[] { pending.Value, o.StopPrice }); };
			var moves = BreakevenMoves(s, 2, x =>
			{
				// The Breakeven button, once a position is in profit and before its first target.
				if (tried < entries && x.Position.MarketPosition != MarketPosition.Flat && Side(x) * (x.GetCurrentBid() - x.Position.AveragePrice) > 0 && !Read<bool>(x, "FirstTargetHit"))
				{
					// The button is pressed at most once per position.
					tried = entries;
					Slingshot.Set(x, "Breakeventriggered", true);
					pending = x.Position.AveragePrice;
				}
			});
			Assert.Contains(moves, m => m[2] == 1);
			// The runner stop lands on the level exactly when the market was past it.
			Assert.All(moves, m => Assert.Equal(m[2] == 1, m[0] == m[1]));
			Assert.NotEmpty(button);
			// The button moves the stop to the average price.
			Assert.All(button, m => Assert.Equal(m[0], m[1]));
		}

		/// <summary>The stop after the first target only moves forward, and only to a level the market is past.</summary>
		[Theory]
		[InlineData(2, true)]   // a stop already ahead of the level stays
		[InlineData(20, false)] // beyond the 16-tick target: the market is never past it
		public void Breakeven_stop_only_ratchets_forward_to_a_level_the_market_is_past(int ticks, bool ahead)
		{
			var moves = BreakevenMoves(new SniperSlingshot(), ticks, x =>
			{
				if (ahead && x.Position.MarketPosition != MarketPosition.Flat && !Read<bool>(x, "FirstTargetHit"))
					Slingshot.Set(x, "laststopprice", x.Position.AveragePrice + Side(x) * (ticks + 4) * Tick);
			});
			Assert.NotEmpty(moves);
			Assert.Equal(ahead, moves.Any(m => m[2] == 1));
			Assert.DoesNotContain(moves, m => m[0] == m[1]);
		}

		[Fact]
		public void Manual_moves_keep_a_dragged_stop_or_target_and_replace_a_wrong_side_stop()
		{
			var output = new StringWriter();
			var s = new SniperSlingshot();
			Order stop = null, target = null, dragged = null, draggedTarget = null, rejected = null, replacement = null;
			int entries = 0, done = 0;
			double p1 = 0, p2 = 0, beyond = 0, newTarget = 0;
			s.OrderUpdated += o => { if (o.OrderState == OrderState.Working) { if (o.Name == "Stop loss") stop = o; if (o.Name == "Profit target") target = o; } };
			s.ExecutionUpdated += e => { if (e.Name.Length == 3 && s.Position.Quantity == e.Quantity) entries++; };
			Backtest(s, x => { }, x =>
			{
				// One move a position: the stop, the target, then the stop through the market.
				if (x.Position.MarketPosition == MarketPosition.Flat || entries == done || rejected != null)
					return;
				done = entries;
				double bid = x.GetCurrentBid();
				int side = Side(x);
				if (dragged == null)
				{
					// The mouse-up comes first, so the move is taken as manual.
					x.ChartPanel.RaiseMouseUp();
					x.Host.MoveOrder(dragged = stop, p1 = bid - side * 3 * Tick);
				}
				else if (draggedTarget == null)
				{
					x.Host.MoveOrder(draggedTarget = target, p2 = bid + side * 3 * Tick);
					newTarget = Read<double>(x, "newtargetprice");
				}
				else
				{
					x.Host.MoveOrder(rejected = stop, bid + side * 2 * Tick);
					// The assertions below require the rejection and the new stop's Working update
					// to arrive during MoveOrder, so that stop already holds the replacement.
					replacement = stop;
					beyond = bid - side * 5 * Tick;
				}
			}, output, Chart.Create());
			Assert.Contains("mouse detected, order manually moved", output.ToString());
			Assert.Contains("Setting new stop on Barsinprogress 0", output.ToString());
			Assert.Equal(new[] { p1, p1, p2, p2 }, new[] { Read<double>(s, "newstopprice"), dragged.StopPrice, newTarget, draggedTarget.LimitPrice });
			Assert.Equal(dragged.FromEntrySignal, Read<string>(s, "fromEntrySignal"));
			Assert.Equal(OrderState.Rejected, rejected.OrderState);
			Assert.NotSame(rejected, replacement);
			Assert.Equal(rejected.FromEntrySignal, replacement.FromEntrySignal);
			Assert.Equal(beyond, replacement.StopPrice);
		}
	}
}
