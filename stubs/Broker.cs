// Stand-in for the platform's simulated broker and its order, execution, position and trade types
// (NinjaTrader.Cbi, SystemPerformance). It fills a strategy's orders on the host's tick stream: a
// market order at the next tick, a limit order at its price or better when a tick trades at or through
// it, a stop-market order at the tick that reaches its stop. No real account or broker is used.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript;

namespace NinjaTrader.Cbi
{
	public enum MarketPosition { Flat, Long, Short }

	public enum OrderAction { Buy, BuyToCover, Sell, SellShort }

	public enum OrderType { Market, Limit, StopMarket }

	public enum OrderState { Submitted, Accepted, Working, PartFilled, Filled, Cancelled, Rejected }

	public enum ErrorCode { NoError, ManualOrderWrongDirectionOrder }

	public enum TimeInForce { Gtc }

	public enum Currency { UsDollar }

	public enum PerformanceUnit { Currency }

	public class Order
	{
		internal string OrderId;
		internal bool IsEntry;
		/// <summary>The entry a stop loss or profit target protects; null for other orders.</summary>
		internal OpenEntry Entry;
		internal int Filled;
		internal double AverageFillPrice;
		internal ErrorCode Error;
		internal string Comment;

		public string Name { get; internal set; }
		public string FromEntrySignal { get; internal set; }
		public OrderAction OrderAction { get; internal set; }
		public OrderType OrderType { get; internal set; }
		public OrderState OrderState { get; internal set; }
		public int Quantity { get; internal set; }
		public double LimitPrice { get; internal set; }
		public double StopPrice { get; internal set; }
		/// <summary>The time of the last state change.</summary>
		public DateTime Time { get; internal set; }

		/// <summary>The limit price as last changed (a move is applied at once, so the current limit price).</summary>
		public double LimitPriceChanged { get { return LimitPrice; } }

		/// <summary>The stop price as last changed (a move is applied at once, so the current stop price).</summary>
		public double StopPriceChanged { get { return StopPrice; } }

		public bool IsLong { get { return OrderAction == OrderAction.Buy || OrderAction == OrderAction.BuyToCover; } }

		public bool IsShort { get { return !IsLong; } }

		public override string ToString()
		{
			string text = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss} '{1}' {2} {3} {4}", Time, Name, OrderAction, OrderType, Quantity);
			if (OrderType == OrderType.Limit)
				text += string.Format(CultureInfo.InvariantCulture, " limit {0}", LimitPrice);
			if (OrderType == OrderType.StopMarket)
				text += string.Format(CultureInfo.InvariantCulture, " stop {0}", StopPrice);
			if (!string.IsNullOrEmpty(FromEntrySignal))
				text += " from '" + FromEntrySignal + "'";
			text += " " + OrderState;
			if (OrderState == OrderState.Filled)
				text += string.Format(CultureInfo.InvariantCulture, " {0} @ {1}", Filled, AverageFillPrice);
			if (Error != ErrorCode.NoError)
				text += " " + Error + ": " + Comment;
			return text;
		}
	}

	public class Execution
	{
		internal string ExecutionId;
		internal bool IsRealtime;

		public string Name { get { return Order.Name; } }
		public Order Order { get; internal set; }
		public double Price { get; internal set; }
		public int Quantity { get; internal set; }
		/// <summary>Long for a buy, Short for a sell.</summary>
		public MarketPosition MarketPosition { get; internal set; }
		public DateTime Time { get; internal set; }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss} '{1}' {2} {3} @ {4}", Time, Name, Order.OrderAction, Quantity, Price);
		}
	}

	public class Position
	{
		internal double PointValue;

		public MarketPosition MarketPosition { get; internal set; }
		public int Quantity { get; internal set; }
		public double AveragePrice { get; internal set; }

		public double GetUnrealizedProfitLoss(PerformanceUnit unit, double price)
		{
			int direction = MarketPosition == MarketPosition.Long ? 1 : MarketPosition == MarketPosition.Short ? -1 : 0;
			return direction * (price - AveragePrice) * Quantity * PointValue;
		}
	}

	/// <summary>An entry fill paired, first in first out, with (part of) the fill that closed it.</summary>
	public class Trade
	{
		public Execution Entry { get; internal set; }
		public Execution Exit { get; internal set; }
		public int Quantity { get; internal set; }
		public double ProfitCurrency { get; internal set; }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0} {1} '{2}' {3} -> '{4}' {5} = {6:0.00}", Entry.MarketPosition, Quantity, Entry.Name, Entry.Price, Exit.Name, Exit.Price, ProfitCurrency);
		}
	}
}

