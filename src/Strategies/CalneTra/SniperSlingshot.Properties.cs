/*
 * Attaches and detaches the strategy's extra Chart Trader controls as chart tabs change, and
 * declares the strategy's user-editable settings. TabChangedHandler reacts to a tab selection
 * change, stores the new tabItem and chartTab, then asks TabSelected whether the tab holding this
 * strategy's ChartControl is the selected one; that answer picks InsertWPFControls or
 * RemoveWPFControls. The panelActive flag is state shared by both paths, and removal does nothing
 * while it is false. The properties carry NinjaScriptProperty and Display attributes that give
 * each one a label, group and position in the strategy's settings grid. Each Brush setting is
 * paired with a hidden string property so the color can be written to and read from XML.
 */
#region Using declarations
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Media;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Tools;
using NinjaTrader.Gui.Chart;
using NinjaTrader.Gui.SuperDom;

using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.Indicators;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using System.Windows;
using System.Windows.Controls;

using Brushes = System.Windows.Media.Brushes;
using Brush = System.Windows.Media.Brush;
using TextAlignment = System.Windows.TextAlignment;
using Rectangle = System.Windows.Shapes.Rectangle;

#endregion

namespace NinjaTrader.NinjaScript.Strategies.CalneTra
{
	public partial class SniperSlingshot : Strategy
	{	
		
		//==================== Wpf objects ================	
		
		protected void RemoveWPFControls()
		{
			// Guard clause: when the panel is already detached the method returns before touching
			// chartTraderGrid, so a second call in a row changes nothing.
			if (!panelActive)
				return;
						
			// Remove buttons and the top row
			if (lowerButtonsGrid != null)
			{
				// The button grid is taken out of chartTraderGrid first, and then the row that was
				// added to hold it. When lowerButtonsGrid is null, neither is touched, but
				// panelActive is still cleared below.
				chartTraderGrid.Children.Remove(lowerButtonsGrid);				
				// The row definition is removed along with the grid so the Chart Trader layout
				// loses the row below bid/ask that held the buttons.
				chartTraderGrid.RowDefinitions.Remove(addedRowBelowBidAsk);				
			}
			
			// Marks the panel as detached, so the guard at the top returns early on later calls
			// until something sets the flag true again.
			panelActive = false;
		}
		
		/// <summary>
		/// Returns true when the tab whose ChartTab hosts this strategy's ChartControl is the
		/// window's selected tab, and false otherwise, including when no tab hosts it.
		/// </summary>
		private bool TabSelected()
		{
			// Starts false, and the loop can only switch it to true, so a window with no matching
			// tab yields false.
			bool isTabSelected = false;
			// The loop does not stop at the first match; the result is true if any matching tab is
			// also the selected item.
			foreach (TabItem tab in chartWindow.MainTabControl.Items)
			{
				// Both conditions must hold: the tab must hold this chart, and it must be the one
				// selected in MainTabControl.
				if ((tab.Content as ChartTab).ChartControl == ChartControl)
					if (tab == chartWindow.MainTabControl.SelectedItem)
						isTabSelected = true;
			}
			return isTabSelected;
		}
		
		/// <summary>
		/// Runs when the chart window's tab selection changes and decides whether the extra
		/// controls should be shown for the current tab.
		/// </summary>
		private void TabChangedHandler(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			// An empty AddedItems means nothing newly selected, so there is no tab to test and the
			// current panel state is left alone.
			if (e.AddedItems.Count <= 0)
				return;

			// Only the first added item is used, and the result is stored in the tabItem field
			// rather than a local variable.
			tabItem = e.AddedItems[0] as System.Windows.Controls.TabItem;

			// A selection item that is not a TabItem ends the handler with no change to the
			// controls.
			if (tabItem == null)
				return;

			// The tab's content must be a ChartTab; other content also ends the handler early
			// through the check below.
			chartTab = tabItem.Content as ChartTab;

			if (chartTab == null)
				return;
			
			// Example: the user switches from this chart's tab to another chart tab in the same
			// window; TabSelected finds this chart's tab is no longer the selected one, so the
			// controls are removed. Switching back returns true and they are inserted again.
			if (TabSelected())
				InsertWPFControls();
			else
				RemoveWPFControls();
			
		}
		
