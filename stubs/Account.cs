// Stand-in for the platform's trading account: one simulated account a run, whose figures come from
// the strategies running on it and the simulated broker; no real account is reached.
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

		/// <summary>Realized: the closed trades of all its strategies; unrealized: their open positions at the last price.</summary>
		public double Get(AccountItem accountItem, Currency currency)
		{
			if (accountItem == AccountItem.RealizedProfitLoss)
				return Strategies.Sum(s => s.SystemPerformance.AllTrades.TradesPerformance.Currency.CumProfit);
			return Strategies.Sum(s => s.Position.GetUnrealizedProfitLoss(PerformanceUnit.Currency, s.GetCurrentBid()));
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

		internal override void AfterPrimaryBar()
		{
			if (Position.MarketPosition != MarketPosition.Flat)
				Account.RaiseUnrealizedProfitLoss();
		}
	}
}

namespace NinjaTrader.NinjaScript.PerformanceMetrics
{
	/// <summary>Base of the performance metrics that the platform's analyzer shows (none is computed here).</summary>
	public abstract class PerformanceMetricBase {}
}