namespace NinjaTrader.NinjaScript
{
	public class SystemPerformance
	{
		internal SystemPerformance() { AllTrades = new TradeCollection(); }

		public TradeCollection AllTrades { get; private set; }
	}

	public class TradeCollection
	{
		internal readonly List<Trade> Trades = new List<Trade>();

		public int Count { get { return Trades.Count; } }

		public Trade this[int index] { get { return Trades[index]; } }

		public TradesPerformance TradesPerformance { get { return new TradesPerformance(this); } }
	}

	public class TradesPerformance
	{
		internal TradesPerformance(TradeCollection trades) { Currency = new TradesPerformanceValues { CumProfit = trades.Trades.Sum(t => t.ProfitCurrency) }; }

		public TradesPerformanceValues Currency { get; private set; }
	}

	public class TradesPerformanceValues
	{
		public double CumProfit { get; internal set; }
	}

	/// <summary>An entry fill with the part of it still open and the stop and target that protect it.</summary>
	internal class OpenEntry
	{
		public Execution Execution;
		public int Remaining;
		public Order StopLoss, ProfitTarget;

		public bool IsLong { get { return Execution.Order.IsLong; } }

		public string Signal { get { return Execution.Order.Name; } }
	}

	public abstract partial class StrategyBase
	{
		private class ExitSetting
		{
			public CalculationMode Mode;
			public double Value;
		}

		private readonly List<Order> working = new List<Order>();
		private readonly List<OpenEntry> open = new List<OpenEntry>();
		private readonly Dictionary<string, ExitSetting> stopLosses = new Dictionary<string, ExitSetting>(), profitTargets = new Dictionary<string, ExitSetting>();
		private double lastPrice;
		private DateTime lastTime;
		private int orderIds, executionIds;

		/// <summary>The later of the last tick and the primary bar now handled.</summary>
		private DateTime Now
		{
			get
			{
				DateTime bar = BarsArray.Count > 0 && CurrentBars[0] >= 0 ? Times[0][0] : DateTime.MinValue;
				return bar > lastTime ? bar : lastTime;
			}
		}

		private Order Enter(bool isLong, OrderType type, int quantity, double limitPrice, string signal)
		{
			if (CurrentBars[0] < BarsRequiredToTrade || quantity <= 0)
				return null;
			signal = string.IsNullOrEmpty(signal) ? (isLong ? "Long" : "Short") : signal;
			OrderAction action = isLong ? OrderAction.Buy : OrderAction.SellShort;
			Order same = Amendable(signal, action, type);
			if (same != null)
				return Move(same, limitPrice, 0, quantity);
			int entries = open.Count(e => e.IsLong == isLong && (EntryHandling == EntryHandling.AllEntries || e.Signal == signal))
				+ working.Count(o => o.IsEntry && o.IsLong == isLong && (EntryHandling == EntryHandling.AllEntries || o.Name == signal));
			if (entries >= EntriesPerDirection)
				return null;
			return Submit(new Order { Name = signal, FromEntrySignal = "", OrderAction = action, OrderType = type, Quantity = quantity, LimitPrice = limitPrice, IsEntry = true });
		}

