using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NinjaTrader.Cbi;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.Indicators;
using NinjaTrader.NinjaScript.Strategies;
using Xunit;

namespace NinjaTrader.Custom.Tests
{
	public class EmaStrategyTests
	{
		/// <summary>One trade a minute from 09:30, inside the default window: 21 bars at 6000 (bar i ends at 09:31+i), then the tail.</summary>
		private static List<NinjaTrader.Data.Tick> Ticks(params double[] tail)
		{
			return Run.Minutes(Run.Day.AddHours(9.5), Enumerable.Repeat(6000.0, 21).Concat(tail).ToArray());
		}

		/// <summary>EMA period 3, one contract; orders are listed as "name state".</summary>
		private static T RunEma<T>(T strategy, List<NinjaTrader.Data.Tick> ticks, Action<T> settings = null, List<string> orders = null) where T : ema
		{
			return Run.Script(strategy, ticks, Run.Minute(1), s =>
			{
				s.Ema20 = 3;
				s.QuantityStocks = 1;
				if (orders != null)
					s.OrderUpdated += o => orders.Add(o.Name + " " + o.OrderState);
				if (settings != null)
					settings(s);
			});
		}

		[Fact]
		public void Ema_enters_long_over_the_line_reverses_into_a_short_before_its_exit_and_exits_the_short_over_the_ema()
		{
			// Bar 21 closes 6010 over EMA 6005 + 2: a long, filled at the next tick (6012). Bar 23
			// closes 5990 under 5999.25 - 2: the reversal to a short goes out before the long's own
			// exit, which is cancelled when the reversal closes the long. Bar 25's low 5996 is over
			// the EMA 5994.81: the short exits at the next tick.
			List<string> orders = new List<string>();
			ema s = RunEma(new ema(), Ticks(6010, 6012, 5990, 5988, 5996, 5996), orders: orders);

			TradeCollection trades = s.SystemPerformance.AllTrades;
			Assert.Equal(2, trades.Count);
			Assert.Equal("Long 1 'buy' 6012 -> 'Close position' 5988 = -1200.00", trades[0].ToString());
			Assert.Equal("Short 1 'sell' 5988 -> 'Exit short' 5996 = -400.00", trades[1].ToString());
			Assert.Equal(-1600, trades.TradesPerformance.Currency.CumProfit);
			Assert.Contains("Exit long Cancelled", orders);
			Assert.Equal(MarketPosition.Flat, s.Position.MarketPosition);
		}

		[Fact]
		public void Ema_trades_only_inside_its_window_ends_included()
		{
			List<string> orders = new List<string>();
			ema none = RunEma(new ema(), Ticks(6010, 6012, 5990, 5988), s => { s.TimeOpen = Run.Day.AddHours(23); s.Timeclose = Run.Day.AddHours(23.5); }, orders);
			ema one = RunEma(new ema(), Ticks(6010, 6012, 5990, 5988), s => { s.TimeOpen = s.Timeclose = Run.Day.AddHours(9).AddMinutes(52); });

			Assert.Empty(orders);
			Assert.Equal(0, none.SystemPerformance.AllTrades.Count);
			// Only bar 21 (09:52) may enter; the reversal at 09:54 may not, so the long exits on its own.
			Assert.Equal("Long 1 'buy' 6012 -> 'Exit long' 5988 = -1200.00", one.SystemPerformance.AllTrades[0].ToString());
		}

		[Fact]
		public void No_order_before_BarsRequiredToTrade_and_bar_zero_is_skipped_without_error()
		{
			List<NinjaTrader.Data.Tick> ticks = Run.Minutes(Run.Day.AddHours(9.5), 6000, 6010, 6012);

			Assert.Equal(MarketPosition.Long, RunEma(new ema(), ticks, s => s.BarsRequiredToTrade = 0).Position.MarketPosition);
			Assert.Equal(MarketPosition.Long, RunEma(new ema(), ticks, s => s.BarsRequiredToTrade = 1).Position.MarketPosition);
			Assert.Equal(MarketPosition.Flat, RunEma(new ema(), ticks, s => s.BarsRequiredToTrade = 2).Position.MarketPosition);
		}

		/// <summary>ema with a stop and target on its "buy" entry, a break-even move, and the wrong-side rejection handled as CalneTra does.</summary>
		private class Bracketed : ema
		{
			public CalculationMode Mode = CalculationMode.Ticks;
			public double Stop = 8, Target = 8;
			public bool Breakeven;
			public readonly List<string> Updates = new List<string>();

			protected override void OnStateChange()
			{
				if (State == State.Configure)
				{
					SetStopLoss("buy", Mode, Stop, false);
					SetProfitTarget("buy", Mode, Target);
				}
				base.OnStateChange();
			}

