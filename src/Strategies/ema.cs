/*
 * Trades one instrument around a moving average of period Ema20. On each closed primary bar inside
 * the TimeOpen–Timeclose window, it goes long when the close clears the EMASlopeColor line by
 * Umbralup and short when the close falls below it by UmbralDown. Trend records the side of the
 * last entry so a signal is not re-sent while holding, and an opposite signal reverses the
 * position. A separate EMA of the same period drives exits. OnStateChange must reach DataLoaded
 * before OnBarUpdate can read either indicator.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using NinjaTrader.Cbi;
using NinjaTrader.Gui;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.Indicators;

namespace NinjaTrader.NinjaScript.Strategies
{
	public class ema : Strategy
	{
		private bool DaysOk;
		/// <summary>
		/// Side of the last entry sent: 0 none, 2 long, 1 short. Each entry block fires from only
		/// one value, so a long signal while Trend is 2 sends nothing.
		/// </summary>
		private int Trend;
		private NinjaTrader.NinjaScript.Indicators.EMASlopeColor EMASlopeColor1;
		private NinjaTrader.NinjaScript.Indicators.EMA EMA1;
		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description											= @"Enter the description for your new custom Strategy here.";
				Name												= "ema";
				Calculate											= Calculate.OnBarClose;
				EntriesPerDirection									= 1;
				EntryHandling										= EntryHandling.AllEntries;
				IsExitOnSessionCloseStrategy						= true;
				ExitOnSessionCloseSeconds							= 30;
				IsFillLimitOnTouch									= false;
				MaximumBarsLookBack									= MaximumBarsLookBack.TwoHundredFiftySix;
				OrderFillResolution									= OrderFillResolution.Standard;
				Slippage											= 0;
				StartBehavior										= StartBehavior.WaitUntilFlat;
				 TimeInForce										= NinjaTrader.Cbi.TimeInForce.Gtc;
				TraceOrders											= false;
				RealtimeErrorHandling								= RealtimeErrorHandling.StopCancelClose;
				StopTargetHandling									= StopTargetHandling.PerEntryExecution;
				BarsRequiredToTrade									= 20;
				// Disable this property for performance gains in Strategy Analyzer optimizations
				// See the Help Guide for additional information
				IsInstantiatedOnEachOptimizationIteration			= true;
				Profit = 0.02;
				Loss = 0.01;
				QuantityStocks = 100;
				TimeOpen = DateTime.Parse("09:30", System.Globalization.CultureInfo.InvariantCulture);
				Timeclose = DateTime.Parse("17:00", System.Globalization.CultureInfo.InvariantCulture);
				Ema20 = 20;
				Umbralup = 2;
				UmbralDown = 2;
				DaysOk = true;
				Trend = 0;
				
				
				
				
			}
			else if (State == State.Configure)
			{
			}
			else if (State == State.DataLoaded)
			{				
				// Both indicators take Ema20 as period on the close; entries compare against this
				// one, exits against EMA1.
				EMASlopeColor1				= EMASlopeColor(Close, Ema20, Brushes.LimeGreen, Brushes.Red, true);
				EMA1						= EMA(Close, Ema20);
				
				
				// Set properties for the indicator
				EMASlopeColor1.Plots[0].Brush	 = Brushes.Orange ;
				AddChartIndicator(EMASlopeColor1);
			}			
		}

		protected override void OnBarUpdate()
		{	  
			if(BarsInProgress != 0) 
				return;
			// CurrentBars[0] of at least 1 guarantees that Time[1] exists for the new-day check
			// below.
			if(CurrentBars[0] < 1) 
				return;
			// Snapshot read at the end to tell whether an entry on this bar changed Trend.
			int trendAtBarStart = Trend;
			if(Time[0].TimeOfDay >= TimeOpen.TimeOfDay)
			{
				// Reversal into long: with the line at 150 and Umbralup 2, the close must exceed
				// 152. The window is inclusive at both ends and compares time of day only, so an
				// open later than the close never matches.
				if(Time[0].TimeOfDay <= Timeclose.TimeOfDay && DaysOk == true && Close[0]>  EMASlopeColor1[0]+Umbralup && Trend==1 )
				{ EnterLong(Convert.ToInt32(QuantityStocks), "buy");
					Trend=2;
				}	
				
			}	
			
			if(Time[0].TimeOfDay >= TimeOpen.TimeOfDay)
			{
				// With non-negative thresholds a close cannot be both above line+Umbralup and
				// below line−UmbralDown, so at most one reversal fires per bar.
				if(Time[0].TimeOfDay <= Timeclose.TimeOfDay && DaysOk == true  && Close[0]<  EMASlopeColor1[0]-UmbralDown && Trend==2 )
				{ EnterShort(Convert.ToInt32(QuantityStocks), "sell");
					Trend=1;
				}	
				
			}	
			
			// A time of day lower than the previous bar's marks the first bar of a new day.
			if(Time[0].TimeOfDay < Time[1].TimeOfDay)
				DaysOk = true;
			
			
			// A long closes once the bar's high is below EMA1, meaning the whole bar traded under
			// it; a short closes once the low is above it.
			if(Position.MarketPosition == MarketPosition.Long && 
				High[0] < EMA1[0])
				ExitLong(Convert.ToInt32(QuantityStocks), "","");
			
			if(Position.MarketPosition == MarketPosition.Short && 
				Low[0] > EMA1[0])
				ExitShort(Convert.ToInt32(QuantityStocks), "","");
			
			
			
			if(Time[0].TimeOfDay >= TimeOpen.TimeOfDay)
			{
				// Fresh entries run after the exit checks and only while no entry side is
				// recorded.
				if(Time[0].TimeOfDay <= Timeclose.TimeOfDay && DaysOk == true && Close[0]>  EMASlopeColor1[0]+Umbralup && Trend==0 )
				{ EnterLong(Convert.ToInt32(QuantityStocks), "buy");
					Trend=2;
				}	
				
			}	
			
			if(Time[0].TimeOfDay >= TimeOpen.TimeOfDay)
			{
				if(Time[0].TimeOfDay <= Timeclose.TimeOfDay && DaysOk == true && Close[0]<  EMASlopeColor1[0]-UmbralDown && Trend==0 )
				{ EnterShort(Convert.ToInt32(QuantityStocks), "sell");
					Trend=1;
				}	
				
			}	
			
			// Resetting to 0 once flat lets the fresh-entry checks above fire again on a later
			// bar; while still in a position, only the reversal checks can enter. An entry sent
			// on this bar fills after it, so the Trend it set is kept.
			if(Position.MarketPosition == MarketPosition.Flat && Trend == trendAtBarStart)
				Trend=0;
			
			
			
			
				
		}

		#region Properties
		
		[NinjaScriptProperty]
		[Range(0.001, double.MaxValue)]
		[Display(Name="Profit", Order=1, GroupName="Parameters")]
		public double Profit
		{ get; set; }

		[NinjaScriptProperty]
		[Range(0.001, double.MaxValue)]
		[Display(Name="Loss", Order=2, GroupName="Parameters")]
		public double Loss
		{ get; set; }

		/// <summary>
		/// Stored as a double but passed through Convert.ToInt32 at each order, which rounds to
		/// nearest with ties to even, so 100.5 sends 100.
		/// </summary>
		[NinjaScriptProperty]
		[Range(1, double.MaxValue)]
		[Display(Name="QuantityStocks", Order=3, GroupName="Parameters")]
		public double QuantityStocks
		{ get; set; }

		/// <summary>
		/// Only the TimeOfDay part is used; the date part set here has no effect.
		/// </summary>
		[NinjaScriptProperty]
		[PropertyEditor("NinjaTrader.Gui.Tools.TimeEditorKey")]
		[Display(Name="TimeOpen", Order=4, GroupName="Parameters")]
		public DateTime TimeOpen
		{ get; set; }

		[NinjaScriptProperty]
		[PropertyEditor("NinjaTrader.Gui.Tools.TimeEditorKey")]
		[Display(Name="Timeclose", Order=5, GroupName="Parameters")]
		public DateTime Timeclose
		{ get; set; }

		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(Name="Ema20", Order=6, GroupName="Parameters")]
		public int Ema20
		{ get; set; }

		[NinjaScriptProperty]
		[Range(0, double.MaxValue)]
		[Display(Name="Umbralup", Order=7, GroupName="Parameters")]
		public double Umbralup
		{ get; set; }

		[NinjaScriptProperty]
		[Range(0, double.MaxValue)]
		[Display(Name="UmbralDown", Order=8, GroupName="Parameters")]
		public double UmbralDown
		{ get; set; }
		#endregion
	}
}