		/// <summary>Quantity 0 closes all of the position the exit applies to.</summary>
		private Order Exit(bool isLong, OrderType type, int quantity, double stopPrice, string signal, string fromEntrySignal)
		{
			if (CurrentBars[0] < BarsRequiredToTrade || Position.MarketPosition != (isLong ? MarketPosition.Long : MarketPosition.Short))
				return null;
			signal = string.IsNullOrEmpty(signal) ? (isLong ? "Exit long" : "Exit short") : signal;
			OrderAction action = isLong ? OrderAction.Sell : OrderAction.BuyToCover;
			Order order = new Order { Name = signal, FromEntrySignal = fromEntrySignal ?? "", OrderAction = action, OrderType = type, StopPrice = stopPrice };
			if (quantity <= 0)
				quantity = Closable(order).Sum(e => e.Remaining);
			Order same = Amendable(signal, action, type);
			if (same != null)
				return Move(same, 0, stopPrice, quantity);
			order.Quantity = quantity;
			return Submit(order);
		}

		/// <summary>A working limit or stop order of the same name and side: calling again moves it.</summary>
		private Order Amendable(string name, OrderAction action, OrderType type)
		{
			return type == OrderType.Market ? null : working.FirstOrDefault(o => o.Entry == null && o.Name == name && o.OrderAction == action && o.OrderType == type);
		}

		private Order Submit(Order order)
		{
			order.OrderId = (++orderIds).ToString(CultureInfo.InvariantCulture);
			working.Add(order);
			Report(order, OrderState.Submitted);
			if (working.Contains(order) && WrongSide(order))
				Reject(order);
			if (working.Contains(order))
				Report(order, OrderState.Accepted);
			if (working.Contains(order))
				Report(order, OrderState.Working);
			return order;
		}

		/// <summary>Changes a working order's prices and quantity, reporting the change when there is one.</summary>
		private Order Move(Order order, double limitPrice, double stopPrice, int quantity)
		{
			if (order.LimitPrice == limitPrice && order.StopPrice == stopPrice && order.Quantity == quantity)
				return order;
			order.LimitPrice = limitPrice;
			order.StopPrice = stopPrice;
			order.Quantity = quantity;
			if (WrongSide(order))
				Reject(order);
			else
				Report(order, order.OrderState);
			return order;
		}

		/// <summary>The user's drag of a working order on the chart: a stop order gets the price as its stop, a limit order as its limit.</summary>
		internal void MoveByUser(Order order, double price)
		{
			if (!working.Contains(order))
				return;
			if (order.OrderType == OrderType.StopMarket)
				Move(order, order.LimitPrice, price, order.Quantity);
			else if (order.OrderType == OrderType.Limit)
				Move(order, price, order.StopPrice, order.Quantity);
		}

		/// <summary>A sell stop must be under the last trade, a buy stop over it.</summary>
		private bool WrongSide(Order order)
		{
			return order.OrderType == OrderType.StopMarket && lastTime != DateTime.MinValue && (order.IsLong ? order.StopPrice <= lastPrice : order.StopPrice >= lastPrice);
		}

		private void Reject(Order order)
		{
			working.Remove(order);
			order.Error = ErrorCode.ManualOrderWrongDirectionOrder;
			order.Comment = string.Format(CultureInfo.InvariantCulture, "{0} stop {1} is on the wrong side of the market at {2}", order.IsLong ? "buy" : "sell", order.StopPrice, lastPrice);
			Report(order, OrderState.Rejected);
		}

		private void Cancel(Order order)
		{
			if (order != null && working.Remove(order))
				Report(order, OrderState.Cancelled);
		}

		private void Report(Order order, OrderState state)
		{
			order.OrderState = state;
			order.Time = Now;
			if (OrderUpdated != null)
				OrderUpdated(order);
			OnOrderUpdate(order, order.LimitPrice, order.StopPrice, order.Quantity, order.Filled, order.AverageFillPrice, state, order.Time, order.Error, order.Comment ?? "");
		}