		//==========================================================================
		
		//1.0 Trend Parameters

		#region Fully Auto Parameters 
		

		public override string DisplayName
		{
			// Fixed text returned as the strategy's display name, in place of the class name.
			get {return "Sniper-Slingshot-V29";}
		}
		
		/// <summary>
		/// Stored as an int rather than a bool; the property grid shows it under the Parameters
		/// group at position 6.
		/// </summary>
		[NinjaScriptProperty]	
		[Display(Name="Full Auto Trading", Order=6, GroupName="Parameters")]
		private int FullAuto {get; set;}
		#endregion
		
		#region Trend Exit settings
		/// <summary>
		/// Switches the trailing-bar exit on or off; the bar count it goes with is the next
		/// setting.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Trailing Bar Exit", Order=1, GroupName="1.1 Trend Exit Settings")]
		private bool 			TrailingBarExitEnabled {get; set;}
		
		/// <summary>
		/// The number of bars used by the trailing-bar exit. No Range attribute is set, so zero or
		/// negative values can be entered.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Trailing Bar Exit (# Bars)", Order=2, GroupName="1.1 Trend Exit Settings")]
		private int 			RunnerTradeTrailingExitBars {get; set;}
		#endregion
		
		#region Trend 1 (contract qty1) Parameters
		/// <summary>
		/// Quantity, stop loss and profit target for the first entry are plain ints with no Range
		/// limits, grouped under 2.0.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Entry 1 Qty", Order=5, GroupName="2.0 Entry 1 Settings")]
		public int Entry1Qty {get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="Entry 1 Stop Loss", Order=6, GroupName="2.0 Entry 1 Settings")]
		public int Entry1StopLoss {get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="Entry 1 Profit Target", Order=7, GroupName="2.0 Entry 1 Settings")]
		public int Entry1ProfitTarget {get; set;}
		
		/// <summary>
		/// Shares the label "Entry 1 Qty" with the setting above; the two are told apart in the
		/// grid only by their group, 2.1 versus 2.0.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Entry 1 Qty", Order=11, GroupName="2.1 Entry 1 Settings (Explosion Entry)")]
		public int Entry1bQty {get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="Entry 1 Stop Loss", Order=12, GroupName="2.1 Entry 1 Settings (Explosion Entry)")]
		public int Entry1bStopLoss {get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="Entry 1 Profit Target", Order=13, GroupName="2.1 Entry 1 Settings (Explosion Entry)")]
		public int Entry1bProfitTarget {get; set;}

				
		#endregion
		
		
		#region Contract runner (Qty3) Parameters
		/// <summary>
		/// Range(1, int.MaxValue) makes the settings grid reject a runner quantity below 1.
		/// </summary>
		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="Entry 2 (Runner) Qty", Order=21, GroupName="2.2 Entry 2 (Runner) Settings")]
		public int RunnerTradeQty //runner trade
		{get; set;}
		
		/// <summary>
		/// The runner's stop loss is labelled Entry 2 in the grid but named Entry3 in code; the
		/// label and the name refer to the same value.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Entry 2 (Runner) Stop Loss", Order=22, GroupName="2.2 Entry 2 (Runner) Settings")]
		public int Entry3StopLoss
		{get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="Entry 2 (Runner ) Profit Target", Order=23, GroupName="2.2 Entry 2 (Runner) Settings")]
		private int Entry3ProfitTarget
		{get; set;}
		
		#endregion
		
		#region Breakeven Exit 
		
		/// <summary>
		/// Turns breakeven on when the first profit target is reached; the tick count for it is the
		/// next setting.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Breakeven on 1stTarget", Order=1, GroupName="3.0 Breakeven Exit Settings (1st profit Target)")]
		public bool EnableBreakevenon1stTarget {get; set;}
		
		/// <summary>
		/// The breakeven tick count has no Range limit, so zero or negative values are accepted by
		/// the grid.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Breakeven Ticks", Order=2, GroupName="3.0 Breakeven Exit Settings (1st profit Target)")]
		public int BreakevenTicksafter1stTarget {get; set;}
		
		#endregion
		
		#region Trade Direction
		
		/// <summary>
		/// Separate switches for long and short trades, so both, either one or neither can be
		/// enabled.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Trade Long", Order=1, GroupName="Trade Direction")]
		private bool TradeLong {get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="Trade Short", Order=2, GroupName="Trade Direction")]
		private bool TradeShort {get; set;}
		#endregion
		
		#region SNR Add
		
		/// <summary>
		/// Shown in group 4.0 at Order 0, the same group and position as the multiply switch
		/// further down.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Use Stop and Reverse", Order=0, GroupName="4.0 Stop and Reverse Multiply")]
		private bool StopandReverseEnabled {get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="Opposite bar close SR", Order=1, GroupName="4.0 Stop and Reverse Multiply")]
		public bool OppositebarcloseSR {get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="Opposite 3rd bar trigger", Order=2, GroupName="4.0 Stop and Reverse Multiply")]
		public bool Opposite3rdbartrigger {get; set;}		
		
		[NinjaScriptProperty]
		[Display(Name="Wait for Next Valid Trade", Order=3, GroupName="4.0 Stop and Reverse Multiply")]
		public bool StopAndReverseWaitForNextValidTrade {get; set;}
		
		#endregion
		
		#region SNR Multiply
		
		[NinjaScriptProperty]
		[Display(Name="Use Stop & Reverse Multiply", Order=0, GroupName="4.0 Stop and Reverse Multiply")]
		public bool StopandReverseDynamicEnabled
		{ get; set; }
		
		/// <summary>
		/// A double, so fractional multipliers can be entered; no Range attribute bounds it.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Stop & Reverse Multiplier", Order=11, GroupName="4.0 Stop and Reverse Multiply")]
		public double StopandReverseDynamicMultiplier
		{ get; set; }

		/// <summary>
		/// Caps the number of multiply attempts; no lower bound is declared.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Max # Attempts to Mulitply", Order=15, GroupName="4.0 Stop and Reverse Multiply")]
		public int StopandReverseDynamicMaxAttempts
		{ get; set; }		
	
		/// <summary>
		/// Tick count to take off the first profit target after a stop/reverse; the repeat count
		/// for it follows.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="# Of Ticks to reduce (1st profit Target) after stop/reverse", Order=17, GroupName="4.0 Stop and Reverse Multiply")]
		private int StopandReverseDynamicProfitTargetModificationTickstoreduce
		{ get; set; }			
				
		[NinjaScriptProperty]
		[Display(Name="Repeat # of Times in each trading sequence", Order=18, GroupName="4.0 Stop and Reverse Multiply")]
		private int StopandReverseDynamicProfitTargetModificationMaxAttempts
		{ get; set; }

		
		#endregion
		
		#region SNR Add
		
		/// <summary>
		/// The adding variant of stop/reverse is in its own group, 4.1, with its own wait flag,
		/// contract counts and attempt cap.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Use Stop & Reverse Add", Order=0, GroupName="4.1 Stop and Reverse Adding")]
		public bool StopAndReverseAdditionEnabled
		{ get; set; }
		
		[NinjaScriptProperty]
		[Display(Name="Wait for Next Valid Trade", Order=1, GroupName="4.1 Stop and Reverse Adding")]
		public bool StopAndReverseWaitForNextValidTrade2 {get; set;}
		
		/// <summary>
		/// Separate add counts for the first entry and the runner entry.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Contracts to add on each stop/reverse First Entry", Order=4, GroupName="4.1 Stop and Reverse Adding")]
		public int StopAndReverseContractstoAdd1
		{ get; set; }
		
		[NinjaScriptProperty]
		[Display(Name="Contracts to add on each stop/reverse Runner Entry", Order=5, GroupName="4.1 Stop and Reverse Adding")]
		public int StopAndReverseContractstoAdd2
		{ get; set; }

		[NinjaScriptProperty]
		[Display(Name="Max # of Attempts to Add", Order=6, GroupName="4.1 Stop and Reverse Adding")]
		public int StopandReverseAdditionMaxAttempts
		{ get; set; }
		#endregion
		
		#region Filter  
		
		/// <summary>
		/// Range(1, int.MaxValue) keeps this at least 1 in the grid.
		/// </summary>
		[NinjaScriptProperty]
    	[Range(1, int.MaxValue)]
		[Display(Name="ExplosionMaxTradesperLeg", Order=5, GroupName="5.0 Filter settings")]
		private int ExplosionMaxTradesperLeg {get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="Choppy MarketFilter", Order=6, GroupName="5.0 Filter settings")]
		public bool ChoppyMarketFilter {get; set;}
		
		/// <summary>
		/// Labelled Volatility Filter in the grid, while the code name is ADXFilter; its threshold
		/// is ADXFilterMinimum.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Volatility Filter", Order=7, GroupName="5.0 Filter settings")]
		public bool ADXFilter {get; set;}
		
		/// <summary>
		/// An int in the filter group at Order 18, with no declared range.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="AutoTrailFilter", Order=18, GroupName="5.0 Filter settings")]
		public int	AutoTrailFilter {get; set;}
		
		/// <summary>
		/// Order 0 puts this first in the 5.0 filter group.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Use Trend HTF Filter", Order=0, GroupName="5.0 Filter settings")]
		private bool UseTrendHTFFilter {get; set;}
	
		/// <summary>
		/// Threshold for the volatility filter; no Range attribute, so any int can be entered.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Volatility Minimum", Order=16, GroupName="5.0 Filter settings")]
		public int ADXFilterMinimum {get; set;}
	
		/// <summary>
		/// An int in the filter group at Order 5, the same position as ExplosionMaxTradesperLeg.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="SlingShot EMA Volume", Order=5, GroupName="5.0 Filter settings")]
		private int SlingShotEMAVolume {get; set;}
		
		/// <summary>
		/// Level filter switch in group 5.0 at Order 26.
		/// </summary>
		[NinjaScriptProperty]	
		[Display(Name="Level Filter", Order=26, GroupName="5.0 Filter settings")]
		public bool LevelFilter {get; set;}
		#endregion
		
		
		#region Visuals
		/// <summary>
		/// Trend-line visibility, colors and widths are grouped under 5.1.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Show Trend Lines", Order=1, GroupName="5.1 Trend Lines")]
		public bool ShowTrendLines {get; set;}
	
		/// <summary>
		/// XmlIgnore keeps the Brush itself out of XML, because its value is carried by the string
		/// property that follows.
		/// </summary>
		[NinjaScriptProperty]
		[XmlIgnore]
		[Display(Name="Upper Trendline Color", Order=5, GroupName="5.1 Trend Lines")]
		private Brush UpperTrendlineColor { get; set; }
		
		/// <summary>
		/// Browsable(false) hides this string from the grid. Its getter turns the brush into text
		/// with Serialize.BrushToString, and its setter rebuilds the brush with
		/// Serialize.StringToBrush when settings are loaded.
		/// </summary>
		[Browsable(false)]
		public string UpperTrendlineColorSerializable
		{
			get { return Serialize.BrushToString(UpperTrendlineColor); }
			set { UpperTrendlineColor = Serialize.StringToBrush(value); }		
		}
		
		/// <summary>
		/// Range(1, int.MaxValue) makes the smallest width that can be entered 1.
		/// </summary>
		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="Upper Trendline Width", Order=6, GroupName="5.1 Trend Lines")]
		private int UpperTrendlineWidth {get; set;}
		
		/// <summary>
		/// Same Brush-plus-hidden-string pairing as the upper trendline color.
		/// </summary>
		[NinjaScriptProperty]
		[XmlIgnore]
		[Display(Name="Lower Trendline color", Order=8, GroupName="5.1 Trend Lines")]
		private Brush LowerTrendlineColor { get; set; }
		
		/// <summary>
		/// Converts LowerTrendlineColor to and from text for XML, in the same way as the upper
		/// color.
		/// </summary>
		[Browsable(false)]
		public string LowerTrendlineColorSerializable
		{
			get { return Serialize.BrushToString(LowerTrendlineColor); }
			set { LowerTrendlineColor = Serialize.StringToBrush(value); }		
		}
		
		/// <summary>
		/// Same lower bound of 1 as the upper width.
		/// </summary>
		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="Lower Trendline Width", Order=9, GroupName="5.1 Trend Lines")]
		private int LowerTrendlineWidth {get; set;}
		
		/// <summary>
		/// The two band values are each held at 1 or above by Range; nothing declared links high
		/// and low to each other.
		/// </summary>
		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="High Value", Order=1, GroupName="5.2 Trend Band Filter Settings")]
		private int WMAHighValue {get; set;}
		
		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="Low Value", Order=2, GroupName="5.2 Trend Band Filter Settings")]
		private int WMALowValue {get; set;}
		
		/// <summary>
		/// Visibility switch for the trend band, in group 5.2.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Show Trend Band", Order=4, GroupName="5.2 Trend Band Filter Settings")]
		public bool ShowTrendBand {get; set;}
		
		#endregion
		
		#region news event filter
		
		/// <summary>
		/// One switch labelled as covering both the news filter and the market-open filter.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="News & Market Open filter", Order=2, GroupName="5.3 Market Open and News Event Settings")]
		public bool NewsFilterEnabled {get; set;}

		
		/// <summary>
		/// The news-time color is excluded from XML and carried by NewsTimeColorSerializable.
		/// </summary>
		[NinjaScriptProperty]
		[XmlIgnore]
		[Display(Name="News Time Color", Order=4, GroupName="5.3 Market Open and News Event Settings")]
		private Brush NewsTimeColor {get; set;}
		
		/// <summary>
		/// Hidden string form of NewsTimeColor, built with the same Serialize helpers.
		/// </summary>
		[Browsable(false)]
		public string NewsTimeColorSerializable
		{
			get { return Serialize.BrushToString(NewsTimeColor); }
			set { NewsTimeColor = Serialize.StringToBrush(value); }		
		}

		
		/// <summary>
		/// A double with no Range attribute, listed at Order 3, ahead of the color at Order 4.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="News Time Opacity", Order=3, GroupName="5.3 Market Open and News Event Settings")]
		private double NewsTimeOpacity {get; set;}	
		#endregion
		
		
		#region Max Loss/Profit Controls 
		#region Daily Profit and Loss Controls on Autotrader instrument
		/// <summary>
		/// The use flags and the limits are separate settings; a limit is kept even when its flag
		/// is off.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="UseMaxDailyProfit", Order=13, GroupName="6.0 Daily Maxx profit & Maxx loss Settings (Apply to single trade and one instrument)")]
		public bool UseMaxDailyProfit
		{get; set;}
	
		[NinjaScriptProperty]
		[Display(Name="UseMaxDailyLoss", Order=14, GroupName="6.0 Daily Maxx profit & Maxx loss Settings (Apply to single trade and one instrument)")]
		public bool UseMaxDailyLoss
		{get; set;}
		
		/// <summary>
		/// Range(1, int.MaxValue) stops the daily profit limit from being set to 0 or below in the
		/// grid.
		/// </summary>
		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="MaxDailyProfit", Order=16, GroupName="6.0 Daily Maxx profit & Maxx loss Settings (Apply to single trade and one instrument)")]
		public int MaxDailyProfit
		{get; set;}
		
		/// <summary>
		/// Same lower bound of 1 for the daily loss limit.
		/// </summary>
		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="MaxDailyLoss", Order=17, GroupName="6.0 Daily Maxx profit & Maxx loss Settings (Apply to single trade and one instrument)")]
		public int MaxDailyLoss
		{get; set;}
		
		#endregion
		
		#region Total Account Profit and Loss Controls
		/// <summary>
		/// Group 7.0 repeats the 6.0 layout of two flags and two limits at Orders 13, 14, 16 and
		/// 17, labelled for the whole account.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Use Max Account Profit", Order=13, GroupName="7.0 Master Account Daily profit/Loss Risk Settings (apply to whole Trading account with multiple trading instruments)")]
		public bool UseMaxAccountProfit
		{get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="Use Max Account Loss", Order=14, GroupName="7.0 Master Account Daily profit/Loss Risk Settings (apply to whole Trading account with multiple trading instruments)")]
		public bool UseMaxAccountLoss
		{get; set;}
		
		/// <summary>
		/// Account-level limits are also held at 1 or above.
		/// </summary>
		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="Max Account Profit", Order=16, GroupName="7.0 Master Account Daily profit/Loss Risk Settings (apply to whole Trading account with multiple trading instruments)")]
		public int MaxAccountProfit
		{get; set;}
		
		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="Max Account Loss", Order=17, GroupName="7.0 Master Account Daily profit/Loss Risk Settings (apply to whole Trading account with multiple trading instruments)")]
		public int MaxAccountLoss
		{get; set;}
		#endregion
		
		#endregion
		
		
		#region Trading Time Filter
		/// <summary>
		/// Switch for the trading-time window set by the two times below.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="UseTimeFilter", Order=6, GroupName="8.0 Trading Time Start & Stop Settings")]
		public bool UseTimeFilter
		{get; set;}
		
		/// <summary>
		/// TimeEditorKey gives a time picker in the grid for this DateTime value.
		/// </summary>
		[NinjaScriptProperty]
		[PropertyEditor("NinjaTrader.Gui.Tools.TimeEditorKey")]
		[Display(Name="StartTradingTime", Order=7, GroupName="8.0 Trading Time Start & Stop Settings")]
		public DateTime StartTradingTime
		{ get; set; }

		/// <summary>
		/// Same time editor for the end of the window.
		/// </summary>
		[NinjaScriptProperty]
		[PropertyEditor("NinjaTrader.Gui.Tools.TimeEditorKey")]
		[Display(Name="EndTradingTime", Order=8, GroupName="8.0 Trading Time Start & Stop Settings")]
		public DateTime EndTradingTime
		{ get; set; }

		
		#endregion
		
		#region PnL Display 
		
		/// <summary>
		/// SimpleFont setting for the top-left text, at Order 210, so it comes after the other PnL
		/// Display items.
		/// </summary>
		[NinjaScriptProperty]
				[Display(Name="Text Font", Description="Choose the font Name, size and style for the displaying of the top left text", Order=210, GroupName="PnL Display")]
				private SimpleFont myFont { get; set; }
				
				[NinjaScriptProperty]
				[Display(Name="Show PnL Text on Chart", Order=1, GroupName="PnL Display")]
				public bool ShowPnLTextonChart { get; set; }

				/// <summary>
				/// An int font size with no declared range.
				/// </summary>
				[NinjaScriptProperty]
				[Display(Name="PnL Font Size", Order=2, GroupName="PnL Display")]
				public int PnLFontSize { get; set; }
		#endregion	
		
		#region Parameters Class
		

		/// <summary>
		/// Four separate HTF switches; the labels show x2 to x5, and each is a plain bool.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="UseHTF1 (x2)", Order=21, GroupName="Parameters")]
		private bool UseHTF1
		{get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="UseHTF2 (x3)", Order=22, GroupName="Parameters")]
		private bool UseHTF2
		{get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="UseHTF3 (x4)", Order=23, GroupName="Parameters")]
		private bool UseHTF3
		{get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="UseHTF4 (x5)", Order=24, GroupName="Parameters")]
		private bool UseHTF4
		{get; set;}
		
        /// <summary>
        /// A double with no Range attribute.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name="Background Color Opacity", Order=100, GroupName="Parameters")]
        public double BackgroundColorOpacity { get; set; }

        /// <summary>
        /// Uptrend and downtrend colors use the same Brush-plus-hidden-string pairing as the
        /// trendline colors.
        /// </summary>
        [NinjaScriptProperty]
        [XmlIgnore]
        [Display(Name="Uptrend Background Color", Order=101, GroupName="Parameters")]
        public Brush UptrendBackgroundColor { get; set; }

        /// <summary>
        /// Hidden string form of UptrendBackgroundColor, converted with Serialize.BrushToString and
        /// StringToBrush.
        /// </summary>
        [Browsable(false)]
        public string UptrendBackgroundColorSerializable
        {
            get { return Serialize.BrushToString(UptrendBackgroundColor); }
            set	{ UptrendBackgroundColor = Serialize.StringToBrush(value); }
        }

        [NinjaScriptProperty]
        [XmlIgnore]
        [Display(Name="Downtrend Background Color", Order=102, GroupName="Parameters")]
        public Brush DowntrendBackgroundColor { get; set; }

        /// <summary>
        /// Hidden string form of DowntrendBackgroundColor, converted the same way.
        /// </summary>
        [Browsable(false)]
        public string DowntrendBackgroundColorSerializable
        {
            get { return Serialize.BrushToString(DowntrendBackgroundColor); }
            set { DowntrendBackgroundColor = Serialize.StringToBrush(value); }
        }
        //==============================
        
        [NinjaScriptProperty]
        [Display(Name="Show Backtesting Data", Order=2, GroupName="Parameters")]
        public bool IsBacktesting { get; set; }
        #endregion
		
		#region Entry Selection and Parameters
		
        /// <summary>
        /// Every Auto A entry switch uses Order 2, so the grid cannot sort them by position within
        /// the group.
        /// </summary>
        [NinjaScriptProperty]
		[Display(Name="Explosion Entry", Order=2, GroupName="Auto A Entry")]
		public bool ExplosionEntryEnabled {get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="Volatilty Crusher", Order=2, GroupName="Auto A Entry")]
		public bool VolatilityCrusherEnabled {get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="Momentum Entry", Order=2, GroupName="Auto A Entry")]
		public bool MomentumEntry {get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="Extreme Bounce", Order=2, GroupName="Auto A Entry")]
		public bool ExtremeBounce {get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="Volatility OB", Order=2, GroupName="Auto A Entry")]
		public bool VolatilityOBEnabled {get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="TrendChange", Order=2, GroupName="Auto A Entry")]
		public bool TrendChangeEnabled {get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="VADExtreme", Order=2, GroupName="Auto A Entry")]
		public bool VADExtremeEnabled {get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="ExtendedWM", Order=2, GroupName="Auto A Entry")]
		public bool ExtendedWMEnabled {get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="ShortWM", Order=2, GroupName="Auto A Entry")]
		public bool ShortWMEnabled {get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="DoubleDivergence", Order=2, GroupName="Auto A Entry")]
		public bool DoubleDivergenceEnabled {get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="OBOS", Order=2, GroupName="Auto A Entry")]
		public bool OBOSEnabled {get; set;}
		
		[NinjaScriptProperty]
		[Display(Name="HD Entry", Order=2, GroupName="Auto A Entry")]
		public bool HDEntryEnabled {get; set;}   
		
		[NinjaScriptProperty]
		[Display(Name="Pullback", Order=2, GroupName="Auto A Entry")]
		public bool PullbackEnabled {get; set;}

		/// <summary>
		/// An int placed in the Parameters group rather than with the entry switches.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="MEEntryEnabled", Order=2, GroupName="Parameters")]
		private int MEEntryEnabled {get; set;}

		/// <summary>
		/// Switch for Auto C, with the 2nd Bar Entry option beside it.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Auto C", Order=1, GroupName="Auto C Entry")]
		public bool AutoCEnabled {get; set;}

		[NinjaScriptProperty]
		[Display(Name="2nd Bar Entry", Order=2, GroupName="Auto C Entry")]
		public bool SecondBarEntry {get; set;}

		/// <summary>
		/// An int rather than a bool, the first item of the EMA Crossover group; the fast and slow
		/// periods follow.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="EMA Crossover", Order=1, GroupName="EMA Crossover Entry")]
		private int EMACrossoverEntryNumber {get; set;}

		/// <summary>
		/// No Range attribute, so nothing in the grid requires the fast period to be shorter than
		/// the slow one.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Fast EMA", Order=2, GroupName="EMA Crossover Entry")]
		public int FastEMAPeriod {get; set;}

		[NinjaScriptProperty]
		[Display(Name="Slow EMA", Order=4, GroupName="EMA Crossover Entry")]
		public int SlowEMAPeriod {get; set;}

		[NinjaScriptProperty]
		[Display(Name="Add Extra Contracts", Order=6, GroupName="EMA Crossover Entry")]
		private bool AddExtraContractsAutoD {get; set;}

		/// <summary>
		/// Contract count for the setting labelled S&amp;R in this group; an int with no declared
		/// range.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Add # of Contracts (S&R)", Order=7, GroupName="EMA Crossover Entry")]
		public int NumberofcontractsAutoD {get; set;}

		/// <summary>
		/// Band crossover has an on/off switch and an extra-contracts flag, but no contract count
		/// of its own.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name="Band Crossover Entry", Order=1, GroupName="Band Crossover Entry")]
		private bool BandCrossoverEntryEnabled {get; set;}

		[NinjaScriptProperty]
		[Display(Name="Add Extra Contracts", Order=3, GroupName="Band Crossover Entry")]
		private bool AddExtraContractsAutoE {get; set;}
		
        #endregion
	}	
}
