/*
 * Runs an automated trading strategy on a chart. OnStateChange walks the platform's states in
 * order, so values set in one state are ready for the next: defaults first, then brushes and extra
 * bar series, then indicators and a realized-profit baseline once data is loaded, then chart
 * controls built and later removed. OnAccountItemUpdate measures account profit and loss from that
 * baseline, draws it on the chart and, past either limit, stops every running instance named
 * SniperSlingshot on the account. The room checks reject a long or short when a nearby daily,
 * VWAP, SniperMultipleLevel or 200 EMA level sits inside the first profit target distance.
 */
#region Using declarations
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using NinjaTrader.BarsPeriodTypes;
using NinjaTrader.Cbi;
using NinjaTrader.Custom;
using NinjaTrader.Custom.Indicators;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.Gui.SuperDom;
using NinjaTrader.Gui.Tools;
using NinjaTrader.NinjaScript.DrawingTools;
using SharpDX;
using SharpDX.Direct2D1;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.Indicators;
using NinjaTrader.NinjaScript.Indicators.SniperIndicators;
#endregion

//This namespace holds Strategies in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.Strategies.CalneTra
{
	[CategoryOrder("1.0 SniperSlingshot Fully Auto Trend Entry Settings", 1)]
	[CategoryOrder("1.1 Trend Exit Settings", 2)]
	[CategoryOrder("2.0 Entry 1 Settings", 3)]
	[CategoryOrder("2.1 Entry 1 Settings (Explosion Entry)", 4)]
	[CategoryOrder("2.2 Entry 2 (Runner) Settings", 5)]
	[CategoryOrder("3.0 Breakeven Exit Settings (1st profit Target)", 6)]
	[CategoryOrder("3.1 Breakeven Advanced Exit Settings (all Entries)", 7)]
	[CategoryOrder("4.0 Stop and Reverse Multiply", 8)]
	[CategoryOrder("4.1 Stop and Reverse Adding", 9)]
	[CategoryOrder("5.0 Filter settings", 10)]
	[CategoryOrder("5.1 Trend Lines", 11)]
	[CategoryOrder("5.2 Trend Band Filter Settings", 12)]
	[CategoryOrder("5.3 Market Open and News Event Settings", 13)]
	[CategoryOrder("6.0 Daily Maxx profit & Maxx loss Settings (Apply to single trade and one instrument)", 14)]
	[CategoryOrder("7.0 Master Account Daily profit/Loss Risk Settings (apply to whole Trading account with multiple trading instruments)", 15)]
	[CategoryOrder("8.0 Trading Time Start & Stop Settings", 16)]
	public partial class SniperSlingshot : Strategy
	{
		
		
		#region Variables
			#region Version Control
			#endregion
			#region Instantiations
		NinjaTrader.Cbi.Order LE1;
		NinjaTrader.Cbi.Order LE3;
		NinjaTrader.Cbi.Order SE1;
		NinjaTrader.Cbi.Order SE3;
			#endregion
			#region Status Variables
		// Declarations
		
		double stoplossrequired;
		bool lookingforVolatilityCrusherBEnabledRule1Long;
		bool lookingforVolatilityCrusherBEnabledRule1Short;
		bool lookingforVolatilityCrusherBEnabledRule2Long;
		bool lookingforVolatilityCrusherBEnabledRule2Short;
		int numbercontractsD; // a holder to calculate the number of contracts for entry 3
		int numbercontractsE;
		bool LookingForLongOBOSWM; // Used to determine when to start looking for a trade from whale trader top indication
		bool LookingForShortOBOSWM; // Used to determine when to start looking for a trade from whale trader bot indication
		/// <summary>
		/// Paired with LastColorShortOBOS below: one stored brush for the long side and one for the
		/// short side.
		/// </summary>
		System.Windows.Media.Brush LastColorLongOBOS; // Stores the initial color on the OB OS indicator
		System.Windows.Media.Brush LastColorShortOBOS;
		bool LookingForLongExtremeBounceSecondPivot;
		bool LookingForShortExtremeBounceSecondPivot;
		int LastbouncefromLong;
		int LastbouncefromShort;
		bool OppositebarcloseSRhit;
		int x; //print counter
		bool setnewstop2long;
		bool setnewstop2short;
		double newstopprice2;
		
		bool setnewtarget;
		double newtargetprice;
		string fromEntrySignalTarget;
		
		bool setnewstop;
		double newstopprice;
		string fromEntrySignal;
		
		bool Breakeventriggered;
		DateTime BreakEvenTime;
		/// <summary>
		/// Stamped with the local clock time by mouseUpEvent on every mouse button release over the
		/// chart panel.
		/// </summary>
		DateTime MouseUpTime;
		DateTime ManualDelayTriggerTime;
		
		/// <summary>
		/// Built in DataLoaded with SlingShotEMAVolume as its first argument and added to the chart
		/// as the first chart indicator, which is why its plots can be recolored through
		/// ChartIndicators[0].
		/// </summary>
		SniperVol mySniperVol;
		bool BouncefromHighActive;
		bool BouncefromLowActive;
		bool RunnerTradeEnabled;
		/// <summary>
		/// Copied from ExplosionMaxTradesperLeg in Configure, so it starts each run at the user's
		/// setting and can be changed without touching the property.
		/// </summary>
		int ExplosionMaxTradesperLegCurrent;
		
		bool OPEntryTrendFilterPassLong;
		bool OPEntryTrendFilterPassShort;
		
		int VwapTrendCounterLong;
		int VwapTrendCounterShort;
		
		int SlingshotCounter1Long;
		int SlingshotCounter1Short;
		int SlingshotCounter2Long;
		int SlingshotCounter2Short;
		int SlingshotCounter3Long;
		int SlingshotCounter3Short;
		int ExplosionCounterLong;
		int ExplosionCounterShort;
		bool lookingforVwapReversalShort;
		bool lookingforVwapReversalLong;
		bool IsChoppyZoneLong;
		bool IsChoppyZoneShort;
		bool IsExtremeDeltaLong;
		bool IsExtremeDeltaShort;
		bool ExplosionOnlyOnePerLeg;
		int HTF1BarColor;
		int HTF2BarColor;
		int HTF3BarColor;
		int HTF4BarColor;
		int HTF1CloudColor;
		int HTF2CloudColor;
		int HTF3CloudColor;
		int HTF4CloudColor;
		MyPivot MyCurrentPivot;
		double CurrentLegVolume;
		
		/// <summary>
		/// Created in Configure with fixed periods, RSI(20, 3) and ADX(5), so they ignore any user
		/// setting.
		/// </summary>
		RSI myRSI;
		ADX myADX;
		
		/// <summary>
		/// Both series are created in DataLoaded with infinite lookback, so they keep every bar's
		/// value even though the strategy itself is limited to 256 bars back.
		/// </summary>
		private Series<double> BarColor;
		private Series<double> CloudColor;

		int lastcrossbar;
		bool CrossOverEnabled;
		bool HTFSyncEnabled;
		double totalPnL;
		double laststopprice;
		/// <summary>
		/// Account profit and loss since the strategy loaded: unrealized plus current realized,
		/// minus RealizedPnLOnStartup.
		/// </summary>
		double accountPnL;

		/// <summary>
		/// Frozen copies of the user's colors with the chosen opacity applied, made in Configure so
		/// the user's own brushes keep their opacity.
		/// </summary>
		System.Windows.Media.Brush FrozenBrushNews;
		System.Windows.Media.Brush FrozenBrushUp;
		System.Windows.Media.Brush FrozenBrushDown;
		
		double lowerline;
		double lasthighpivot;
		double lastlowpivot;
		double lasthighpivot2;
		double lastlowpivot2;
		int lasthighpivotBar;
		int lastlowpivotBar;
		int lasthighpivot2Bar;
		int lastlowpivot2Bar;
		double lasthighpivotrange;
		double lastlowpivotrange;
		double lasthighpivot2range;
		double lastlowpivot2range;
		int lastdirection;
		int pivotnumber;
		
		double HTFlowerline;
		double HTFlasthighpivot;
		double HTFlastlowpivot;
		double HTFlasthighpivot2;
		double HTFlastlowpivot2;
		int HTFBrickColor;
		int HTFBackgroundColor;

		bool FirstTargetHit;
		NinjaTrader.Cbi.Trade lastTrade;
		/// <summary>
		/// Account realized profit read once in DataLoaded, the zero point for every account limit
		/// check.
		/// </summary>
		double RealizedPnLOnStartup;
		System.Windows.Controls.RowDefinition addedRowBelowBidAsk;
		NinjaTrader.Gui.Chart.ChartTab chartTab;
		NinjaTrader.Gui.Chart.Chart chartWindow;
		System.Windows.Controls.Grid chartTraderGrid;
		System.Windows.Controls.Grid chartTraderButtonsGrid;
		System.Windows.Controls.Grid lowerButtonsGrid;
		System.Windows.Controls.Grid upperButtonsGrid;
		System.Windows.Controls.Button[] buttonsArray;
		bool panelActive;
		TabItem tabItem;
		Label myLabel;
		Button myLogoButton;
		bool dailyTargetReached;
		bool dailyStopHappened;
		double priorTradesCumProfit;
		
		int StopandReverseAdditionAttempts;
		int StopandReverseDynamicAttempts;
		int StopandReverseProfitTargetReductions;
		bool isStopAndReverseEntry;

		Series<double> RenkoSpeed;
		int WMAdirection; 

		/// <summary>
		/// Label prefix for the account profit and loss text drawn in OnAccountItemUpdate.
		/// </summary>
		string myText;

		NinjaTrader.Cbi.Order EmergencyLongStop;
		NinjaTrader.Cbi.Order EmergencyShortStop;
		int AutoTrailType;
		#endregion
		#region User Variables
			#region  INSTRUCTIONS
			#endregion
			#region SniperSlingshot Fully Auto Trend Entry Settings
			#endregion		
			#region SniperSlingshot Trend Exit Settings
			#endregion
			#region Entry 1 Settings
			#endregion
			#region Entry 2 (Runner) Settings
			#endregion
			#region 3.0 Breakeven Exit Settings (1st profit Target)
			#endregion
			#region Filter Settings
			#endregion
			#region Trend Lines
			#endregion
			#region Trend Band Filter Settings
			#endregion
			#region Market Open and News Event
			#endregion
			#region Daily Maxx profit & Maxx loss Settings (Apply to single trade and one instrument)
			#endregion
			#region 7.0 Master Account Daily profit/Loss Risk Settings (apply to whole Trading account with multiple trading instruments)
			#endregion
			#region Trading Time Start & Stop Settings
			#endregion
		#endregion
		#endregion
		
		
		
		#region OnStateChange
		protected override void OnStateChange()
		
		
		{
			
			
			if (State == State.SetDefaults)
			{
				Description									= @"Enter the description for your new custom Strategy here.";
				Name										= "SniperSlingshot";
				Calculate									= Calculate.OnBarClose;
				// Up to three entries may be open in one direction at once, and with AllEntries
				// each one counts, whatever its signal name.
				EntriesPerDirection							= 3;
				EntryHandling								= EntryHandling.AllEntries;
				IsExitOnSessionCloseStrategy				= true;
				// The session-close exit fires 120 seconds before the session ends.
				ExitOnSessionCloseSeconds					= 120;
				IsFillLimitOnTouch							= false;
				MaximumBarsLookBack							= MaximumBarsLookBack.TwoHundredFiftySix;
				OrderFillResolution							= OrderFillResolution.Standard;
				Slippage									= 0;
				// On enabling, the strategy waits until its historical position is flat before it
				// sends live orders.
				StartBehavior								= StartBehavior.WaitUntilFlat;
				TimeInForce									= TimeInForce.Gtc;
				TraceOrders									= false;
				RealtimeErrorHandling						= RealtimeErrorHandling.StopCancelCloseIgnoreRejects;
				// Each entry execution gets its own stop and target, sized to that fill, rather
				// than one shared pair for the position.
				StopTargetHandling							= StopTargetHandling.PerEntryExecution;
				BarsRequiredToTrade							= 0;
				ArePlotsConfigurable						= false;
				IsInstantiatedOnEachOptimizationIteration	= true;
				
				BackgroundColorOpacity 				= 0.2;
				UptrendBackgroundColor				= Brushes.DarkGray;
				DowntrendBackgroundColor			= Brushes.DimGray;
				
				TrailingBarExitEnabled				= true;
				RunnerTradeTrailingExitBars			= 1;
				AutoTrailFilter						= 1;
				
				Entry1Qty							= 1;
				Entry1StopLoss						= 45;
				Entry1ProfitTarget					= 19;
				
				Entry1bQty							= 1;
				Entry1bStopLoss						= 45;
				Entry1bProfitTarget					= 19;
				
				Entry3StopLoss						= 45;
				Entry3ProfitTarget					= 1500;
				
				EnableBreakevenon1stTarget			= true;
				BreakevenTicksafter1stTarget		= 1;
				
				ShowTrendLines						= true;
				UpperTrendlineColor					= Brushes.Silver;
				UpperTrendlineWidth					= 3;
				
				LowerTrendlineColor					= Brushes.Silver;
				LowerTrendlineWidth					= 3;
				
				UseTrendHTFFilter					= true;
				ChoppyMarketFilter					= true;
				
				TradeLong							= true;
				TradeShort							= true;
				
				// Zero here, but the Configure code below resets several other settings, so values
				// set in this block are not always the ones used.
				FullAuto							= 0;
				
				StopandReverseEnabled				= false;
				
				StopAndReverseAdditionEnabled		= false;
				StopAndReverseContractstoAdd1		= 1;
				StopAndReverseContractstoAdd2		= 1;
				StopandReverseAdditionMaxAttempts	= 2;

				StopandReverseDynamicEnabled		= false;
				StopandReverseDynamicMultiplier		= 2;
				StopandReverseDynamicMaxAttempts	= 2;
				
				StopandReverseDynamicProfitTargetModificationTickstoreduce = 1;
				StopandReverseDynamicProfitTargetModificationMaxAttempts = 1;

				UseMaxDailyProfit					= false;
				UseMaxDailyLoss						= false;
				MaxDailyLoss 						= 500;
				MaxDailyProfit						= 500;
				
				UseMaxAccountProfit					= false;
				UseMaxAccountLoss					= false;
				MaxAccountLoss						= 2500;
				MaxAccountProfit					= 2500;
				
				UseTimeFilter						= false;
				// Parsed with the invariant culture so the text reads the same on any machine
				// locale; only the time of day carries meaning.
				StartTradingTime					= DateTime.Parse("09:30", System.Globalization.CultureInfo.InvariantCulture);
				EndTradingTime						= DateTime.Parse("14:00", System.Globalization.CultureInfo.InvariantCulture);
				
				ShowPnLTextonChart					= true;
				// Built at size 30 as a default, then rebuilt in DataLoaded from PnLFontSize so a
				// user change to that size takes effect.
				myFont 								= new NinjaTrader.Gui.Tools.SimpleFont("Arial", 30);		
				PnLFontSize							= 30;
				
				NewsTimeColor						= Brushes.Yellow;
				
				WMAHighValue 						= 80;
				WMALowValue							= 40;
				
				NewsFilterEnabled       			= true;
				
				ShowTrendBand						= true;
				
				ADXFilterMinimum 					= 22;
				
				SlingShotEMAVolume 					= 30;
				
				WMAHighValue         				= 80;
				WMALowValue 						= 40;
				
				UseHTF1 							= true;
				UseHTF2								= true;
				UseHTF3 							= true;
				UseHTF4								= true;
				
				ExplosionMaxTradesperLeg			= 1000;
				ADXFilter							= true;
				
				RunnerTradeQty						= 1;
				
				AutoCEnabled						= true;
				FastEMAPeriod 						= 13;
				SlowEMAPeriod 						= 21;
				NumberofcontractsAutoD 				= 1;
				NumberofcontractsAutoE				= 1;
				
				BandCrossoverEntryEnabled			= false;
				
				EMACrossoverEntryNumber = 0;
				
			}
			else if (State == State.Configure)
			{
				// These runtime overrides replace whatever the user saved: extra contracts off,
				// the crossover entry number back to zero and stop and reverse off for every run.
				AddExtraContractsAutoD 				= false;
				AddExtraContractsAutoE 				= false;
				EMACrossoverEntryNumber				= 0;
				
				StopandReverseEnabled = false; 
				
				// Reset here because IsInstantiatedOnEachOptimizationIteration is true, so each
				// optimization pass starts from the full per-leg allowance.
				ExplosionMaxTradesperLegCurrent		= ExplosionMaxTradesperLeg;
				

				// Explosion entries stay on only in backtests and optimizations; on a live or
				// playback chart they are switched off.
				if (IsBacktesting == false)
				{
					ExplosionEntryEnabled = false;
				}
				
				myRSI = RSI(20, 3);
				myADX = ADX(5);
				
				// The cast expects a solid color brush. A new brush is made from its color so the
				// opacity change does not alter the user's brush, and freezing lets the brush be
				// used from non-UI threads.
				FrozenBrushUp = new System.Windows.Media.SolidColorBrush(((System.Windows.Media.SolidColorBrush)UptrendBackgroundColor).Color);
				FrozenBrushUp.Opacity = BackgroundColorOpacity;
				FrozenBrushUp.Freeze();
				FrozenBrushDown = new System.Windows.Media.SolidColorBrush(((System.Windows.Media.SolidColorBrush)DowntrendBackgroundColor).Color);
				FrozenBrushDown.Opacity = BackgroundColorOpacity;
				FrozenBrushDown.Freeze();
				
				FrozenBrushNews = new System.Windows.Media.SolidColorBrush(((System.Windows.Media.SolidColorBrush)NewsTimeColor).Color);
				FrozenBrushNews.Opacity = NewsTimeOpacity;
				FrozenBrushNews.Freeze();
                
				#region HTF
				// The platform numbers added series in the order added: the primary bars are index
				// 0, these four Renko series are 1 to 4 at two, three, four and five times the
				// primary settings, then the tick series is 5 and the 1, 5 and 10 minute series
				// are 6, 7 and 8. Reordering these lines shifts every index. Example: primary
				// Value 4 and BaseBarsPeriodValue 2 gives 8/4, 12/6, 16/8 and 20/10.
				AddDataSeries(new BarsPeriod{ BarsPeriodType = (BarsPeriodType)ExtendedBarsPeriodType.Renko, Value = BarsPeriod.Value * 2, BaseBarsPeriodValue = BarsPeriod.BaseBarsPeriodValue * 2 }); 
				AddDataSeries(new BarsPeriod{ BarsPeriodType = (BarsPeriodType)ExtendedBarsPeriodType.Renko, Value = BarsPeriod.Value * 3, BaseBarsPeriodValue = BarsPeriod.BaseBarsPeriodValue * 3 }); 
				AddDataSeries(new BarsPeriod{ BarsPeriodType = (BarsPeriodType)ExtendedBarsPeriodType.Renko, Value = BarsPeriod.Value * 4, BaseBarsPeriodValue = BarsPeriod.BaseBarsPeriodValue * 4 }); 
				AddDataSeries(new BarsPeriod{ BarsPeriodType = (BarsPeriodType)ExtendedBarsPeriodType.Renko, Value = BarsPeriod.Value * 5, BaseBarsPeriodValue = BarsPeriod.BaseBarsPeriodValue * 5 }); 
				#endregion
				#region Others
				// One-tick bars built from last-trade data for the same instrument.
				AddDataSeries(Instrument.ToString(), BarsPeriodType.Tick, 1, MarketDataType.Last);
				AddDataSeries(BarsPeriodType.Minute, 1);
				AddDataSeries(BarsPeriodType.Minute, 5);
				AddDataSeries(BarsPeriodType.Minute, 10);
				#endregion
				
				// ChartPanel is null when no chart hosts the strategy, such as in the Strategy
				// Analyzer, so the mouse hook is only set when one exists.
				if(ChartPanel != null)
				{
					ChartPanel.MouseUp += new System.Windows.Input.MouseButtonEventHandler(mouseUpEvent);
				}
			}
			else if (State == State.Historical)
			{
				if (ChartControl != null)
				{
					// Chart controls belong to the UI thread, so creating them goes through the
					// chart's dispatcher, asynchronously, instead of the strategy thread.
					ChartControl.Dispatcher.InvokeAsync((() =>
					{
						CreateWPFControls();
					}));
				}
			}
			else if (State == State.Terminated)
			{
				if(ChartPanel != null)
				{
					// Removing a new delegate works because C# compares delegates by target and
					// method, so this removes the handler added in Configure.
					ChartPanel.MouseUp -= new System.Windows.Input.MouseButtonEventHandler(mouseUpEvent);
				}
				if (ChartControl != null)
				{
					ChartControl.Dispatcher.InvokeAsync((() =>
					{
						DisposeWPFControls();
					}));
				}
			}
			else if (State == State.DataLoaded)		
			{
				
				RunnerTradeEnabled						= false;
				// Baseline read once after data loads; account limits are measured as gains or
				// losses from this figure rather than from zero.
				RealizedPnLOnStartup 					= Account.Get(AccountItem.RealizedProfitLoss, Cbi.Currency.UsDollar);
				
				myFont									= new NinjaTrader.Gui.Tools.SimpleFont("Arial", PnLFontSize);
				
				// Must be created here, after data is loaded, because a Series needs the bars to
				// align with.
				BarColor 								= new Series<double>(this, MaximumBarsLookBack.Infinite);
				CloudColor 								= new Series<double>(this, MaximumBarsLookBack.Infinite);
				
				//Add Trend Indicator
				mySniperVol = SniperVol(SlingShotEMAVolume,1.50,0.70,0.70,.25,2,1.5,false,false,Brushes.Transparent,false,1);
				AddChartIndicator(mySniperVol);
				((IndicatorBase)ChartIndicators[0]).Plots[0].Brush 	= Brushes.Silver; 
				((IndicatorBase)ChartIndicators[0]).Plots[3].Brush 	= Brushes.Silver; 
				
                // The added trend indicator receives the same two to five times multiples as the
                // Renko series added in Configure.
                AddChartIndicator(SniperTrend(WMAHighValue,WMALowValue,Brushes.Green,Brushes.Red,true,true,true,true,
                BarsPeriod.Value * 2,BarsPeriod.BaseBarsPeriodValue * 2,BarsPeriod.Value * 3,BarsPeriod.BaseBarsPeriodValue * 3,BarsPeriod.Value * 4,BarsPeriod.BaseBarsPeriodValue * 4,BarsPeriod.Value * 5,BarsPeriod.BaseBarsPeriodValue * 5));
				// Colors are passed as fixed brushes, so this indicator's look does not follow the
				// trend color settings.
				AddChartIndicator(SniperSuperTrend(Brushes.Lime,Brushes.Brown,Brushes.IndianRed,Brushes.LightGreen,Brushes.DarkGreen,Brushes.DarkRed));

                
			}
		}
        #endregion
		
		private void mouseUpEvent(object sender, System.Windows.Input.MouseEventArgs e)
		{
			MouseUpTime = DateTime.Now;
		}
		
		#region OnAccountItemUpdate
		protected override void OnAccountItemUpdate(Account account, AccountItem accountItem, double value)
		{
			// Runs only on unrealized profit updates and stops doing anything once StopTrading is
			// set, so the limits fire on price moves while a position is open. Example: baseline
			// realized -200, realized now -300, unrealized -2300 gives -2300 - 300 + 200 = -2400.
			if (accountItem == AccountItem.UnrealizedProfitLoss && !StopTrading)
			{
				accountPnL = (value + account.Get(AccountItem.RealizedProfitLoss, Cbi.Currency.UsDollar)) - RealizedPnLOnStartup;
				
				
				if (ShowPnLTextonChart != false)
				{
					try
					{
						// The running account figure is shown only when an account limit is in
						// use.
						if (UseMaxAccountLoss != false || UseMaxAccountProfit != false)
						{
							myText = "MASTER ACCOUNT PNL $";
							// The three branches cover positive, negative and zero. "#.##" prints
							// nothing before the point for values under one, so 0.5 shows as ".5",
							// and an exact zero gets its own "0" text.
							if (accountPnL > 0)
							{
								Draw.TextFixed(this, "AccountPnL", myText + accountPnL.ToString("#.##"), NinjaTrader.NinjaScript.DrawingTools.TextPosition.BottomLeft, Brushes.Lime, myFont, Brushes.Transparent, Brushes.Transparent, 100);
							}
							if (accountPnL < 0)
							{
								Draw.TextFixed(this, "AccountPnL", myText + accountPnL.ToString("#.##"), NinjaTrader.NinjaScript.DrawingTools.TextPosition.BottomLeft, Brushes.Brown, myFont, Brushes.Transparent, Brushes.Transparent, 100);
							}
							if (accountPnL == 0)
							{
								Draw.TextFixed(this, "AccountPnL", myText + "0", NinjaTrader.NinjaScript.DrawingTools.TextPosition.BottomLeft, Brushes.GhostWhite, myFont, Brushes.Transparent, Brushes.Transparent, 100);
							}
						}
					}
					catch (Exception e)
					{
						Print(e);
					}
				}
				
				// Same sum as accountPnL, compared with the negated limit. With MaxAccountLoss
				// 2500, -2400 does not trigger, but unrealized -2450 gives -2550 and does.
				if (UseMaxAccountLoss != false && value + account.Get(AccountItem.RealizedProfitLoss, Cbi.Currency.UsDollar) - RealizedPnLOnStartup < -this.MaxAccountLoss)
				{	
					
					// Walks every strategy running on the account and stops each instance with
					// this name, this one included, so one chart's limit stops them all.
					foreach (StrategyBase NamedStrategy in Account.Strategies)
					{
						if (NamedStrategy != null && NamedStrategy.Name == "SniperSlingshot")
						{
							SniperSlingshot currentStrategy = NamedStrategy as SniperSlingshot;
							
							// Drawn on this strategy's chart, once for each matching instance,
							// replacing the running figure under the same tag.
							Draw.TextFixed(this, "AccountPnL", "ACCOUNT PNL LIMITS HIT", NinjaTrader.NinjaScript.DrawingTools.TextPosition.BottomLeft, Brushes.Red, myFont, Brushes.Transparent, Brushes.Transparent, 100);
							
							currentStrategy.StopTradingMethod();   
						}
					}
					Log("Maximum Account Loss reached. Exiting all positions", LogLevel.Information);
				}
				
				// Mirror of the loss check: the same sum must rise strictly above
				// MaxAccountProfit, and the result is the same account-wide stop.
				if (UseMaxAccountProfit != false && value + account.Get(AccountItem.RealizedProfitLoss, Cbi.Currency.UsDollar) - RealizedPnLOnStartup > this.MaxAccountProfit)
				{
					foreach (StrategyBase NamedStrategy in Account.Strategies)
					{
						if (NamedStrategy != null && NamedStrategy.Name == "SniperSlingshot")
						{
							SniperSlingshot currentStrategy = NamedStrategy as SniperSlingshot;
							
							Draw.TextFixed(this, "AccountPnL", "ACCOUNT PNL LIMITS HIT", NinjaTrader.NinjaScript.DrawingTools.TextPosition.BottomLeft, Brushes.Green, myFont, Brushes.Transparent, Brushes.Transparent, 100);
							
							currentStrategy.StopTradingMethod();
						}
					}
					Log("Maximum Account Profit reached. Exiting all positions", LogLevel.Information);
				}
			}
		}
		#endregion
		
		#region Room2Target Filters
		/// <summary>
		/// Only levels at or above the close can block a long. It fails when close plus the first
		/// target distance passes such a level. Example: close 100, TickSize 0.25, target 19 ticks
		/// gives 104.75, so a level at 103 blocks the trade and one at 105 does not.
		/// </summary>
		private bool checkRoomforTargetPullbackEntryLong()
		{
			// A level equal to the close counts as above it, so it blocks any target of at least
			// one tick.
			if(CurrentDayOHL().CurrentHigh[0] >= Close[0] && Close[0] + (Entry1ProfitTarget * TickSize) > CurrentDayOHL().CurrentHigh[0])
			{
				return false;
			}
			
			if(CurrentDayOHL().CurrentLow[0] >= Close[0] && Close[0] + (Entry1ProfitTarget * TickSize) > CurrentDayOHL().CurrentLow[0])
			{
				return false;
			}
			
			if(VWAP81978().PlotVWAP[0] >= Close[0] && Close[0] + (Entry1ProfitTarget * TickSize) > VWAP81978().PlotVWAP[0])
			{
				return false;
			}
			
			// The initial balance levels are each read from an indicator built with the same
			// arguments, so the checks share one set of levels.
			if(SniperMultipleLevel(Brushes.Tan,0,Brushes.Tan,0).IBExtLow[0] >= Close[0] && Close[0] + (Entry1ProfitTarget * TickSize) > SniperMultipleLevel(Brushes.Tan,0,Brushes.Tan,0).IBExtLow[0])
			{
				return false;
			}
			
			if(SniperMultipleLevel(Brushes.Tan,0,Brushes.Tan,0).IBExtHigh[0] >= Close[0] && Close[0] + (Entry1ProfitTarget * TickSize) > SniperMultipleLevel(Brushes.Tan,0,Brushes.Tan,0).IBExtHigh[0])
			{
				return false;
			}
			
			if(SniperMultipleLevel(Brushes.Tan,0,Brushes.Tan,0).IBHigh[0] >= Close[0] && Close[0] + (Entry1ProfitTarget * TickSize) > SniperMultipleLevel(Brushes.Tan,0,Brushes.Tan,0).IBHigh[0])
			{
				return false;
			}
			
			if(SniperMultipleLevel(Brushes.Tan,0,Brushes.Tan,0).IBLow[0] >= Close[0] && Close[0] + (Entry1ProfitTarget * TickSize) > SniperMultipleLevel(Brushes.Tan,0,Brushes.Tan,0).IBLow[0])
			{
				return false;
			}
			
			// The 200 EMA on the primary bars is the last level checked. The trade passes only if
			// none of the eight levels falls inside the target distance.
			if(EMA(200)[0] >= Close[0] && Close[0] + (Entry1ProfitTarget * TickSize) > EMA(200)[0])
			{
				return false;
			}
			
			return true;
		}
		
		
		/// <summary>
		/// Mirror of the long check: only levels at or below the close count. It fails when close
		/// minus the target distance drops under such a level. Example: close 100, 19 ticks of 0.25
		/// gives 95.25, so a level at 96 blocks the trade and one at 95 does not.
		/// </summary>
		private bool checkRoomforTargetPullbackEntryShort()
		{
			if(CurrentDayOHL().CurrentHigh[0] <= Close[0] && Close[0] - (Entry1ProfitTarget * TickSize) < CurrentDayOHL().CurrentHigh[0])
			{
				return false;
			}
			
			if(CurrentDayOHL().CurrentLow[0] <= Close[0] && Close[0] - (Entry1ProfitTarget * TickSize) < CurrentDayOHL().CurrentLow[0])
			{
				return false;
			}
			
			if(VWAP81978().PlotVWAP[0] <= Close[0] && Close[0] - (Entry1ProfitTarget * TickSize) < VWAP81978().PlotVWAP[0])
			{
				return false;
			}
			
			if(SniperMultipleLevel(Brushes.Tan,0,Brushes.Tan,0).IBExtLow[0] <= Close[0] && Close[0] - (Entry1ProfitTarget * TickSize) < SniperMultipleLevel(Brushes.Tan,0,Brushes.Tan,0).IBExtLow[0])
			{
				return false;
			}
			
			if(SniperMultipleLevel(Brushes.Tan,0,Brushes.Tan,0).IBExtHigh[0] <= Close[0] && Close[0] - (Entry1ProfitTarget * TickSize) < SniperMultipleLevel(Brushes.Tan,0,Brushes.Tan,0).IBExtHigh[0])
			{
				return false;
			}
			
			if(SniperMultipleLevel(Brushes.Tan,0,Brushes.Tan,0).IBHigh[0] <= Close[0] && Close[0] - (Entry1ProfitTarget * TickSize) < SniperMultipleLevel(Brushes.Tan,0,Brushes.Tan,0).IBHigh[0])
			{
				return false;
			}
			
			if(SniperMultipleLevel(Brushes.Tan,0,Brushes.Tan,0).IBLow[0] <= Close[0] && Close[0] - (Entry1ProfitTarget * TickSize) < SniperMultipleLevel(Brushes.Tan,0,Brushes.Tan,0).IBLow[0])
			{
				return false;
			}
			
			if(EMA(200)[0] <= Close[0] && Close[0] - (Entry1ProfitTarget * TickSize) < EMA(200)[0])
			{
				return false;
			}

			return true;
		}
		
		private bool checkRoomforUniversalTargetLong()
		{
			
			return true;
			
			
		}
		private bool checkRoomforUniversalTargetShort()
		{
			
			
			return true;
		}
		#endregion
	}
}