		/// <summary>The open entries an exit order closes, first in first out.</summary>
		private List<OpenEntry> Closable(Order exit)
		{
			if (exit.Entry != null)
				return open.Where(e => e == exit.Entry).ToList();
			return open.Where(e => e.IsLong != exit.IsLong && (exit.FromEntrySignal == "" || e.Signal == exit.FromEntrySignal)).ToList();
		}

		/// <summary>Fills the working orders that this tick reaches; orders placed while it is handled wait for the next tick.</summary>
		internal override void OnTick(Tick tick)
		{
			lastPrice = tick.Price;
			lastTime = tick.Time;
			foreach (Order order in working.ToArray())
			{
				if (!working.Contains(order))
					continue;
				bool reached = order.OrderType == OrderType.Market
					|| (order.OrderType == OrderType.Limit && (order.IsLong ? tick.Price <= order.LimitPrice : tick.Price >= order.LimitPrice))
					|| (order.OrderType == OrderType.StopMarket && (order.IsLong ? tick.Price >= order.StopPrice : tick.Price <= order.StopPrice));
				// Each order fills at the tick that reaches it: a limit so at its price or better, one placed through the market at the tick's price.
				if (reached)
					Fill(order, tick.Price);
			}
		}

		private void Fill(Order order, double price)
		{
			int quantity = order.Quantity;
			List<OpenEntry> closable = order.IsEntry ? new List<OpenEntry>() : Closable(order);
			if (!order.IsEntry)
			{
				quantity = Math.Min(quantity, closable.Sum(e => e.Remaining));
				if (quantity == 0)
				{
					Cancel(order);
					return;
				}
			}
			else if (open.Any(e => e.IsLong != order.IsLong))
			{
				// An entry against the open position first closes it, at the same price.
				Order close = Submit(new Order { Name = "Close position", FromEntrySignal = "", OrderAction = order.IsLong ? OrderAction.BuyToCover : OrderAction.Sell, OrderType = OrderType.Market, Quantity = Position.Quantity });
				if (working.Contains(close))
					Fill(close, price);
				if (!working.Contains(order))
					return;
			}
			working.Remove(order);
			order.Filled = quantity;
			order.AverageFillPrice = price;
			Execution execution = new Execution { ExecutionId = (++executionIds).ToString(CultureInfo.InvariantCulture), Order = order, Price = price, Quantity = quantity, MarketPosition = order.IsLong ? MarketPosition.Long : MarketPosition.Short, Time = lastTime, IsRealtime = State == State.Realtime };
			OpenEntry entered = null;
			List<Trade> closed = new List<Trade>();
			if (order.IsEntry)
			{
				entered = new OpenEntry { Execution = execution, Remaining = quantity };
				open.Add(entered);
			}
			int left = quantity;
			foreach (OpenEntry entry in closable)
			{
				int part = Math.Min(left, entry.Remaining);
				if (part == 0)
					break;
				entry.Remaining -= part;
				left -= part;
				if (entry.Remaining == 0)
					open.Remove(entry);
				Trade trade = new Trade { Entry = entry.Execution, Exit = execution, Quantity = part, ProfitCurrency = (entry.IsLong ? 1 : -1) * (price - entry.Execution.Price) * part * Instrument.MasterInstrument.PointValue };
				SystemPerformance.AllTrades.Trades.Add(trade);
				closed.Add(trade);
			}
			Position.Quantity = open.Sum(e => e.Remaining);
			Position.MarketPosition = open.Count == 0 ? MarketPosition.Flat : open[0].IsLong ? MarketPosition.Long : MarketPosition.Short;
			Position.AveragePrice = open.Count == 0 ? 0 : open.Sum(e => e.Remaining * e.Execution.Price) / Position.Quantity;
			Position.PointValue = Instrument.MasterInstrument.PointValue;

			Report(order, OrderState.Filled);
			if (ExecutionUpdated != null)
				ExecutionUpdated(execution);
			foreach (Trade trade in closed)
				if (TradeClosed != null)
					TradeClosed(trade);
			OnExecutionUpdate(execution, execution.ExecutionId, price, quantity, execution.MarketPosition, order.OrderId, execution.Time);
			if (execution.IsRealtime)
				Account.RaiseUnrealizedProfitLoss();

			if (entered != null)
			{
				Protect(entered, true);
				Protect(entered, false);
			}
			foreach (OpenEntry entry in closable)
			{
				// One cancels the other: a closed entry's stop and target go; a part-closed one's shrink.
				foreach (Order bracket in new[] { entry.StopLoss, entry.ProfitTarget })
					if (entry.Remaining == 0)
						Cancel(bracket);
					else if (bracket != null && working.Contains(bracket))
						Move(bracket, bracket.LimitPrice, bracket.StopPrice, entry.Remaining);
			}
			if (!order.IsEntry && !open.Any(e => e.IsLong != order.IsLong))
				foreach (Order exit in working.ToArray())
					if (!exit.IsEntry && exit.IsLong == order.IsLong)
						Cancel(exit);
		}