			protected override void OnBarUpdate()
			{
				base.OnBarUpdate();
				if (Breakeven && Position.MarketPosition == MarketPosition.Long)
					SetStopLoss("buy", CalculationMode.Price, Position.AveragePrice - TickSize, false);
			}

			protected override void OnOrderUpdate(Order order, double limitPrice, double stopPrice, int quantity, int filled, double averageFillPrice, OrderState orderState, DateTime time, ErrorCode error, string comment)
			{
				Updates.Add(order.Name + " " + orderState + " " + (order.OrderType == OrderType.Limit ? order.LimitPriceChanged : order.StopPriceChanged) + (error == ErrorCode.NoError ? "" : " " + error));
				if (error == ErrorCode.ManualOrderWrongDirectionOrder)
					SetStopLoss(order.FromEntrySignal, CalculationMode.Price, GetCurrentBid() - 4 * TickSize, false);
			}
		}

		[Fact]
		public void A_filled_entry_gets_a_stop_and_target_one_cancelling_the_other_that_Set_calls_move_and_a_wrong_side_stop_is_rejected()
		{
			// Filled at 6012: stop 8 ticks under (6010), target 8 ticks over (6014); the stop is moved to 6011.75.
			Bracketed target = RunEma(new Bracketed { Breakeven = true }, Ticks(6010, 6012, 6014));
			Assert.Equal(new[] { "Stop loss Working 6010", "Stop loss Working 6011.75", "Stop loss Cancelled 6011.75" }, target.Updates.Where(u => u.StartsWith("Stop loss") && !u.Contains("Submitted") && !u.Contains("Accepted")));
			Assert.Contains("Profit target Filled 6014", target.Updates);
			Assert.Equal(100, target.SystemPerformance.AllTrades[0].ProfitCurrency);

			// A sell stop at 6020 over the market is rejected; the handler places one at 6011, which the next tick (6010.75) fills.
			Bracketed stopped = RunEma(new Bracketed { Mode = CalculationMode.Price, Stop = 6020, Target = 6030 }, Ticks(6010, 6012, 6010.75));
			Assert.Contains("Stop loss Rejected 6020 ManualOrderWrongDirectionOrder", stopped.Updates);
			Assert.Contains("Stop loss Filled 6011", stopped.Updates);
			Assert.Contains("Profit target Cancelled 6030", stopped.Updates);
			Assert.Equal("Long 1 'buy' 6012 -> 'Stop loss' 6010.75 = -62.50", stopped.SystemPerformance.AllTrades[0].ToString());
		}

		[Fact]
		public void A_limit_placed_through_the_market_fills_at_the_tick_price()
		{
			// The target, a sell limit at 6000 under the fill at 6012, fills at the next tick's 6014, not at its own price.
			Bracketed through = RunEma(new Bracketed { Mode = CalculationMode.Price, Stop = 5990, Target = 6000 }, Ticks(6010, 6012, 6014));
			Assert.Equal("Long 1 'buy' 6012 -> 'Profit target' 6014 = 100.00", through.SystemPerformance.AllTrades[0].ToString());
		}

		[Fact]
		public void The_start_refuses_a_setting_outside_its_range_and_exits_2()
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "20261208 093030;6000;1\n20261208 093130;6001;1\n");
			TextWriter error = Console.Error;
			try
			{
				Console.SetError(TextWriter.Null);
				Assert.Equal(2, Program.Main(new[] { "ema", file, "Ema20=0" }));
				Assert.Equal(0, Program.Main(new[] { "ema", file, "Ema20=1" }));
			}
			finally
			{
				Console.SetError(error);
				File.Delete(file);
			}
		}

		[Fact]
		public void EMASlopeColor_is_the_EMA_brushed_by_its_slope_when_asked()
		{
			double[] prices = { 6000, 6002, 6004, 6001, 5998 };
			List<object> on = new List<object>(), off = new List<object>();
			Run.Script(new EMASlopeColor(), Run.Minutes(Run.Day.AddHours(9), prices), Run.Minute(1), s => s.Period = 3, s => { on.Add(s.PlotBrushes[0][0]); Assert.Equal(s.EMA(3)[0], s[0]); });
			Run.Script(new EMASlopeColor(), Run.Minutes(Run.Day.AddHours(9), prices), Run.Minute(1), s => { s.Period = 3; s.ColorBySlope = false; }, s => off.Add(s.PlotBrushes[0][0]));

			Assert.Equal(new object[] { null, System.Windows.Media.Brushes.LimeGreen, System.Windows.Media.Brushes.LimeGreen, System.Windows.Media.Brushes.Red, System.Windows.Media.Brushes.Red }, on);
			Assert.All(off, Assert.Null);
		}
	}
}
