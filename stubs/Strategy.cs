// Stand-in for the platform's strategy base (NinjaTrader.NinjaScript.StrategyBase and the partial
// Strategy class): the strategy settings, the managed order methods, the order and execution events,
// the position and the performance. The orders go to the simulated broker of Broker.cs; no real
// account or broker is used.
using System;
using System.Collections.Generic;
using NinjaTrader.Cbi;

namespace NinjaTrader.NinjaScript
{
	public enum EntryHandling { AllEntries, UniqueEntries }

	public enum OrderFillResolution { Standard }

	public enum StartBehavior { WaitUntilFlat }

	public enum RealtimeErrorHandling { StopCancelClose, StopCancelCloseIgnoreRejects }

	public enum StopTargetHandling { PerEntryExecution }

	public enum CalculationMode { Currency, Price, Ticks }

	public abstract partial class StrategyBase : NinjaScriptBase
	{
		protected StrategyBase()
		{
			EntriesPerDirection = 1;
			BarsRequiredToTrade = 20;
			Position = new Position();
			SystemPerformance = new SystemPerformance();
		}

		#region Settings
		/// <summary>How many entries may be open or working in one direction (per signal name with UniqueEntries).</summary>
		public int EntriesPerDirection { get; set; }
		public EntryHandling EntryHandling { get; set; }
		/// <summary>No order is taken before the primary series reaches this bar.</summary>
		public int BarsRequiredToTrade { get; set; }
		// The settings below are kept as values only: the stand-in broker does not act on them.
		public bool IsExitOnSessionCloseStrategy { get; set; }
		public int ExitOnSessionCloseSeconds { get; set; }
		public bool IsFillLimitOnTouch { get; set; }
		public OrderFillResolution OrderFillResolution { get; set; }
		public int Slippage { get; set; }
		public StartBehavior StartBehavior { get; set; }
		public TimeInForce TimeInForce { get; set; }
		public bool TraceOrders { get; set; }
		public RealtimeErrorHandling RealtimeErrorHandling { get; set; }
		/// <summary>Stops and targets are always per entry execution here.</summary>
		public StopTargetHandling StopTargetHandling { get; set; }
		public bool IsInstantiatedOnEachOptimizationIteration { get; set; }
		#endregion

		#region Account
		public Position Position { get; private set; }

		public SystemPerformance SystemPerformance { get; private set; }

		/// <summary>The last trade price: the stand-in has no separate bid.</summary>
		public double GetCurrentBid() { return lastPrice; }

		/// <summary>The last trade price: the stand-in has no separate ask.</summary>
		public double GetCurrentAsk() { return lastPrice; }
		#endregion

		#region Events
		protected virtual void OnOrderUpdate(Order order, double limitPrice, double stopPrice, int quantity, int filled, double averageFillPrice, OrderState orderState, DateTime time, ErrorCode error, string comment) {}

		protected virtual void OnExecutionUpdate(Execution execution, string executionId, double price, int quantity, MarketPosition marketPosition, string orderId, DateTime time) {}

		/// <summary>For the host's start, not for scripts: each order state change, as it happens.</summary>
		public event Action<Order> OrderUpdated;

		/// <summary>For the host's start, not for scripts: each fill, as it happens.</summary>
		public event Action<Execution> ExecutionUpdated;

		/// <summary>For the host's start, not for scripts: each closed trade, as it closes.</summary>
		public event Action<Trade> TradeClosed;
		#endregion

		#region Orders
		public Order EnterLong(int quantity) { return EnterLong(0, quantity, null); }
		public Order EnterLong(int quantity, string signalName) { return EnterLong(0, quantity, signalName); }
		public Order EnterLong(int barsInProgressIndex, int quantity, string signalName) { return Enter(true, OrderType.Market, quantity, 0, signalName); }

		public Order EnterShort(int quantity) { return EnterShort(0, quantity, null); }
		public Order EnterShort(int quantity, string signalName) { return EnterShort(0, quantity, signalName); }
		public Order EnterShort(int barsInProgressIndex, int quantity, string signalName) { return Enter(false, OrderType.Market, quantity, 0, signalName); }

		// isLiveUntilCancelled is not acted on: every order here works until it fills or is cancelled.
		public Order EnterLongLimit(int barsInProgressIndex, bool isLiveUntilCancelled, int quantity, double limitPrice, string signalName)
		{
			return Enter(true, OrderType.Limit, quantity, limitPrice, signalName);
		}

		public Order EnterShortLimit(int barsInProgressIndex, bool isLiveUntilCancelled, int quantity, double limitPrice, string signalName)
		{
			return Enter(false, OrderType.Limit, quantity, limitPrice, signalName);
		}

		/// <summary>Closes the whole long position.</summary>
		public Order ExitLong() { return Exit(true, OrderType.Market, 0, 0, null, null); }
		public Order ExitLong(int quantity, string signalName, string fromEntrySignal) { return Exit(true, OrderType.Market, quantity, 0, signalName, fromEntrySignal); }

		public Order ExitShort() { return Exit(false, OrderType.Market, 0, 0, null, null); }
		public Order ExitShort(int quantity, string signalName, string fromEntrySignal) { return Exit(false, OrderType.Market, quantity, 0, signalName, fromEntrySignal); }

		public Order ExitLongStopMarket(int barsInProgressIndex, bool isLiveUntilCancelled, int quantity, double stopPrice, string signalName, string fromEntrySignal)
		{
			return Exit(true, OrderType.StopMarket, quantity, stopPrice, signalName, fromEntrySignal);
		}

		public Order ExitShortStopMarket(int barsInProgressIndex, bool isLiveUntilCancelled, int quantity, double stopPrice, string signalName, string fromEntrySignal)
		{
			return Exit(false, OrderType.StopMarket, quantity, stopPrice, signalName, fromEntrySignal);
		}

		public void CancelOrder(Order order) { Cancel(order); }

		/// <summary>The stop loss of every entry that has none of its own signal.</summary>
		public void SetStopLoss(CalculationMode mode, double value) { SetExit(true, "", mode, value); }

		public void SetStopLoss(string fromEntrySignal, CalculationMode mode, double value, bool isSimulatedStop) { SetExit(true, fromEntrySignal, mode, value); }

		public void SetProfitTarget(string fromEntrySignal, CalculationMode mode, double value) { SetExit(false, fromEntrySignal, mode, value); }

		public void SetProfitTarget(string fromEntrySignal, CalculationMode mode, double value, bool isMIT) { SetExit(false, fromEntrySignal, mode, value); }
		#endregion
	}
}

namespace NinjaTrader.NinjaScript.Strategies
{
	/// <summary>Strategy is partial: each indicator file's generated region adds the factory methods strategies call.</summary>
	public partial class Strategy : StrategyBase
	{
		private readonly List<IndicatorBase> chartIndicators = new List<IndicatorBase>();

		/// <summary>The indicators shown on the strategy's chart, in the order added.</summary>
		public List<IndicatorBase> ChartIndicators { get { return chartIndicators; } }

		/// <summary>Shows the indicator on the strategy's chart; the host computes it like every child.</summary>
		public void AddChartIndicator(IndicatorBase indicator)
		{
			chartIndicators.Add(indicator);
		}
	}
}