		/// <summary>Submits the entry's stop loss or profit target when one is set for its signal (or for all entries).</summary>
		private void Protect(OpenEntry entry, bool stop)
		{
			ExitSetting setting = Setting(stop ? stopLosses : profitTargets, entry.Signal);
			if (setting == null || !open.Contains(entry))
				return;
			Order order = new Order
			{
				Name = stop ? "Stop loss" : "Profit target", FromEntrySignal = entry.Signal, Entry = entry, Quantity = entry.Remaining,
				OrderAction = entry.IsLong ? OrderAction.Sell : OrderAction.BuyToCover, OrderType = stop ? OrderType.StopMarket : OrderType.Limit
			};
			if (stop)
			{
				order.StopPrice = Level(setting, entry, -1);
				entry.StopLoss = order;
			}
			else
			{
				order.LimitPrice = Level(setting, entry, 1);
				entry.ProfitTarget = order;
			}
			Submit(order);
		}

		private static ExitSetting Setting(Dictionary<string, ExitSetting> settings, string signal)
		{
			ExitSetting setting;
			return settings.TryGetValue(signal, out setting) || settings.TryGetValue("", out setting) ? setting : null;
		}

		/// <summary>The price of a stop (side -1) or target (side 1) for an entry; one worked out from ticks or currency is rounded to the tick.</summary>
		private double Level(ExitSetting setting, OpenEntry entry, int side)
		{
			if (setting.Mode == CalculationMode.Price)
				return setting.Value;
			double away = side * (entry.IsLong ? 1 : -1) * (setting.Mode == CalculationMode.Ticks ? setting.Value * TickSize : setting.Value / (entry.Execution.Quantity * Instrument.MasterInstrument.PointValue));
			return Math.Round((entry.Execution.Price + away) / TickSize) * TickSize;
		}

		/// <summary>Stores the stop or target for the signal; the open entries it applies to get theirs moved, or submitted if they have none working.</summary>
		private void SetExit(bool stop, string signal, CalculationMode mode, double value)
		{
			Dictionary<string, ExitSetting> settings = stop ? stopLosses : profitTargets;
			ExitSetting setting = new ExitSetting { Mode = mode, Value = value };
			settings[signal ?? ""] = setting;
			foreach (OpenEntry entry in open.ToArray())
			{
				if (Setting(settings, entry.Signal) != setting)
					continue;
				Order order = stop ? entry.StopLoss : entry.ProfitTarget;
				if (order == null || !working.Contains(order))
					Protect(entry, stop);
				else if (stop)
					Move(order, 0, Level(setting, entry, -1), order.Quantity);
				else
					Move(order, Level(setting, entry, 1), 0, order.Quantity);
			}
		}
	}
}
