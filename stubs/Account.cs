// Stand-in for the platform's trading account: one simulated account a run, whose figures come from
// what the strategies running on it executed in realtime (historical trades are virtual); no real
// account is reached.
using System.Collections.Generic;
using System.Linq;
using NinjaTrader.Cbi;
using NinjaTrader.NinjaScript;

namespace NinjaTrader.Cbi
{
	public enum AccountItem { RealizedProfitLoss, UnrealizedProfitLoss }

	public class Account
	{
		internal Account() { Strategies = new List<StrategyBase>(); }

		/// <summary>Every strategy running on this account.</summary>
		public List<StrategyBase> Strategies { get; private set; }

		/// <summary>Realized: the closed trades of all its strategies entered in realtime; unrealized: their open realtime entries at the last price.</summary>
		public double Get(AccountItem accountItem, Currency currency)
		{
			if (accountItem == AccountItem.RealizedProfitLoss)
				return Strategies.Sum(s => s.SystemPerformance.AllTrades.Trades.Where(t => t.Entry.IsRealtime).Sum(t => t.ProfitCurrency));
			return Strategies.Sum(s => s.RealtimeUnrealizedProfitLoss());
		}

		/// <summary>Tells every strategy on the account its unrealized figure, as the platform does when it changes.</summary>
		internal void RaiseUnrealizedProfitLoss()
		{
			double value = Get(AccountItem.UnrealizedProfitLoss, Currency.UsDollar);
			foreach (StrategyBase strategy in Strategies.ToArray())
				strategy.AccountItemUpdate(this, AccountItem.UnrealizedProfitLoss, value);
		}
	}
}

namespace NinjaTrader.NinjaScript
{
	public abstract partial class StrategyBase
	{
		public Account Account { get { return Host.Account; } }

		protected virtual void OnAccountItemUpdate(Account account, AccountItem accountItem, double value) {}

		internal void AccountItemUpdate(Account account, AccountItem accountItem, double value)
		{
			OnAccountItemUpdate(account, accountItem, value);
		}

		/// <summary>The open entries executed in realtime, at the last price.</summary>
		internal double RealtimeUnrealizedProfitLoss()
		{
			return open.Where(e => e.Execution.IsRealtime).Sum(e => (e.IsLong ? 1 : -1) * (GetCurrentBid() - e.Execution.Price) * e.Remaining * Instrument.MasterInstrument.PointValue);
		}

		internal override void AfterPrimaryBar()
		{
			if (State == State.Realtime && Position.MarketPosition != MarketPosition.Flat)
				Account.RaiseUnrealizedProfitLoss();
		}
	}
}

namespace NinjaTrader.NinjaScript.PerformanceMetrics
{
	/// <summary>Base of the performance metrics that the platform's analyzer shows (none is computed here).</summary>
	public abstract class PerformanceMetricBase {}
}
