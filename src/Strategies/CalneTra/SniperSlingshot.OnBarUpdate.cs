/*
 * Runs the strategy's per-bar logic by dispatching on BarsInProgress across six data series.
 * Series 1 to 4 each refresh their own trend state, a bar colour and a WMA cloud colour, which the
 * primary series later merges. Series 0 tracks a close-based pivot direction, stores each pivot
 * with its leg volume in MyPivotList, manages stops and exits, and then runs a chain of entry
 * rules. Most of those rules return right after submitting an entry, so later rules are skipped on
 * that bar. Series 5 applies queued stop and target changes, resets daily figures at its session
 * start and enforces the daily loss and profit limits.
 */
#region Using declarations
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Media;
using NinjaTrader.Cbi;
using NinjaTrader.Gui;
using NinjaTrader.NinjaScript;
using NinjaTrader.Gui.Tools;
using System.Resources;
using NinjaTrader.NinjaScript.DrawingTools;

#endregion

namespace NinjaTrader.NinjaScript.Strategies.CalneTra
{
	public partial class SniperSlingshot : Strategy
	{
		#region OnBarUpdate
		
		protected override void OnBarUpdate()
		{
			// Does nothing until the primary series has 51 bars and each added series has 3. The
			// added series are read back to [1], and the primary series to Close[3] and Low[3].
			if (CurrentBars[0] < 50 || CurrentBars[1] < 2 || CurrentBars[2] < 2 || CurrentBars[3] < 2 || CurrentBars[4] < 2 || CurrentBars[5] < 2)	
			return;
			
            // HTF1 state is updated only on calls driven by series 1. Fields set here keep their
            // values until the next series-1 bar.
            if (BarsInProgress == 1)
            {
               // The cloud colour changes only on a bar where the WMA with period WMALowValue
               // crosses the one with WMAHighValue. Between crossings it keeps its last value, and
               // before the first crossing it keeps its initial value.
               if(CrossAbove(WMA(Closes[1],WMALowValue),WMA(Closes[1],WMAHighValue),1))
                  HTF1CloudColor = 1;
               if(CrossBelow(WMA(Closes[1],WMALowValue),WMA(Closes[1],WMAHighValue),1))
               	  HTF1CloudColor = -1;
               // In a BarsInProgress 1 call, Close and Open refer to series 1. CountIf over 5 bars
               // reaching 5 therefore means the last five series-1 bars all closed up, which
               // allows a bullish colour even against a bearish cloud. Two up candles in a row set
               // the colour to 1; otherwise the previous value stays, so HTF1 never returns to 0.
               if (HTF1CloudColor != -1  || CountIf(delegate { return Close[0] > Open[0];  }, 5) >= 5)
               {
               	if (Closes[1][0] > Opens[1][0] && Closes[1][1] > Opens[1][1])
               		HTF1BarColor  = 1;
               }
               
               // Mirror of the bullish rule: a bullish cloud blocks a bearish colour unless the
               // last five series-1 bars all closed down.
               if (HTF1CloudColor != 1  || CountIf(delegate { return Close[0] < Open[0];  }, 5) >= 5)
               {
               	if (Closes[1][0] < Opens[1][0] && Closes[1][1] < Opens[1][1])
               		HTF1BarColor  = -1;
               }
          
            }
            // HTF2 to HTF4 hold a three-state bar colour (1, -1 or 0) that is recomputed on each
            // of their own bars from that series' own last two candles, as in SniperTrend. HTF1
            // only moves between 1 and -1 and otherwise keeps its value.
            if (BarsInProgress == 2)
            {
                // A doji in either of the two candles gives 0, because neither strict comparison
                // holds.
                if(Closes[2][0] > Opens[2][0] && Closes[2][1] > Opens[2][1])
                    HTF2BarColor = 1;
                else if (Closes[2][0] < Opens[2][0] && Closes[2][1] < Opens[2][1])
                    HTF2BarColor = -1;
                else
                    HTF2BarColor = 0;

               // The series-2 cloud uses the same WMA crossing rule as HTF1, applied to series 2
               // prices.
               if(CrossAbove(WMA(Closes[2],WMALowValue),WMA(Closes[2],WMAHighValue),1))
                  HTF2CloudColor = 1;
               if(CrossBelow(WMA(Closes[2],WMALowValue),WMA(Closes[2],WMAHighValue),1))
               	  HTF2CloudColor = -1;
            }
            // Series 3 follows the same bar-colour and cloud rules as series 2.
            if (BarsInProgress == 3)
            {
                if(Closes[3][0] > Opens[3][0] && Closes[3][1] > Opens[3][1])
                    HTF3BarColor = 1;
                else if (Closes[3][0] < Opens[3][0] && Closes[3][1] < Opens[3][1])
                    HTF3BarColor = -1;
                else
                    HTF3BarColor = 0;

               if(CrossAbove(WMA(Closes[3],WMALowValue),WMA(Closes[3],WMAHighValue),1))
                  HTF3CloudColor = 1;
               if(CrossBelow(WMA(Closes[3],WMALowValue),WMA(Closes[3],WMAHighValue),1))
               	  HTF3CloudColor = -1;
            }
            // Series 4 follows the same bar-colour and cloud rules as series 2.
            if (BarsInProgress == 4){
                
                if(Closes[4][0] > Opens[4][0] && Closes[4][1] > Opens[4][1])
                    HTF4BarColor = 1;
                else if (Closes[4][0] < Opens[4][0] && Closes[4][1] < Opens[4][1])
                    HTF4BarColor = -1;
                else
                    HTF4BarColor = 0;

               if(CrossAbove(WMA(Closes[4],WMALowValue),WMA(Closes[4],WMAHighValue),1))
                  HTF4CloudColor = 1;
               if(CrossBelow(WMA(Closes[4],WMALowValue),WMA(Closes[4],WMAHighValue),1))
               	  HTF4CloudColor = -1;
            }

			// Primary-series work: pivot tracking, stop management and every entry rule run once
			// per primary bar update.
			if (BarsInProgress == 0)
			{
				// Cancels the LE1, LE3, SE1 and SE3 order objects at the start of each primary
				// bar. A working order held in those fields therefore lasts at most until the next
				// primary bar update.
				CancelOrder(LE1);
				CancelOrder(LE3);
				CancelOrder(SE1);
				CancelOrder(SE3);
                
                // Keeps a reference to the most recently closed trade. While no trade has closed,
                // lastTrade keeps whatever it held before.
                if (SystemPerformance.AllTrades.Count > 0)
                {
                    lastTrade = SystemPerformance.AllTrades[SystemPerformance.AllTrades.Count - 1];
                }

				// Shades the bar using the direction from before this bar's flip test. A bar that
				// flips direction gets BackBrush set again further down with the new direction's
				// brush.
				if (direction == 1)
				{
					BackBrushes[0] = FrozenBrushUp;
				}
				else
					BackBrushes[0] = FrozenBrushDown;
			    // WMAdirection changes only on a crossing bar. A bullish crossing clears
			    // VwapTrendCounterShort and a bearish one clears VwapTrendCounterLong; either
			    // crossing records lastcrossbar as the start of a new band segment.
			    if (CrossAbove(WMA(WMALowValue),WMA(WMAHighValue),1))
			    {
			    	WMAdirection = 1;
			    	VwapTrendCounterShort = 0;
					lastcrossbar = CurrentBar;
			    }
			    if (CrossBelow(WMA(WMALowValue),WMA(WMAHighValue),1))
			    {
			    	WMAdirection = -1;
			    	VwapTrendCounterLong = 0;
					lastcrossbar = CurrentBar;
			    }
			    if (ShowTrendBand)
			    {
			    	if (WMAdirection == 1)
			    	{
			    		// The region tag includes lastcrossbar, so each band segment is one
			    		// drawing object, redrawn every bar from the crossing bar to the current
			    		// bar. A new crossing starts a new tag, and the previous segment stays on
			    		// the chart as last drawn.
			    		Draw.Region(this, "MyRegion" + lastcrossbar.ToString(), CurrentBar - lastcrossbar, 0, WMA(WMALowValue), WMA(WMAHighValue), Brushes.Transparent, Brushes.DarkOliveGreen, 50,0);
			        }
		    		if (WMAdirection == -1)
			    	{
			    		Draw.Region(this, "MyRegion" + lastcrossbar.ToString(), CurrentBar - lastcrossbar, 0, WMA(WMALowValue), WMA(WMAHighValue), Brushes.Transparent, Brushes.Brown, 50,0);
			        }
				}
				// An up bar clears the short-side slingshot and explosion counters, and a down bar
				// clears the long-side ones. ExplosionCounterLong therefore counts explosion
				// entries since the last down bar. A bar with Close equal to Open clears neither
				// side.
				if (Close[0] > Open[0])
				{
					BarBrush = Brushes.DimGray;
					SlingshotCounter1Short = 0;
					SlingshotCounter2Short = 0;
					SlingshotCounter3Short = 0;
					ExplosionCounterShort = 0;
				}
				
				if (Close[0] < Open[0])
				{
					BarBrush = Brushes.DarkGray;
					SlingshotCounter1Long = 0;
					SlingshotCounter2Long = 0;
					SlingshotCounter3Long = 0;
					ExplosionCounterLong = 0;
				}
				// Opposite-bar exit: a profit target 100 ticks on the wrong side of the market
				// (below the bid for a long, above the ask for a short) is a marketable limit, so
				// it fills at the current market. Three opposite bars are needed when
				// Opposite3rdbartrigger is on and a stop-and-reverse attempt count is at least 1;
				// otherwise two are enough.
				if (OppositebarcloseSR)
				{
					if (Opposite3rdbartrigger && (StopandReverseDynamicAttempts >= 1 || StopandReverseAdditionAttempts >=1))
					{
						if (Position.MarketPosition == MarketPosition.Long && Close[0] < Open[0] && Close[1] < Open[1] && Close[2] < Open[2])
						{
							OppositebarcloseSRhit = true;
							SetProfitTarget("LE1",CalculationMode.Price, GetCurrentBid()-100 * TickSize);
							SetProfitTarget("LE2",CalculationMode.Price, GetCurrentBid()-100 * TickSize);
							SetProfitTarget("LE3",CalculationMode.Price, GetCurrentBid()-100 * TickSize);
						}			
						if (Position.MarketPosition == MarketPosition.Short && Close[0] > Open[0] && Close[1] > Open[1] && Close[2] > Open[2])
						{
							OppositebarcloseSRhit = true;
							SetProfitTarget("SE1",CalculationMode.Price, GetCurrentAsk()+100 * TickSize);
							SetProfitTarget("SE2",CalculationMode.Price, GetCurrentAsk()+100 * TickSize );	
							SetProfitTarget("SE3",CalculationMode.Price, GetCurrentAsk()+100 * TickSize );							
						}
					}					
					else
					{
						if (Position.MarketPosition == MarketPosition.Long && Close[0] < Open[0] && Close[1] < Open[1])
						{
							Print("Opposite bar close set to true");
							OppositebarcloseSRhit = true;
							SetProfitTarget("LE1",CalculationMode.Price, GetCurrentBid()-100 * TickSize);
							SetProfitTarget("LE2",CalculationMode.Price, GetCurrentBid()-100 * TickSize);
							SetProfitTarget("LE3",CalculationMode.Price, GetCurrentBid()-100 * TickSize);
						}			
						if (Position.MarketPosition == MarketPosition.Short && Close[0] > Open[0] && Close[1] > Open[1])
						{
                            Print("Opposite bar close set to true");
							OppositebarcloseSRhit = true;
							SetProfitTarget("SE1",CalculationMode.Price, GetCurrentAsk()+100 * TickSize);
							SetProfitTarget("SE2",CalculationMode.Price, GetCurrentAsk()+100 * TickSize );
							SetProfitTarget("SE3",CalculationMode.Price, GetCurrentAsk()+100 * TickSize );
						}
					}
				}
				
				// Direction flip test. Going up needs a close above lowerline while direction is 0
				// or -1; going down needs a close below upperline while it is 0 or 1. On an up
				// flip, upperline starts at the last low pivot and lowerline at this bar's High; a
				// down flip sets upperline to this bar's Low and lowerline to the last high pivot.
				// Example: direction -1, lowerline 100.25 and a close of 100.50 give direction 1.
				if ( Close[0] > lowerline && direction <= 0 )
				{
					direction = 1;
					pivotnumber = 0;
					BackBrush = FrozenBrushUp;
					upperline = lastlowpivot;
					lowerline = High[0];
				}
				else if ( Close[0] < upperline && direction >= 0 )
				{
					direction = -1;
					pivotnumber = 0;
					BackBrush = FrozenBrushDown;
					upperline = Low[0];
					lowerline = lasthighpivot;
				}
				else
				{
					// Everything from here to the trailing stops runs only when no flip happened
					// above. On a flip bar, the pivot updates, HTF merge, pivot list, emergency
					// stop, trend lines, daily-stop return and trailing are all skipped.
					// lastdirection also keeps the value saved on an earlier bar, so on the flip
					// bar it can still hold the old direction, which the trend-change rules test.
					if (direction == 1 && Close[0] > Open[0] && Close[1] < Open[1])
					{
						// In an up direction, an up bar right after a down bar counts a pivot and
						// moves upperline to this bar's Low. That raises the level a later close
						// must break to turn the direction down. The down case moves lowerline to
						// the bar's High.
						pivotnumber ++;
						upperline = Low[0];
					}
					if (direction == -1 && Close[0] < Open[0] && Close[1] > Open[1])
					{
						pivotnumber ++;
						lowerline = High[0];
					}
					//time for pullback calculation to find legs
					if (Close[0] < Open[0] && Close[1] > Open[1])
					{	
						// A down bar after an up bar marks a high pivot. The previous high pivot's
						// price, bar and range (the pivot bar's Low) shift into the ...2 fields
						// before the new one is stored, keeping the two latest high pivots side by
						// side.
						lasthighpivot2 = lasthighpivot;
						lasthighpivot2range = lasthighpivotrange;
						lasthighpivot2Bar = lasthighpivotBar;
						lasthighpivotBar = CurrentBar;
						lasthighpivot = High[0];
						lasthighpivotrange = Low[0];
					}
					// Low-pivot counterpart: an up bar after a down bar stores its Low as the
					// pivot price and its High as the range, shifting the previous low pivot into
					// the ...2 fields.
					if (Close[0] > Open[0] && Close[1] < Open[1])
					{
						lastlowpivot2 = lastlowpivot;
						lastlowpivot2range = lastlowpivotrange;
						lastlowpivot2Bar = lastlowpivotBar;
						lastlowpivotBar = CurrentBar;
						lastlowpivot = Low [0];
						lastlowpivotrange = High[0];
					}
					//low low high high low low test for choppiness
					if (ChoppyMarketFilter && lasthighpivot > lasthighpivot2 || !ChoppyMarketFilter)
						IsChoppyZoneLong = false;
					else
						IsChoppyZoneLong = true;
					// In both flag tests && binds tighter than ||. IsChoppyZoneLong is true only
					// when the filter is on and the latest high pivot is not above the one before
					// it; IsChoppyZoneShort is true only when the latest low pivot is not below
					// the previous one. With the filter off both stay false. Example: high pivots
					// 101.00 then 100.75 make the long side choppy.
					if (ChoppyMarketFilter && lastlowpivot < lastlowpivot2 || !ChoppyMarketFilter)
						IsChoppyZoneShort = false;
					else
						IsChoppyZoneShort = true;
					
					// A bar colour needs an enabled timeframe leaning its way and none against it;
					// with none enabled, or all of them neutral, BarColor[0] is not set here.
					if ((UseHTF1 && HTF1BarColor > 0 || UseHTF2 && HTF2BarColor > 0 || UseHTF3 && HTF3BarColor > 0 || UseHTF4 && HTF4BarColor > 0) &&
						(!UseHTF1 || (HTF1BarColor >= 0 && UseHTF1)) && (!UseHTF2 || (HTF2BarColor >= 0 && UseHTF2)) &&
						(!UseHTF3 || (HTF3BarColor >= 0 && UseHTF3)) && (!UseHTF4 || (HTF4BarColor >= 0 && UseHTF4)))
					{
						// Example with UseHTF1 and UseHTF3 on and the rest off: HTF1 = 1 with HTF3
						// = 0 sets 1, while HTF1 = 1 with HTF3 = -1 sets neither colour.
						BarColor[0] = 1;
					}
					
					if ((UseHTF1 && HTF1BarColor < 0 || UseHTF2 && HTF2BarColor < 0 || UseHTF3 && HTF3BarColor < 0 || UseHTF4 && HTF4BarColor < 0) &&
						(!UseHTF1 || (HTF1BarColor <= 0 && UseHTF1)) && (!UseHTF2 || (HTF2BarColor <= 0 && UseHTF2)) &&
						(!UseHTF3 || (HTF3BarColor <= 0 && UseHTF3)) && (!UseHTF4 || (HTF4BarColor <= 0 && UseHTF4)))
					{
						BarColor[0] = -1;
					}
					
					// The cloud is set to 2 or -2 only when a timeframe is enabled and every enabled
					// one agrees. Otherwise CloudColor[0] keeps whatever the series already held for
					// this bar.
					if ((UseHTF1 || UseHTF2 || UseHTF3 || UseHTF4) && (!UseHTF1 || (HTF1CloudColor == 1 && UseHTF1)) && (!UseHTF2 || (HTF2CloudColor == 1 && UseHTF2)) &&
						(!UseHTF3 || (HTF3CloudColor == 1 && UseHTF3)) && (!UseHTF4 || (HTF4CloudColor == 1 && UseHTF4)))
					{
						// Example with UseHTF2 and UseHTF4 on: both cloud colours at 1 give 2,
						// while one at 1 and the other at -1 leaves CloudColor[0] untouched.
						CloudColor[0] = 2;
					}
					
					if ((UseHTF1 || UseHTF2 || UseHTF3 || UseHTF4) && (!UseHTF1 || (HTF1CloudColor == -1 && UseHTF1)) && (!UseHTF2 || (HTF2CloudColor == -1 && UseHTF2)) &&
						(!UseHTF3 || (HTF3CloudColor == -1 && UseHTF3)) && (!UseHTF4 || (HTF4CloudColor == -1 && UseHTF4)))
					{
						CloudColor[0] = -2;
					}

					//save all pivots with their leg volume
					CurrentLegVolume += Volume[0];
					// Leg volume: every bar adds its volume. On a pivot bar (a colour change
					// between the last two bars), that bar's volume is taken back out, so the
					// stored PivotVolume covers only the finished leg. The pivot bar's volume then
					// starts the next leg.
					if ((Close[0] > Open[0] && Close[1] < Open[1])||(Close[0] < Open[0] && Close[1] > Open[1]))
					{
						// Each pivot snapshot stores the pivot bar's prices, the previous bar's
						// myRSI and myADX values, and the session high and low as known on this
						// bar. Later rules therefore compare each pivot against the day's range at
						// the time it formed.
						MyPivot _mypivot = new MyPivot();
						CurrentLegVolume -= Volume[0];
						_mypivot.PivotBrickClosePrice = Close[0];
						_mypivot.PivotBrickHighPrice = High[0];
						_mypivot.PivotBrickLowPrice = Low[0];
						_mypivot.PivotVolume = CurrentLegVolume;
						_mypivot.RSIAvg = myRSI[1];
						_mypivot.ADX = myADX[1];
						_mypivot.CurrentBar = CurrentBar;
						_mypivot.CurrentDayH = CurrentDayOHL().CurrentHigh[0];
						_mypivot.CurrentDayL = CurrentDayOHL().CurrentLow[0];
						// Percentages need at least three stored pivots; before that both keep
						// MyPivot's initial values. SecondPercentage compares the finished leg
						// with the last stored pivot's leg, and FirstPercentage with the pivot
						// before that. Example: a leg volume of 1200 against 600 (last) and 400
						// (before) gives SecondPercentage 200 and FirstPercentage 300.
						if (MyPivotList.Count > 2)
						{
							_mypivot.SecondPercentage = CurrentLegVolume/MyPivotList[MyPivotList.Count - 1].PivotVolume * 100;
							_mypivot.FirstPercentage = CurrentLegVolume/MyPivotList[MyPivotList.Count - 2].PivotVolume * 100;
						}
							CurrentLegVolume = Volume[0];
						MyPivotList.Add(_mypivot);
					}
					
					// News colouring applies only in real time. The entry gate further down checks
					// news time in historical processing as well.
					if (IsNewsTime() && NewsFilterEnabled && State == State.Realtime)
					{
					  BarBrush = NewsTimeColor;
					}
					
					 // Emergency stop: with Entry3StopLoss set and a position open, outside
					 // FullAuto 4 and 5 and band-crossover mode, a live-until-cancelled
					 // stop-market exit is sent 5 ticks beyond the current bid or ask. It is
					 // skipped while EmergencyLongStop (or EmergencyShortStop) holds an order in
					 // the Accepted or Submitted state, which prevents a repeat submission every
					 // bar.
					 if (Entry3StopLoss > 0 && Position.MarketPosition != MarketPosition.Flat && FullAuto != 4 && FullAuto != 5 && !BandCrossoverEntryEnabled)
					 {
						 if (Position.MarketPosition == MarketPosition.Long)
						 {
						 if (EmergencyLongStop == null || (EmergencyLongStop.OrderState != OrderState.Accepted && EmergencyLongStop.OrderState != OrderState.Submitted))
						 ExitLongStopMarket(0, true, Position.Quantity, GetCurrentBid()-5*TickSize, "Emergency Exit Long", "");
						 }
						 if (Position.MarketPosition == MarketPosition.Short)
						 {
						 if (EmergencyShortStop == null || (EmergencyShortStop.OrderState != OrderState.Accepted && EmergencyShortStop.OrderState != OrderState.Submitted))
						 ExitShortStopMarket(0, true, Position.Quantity, GetCurrentAsk()+5*TickSize, "Emergency Exit Short", "");
						}
					 }
					 // Trend lines are drawn only when the two latest high pivots fall (upper
					 // line) or the two latest low pivots rise (lower line). Each ray has a fixed
					 // tag, so it is moved rather than duplicated, and it stays where it was once
					 // the condition stops holding.
					 if (ShowTrendLines)
					 {
					 if (lasthighpivot2 > lasthighpivot)
					 Draw.Ray(this, "UpperTrendLine", false, CurrentBar - lasthighpivot2Bar, lasthighpivot2, CurrentBar - lasthighpivotBar, lasthighpivot, UpperTrendlineColor, Gui.DashStyleHelper.Solid, UpperTrendlineWidth);
					 if (lastlowpivot2 < lastlowpivot)
					 Draw.Ray(this, "LowerTrendLine", false, CurrentBar - lastlowpivot2Bar, lastlowpivot2, CurrentBar - lastlowpivotBar, lastlowpivot, LowerTrendlineColor, Gui.DashStyleHelper.Solid, LowerTrendlineWidth);
					 }
					
					// After a daily stop or target, the trailing logic and every entry rule below
					// are skipped for this primary bar. The series-5 block sets these flags and
					// clears them at its session start.
					if (dailyStopHappened || dailyTargetReached)
						return;
					
					// lastdirection is saved before the second flip test. A flip there therefore
					// shows up as lastdirection differing from direction in the trend-change
					// rules.
					lastdirection = direction;
					// Bar-exit trail (AutoTrailType 0): once the first target has been hit, or
					// when Entry1Qty is 0, any bar closing against the position moves the LE3/SE3
					// target to a marketable price and closes the runner.
					if (AutoTrailType == 0 && TrailingBarExitEnabled && Position.MarketPosition != MarketPosition.Flat)
					{
					if (FirstTargetHit || Entry1Qty == 0)
					{
						if (Position.MarketPosition == MarketPosition.Long && Close[0] < Open[0])
						{
							SetProfitTarget("LE3",CalculationMode.Price, GetCurrentBid()-100 * TickSize);
						}
						if (Position.MarketPosition == MarketPosition.Short && Close[0] > Open[0])
						{
							SetProfitTarget("SE3",CalculationMode.Price, GetCurrentAsk()+100 * TickSize);
						}
					}
					}
					// Second flip test, using upperline and lowerline as possibly moved by the
					// pivot step above. It sets direction and the lines the same way as the first
					// test but does not repaint the background.
					if ( Close[0] > lowerline && direction <= 0 )
					{
						direction = 1;
						pivotnumber = 0;
						upperline = lastlowpivot;
						lowerline = High[0];
					}
					else if ( Close[0] < upperline && direction >= 0 )
					{
						direction = -1;
						pivotnumber = 0;
						upperline = Low[0];
						lowerline = lasthighpivot;
					}
					else
					{
						// Trailing stop on each up bar of a profitable long (AutoTrailType 1).
						// laststopprice only moves up. With TickSize 0.25, laststopprice 99.00 and
						// Low 100.00, the level 99.25 is higher, so it is stored and the stops
						// move. The named stops go 3 ticks under Low[AutoTrailFilter], and the
						// stop for all entries 3 ticks under Low[3].
						if (AutoTrailType == 1)
						{
							if (Position.MarketPosition == MarketPosition.Long && Close[0] > Open[0] && Position.AveragePrice < Close[0])
							{
								Print("checking trail" + laststopprice.ToString());
								if (laststopprice <  Low[0] - 3 * TickSize)
								{
									laststopprice = Low[0] - 3*TickSize;
									SetStopLoss("LE1", CalculationMode.Price, Low[AutoTrailFilter] - 3*TickSize, false);
									SetStopLoss("LE2", CalculationMode.Price, Low[AutoTrailFilter] - 3*TickSize, false);
									SetStopLoss("LE3", CalculationMode.Price, Low[AutoTrailFilter] - 3*TickSize, false);
									SetStopLoss(CalculationMode.Price, Low[3] - 3*TickSize);
									Print("New trail set");
								}
							}
							// Short side: laststopprice only moves down. The short entries in this
							// method set it to 1000000000 first, so the first qualifying down bar
							// after such an entry passes this test.
							if (Position.MarketPosition == MarketPosition.Short && Close[0] < Open[0]  && Position.AveragePrice > Close[0] && laststopprice > High[0] + 3 * TickSize)
							{
								laststopprice = High[0] + 3 * TickSize;
								SetStopLoss("SE1", CalculationMode.Price, High[AutoTrailFilter] + 3*TickSize, false);
								SetStopLoss("SE2", CalculationMode.Price, High[AutoTrailFilter] + 3*TickSize, false);
								SetStopLoss("SE3", CalculationMode.Price, High[AutoTrailFilter] + 3*TickSize, false);
								SetStopLoss(CalculationMode.Price, High[3] + 3*TickSize);
							}
						}
						// 2 bar trail
						if(AutoTrailType == 2)
						{
							// Two-bar trail (AutoTrailType 2): an up bar right after a down bar,
							// with its Low above the average entry price, moves every long stop to
							// 3 ticks under that Low. This happens only when the new level is
							// above laststopprice.
							if (Position.MarketPosition == MarketPosition.Long && Close[0] > Open[0] && Close[1] < Open[1] && Position.AveragePrice < Low[0] && laststopprice < Low[0] - 3 * TickSize)
							{
								laststopprice = Low[0] - 3 * TickSize;
								SetStopLoss("LE1", CalculationMode.Price, Low[0] - 3*TickSize, false);
								SetStopLoss("LE2", CalculationMode.Price, Low[0] - 3*TickSize, false);
								SetStopLoss("LE3", CalculationMode.Price, Low[0] - 3*TickSize, false);
								SetStopLoss("", CalculationMode.Price, Low[0] - 3*TickSize, false);
							}
							// Mirror for shorts: the stops go 3 ticks over the High of a down bar
							// that follows an up bar and sits wholly below the entry price.
							if (Position.MarketPosition == MarketPosition.Short && Close[0] < Open[0] && Close[1] > Open[1]  && Position.AveragePrice > High[0] && laststopprice > High[0] + 3 * TickSize)
							{
								laststopprice = High[0] + 3 * TickSize;
								SetStopLoss("SE1", CalculationMode.Price, High[0] + 3*TickSize, false);
								SetStopLoss("SE2", CalculationMode.Price, High[0] + 3*TickSize, false);
								SetStopLoss("SE3", CalculationMode.Price, High[0] + 3*TickSize, false);
								SetStopLoss("", CalculationMode.Price, High[0] + 3*TickSize, false);
							}
						}
					}
				}
				
				// In backtests the trading switches are forced on every primary bar and FullAuto
				// becomes 1000, which the automated rule blocks accept alongside their own modes.
				// This also clears any StopTrading set by the daily limits or the one-shot
				// FullAuto 5 entry.
				if (IsBacktesting)
				{
					StopTrading = false;
					FullAuto = 1000;
					TradeLong = true;
					TradeShort = true;
				}
				
				// OP Trend Filter to selectively enter trades
                OPEntryTrendFilterPassLong = false;
				// Both filter flags are recomputed from scratch on each primary bar. Long passes
				// when direction is 1 with WMAdirection or BarColor also 1, or when EMA(8) is
				// above EMA(13) with a positive 12/26/9 MACD difference and direction 1. Short
				// mirrors this.
				OPEntryTrendFilterPassShort = false;

				if (direction == 1 && (WMAdirection == 1 || BarColor[0] == 1 || (BarColor[0] == 1 && CloudColor[0] == 2)) || (EMA(8)[0] > EMA(13)[0] && MACD(12,26,9).Diff[0] > 0 && direction == 1))
                {
                	OPEntryTrendFilterPassLong = true;
                }
				if (direction == -1 && (WMAdirection == -1 || BarColor[0] == -1 || (BarColor[0] == -1 && CloudColor [0] == -2)) || (EMA(8)[0] < EMA(13)[0] && MACD(12,26,9).Diff[0] < 0 && direction == -1))
                {
                	OPEntryTrendFilterPassShort = true;
                }

				// Entry gates, in order: news time when the filter is on, historical bars outside
				// a backtest, StopTrading in real time, and the trading-time window. Each gate
				// returns before any entry rule runs.
				if (IsNewsTime() && NewsFilterEnabled)
					return;
                if (State != State.Realtime && !IsBacktesting)
					return;
				if (StopTrading && State == State.Realtime)
                    return;
                // Start and end are compared as time of day only, with both ends excluded. A
                // window whose start is later than its end rejects every bar.
                if (UseTimeFilter)
				{
					if (Time[0].TimeOfDay <= StartTradingTime.TimeOfDay || Time[0].TimeOfDay >= EndTradingTime.TimeOfDay)
					{return;}
				}
				
				// The pivot rules below read the last and second-to-last pivots, so at least four
				// stored pivots are required first; a rule that reads five back checks for a fifth.
				if (MyPivotList.Count < 4)
					return;
				
				#region Entries
				// Manual mode (FullAuto 0). MEEntryEnabled acts as a state: a positive value arms
				// an entry, values 1 and 2 become -1 and -2 once the entry is sent, and the exits
				// below reset it to 0.
				if (FullAuto == 0)
				{
					if (Position.MarketPosition != MarketPosition.Flat)
					{
						Print(MEEntryEnabled);
						// With MEEntryEnabled at -1, the FastEMAPeriod EMA crossing up to or above
						// the SlowEMAPeriod EMA closes a short, and crossing back down closes a
						// long.
						if (MEEntryEnabled == -1 && (EMA(FastEMAPeriod)[0] >= EMA(SlowEMAPeriod)[0]) && EMA(FastEMAPeriod)[1] < EMA(SlowEMAPeriod)[1])
						{
							Print("exit short");
							MEEntryEnabled = 0;
							ExitShort();
						}

						if (MEEntryEnabled == -1 && (EMA(FastEMAPeriod)[0] <= EMA(SlowEMAPeriod)[0]) && EMA(FastEMAPeriod)[1] >= EMA(SlowEMAPeriod)[1])
						{
							Print("exit long");
							MEEntryEnabled = 0;
							ExitLong();
						}
							
						// With -2 the exit follows the WMA band instead: a bullish crossing closes
						// a short and a bearish one closes a long.
						if (CrossAbove(WMA(Closes[0],WMALowValue),WMA(Closes[0],WMAHighValue),1) && MEEntryEnabled == -2)
						{
							MEEntryEnabled = 0;
							ExitShort();
						}

						if (CrossBelow(WMA(Closes[0],WMALowValue),WMA(Closes[0],WMAHighValue),1) && MEEntryEnabled == -2)
						{
							MEEntryEnabled = 0;
							ExitLong();
						}
					}
					
					if (!IsNewsTime() || IsNewsTime() && !NewsFilterEnabled)
					{
					// A manual long needs an up bar with EMA(9) > EMA(13) > EMA(21). The stop
					// defaults to BaseBarsPeriodValue × 5 ticks (a base value of 4 gives 20
					// ticks), and Entry3StopLoss replaces it when positive. The stop is set before
					// EnterLong so it applies to that entry.
					if(TradeLong && Position.MarketPosition != MarketPosition.Long && MEEntryEnabled > 0 && Close[0] > Open[0] && EMA(9)[0] > EMA(13)[0] && EMA(13)[0] > EMA(21)[0])				
					{
						SetStopLoss(CalculationMode.Ticks, BarsPeriod.BaseBarsPeriodValue*5);
						if (Entry3StopLoss > 0)
							SetStopLoss(CalculationMode.Ticks, Entry3StopLoss);
						if (MEEntryEnabled == 1)
						{
							EnterLong(RunnerTradeQty + numbercontractsE);
							MEEntryEnabled = -1;
							return;
						}
						else if (MEEntryEnabled == 2 && WMAdirection == 1)
						{
							// Mode 2 also needs a bullish WMA band. In any other armed state no
							// long is sent and MEEntryEnabled stays positive.
							EnterLong(RunnerTradeQty + numbercontractsE);
							MEEntryEnabled = -2;
							return;
						}
					}
					}
					
					if (!IsNewsTime() || IsNewsTime() && !NewsFilterEnabled)
					{
					if(TradeShort && Position.MarketPosition != MarketPosition.Short && MEEntryEnabled > 0 && Close[0] < Open[0] && EMA(9)[0] < EMA(13)[0] && EMA(13)[0] < EMA(21)[0])	
					{
						SetStopLoss(CalculationMode.Ticks, BarsPeriod.BaseBarsPeriodValue*5);
						if (Entry3StopLoss > 0)
							SetStopLoss(CalculationMode.Ticks, Entry3StopLoss);
						if (MEEntryEnabled == 1)
						{
							// laststopprice is set high before the short entry so the short-side
							// trail can move on its first qualifying bar.
							laststopprice = 1000000000;
							EnterShort(RunnerTradeQty + numbercontractsE);
							MEEntryEnabled = -1;
							return;
						}
						else if (MEEntryEnabled == 2 && WMAdirection == -1)
						{
							laststopprice = 1000000000;
							EnterShort(RunnerTradeQty + numbercontractsE);
							MEEntryEnabled = -2;
							return;
						}
					}
					}
				}
				//Simple Manual entries for trending markets on crossover of WMABands
				if (FullAuto == 0)
				{	
					// Band-crossover entries: on a bullish WMA crossing with
					// BandCrossoverEntryEnabled, a long of RunnerTradeQty + numbercontractsE is
					// sent; when longs are disabled, any short is closed instead. With
					// AddExtraContractsAutoE, each entry grows the next one's size. Example:
					// RunnerTradeQty 1, numbercontractsE starting at 0 and a step of 2 give 1, 3,
					// then 5 contracts.
					if (CrossAbove(WMA(Closes[0],WMALowValue),WMA(Closes[0],WMAHighValue),1) && BandCrossoverEntryEnabled)
					{	
						if (Entry3StopLoss > 0)
							stoplossrequired = Entry3StopLoss;
						else
							stoplossrequired = BarsPeriod.BaseBarsPeriodValue * 5;
						
						if (Position.MarketPosition != MarketPosition.Long)
						{	
							if (TradeLong)
							{
							SetStopLoss(CalculationMode.Ticks, stoplossrequired);
							EnterLong(RunnerTradeQty + numbercontractsE);
								if (AddExtraContractsAutoE)
								numbercontractsE += NumberofcontractsAutoE;
							// The diamond tags include CurrentBar, so each entry keeps its own
							// markers, one at the bar's median and one at its close.
							Draw.Diamond(this, "MyDiamond"+CurrentBar.ToString(),false, 0, Median[0], Brushes.Brown);
							Draw.Diamond(this, "MyDiamond2"+CurrentBar.ToString(),false, 0, Close[0], Brushes.Brown);
							return;
							}
							else
							{
								Print("Exit Short");
								ExitShort();
						    }
						}
					}
			
					if (CrossBelow(WMA(Closes[0],WMALowValue),WMA(Closes[0],WMAHighValue),1) && BandCrossoverEntryEnabled)
					{
						if (Entry3StopLoss > 0)
							stoplossrequired = Entry3StopLoss;
						else
							stoplossrequired = BarsPeriod.BaseBarsPeriodValue * 5;
						
						if (Position.MarketPosition != MarketPosition.Short)
						{	
							if (TradeShort)
							{
								laststopprice = 1000000000;
								SetStopLoss(CalculationMode.Ticks, stoplossrequired);
								EnterShort(RunnerTradeQty + numbercontractsE);
								if (AddExtraContractsAutoE)
								numbercontractsE += NumberofcontractsAutoE;
								Draw.Diamond(this, "MyDiamond"+CurrentBar.ToString(),false, 0, Median[0], Brushes.Brown);
								Draw.Diamond(this, "MyDiamond2"+CurrentBar.ToString(),false, 0, Close[0], Brushes.Brown);
								return;
							}
							else
							{
								Print("Exit Long");
								ExitLong();
							}
						}
					}
				}
				
				//EMA Crossover Entry Auto 
				if (EMACrossoverEntryNumber > 0 && !StopTrading)
				{
					// EMA-crossover entries run in any FullAuto mode whenever
					// EMACrossoverEntryNumber is positive and trading is not stopped. A cross
					// counts when the FastEMAPeriod EMA reaches or passes the SlowEMAPeriod EMA on
					// this bar after being on the other side on the previous one. Size grows by
					// NumberofcontractsAutoD in the same way as the band entries.
					if (Entry3StopLoss > 0)
						stoplossrequired = Entry3StopLoss;
					else
						stoplossrequired = BarsPeriod.BaseBarsPeriodValue * 5;
					
					if (EMA(FastEMAPeriod)[0] >= EMA(SlowEMAPeriod)[0] && EMA(FastEMAPeriod)[1] < EMA(SlowEMAPeriod)[1])
					{	
						if(!IsNewsTime() || IsNewsTime() && !NewsFilterEnabled)
						{
						if (Position.MarketPosition != MarketPosition.Long)
						{	
							if (TradeLong)
							{
								// laststopprice is reset to 0 for a long, so the long trail's
								// first level is always higher and gets accepted.
								laststopprice = 0;
								SetStopLoss(CalculationMode.Ticks, stoplossrequired);
								EnterLong(RunnerTradeQty + numbercontractsD);
								if (AddExtraContractsAutoD)
								numbercontractsD += NumberofcontractsAutoD;
								Draw.Diamond(this, "MyDiamond"+CurrentBar.ToString(),false, 0, Median[0], Brushes.Yellow);
								Draw.Diamond(this, "MyDiamond2"+CurrentBar.ToString(),false, 0, Close[0], Brushes.Yellow);
								return;
							}
								else
								{
									ExitShort();
								}
						}
						}
					}
			
					if (EMA(FastEMAPeriod)[0] <= EMA(SlowEMAPeriod)[0] && EMA(FastEMAPeriod)[1] > EMA(SlowEMAPeriod)[1])
					{
						if (!IsNewsTime() || IsNewsTime() && !NewsFilterEnabled)
						{
						if (Position.MarketPosition != MarketPosition.Short)
						{
							if (TradeShort)
							{
							SetStopLoss(CalculationMode.Ticks, stoplossrequired);
							laststopprice = 1000000000;
							EnterShort(RunnerTradeQty + numbercontractsD);
							if (AddExtraContractsAutoD)
							numbercontractsD += NumberofcontractsAutoD;
							Draw.Diamond(this, "MyDiamond"+CurrentBar.ToString(),false, 0, Median[0], Brushes.Yellow);
							Draw.Diamond(this, "MyDiamond2"+CurrentBar.ToString(),false, 0, Close[0], Brushes.Yellow);
							return;
							}
							else
							{
								ExitLong();
							}
						}
						}
					}
				}
				
				//secondbarentry
				if (FullAuto == 3 && Position.MarketPosition == MarketPosition.Flat)
				{
					// FullAuto 3 while flat: with SecondBarEntry, a long needs two up bars after a
					// down bar (a short, two down bars after an up bar). Without it, the first
					// opposite-coloured bar is enough. isStopAndReverseEntry is set before the
					// entry helper is called.
					if (SecondBarEntry)
					{
					if (Close[0] > Open[0] && Close[1] > Open[1] && Close[2] < Open[2])
						{	
					if (TradeLong == true)
					{
						isStopAndReverseEntry = true;
						if (FullAuto == 3)
						{
							EnterLongSniper();
							return;
						}
					}
							}
					if (Close[0] < Open[0] && Close[1] < Open[1] && Close[2] > Open[2])
						{	
							if (TradeShort == true)
							{
								isStopAndReverseEntry = true;
								if (FullAuto == 3)
								{
									EnterShortSniper();
									return;
								}
							}
							}
					}
					else 
					{
						if (Close[0] > Open[0] && Close[1] < Open[1])
						{	
						if (TradeLong == true)
						{
							isStopAndReverseEntry = true;
							if (FullAuto == 3)
							{
								EnterLongSniper();
								return;
							}
						}
						}

					if (Close[0] < Open[0] && Close[1] > Open[1])
						{	
							if (TradeShort == true)
							{
								isStopAndReverseEntry = true;
								if (FullAuto == 3)
								{
									EnterShortSniper();
									return;
								}
							}
						}
					}
				}
				//Manual with double confirmation					
				if (FullAuto == 6 && Position.MarketPosition == MarketPosition.Flat && DateTime.Now >= ManualDelayTriggerTime.AddSeconds(2))
				{
					// FullAuto 6 while flat: the first up or down bar triggers an entry. Entries
					// are spaced by at least 2 seconds of wall-clock time (DateTime.Now), not bar
					// time, so in historical processing the spacing depends on replay speed.
					if (Close[0] > Open[0])
					{	
						if (TradeLong == true)
						{
							ManualDelayTriggerTime = DateTime.Now;
							EnterLongSniper();
							return;
						}
					}
					else if (Close[0] < Open[0])
						{	
							if (TradeShort == true)
							{
							ManualDelayTriggerTime = DateTime.Now;
							EnterShortSniper();
							return;
							}
						}
					}
				
				// Sniper Explosion code
				if (!IsNewsTime() || IsNewsTime() && !NewsFilterEnabled)
					{
					// Explosion entry while flat: seven SniperExplosion settings vote, and the
					// long side counts those showing Direction 1.
					if (Position.MarketPosition == MarketPosition.Flat && !StopTrading && ExplosionEntryEnabled)
					{	
						// At least five votes are needed, together with an up bar and EMA(8) >
						// EMA(13) > EMA(21). Example: five of seven up passes, four does not.
						int SniperExplosionCounter = 0;
						if (SniperExplosion(10,20).Direction[0] == 1)
							SniperExplosionCounter ++;
						if (SniperExplosion(15,30).Direction[0] == 1)
							SniperExplosionCounter ++;
						if (SniperExplosion(20,40).Direction[0] == 1)
							SniperExplosionCounter ++;
						if (SniperExplosion(30,60).Direction[0] == 1)
							SniperExplosionCounter ++;
						if (SniperExplosion(40,80).Direction[0] == 1)
							SniperExplosionCounter ++;
						if (SniperExplosion(60,120).Direction[0] == 1)
							SniperExplosionCounter ++;
						if (SniperExplosion(80,160).Direction[0] == 1)
							SniperExplosionCounter ++;
						//LONG
						if (SniperExplosionCounter >= 5 && Close[0] > Open[0] && EMA(8)[0] > EMA(13)[0] && EMA(13)[0] > EMA(21)[0])
						{
							// Here && binds tighter than ||. The ADX test passes either when
							// ADX(5) has risen for two bars and sits above 35 and below 100, or
							// whenever it is above 45.
							if (ADX(5)[0] > ADX(5)[1] && ADX(5)[1] > ADX(5)[2] && ADX(5)[0] > 35 && ADX(5)[0] < 100 || ADX(5)[0] > 45)
							{
							// The bar must trade wholly above EMA(13) and EMA(21), and the pivot
							// direction must be up.
							if (Low[0] > EMA(13)[0] && Low[0] > EMA(21)[0] && direction == 1)
							{
							// Momentum check: both MACD differences positive with ADX(5) above its
							// 9- and 3-period EMAs; or a bullish WMA band and bar colour with a
							// positive 34/144/9 MACD difference.
							if (MACD(12,26,9).Diff[0] > 0 && MACD(34,144,9).Diff[0] > 0 && ADX(5)[0] > EMA(ADX(5),9)[0] && ADX(5)[0] > EMA(ADX(5),3)[0] || WMAdirection == 1 && (BarColor[0] == 1 || (BarColor[0] == 1 && CloudColor[1] == 2)) && MACD(34,144,9).Diff[0] > 0)
							   {	
							   if (TradeLong == true)
							   {
								   // Per-leg cap: one entry when ExplosionOnlyOnePerLeg is set,
								   // otherwise ExplosionMaxTradesperLegCurrent. The counter is
								   // cleared by the next down bar. With LevelFilter on, a failed
								   // room check draws a yellow square instead of entering.
								   if (ExplosionCounterLong < (ExplosionOnlyOnePerLeg ? 1 : ExplosionMaxTradesperLegCurrent) )
								   {
									if (LevelFilter ? checkRoomforTargetExplosionEntryLong() : true)
									{
										Draw.Diamond(this, "ExplosionLong"+CurrentBar.ToString(),false, 0, Median[0], Brushes.Cyan);
										EnterLongSniperb();
										ExplosionCounterLong ++;
										return;
									}
									else
									Draw.Square(this, "MySquare"+CurrentBar.ToString(), false, 0, Close[0], Brushes.Yellow);
								}
							   }
							   }
							}
							}
						}
					}
					}
					
					//SHORT
					if (!IsNewsTime() || IsNewsTime() && !NewsFilterEnabled)
					{
					// Short explosion entry mirrors the long one: the same vote, ADX and per-leg
					// rules, with the bar wholly below EMA(13) and EMA(21). Its counter is cleared
					// by the next up bar.
					if (Position.MarketPosition == MarketPosition.Flat && !StopTrading && ExplosionEntryEnabled)
					{
						int SniperExplosionCounter = 0;
						if (SniperExplosion(10,20).Direction[0] == -1)
							SniperExplosionCounter ++;
						if (SniperExplosion(15,30).Direction[0] == -1)
							SniperExplosionCounter ++;
						if (SniperExplosion(20,40).Direction[0] == -1)
							SniperExplosionCounter ++;
						if (SniperExplosion(30,60).Direction[0] == -1)
							SniperExplosionCounter ++;
						if (SniperExplosion(40,80).Direction[0] == -1)
							SniperExplosionCounter ++;
						if (SniperExplosion(60,120).Direction[0] == -1)
							SniperExplosionCounter ++;
						if (SniperExplosion(80,160).Direction[0] == -1)
							SniperExplosionCounter ++;
						//SHORT
						if (SniperExplosionCounter >= 5 && Close[0] < Open[0] && EMA(8)[0] < EMA(13)[0] && EMA(13)[0] < EMA(21)[0])
						{
						if (ADX(5)[0] > ADX(5)[1] && ADX(5)[1] > ADX(5)[2] && ADX(5)[0] > 35 && ADX(5)[0] < 100 || ADX(5)[0] > 45)
						{
						if (High[0] < EMA(13)[0] && High[0] < EMA(21)[0] && direction == -1)
						{
						if (MACD(12,26,9).Diff[0] < 0 && MACD(34,144,9).Diff[0] < 0 && ADX(5)[0] > EMA(ADX(5),9)[0] && ADX(5)[0] > EMA(ADX(5),3)[0] || WMAdirection == -1 && (BarColor[0] == -1 || (BarColor[0] == -1 && CloudColor[1] == -2)) && MACD(34,144,9).Diff[0] < 0)
						   {
						   if (TradeShort == true)
						   {
							   if (ExplosionCounterShort < (ExplosionOnlyOnePerLeg ? 1 : ExplosionMaxTradesperLegCurrent) )
							   {
								if (LevelFilter ? checkRoomforTargetExplosionEntryShort() : true)
								{
									Draw.Diamond(this, "ExplosionShort"+CurrentBar.ToString(),false, 0, Median[0], Brushes.Cyan);
									EnterShortSniperb();
									ExplosionCounterShort ++;
									return;
								}
								else
									Draw.Square(this, "MySquare"+CurrentBar.ToString(), false, 0, Close[0], Brushes.Yellow);
							    }
						   }		
						   }
						}
						}
						}
					}
					}

				// Automated rules run only while flat, outside filtered news time and with trading
				// not stopped. This first block serves FullAuto 1 and the backtest value 1000;
				// because each entering rule returns, earlier rules take precedence on a bar.
				if (Position.MarketPosition == MarketPosition.Flat && (!IsNewsTime() || IsNewsTime() && !NewsFilterEnabled) && !StopTrading)
				{
				if (FullAuto == 1 || FullAuto == 1000)
				{
				//VolatilityCrusherEnabled rules  
				if (VolatilityCrusherEnabled)
				{
					// Volatility crusher works in two steps: flags armed on earlier bars, then an
					// entry when EMA(9) crosses above EMA(21) on an up bar. The entry check comes
					// before the arming code, so a flag armed on a bar can first trigger on a
					// later bar. In this method the flags are cleared only when that entry fires.
					if (TradeLong)
					{
						if ((lookingforVolatilityCrusherBEnabledRule1Long || lookingforVolatilityCrusherBEnabledRule2Long) && EMA(9)[0] > EMA(21)[0] &&
							EMA(9)[1] <= EMA(21)[1] && Close[0] > Open[0])
						{
							lookingforVolatilityCrusherBEnabledRule1Long = false;
							lookingforVolatilityCrusherBEnabledRule2Long = false;
							EnterLongSniper();
							Draw.Dot(this, "VolatilityCrusherBEnabled" + CurrentBar.ToString(), false, 0, Low[0] + (High[0] - Low[0])/4,Brushes.IndianRed);
							return;
						}
					}
					if (TradeShort)
					{
						if ((lookingforVolatilityCrusherBEnabledRule1Short || lookingforVolatilityCrusherBEnabledRule2Short) && EMA(9)[0] < EMA(21)[0] &&
							EMA(9)[1] >= EMA(21)[1] && Close[0] < Open[0])
						{
							lookingforVolatilityCrusherBEnabledRule1Short = false;
							lookingforVolatilityCrusherBEnabledRule2Short = false;
							EnterShortSniper();
							Draw.Dot(this, "VolatilityCrusherBEnabled" + CurrentBar.ToString(), false, 0, High[0] - (High[0] - Low[0])/4,Brushes.IndianRed);
							return;
						}
					}
					// Long arming: Counter tallies the WMA band, the HTF bar colour and
					// SniperSuperTrend. Rule 1 arms with the 50/89/140/200 EMA stack rising and
					// either two of three votes, or one vote plus a last pivot whose leg is at
					// most 85% of the pivot two before it.
					int Counter = 0;
					if (WMAdirection == 1)
						Counter ++;
					if (BarColor[0] == 1)
						Counter++;
					if (SniperSuperTrend(Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green).BarColor[0] > 0)
						Counter++;
					if (Counter >=2 && EMA(50)[0] > EMA(89)[0] && EMA(89)[0] > EMA(140)[0] && EMA(140)[0] > EMA(200)[0])
						lookingforVolatilityCrusherBEnabledRule1Long = true;
					if (EMA(50)[0] > EMA(89)[0] && EMA(89)[0] > EMA(140)[0] && EMA(140)[0] > EMA(200)[0] && MyPivotList[MyPivotList.Count - 1].FirstPercentage <= 85 && Counter >=1)
					   lookingforVolatilityCrusherBEnabledRule1Long = true;
					Counter = 0;
					if (WMAdirection == -1)
						Counter ++;
					if (BarColor[0] == -1)
						Counter++;
					if (SniperSuperTrend(Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green).BarColor2[0] < 0)
						Counter++;
					if (Counter >=2 && EMA(50)[0] < EMA(89)[0] && EMA(89)[0] < EMA(140)[0] && EMA(140)[0] < EMA(200)[0])
						lookingforVolatilityCrusherBEnabledRule1Short = true;
					if (EMA(50)[0] < EMA(89)[0] && EMA(89)[0] < EMA(140)[0] && EMA(140)[0] < EMA(200)[0] && MyPivotList[MyPivotList.Count - 1].FirstPercentage <= 85 && Counter >=1)
						lookingforVolatilityCrusherBEnabledRule1Short = true;
					// Rule 2 arms long when either of the last two pivots had its low within 3
					// ticks of the session low stored with it; short uses the session high.
					// Example: TickSize 0.25, pivot low 4500.50 and stored day low 4500.00 give
					// 4500.50 − 0.75 = 4499.75 ≤ 4500.00, so the flag is armed.
					if (MyPivotList[MyPivotList.Count - 1].PivotBrickLowPrice - 3 * TickSize <= MyPivotList[MyPivotList.Count - 1].CurrentDayL ||
						MyPivotList[MyPivotList.Count -2].PivotBrickLowPrice - 3 * TickSize <= MyPivotList[MyPivotList.Count - 2].CurrentDayL)
						lookingforVolatilityCrusherBEnabledRule2Long = true;
					if (MyPivotList[MyPivotList.Count - 1].PivotBrickHighPrice + 3 * TickSize >= MyPivotList[MyPivotList.Count - 1].CurrentDayH ||
						MyPivotList[MyPivotList.Count -2].PivotBrickHighPrice + 3 * TickSize >= MyPivotList[MyPivotList.Count - 2].CurrentDayH)
						lookingforVolatilityCrusherBEnabledRule2Short = true;
				}
				//OB/OS
				if (OBOSEnabled)
				{
					// OB/OS reads the previous bar: ADX(5) ≥ 80, RSI(20,3) ≤ 30 and
					// PsychologicalLine(20) ≤ 25. It then enters on an up bar after a down bar.
					// The short side mirrors the thresholds at 70 and 75.
					if (TradeLong &&  ADX(5)[1] >= 80 && RSI(20,3)[1] <= 30 && PsychologicalLine(20)[1] <= 25 && Close[0] > Open[0] && Close[1] < Open[1])
					{
						EnterLongSniper();
						Draw.Dot(this, "OBOSbEnabled" + CurrentBar.ToString(), false, 0, Low[0] + (High[0] - Low[0])/4,Brushes.DarkGoldenrod);
					}
					if (TradeShort && ADX(5)[1] >= 80 && RSI(20,3)[1] >= 70 && PsychologicalLine(20)[1] >= 75 && Close[0] < Open[0] && Close[1] > Open[1])
					{
						EnterShortSniper();
						Draw.Dot(this, "OBOSbEnabled" + CurrentBar.ToString(), false, 0, High[0] - (High[0] - Low[0])/4,Brushes.OrangeRed);
						return;
					}
				}
				//Double Divergence
				if (DoubleDivergenceEnabled)
				{
					// Returning here ends the whole bar's evaluation, not just this rule. While
					// fewer than six pivots are stored, no later rule in this method runs either.
					if (MyPivotList.Count() < 6)
						return;
					// Long double divergence: the lows of the fifth-, third- and last-stored
					// pivots fall in turn. The middle pivot's leg must be under 85% of the pivot
					// two before it and over 100% of the one just before it, and the latest leg
					// under 85%. mySniperVol must then confirm and the bar must turn up.
					if (TradeLong && MyPivotList[MyPivotList.Count - 5].PivotBrickLowPrice > MyPivotList[MyPivotList.Count - 3].PivotBrickLowPrice && 
						MyPivotList[MyPivotList.Count - 3].PivotBrickLowPrice > MyPivotList[MyPivotList.Count - 1].PivotBrickLowPrice && 
						MyPivotList[MyPivotList.Count - 3].FirstPercentage < 85 && MyPivotList[MyPivotList.Count - 3].SecondPercentage > 100 && 
						MyPivotList[MyPivotList.Count - 1].FirstPercentage < 85)
					{
						if (mySniperVol.Strong[0] > 0 || mySniperVol.StrongWeak[0] > mySniperVol.VolumeEma[0])
						{
							if (Close[0] > Open[0] && Close[1] < Open[1])
							{
								EnterLongSniper();
								Draw.Dot(this, "DoubleDivergence" + CurrentBar.ToString(), false, 0, Low[0] + (High[0] - Low[0])/4,Brushes.LimeGreen);
								return;
							}
						}
					}
					// Short side: the same volume tests, with the three pivot highs rising in
					// turn.
					if (TradeShort && MyPivotList[MyPivotList.Count - 5].PivotBrickHighPrice < MyPivotList[MyPivotList.Count - 3].PivotBrickHighPrice 
						&& MyPivotList[MyPivotList.Count - 3].PivotBrickHighPrice < MyPivotList[MyPivotList.Count - 1].PivotBrickHighPrice 
						&& MyPivotList[MyPivotList.Count - 3].FirstPercentage < 85 && MyPivotList[MyPivotList.Count - 3].SecondPercentage > 100 
						&& MyPivotList[MyPivotList.Count - 1].FirstPercentage < 85)
					{
						if (mySniperVol.Weak[0] > 0 || mySniperVol.StrongWeak[0] > mySniperVol.VolumeEma[0])
						{
							if (Close[0] < Open[0] && Close[1] > Open[1])
							{
								EnterShortSniper();
								Draw.Dot(this, "DoubleDivergence" + CurrentBar.ToString(), false, 0, High[0] - (High[0] - Low[0])/4,Brushes.LimeGreen);
								return;
							}
						}
					}
				}
				// WM first bar: a long taken on a down bar after an up bar, against a down pivot
				// direction. It needs the long-term EMA stack, WMA band and a bar-colour vote to
				// be bullish, the last pivot low above the one two back with a leg under 85%, and
				// a close above EMA 9, 13 and 21. The short mirrors this.
				if (ShortWMEnabled)
				{
					//WM First bar
					if (TradeLong && EMA(50)[0] > EMA(89)[0] && EMA(89)[0] > EMA(140)[0] && EMA(140)[0] > EMA(200)[0]  && WMAdirection == 1 &&
						(BarColor[0] == 1 || SniperSuperTrend(Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green).BarColor[0] > 0) && 
						MyPivotList[MyPivotList.Count - 3].PivotBrickLowPrice < MyPivotList[MyPivotList.Count - 1].PivotBrickLowPrice &&
							MyPivotList[MyPivotList.Count - 1].FirstPercentage < 85 && direction == -1 && Close[0] > EMA (9)[0] &&
							Close[0] > EMA (13)[0] && Close[0] > EMA(21)[0] &&
							Close[0] < Open[0] && Close[1] > Open[1])
						{
							EnterLongSniper();
						Draw.Dot(this, "VADExtreme" + CurrentBar.ToString(), false, 0, Low[0] + (High[0] - Low[0])/4,Brushes.MediumVioletRed);
						return;
						}
					if (TradeShort && EMA(50)[0] < EMA(89)[0] && EMA(89)[0] < EMA(140)[0] && EMA(140)[0] < EMA(200)[0] && WMAdirection == -1 && 
						(BarColor[0] == -1 || SniperSuperTrend(Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green).BarColor2[0] < 0) &&
						MyPivotList[MyPivotList.Count - 3].PivotBrickHighPrice > MyPivotList[MyPivotList.Count - 1].PivotBrickHighPrice && 
						MyPivotList[MyPivotList.Count - 1].FirstPercentage < 85 && direction == 1 && Close[0] < EMA (9)[0] && 
						Close[0] < EMA (13)[0] && Close[0] < EMA (21)[0] &&
						Close[0] > Open[0] && Close[1] < Open[1])
						{
							EnterShortSniper();
						Draw.Dot(this, "VADExtreme" + CurrentBar.ToString(), false, 0, High[0] - (High[0] - Low[0])/4,Brushes.MediumVioletRed);
						return;
						}
					// VADExtreme flow: Counter > 2 means at least three of the four votes agree
					// (pivot direction, WMA band, HTF bar colour, SniperSuperTrend).
					int Counter = 0;
					//VADExtreme Flow
					if (direction == 1)
						Counter ++;
					if (WMAdirection == 1)
						Counter++;
					if (BarColor[0] == 1)
						Counter++;
					if (SniperSuperTrend(Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green).BarColor[0] > 0)
						Counter++;
					
					// Pivot shape: the low two back is below the one four back. The latest low is
					// higher than that low but still under that pivot's close. That pivot's leg
					// was under 85% of the pivot two before it and at least 100% of the one just
					// before it. Entry also needs ADX(5) below its 9-period EMA on this or the
					// previous bar, and a down bar after an up bar.
					if (TradeLong && Counter > 2 && EMA(50)[0] > EMA(89)[0] && EMA(89)[0] > EMA(140)[0] && EMA(140)[0] > EMA(200)[0] &&
					    MyPivotList.Count > 4 && MyPivotList[MyPivotList.Count - 5].PivotBrickLowPrice > MyPivotList[MyPivotList.Count - 3].PivotBrickLowPrice &&
						MyPivotList[MyPivotList.Count - 3].FirstPercentage < 85 && MyPivotList[MyPivotList.Count - 3].SecondPercentage >= 100 &&
						MyPivotList[MyPivotList.Count - 3].PivotBrickLowPrice < MyPivotList[MyPivotList.Count - 1].PivotBrickLowPrice &&
						MyPivotList[MyPivotList.Count - 1].PivotBrickLowPrice < MyPivotList[MyPivotList.Count - 3].PivotBrickClosePrice)
						{
							if (ADX(5)[0] < EMA(ADX(5),9)[0] || ADX(5)[1] < EMA(ADX(5),9)[1])
							{
								if (Close[0] < Open[0] && Close[1] > Open[1])
								{
								EnterLongSniper();
								Draw.Dot(this, "VADExtreme" + CurrentBar.ToString(), false, 0, Low[0] + (High[0] - Low[0])/4,Brushes.MediumVioletRed);
								return;
								}
							}			
						}
					
					Counter = 0;
					//VADExtreme Flow
					if (direction == -1)
						Counter ++;
					if (WMAdirection == -1)
						Counter++;
					if (BarColor[0] == -1)
						Counter++;
					if (SniperSuperTrend(Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green).BarColor2[0] < 0)
						Counter++;
					
					// Short mirror: the high two back is above the one four back, and the latest
					// high is lower than it but still above that pivot's close.
					if (TradeShort && Counter > 2 && EMA(50)[0] < EMA(89)[0] && EMA(89)[0] < EMA(140)[0] && EMA(140)[0] < EMA(200)[0] &&
					   MyPivotList.Count > 4 && MyPivotList[MyPivotList.Count - 5].PivotBrickHighPrice < MyPivotList[MyPivotList.Count - 3].PivotBrickHighPrice &&
						MyPivotList[MyPivotList.Count - 3].FirstPercentage < 85 && MyPivotList[MyPivotList.Count - 3].SecondPercentage >= 100 &&
						MyPivotList[MyPivotList.Count - 3].PivotBrickHighPrice > MyPivotList[MyPivotList.Count - 1].PivotBrickHighPrice &&
						MyPivotList[MyPivotList.Count - 1].PivotBrickHighPrice > MyPivotList[MyPivotList.Count - 3].PivotBrickClosePrice)
						{
							if (ADX(5)[0] < EMA(ADX(5),9)[0] || ADX(5)[1] < EMA(ADX(5),9)[1])
							{
								if (Close[0] > Open[0] && Close[1] < Open[1])
								{
								EnterShortSniper();
								Draw.Dot(this, "VADExtreme" + CurrentBar.ToString(), false, 0, High[0] - (High[0] - Low[0])/4,Brushes.MediumVioletRed);
								return;
								}
							}			
						}
				}
				// New Trend Change Entry
				 if (TrendChangeEnabled)
				 {
					// Trend change fires on the bar where lastdirection and direction differ,
					// meaning the pivot direction has just flipped. Three long variants are tried
					// in order. The first is an up bar with the rising EMA stack and two of three
					// votes (or the HTF bar colour alone). The second is a down bar two or three
					// bars back. The third is one of the last two pivots sitting exactly at the
					// session low stored with it.
					int Counter = 0;
						if (WMAdirection == 1)
							Counter ++;
						if (BarColor[0] == 1)
							Counter++;
						if (SniperSuperTrend(Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green).BarColor[0] > 0)
							Counter++;
					 if (TradeLong && Close[0] > Open[0] && lastdirection == -1 && direction == 1 &&
					 EMA(50)[0] > EMA(89)[0] && EMA(89)[0] > EMA(140)[0] && EMA(140)[0] > EMA(200)[0])
					 {
						 if (Counter >=2 || BarColor[0] == 1)
						 {
							Draw.Diamond(this, "Trend Change Entry Long" + CurrentBar.ToString(),false, 0, Median[0], Brushes.Yellow);
							EnterLongSniper();
							return;
						 }
					 }
					 if (TradeLong && lastdirection == -1 && direction == 1 && (Close[2] < Open[2] || Close[3] < Open[3]))
					 {
						Draw.Diamond(this, "Trend Change Entry Long" + CurrentBar.ToString(),false, 0, Median[0], Brushes.Yellow);
						EnterLongSniper();
						return;
					 }
					 if (TradeLong && lastdirection == -1 && direction == 1 && 
					 (MyPivotList.Last().CurrentDayL == MyPivotList.Last().PivotBrickLowPrice || MyPivotList[MyPivotList.Count - 2].CurrentDayL == MyPivotList[MyPivotList.Count - 2].PivotBrickLowPrice))
					 {
						Draw.Diamond(this, "Trend Change Entry Long" + CurrentBar.ToString(),false, 0, Median[0], Brushes.Yellow);
						EnterLongSniper();
						return;
					 }
						// The short variants mirror the long ones, using the votes for a bearish
						// trend and the session high stored with the pivots.
						Counter = 0;
						if (WMAdirection == -1)
							Counter ++;
						if (BarColor[0] == -1)
							Counter++;
						if (SniperSuperTrend(Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green).BarColor2[0] < 0)
							Counter++;
					 if (TradeShort && Close[0] < Open[0] && lastdirection == 1 && direction == -1 &&
					 EMA(50)[0] < EMA(89)[0] && EMA(89)[0] < EMA(140)[0] && EMA(140)[0] < EMA(200)[0])
					 {
						 if (Counter >= 2 || BarColor[0] == -1)
						 {
							Draw.Diamond(this, "Trend Change Entry Short" + CurrentBar.ToString(),false, 0, Median[0], Brushes.Yellow);
							EnterShortSniper();
							return;
						 }
					 }
					 if (TradeShort && lastdirection == 1 && direction == -1 && 
					 (Close[2] > Open[2] || Close[3] > Open[3]))
					 {
						Draw.Diamond(this, "Trend Change Entry Short" + CurrentBar.ToString(),false, 0, Median[0], Brushes.Yellow);
						EnterShortSniper();
						return;
					 }
					 if (TradeShort && lastdirection == 1 && direction == -1 && 
					 (MyPivotList.Last().CurrentDayH == MyPivotList.Last().PivotBrickHighPrice || MyPivotList[MyPivotList.Count - 2].CurrentDayH == MyPivotList[MyPivotList.Count - 2].PivotBrickHighPrice))
					 {
						Draw.Diamond(this, "Trend Change Entry Short" + CurrentBar.ToString(),false, 0, Median[0], Brushes.Yellow);
						EnterShortSniper();
						return;
					 }
				 }
				 //HD Entry
				 if (HDEntryEnabled)
				 {
					 // HD entry needs the latest pivot low above the one two back. Here && binds
					 // tighter than ||, so the volume test passes with FirstPercentage from 120 to
					 // 295, or from 120 to 350 when SecondPercentage is at most 60.
					 // SecondPercentage must then be at most 95 anyway. Example: First 320 with
					 // Second 50 passes; First 320 with Second 70 fails.
					 int Counter = 0;
						if (WMAdirection == 1)
							Counter ++;
						if (BarColor[0] == 1)
							Counter++;
						if (SniperSuperTrend(Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green).BarColor[0] > 0)
							Counter++;
					if (TradeLong && MyPivotList[MyPivotList.Count - 1].PivotBrickLowPrice > MyPivotList[MyPivotList.Count - 3].PivotBrickLowPrice)
					{
						if (MyPivotList.Last().FirstPercentage >= 120 && MyPivotList.Last().FirstPercentage <= 295 || (MyPivotList.Last().FirstPercentage >= 120 && MyPivotList.Last().FirstPercentage <= 350) && MyPivotList.Last().SecondPercentage <= 60)
						{
						   if (MyPivotList.Last().SecondPercentage <= 95 && direction == 1 && ADX(5)[0] >= 24 && Close[0] > Open[0] && Close[1] < Open[1])
						   {
							   // Confirmation: two votes plus the EMA stack, all three votes, or
							   // EMA(9) > EMA(13) > EMA(21) with all three MACD differences
							   // positive.
							   if ((Counter >= 2 && EMA(50)[0] > EMA(89)[0] && EMA(89)[0] > EMA(140)[0] && EMA(140)[0] > EMA(200)[0]) || (Counter == 3)
								   || (EMA(9)[0] > EMA(13)[0] && EMA(13)[0] > EMA(21)[0] && MACD(12,26,9).Diff[0] > 0 && MACD(20,40,9).Diff[0] >0 && MACD(34,144,9).Diff[0] >0))
							   {
								   EnterLongSniper();
								   Draw.Dot(this, "HDEntry" + CurrentBar.ToString(), false, 0, Low[0] + (High[0] - Low[0])/4,Brushes.Yellow);
								   return;
							   }
						   }
						}
					}
					Counter = 0;
						if (WMAdirection == -1)
							Counter ++;
						if (BarColor[0] == -1)
							Counter++;
						if (SniperSuperTrend(Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green).BarColor2[0] < 0)
							Counter++;
					if (TradeShort && MyPivotList[MyPivotList.Count - 1].PivotBrickHighPrice < MyPivotList[MyPivotList.Count - 3].PivotBrickHighPrice)
					{
						if (MyPivotList.Last().FirstPercentage >= 120 && MyPivotList.Last().FirstPercentage <= 295 || (MyPivotList.Last().FirstPercentage >= 120 && MyPivotList.Last().FirstPercentage <= 350) && MyPivotList.Last().SecondPercentage <= 60)
						{
						   if (MyPivotList.Last().SecondPercentage <= 95 && direction == -1 && ADX(5)[0] >= 24 && Close[0] < Open[0] && Close[1] > Open[1])
						   {
							   if ((Counter >= 2 && EMA(50)[0] < EMA(89)[0] && EMA(89)[0] < EMA(140)[0] && EMA(140)[0] < EMA(200)[0]) || (Counter == 3)
								|| (EMA(9)[0] < EMA(13)[0] && EMA(13)[0] < EMA(21)[0] && MACD(12,26,9).Diff[0] < 0 && MACD(20,40,9).Diff[0] <0 && MACD(34,144,9).Diff[0] <0))
							   {
								   EnterShortSniper();
								   Draw.Dot(this, "HDEntry" + CurrentBar.ToString(), false, 0, High[0] - (High[0] - Low[0])/4,Brushes.Yellow);
								   return;
							   }
						   }
						}
					}
				 }
				}
				
				// Second automated block. FullAuto 2 switches on every rule set below regardless
				// of its own flag, while FullAuto 1 and 1000 go by the flags.
				if (FullAuto == 1 || FullAuto == 2 || FullAuto == 1000)
				{
				// Extended WM: each of the first two variants needs the ADX stored with the latest
				// pivot, or the one two back, to be above 80.
				if (ExtendedWMEnabled || FullAuto == 2)
				{
					if (TradeLong)
					{
						// Variant 1: the latest leg is at most 85% of the pivot two before it.
						// Either the latest pivot or the one two back must also pair a leg of at
						// most 85% with one of at least 100% of the pivot just before it. The bar
						// must then turn up.
						if (MyPivotList[MyPivotList.Count - 1].ADX > 80 || MyPivotList[MyPivotList.Count - 3].ADX > 80)
						{
							if (MyPivotList[MyPivotList.Count - 1].FirstPercentage <= 85)
							{
								if (MyPivotList[MyPivotList.Count - 1].FirstPercentage <= 85 && MyPivotList[MyPivotList.Count - 1].SecondPercentage >= 100 || 
									MyPivotList[MyPivotList.Count - 3].FirstPercentage <= 85 && MyPivotList[MyPivotList.Count - 3].SecondPercentage >= 100)
								{
								if (Close[0] > Open[0] && Close[1] < Open[1])
								{
									EnterLongSniper();
									Draw.Dot(this, "ExtendedWMEnabled1" + CurrentBar.ToString(), false, 0, Low[0] + (High[0] - Low[0])/4,Brushes.MediumVioletRed);
									return;
								}
								}
							}
						}
					}
					if (TradeShort)
					{
						if (MyPivotList[MyPivotList.Count - 1].ADX > 80 || MyPivotList[MyPivotList.Count - 3].ADX > 80)
						{
							if (MyPivotList[MyPivotList.Count - 1].FirstPercentage <= 85)
							{
								if (MyPivotList[MyPivotList.Count - 1].FirstPercentage <= 85 && MyPivotList[MyPivotList.Count - 1].SecondPercentage >= 100 || MyPivotList[MyPivotList.Count - 3].FirstPercentage <= 85 && MyPivotList[MyPivotList.Count - 3].SecondPercentage >= 100)
								{
								if (Close[0] < Open[0] && Close[1] > Open[1])
								{
									EnterShortSniper();
									Draw.Dot(this, "ExtendedWMEnabled1" + CurrentBar.ToString(), false, 0, High[0] - (High[0] - Low[0])/4,Brushes.MediumVioletRed);
									return;
								}
								}
							}
						}
					}
					if (TradeLong)
					{
						if (MyPivotList[MyPivotList.Count - 1].ADX > 80 || MyPivotList[MyPivotList.Count - 3].ADX > 80)
						{
							// Variant 2: the latest leg is at most 85%, and three falling lows
							// appear at the last-, third- and fifth-stored pivots (rising highs
							// for shorts).
							if (MyPivotList[MyPivotList.Count - 1].FirstPercentage <= 85  && MyPivotList[MyPivotList.Count - 1].PivotBrickLowPrice < MyPivotList[MyPivotList.Count - 3].PivotBrickLowPrice &&
								MyPivotList.Count > 4 && MyPivotList[MyPivotList.Count - 3].PivotBrickLowPrice < MyPivotList[MyPivotList.Count - 5].PivotBrickLowPrice)
							{
								if (Close[0] > Open[0] && Close[1] < Open[1])
								{
									EnterLongSniper();
									Draw.Dot(this, "ExtendedWMEnabled2" + CurrentBar.ToString(), false, 0, Low[0] + (High[0] - Low[0])/4,Brushes.MediumVioletRed);
									return;
								}
							}
						}
					}
					if (TradeShort)
					{
						if (MyPivotList[MyPivotList.Count - 1].ADX > 80 || MyPivotList[MyPivotList.Count - 3].ADX > 80)
						{
							if (MyPivotList[MyPivotList.Count - 1].FirstPercentage <= 85 && MyPivotList[MyPivotList.Count - 1].PivotBrickHighPrice > MyPivotList[MyPivotList.Count - 3].PivotBrickHighPrice &&
								MyPivotList.Count > 4 && MyPivotList[MyPivotList.Count - 3].PivotBrickHighPrice > MyPivotList[MyPivotList.Count - 5].PivotBrickHighPrice)
							{
								if (Close[0] < Open[0] && Close[1] > Open[1])
								{
									EnterShortSniper();
									Draw.Dot(this, "ExtendedWMEnabled2" + CurrentBar.ToString(), false, 0, High[0] - (High[0] - Low[0])/4,Brushes.MediumVioletRed);
									return;
								}
							}
						}
					}
					// Variant 3: rising EMA stack, bullish WMA band, a bar-colour vote and volume
					// confirmation. The latest leg must be under 85% of the pivot two back but at
					// least 100% of the one before it.
					if (TradeLong && EMA(50)[0] > EMA(89)[0] && EMA(89)[0] > EMA(140)[0] && EMA(140)[0] > EMA(200)[0] && WMAdirection == 1)
					{
						if (BarColor[0] == 1 || SniperSuperTrend(Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green).BarColor[0] > 0)
						{
							if (mySniperVol.Strong[0] > 0 || mySniperVol.StrongWeak[0] > mySniperVol.VolumeEma[0])
							{
								if (MyPivotList[MyPivotList.Count - 1].FirstPercentage < 85 && MyPivotList[MyPivotList.Count - 1].SecondPercentage >= 100 && 
									Close[0] > Open[0] && Close[1] < Open[1])
								{
									EnterLongSniper();
									Draw.Dot(this, "ExtendedWMEnabled3" + CurrentBar.ToString(), false, 0, Low[0] + (High[0] - Low[0])/4,Brushes.MediumVioletRed);
									return;
								}
							}
						}
					}
					if (TradeShort && EMA(50)[0] < EMA(89)[0] && EMA(89)[0] < EMA(140)[0] && EMA(140)[0] < EMA(200)[0] && WMAdirection == -1)
					{
						if (BarColor[0] == -1 || SniperSuperTrend(Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green).BarColor2[0] < 0)
						{
							if (mySniperVol.Weak[0] > 0 || mySniperVol.StrongWeak[0] > mySniperVol.VolumeEma[0])
							{
								if (MyPivotList[MyPivotList.Count - 1].FirstPercentage < 85 && MyPivotList[MyPivotList.Count - 1].SecondPercentage >= 100 && 
									Close[0] < Open[0] && Close[1] > Open[1])
								{
									EnterShortSniper();
									Draw.Dot(this, "ExtendedWMEnabled3" + CurrentBar.ToString(), false, 0, High[0] - (High[0] - Low[0])/4,Brushes.MediumVioletRed);
									return;
								}
							}
						}
					}
					if (TradeLong)
					{
						// Variant 4: ADX(5) under its 9-period EMA on this or the previous bar,
						// this bar's low within 3 ticks of the session low, and the same
						// leg-volume shape as variant 3.
						if (ADX(5)[0] < EMA(ADX(5),9)[0] || ADX(5)[1] < EMA(ADX(5),9)[1])
						{
							if (Low[0] - 3 * TickSize <= CurrentDayOHL().CurrentLow[0] && MyPivotList[MyPivotList.Count - 1].FirstPercentage < 85 && 
								MyPivotList[MyPivotList.Count -1 ].SecondPercentage >= 100 && Close[0] > Open[0] && Close[1] < Open[1])
							{
								EnterLongSniper();
								Draw.Dot(this, "ExtendedWMEnabled4" + CurrentBar.ToString(), false, 0, Low[0] + (High[0] - Low[0])/4,Brushes.MediumVioletRed);
								return;
							}
						}
					}
					if (TradeShort)
					{
						if (ADX(5)[0] < EMA(ADX(5),9)[0] || ADX(5)[1] < EMA(ADX(5),9)[1])
						{
							if (High[0] + 3 * TickSize >= CurrentDayOHL().CurrentHigh[0] && MyPivotList[MyPivotList.Count - 1].FirstPercentage < 85 && 
								MyPivotList[MyPivotList.Count -1 ].SecondPercentage >= 100 && Close[0] < Open[0] && Close[1] > Open[1])
							{
								EnterShortSniper();
								Draw.Dot(this, "ExtendedWMEnabled4" + CurrentBar.ToString(), false, 0, High[0] - (High[0] - Low[0])/4,Brushes.MediumVioletRed);
								return;
							}
						}
					}
				}
				
				//Pullback
				if (PullbackEnabled || FullAuto == 2)
				{
					// Pullback: trendCount tallies the WMA band, HTF bar colour and
					// SniperSuperTrend; macdCount tallies three MACD differences. A long needs an
					// up pivot direction, ADX(5) ≥ 22, and an up bar after a down bar closing
					// above EMA 9, 13 and 21. After that, all three MACD votes alone are enough,
					// and aligned EMAs need either two MACD votes, three trend votes, or two trend
					// votes with the EMA stack.
					int trendCount = 0;
					if (WMAdirection == 1)
						trendCount++;
					if (BarColor[0] == 1)
						trendCount++;
					if (SniperSuperTrend(Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green).BarColor[0] > 0)
						trendCount++;
					int macdCount = 0;
					if (MACD(12,26,9).Diff[0] > 0)
						macdCount++;
					if (MACD(20,40,9).Diff[0] > 0)
						macdCount++;
					if (MACD(34,144,9).Diff[0] > 0)
						macdCount++;
					if (direction == 1 && ADX(5)[0] >= 22 && Close[0] > Open[0] && Close[1] < Open[1] && Close[0] > EMA(9)[0] && Close[0] > EMA(13)[0] && Close[0] > EMA(21)[0])
					{
						// emaAligned means EMA(9) and EMA(13) are both above EMA(21). EMA(9) does
						// not have to be above EMA(13).
						bool emaAligned = false;
						if (EMA(9)[0] > EMA(21)[0] && EMA(13)[0] > EMA(21)[0])
							emaAligned = true;
						if (TradeLong)
						{
							if ((emaAligned && trendCount >= 2 && EMA(50)[0] > EMA(89)[0] && EMA(89)[0] > EMA(140)[0] && EMA(140)[0] > EMA(200)[0]) ||
								(emaAligned && trendCount == 3) || (emaAligned && macdCount >= 2) || macdCount >= 3)
							{
								EnterLongSniper();
								Draw.Dot(this, "HDEntry" + CurrentBar.ToString(), false, 0, Low[0] + (High[0] - Low[0])/4,Brushes.SeaGreen);
								return;
							}
						}
					}
					trendCount = 0;
					if (WMAdirection == -1)
						trendCount++;
					if (BarColor[0] == -1)
						trendCount++;
					if (SniperSuperTrend(Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green).BarColor2[0] < 0)
						trendCount++;
					macdCount = 0;
					if (MACD(12,26,9).Diff[0] < 0)
						macdCount++;
					if (MACD(20,40,9).Diff[0] < 0)
						macdCount++;
					if (MACD(34,144,9).Diff[0] < 0)
						macdCount++;
					if (direction == -1 && ADX(5)[0] >= 22 && Close[0] < Open[0] && Close[1] > Open[1] && Close[0] < EMA(9)[0] && Close[0] < EMA(13)[0] && Close[0] < EMA(21)[0])
					{
						bool emaAligned = false;
						if (EMA(9)[0] < EMA(21)[0] && EMA(13)[0] < EMA(21)[0])
							emaAligned = true;
						if (TradeShort)
						{
							if ((emaAligned && trendCount >= 2 && EMA(50)[0] < EMA(89)[0] && EMA(89)[0] < EMA(140)[0] && EMA(140)[0] < EMA(200)[0]) ||
								(emaAligned && trendCount == 3) || (emaAligned && macdCount >= 2) || macdCount >= 3)
							{
								EnterShortSniper();
								Draw.Dot(this, "HDEntry" + CurrentBar.ToString(), false, 0, High[0] - (High[0] - Low[0])/4,Brushes.DarkMagenta);
								return;
							}
						}
					}
				}
				
				//VAD Extreme
				if (VADExtremeEnabled || FullAuto == 2)
				{
					// VAD extreme: the latest leg is at least ten times the volume of either
					// reference pivot. Example: 15000 against 1500 is 1000%, which passes. The
					// entry then waits for a reversal bar.
					if (TradeLong)
					{
						if (MyPivotList.Last().FirstPercentage >= 1000 || MyPivotList.Last().SecondPercentage >= 1000)
						{
							if (Close[0] > Open[0] && Close[1] < Open[1])
							{
								EnterLongSniper();
								Draw.Dot(this, "VADExtreme" + CurrentBar.ToString(), false, 0, Low[0] + (High[0] - Low[0])/4,Brushes.IndianRed);
								return;
							}
						}
					}
					if (TradeShort)
					{
						if (MyPivotList.Last().FirstPercentage >= 1000 || MyPivotList.Last().SecondPercentage >= 1000)
						{
							if (Close[0] < Open[0] && Close[1] > Open[1])
							{
								EnterShortSniper();
								Draw.Dot(this, "VADExtreme" + CurrentBar.ToString(), false, 0, High[0] - (High[0] - Low[0])/4,Brushes.IndianRed);
								return;
							}
						}
					}
				}
				
				// Volatility OB: all three sub-rules need ADX(5) of at least 80 on this bar, plus
				// mySniperVol confirmation. Sub-rule 1 adds a leg-volume shape and a low within 3
				// ticks of the session low. Sub-rule 2 needs a leg above 1000%, and sub-rule 3 the
				// EMA stack and a trend vote.
				if (VolatilityOBEnabled || FullAuto == 2)
				{
					if (ADX(5)[0] >= 80)
					{
						if (MyPivotList.Last().FirstPercentage < 85 && MyPivotList.Last().SecondPercentage >= 100)
						{
						if (TradeLong && Low[0] - 3 * TickSize <= CurrentDayOHL().CurrentLow[0] && Close[0] > Open[0] && Close[1] < Open[1])
						{
							if (mySniperVol.Strong[0] > 0 || mySniperVol.StrongWeak[0] > mySniperVol.VolumeEma[0])
							{
							EnterLongSniper();
							Draw.Dot(this, "VolatilityOB1-" + CurrentBar.ToString(), false, 0, Low[0] + (High[0] - Low[0])/4,Brushes.Cyan);
							return;
							}
						}
						if (TradeShort && High[0] + 3 * TickSize >= CurrentDayOHL().CurrentHigh[0] && Close[0] < Open[0] && Close[1] > Open[1])
						{
							if (mySniperVol.Weak[0] > 0 || mySniperVol.StrongWeak[0] > mySniperVol.VolumeEma[0])
							{
							EnterShortSniper();
							Draw.Dot(this, "VolatilityOB1-" + CurrentBar.ToString(), false, 0, High[0] - (High[0] - Low[0])/4,Brushes.Cyan);
							return;
							}
						}
						}
						if (MyPivotList.Last().FirstPercentage > 1000 || MyPivotList.Last().SecondPercentage > 1000)
						{
							if (TradeLong && Close[0] > Open[0] && Close[1] < Open[1])
							{
								if (mySniperVol.Strong[0] > 0 || mySniperVol.StrongWeak[0] > mySniperVol.VolumeEma[0])
								{
								EnterLongSniper();
								Draw.Dot(this, "VolatilityOB2-" + CurrentBar.ToString(), false, 0, Low[0] + (High[0] - Low[0])/4,Brushes.Cyan);
								return;
								}
							}
							if (TradeShort && Close[0] < Open[0] && Close[1] > Open[1])
							{
								if (mySniperVol.Weak[0] > 0 || mySniperVol.StrongWeak[0] > mySniperVol.VolumeEma[0])
								{
								EnterShortSniper();
								Draw.Dot(this, "VolatilityOB2-" + CurrentBar.ToString(), false, 0, High[0] - (High[0] - Low[0])/4,Brushes.Cyan);
								return;
								}
							}
						}
						if (TradeLong && EMA(50)[0] > EMA(89)[0] && EMA(89)[0] > EMA(140)[0] && EMA(140)[0] > EMA(200)[0] && 
						Close[0] > Open[0] && Close[1] < Open[1])
						{
							if (mySniperVol.Strong[0] > 0 || mySniperVol.StrongWeak[0] > mySniperVol.VolumeEma[0])
							{
								if (WMAdirection == 1 || BarColor[0] == 1 ||
									SniperSuperTrend(Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green).BarColor[0] > 0)
								{
								EnterLongSniper();
								Draw.Dot(this, "VolatilityOB3-" + CurrentBar.ToString(), false, 0, Low[0] + (High[0] - Low[0])/4,Brushes.Cyan);
								return;
								}
							}
						}
						if (TradeShort && EMA(50)[0] < EMA(89)[0] && EMA(89)[0] < EMA(140)[0] && EMA(140)[0] < EMA(200)[0] && 
						   Close[0] < Open[0] && Close[1] > Open[1])
						{
							if (mySniperVol.Weak[0] > 0 || mySniperVol.StrongWeak[0] > mySniperVol.VolumeEma[0])
							{
								if (WMAdirection == -1 || BarColor[0] == -1 ||
									SniperSuperTrend(Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green).BarColor2[0] < 0)
								{
								EnterShortSniper();
								Draw.Dot(this, "VolatilityOB3-" + CurrentBar.ToString(), false, 0, High[0] - (High[0] - Low[0])/4,Brushes.Cyan);
								return;
								}
							}
						}
					}
				}
				
				// Extreme bounce: in a rising EMA stack, a bar whose low gets within 3 ticks of
				// EMA(200), or below it, while it closes at or above EMA(200).
				if (ExtremeBounce || FullAuto == 2)
				{
					if (TradeLong && EMA(50)[0] > EMA(89)[0] && EMA(89)[0] > EMA(140)[0] && EMA(140)[0] > EMA(200)[0] && Close[0] >= EMA(200)[0] && Low[0] < EMA(200)[0] + 3 * TickSize )
					{
					if (mySniperVol.Strong[0] > 0 || mySniperVol.StrongWeak[0] > mySniperVol.VolumeEma[0])
						if (Close[0] > Open[0] && Close[1] < Open[1])
						{
							int Counter = 0;
					        if (WMAdirection == 1)
						        Counter ++;
					        if (BarColor[0] == 1)
						        Counter++;
					        if (SniperSuperTrend(Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green).BarColor[0] > 0)
						        Counter++;
							// The parentheses make direction == 1 enough on its own. The test
							// passes on ADX(5) ≥ 80, on two votes, on the leg-volume shape with
							// one vote, or on an up pivot direction.
							if (ADX(5)[0] >= 80 || Counter >= 2 || 
                               (MyPivotList[MyPivotList.Count - 1].FirstPercentage <= 85 && MyPivotList[MyPivotList.Count - 1].SecondPercentage >= 100 && Counter > 0 || direction == 1))
							{
							EnterLongSniper();
							Draw.Dot(this, "VolatilityOB" + CurrentBar.ToString(), false, 0, Low[0] + (High[0] - Low[0])/4,Brushes.Brown);
							return;
			                }
						}
					}
					if (TradeShort && EMA(50)[0] < EMA(89)[0] && EMA(89)[0] < EMA(140)[0] && EMA(140)[0] < EMA(200)[0] && Close[0] <= EMA(200)[0] && High[0] > EMA(200)[0] - 3 * TickSize)
					{
						if (mySniperVol.Weak[0] > 0 || mySniperVol.StrongWeak[0] > mySniperVol.VolumeEma[0])
						if (Close[0] < Open[0] && Close[1] > Open[1])
						{
							int Counter = 0;
					        if (WMAdirection == -1)
						        Counter ++;
					        if (BarColor[0] == -1)
						        Counter++;
					        if (SniperSuperTrend(Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green, Brushes.Green).BarColor2[0] < 0)
						        Counter++;
							if (ADX(5)[0] >= 80 || Counter >= 2 || 
                                (MyPivotList[MyPivotList.Count - 1].FirstPercentage <= 85 && MyPivotList[MyPivotList.Count - 1].SecondPercentage >= 100 && Counter >= 1 
									|| direction == -1))
							{
							EnterShortSniper();
							Draw.Dot(this, "VolatilityOB" + CurrentBar.ToString(), false, 0, High[0] - (High[0] - Low[0])/4,Brushes.Brown);
							return;
                            }
						}
					}
				}
				
				//Momentum
				if (MomentumEntry || FullAuto == 2)
				{
					// Momentum: ADX(5) ≥ 18 with mySniperVol.Strong positive, on an up bar after a
					// down bar or on a second up bar after a down bar. Then any single one of the
					// listed trend, EMA(200), volume or pivot alternatives is enough; the first is
					// simply an up pivot direction.
					if (TradeLong && ADX(5)[0] >= 18 && mySniperVol.Strong[0] > 0)
					{
						if (Close[0] > Open[0] && Close[1] < Open[1] || Close[0] > Open[0] && Close[1] > Open[1] && Close[2] < Open[2])
						{
							if (direction == 1 ||
								(EMA(89)[0] > EMA(140)[0] && EMA(140)[0] > EMA(200)[0] && (WMAdirection == 1 || BarColor[0] == 1) &&
									MyPivotList.Last().FirstPercentage <= 85 && MyPivotList.Last().SecondPercentage >= 100) ||
								(EMA(50)[0] > EMA(89)[0] && EMA(89)[0] > EMA(140)[0] && EMA(140)[0] > EMA(200)[0] && Low[0] <= EMA(200)[0] && Close[0] > EMA(200)[0]) ||
								(WMAdirection == 1 && BarColor[0] == 1 && MyPivotList.Last().FirstPercentage <= 85 && MyPivotList.Last().SecondPercentage >= 100) ||
								(EMA(89)[0] > EMA(140)[0] && EMA(140)[0] > EMA(200)[0] && (ADX(5)[0] >= 80 || RSI(20,3)[1] <= 30)) ||
								(EMA(89)[0] > EMA(140)[0] && EMA(140)[0] > EMA(200)[0] && (WMAdirection == 1 || BarColor[0] == 1) &&
									(MyPivotList.Last().FirstPercentage >= 1000 || MyPivotList.Last().SecondPercentage >= 1000)) ||
								(MyPivotList.Last().FirstPercentage <= 85 && MyPivotList.Last().SecondPercentage >= 100 && MyPivotList[MyPivotList.Count - 3].ADX >= 80) ||
								(MyPivotList.Count > 4 && MyPivotList[MyPivotList.Count - 5].PivotBrickLowPrice > MyPivotList[MyPivotList.Count - 3].PivotBrickLowPrice && 
									MyPivotList[MyPivotList.Count - 3].PivotBrickLowPrice > MyPivotList[MyPivotList.Count - 1].PivotBrickLowPrice && 
									(MyPivotList[MyPivotList.Count-3].SecondPercentage >= 100 || MyPivotList[MyPivotList.Count-1].SecondPercentage >= 100) && 
									MyPivotList[MyPivotList.Count-3].FirstPercentage <= 85 && MyPivotList[MyPivotList.Count-1].FirstPercentage >= 100))
							{
								EnterLongSniper();
								Draw.Dot(this, "VolatilityOB" + CurrentBar.ToString(), false, 0, Low[0] + (High[0] - Low[0])/4,Brushes.Yellow);
								return;
							}
						}
					}
					// Short momentum mirrors the long one with Weak volume and down bars. Its
					// final alternative tests pivot lows rising across the fifth-, third- and
					// last-stored pivots.
					if (TradeShort && ADX(5)[0] >= 18 && mySniperVol.Weak[0] > 0)
					{
						if (Close[0] < Open[0] && Close[1] > Open[1] || Close[0] < Open[0] && Close[1] < Open[1] && Close[2] > Open[2])
						{
							if (direction == -1 ||
								(EMA(89)[0] < EMA(140)[0] && EMA(140)[0] < EMA(200)[0] && (WMAdirection == -1 || BarColor[0] == -1) &&
									MyPivotList.Last().FirstPercentage <= 85 && MyPivotList.Last().SecondPercentage >= 100) ||
								(EMA(50)[0] < EMA(89)[0] && EMA(89)[0] < EMA(140)[0] && EMA(140)[0] < EMA(200)[0] && High[0] >= EMA(200)[0] && Close[0] < EMA(200)[0]) ||
								(WMAdirection == -1 && BarColor[0] == -1 && MyPivotList.Last().FirstPercentage <= 85 && MyPivotList.Last().SecondPercentage >= 100) ||
								(EMA(89)[0] < EMA(140)[0] && EMA(140)[0] < EMA(200)[0] && (ADX(5)[0] >= 80 || RSI(20,3)[1] >= 70)) ||
								(EMA(89)[0] < EMA(140)[0] && EMA(140)[0] < EMA(200)[0] && (WMAdirection == -1 || BarColor[0] == -1) &&
									(MyPivotList.Last().FirstPercentage >= 1000 || MyPivotList.Last().SecondPercentage >= 1000)) ||
								(MyPivotList.Last().FirstPercentage <= 85 && MyPivotList.Last().SecondPercentage >= 100 && MyPivotList[MyPivotList.Count - 3].ADX >= 80) ||
								(MyPivotList.Count > 4 && MyPivotList[MyPivotList.Count - 5].PivotBrickLowPrice < MyPivotList[MyPivotList.Count - 3].PivotBrickLowPrice && 
									MyPivotList[MyPivotList.Count - 3].PivotBrickLowPrice < MyPivotList[MyPivotList.Count - 1].PivotBrickLowPrice && 
									(MyPivotList[MyPivotList.Count-3].SecondPercentage >= 100 || MyPivotList[MyPivotList.Count-1].SecondPercentage >= 100) && 
									MyPivotList[MyPivotList.Count-3].FirstPercentage <= 85 && MyPivotList[MyPivotList.Count-1].FirstPercentage >= 100))
							{
								EnterShortSniper();
								Draw.Dot(this, "VolatilityOB" + CurrentBar.ToString(), false, 0, High[0] - (High[0] - Low[0])/4,Brushes.Yellow);
								return;
							}
						}
					}
				}
				}
				}
				#endregion
			
				// FullAuto 5: one stop-and-reverse entry on the first reversal bar against the
				// current position, after which StopTrading blocks later entries. In a backtest,
				// the override above clears it again on the next primary bar.
				if (FullAuto == 5 && Close[0] > Open[0] && Close[1] < Open[1] && TradeLong && Position.MarketPosition != MarketPosition.Long)
				{
					isStopAndReverseEntry = true;
					EnterLongSniper();
					StopTrading = true;
					return;
				}
				if (FullAuto == 5 && Close[0] < Open[0] && Close[1] > Open[1]&& TradeShort && Position.MarketPosition != MarketPosition.Short)
				{
					isStopAndReverseEntry = true;
					EnterShortSniper();
					StopTrading = true;
					return;
				}
			}

	//====================MASTER ACCOUNT RISK========================

			if(BarsInProgress == 5){
				
				#region Master Account Reversal after Breakeven Hit 
				
				// Breakeven: when Breakeventriggered is set and price is past the average entry
				// price (bid above it for a long, ask below it for a short), every stop moves to
				// the average price. The flag is then cleared so this runs once, the
				// stop-and-reverse addition attempts are set to their maximum, and BreakEvenTime
				// records wall-clock time.
				if (Breakeventriggered)
				{
					if (Position.AveragePrice < GetCurrentBid() && Position.MarketPosition == MarketPosition.Long)
					{
						StopandReverseAdditionAttempts = StopandReverseAdditionMaxAttempts;
						Breakeventriggered = false;
						BreakEvenTime = DateTime.Now;
						SetStopLoss("LE1", CalculationMode.Price, Position.AveragePrice, false);
						SetStopLoss("LE2", CalculationMode.Price, Position.AveragePrice, false);
						SetStopLoss("LE3", CalculationMode.Price, Position.AveragePrice, false);
						SetStopLoss(CalculationMode.Price, Position.AveragePrice);
					}
					if (Position.AveragePrice > GetCurrentAsk() && Position.MarketPosition == MarketPosition.Short)
					{
						StopandReverseAdditionAttempts = StopandReverseAdditionMaxAttempts;
						Breakeventriggered = false;
						BreakEvenTime = DateTime.Now;
						SetStopLoss("SE1", CalculationMode.Price, Position.AveragePrice, false);
						SetStopLoss("SE2", CalculationMode.Price, Position.AveragePrice, false);
						SetStopLoss("SE3", CalculationMode.Price, Position.AveragePrice, false);
						SetStopLoss(CalculationMode.Price, Position.AveragePrice);
					}
				}
				#endregion
				#region set stop on other time frame
				// needed to create this because of stop and reverse requirements and needed to move to the 6th data feed because account data was 
				// being collected too fast
				if (setnewstop)
				{
                    // Stop and target changes queued through setnewstop, setnewstop2long,
                    // setnewstop2short and setnewtarget are applied here once. Each flag is
                    // cleared, and the prices and entry signal names stored with it are used.
                    Print("*********Setting new stop on Barsinprogress 0");
					setnewstop = false;
					SetStopLoss(fromEntrySignal, CalculationMode.Price, newstopprice, false);
					SetStopLoss(CalculationMode.Price, newstopprice);
				}
				if (setnewstop2long)
				{
                    Print("setting stop long after 1st target" + newstopprice2.ToString());
                    setnewstop2long = false;
					// After the first target, the three named long stops move to newstopprice2.
					// The stop for all entries is not changed here.
					SetStopLoss("LE1", CalculationMode.Price, newstopprice2, false);
					SetStopLoss("LE2", CalculationMode.Price, newstopprice2, false);
					SetStopLoss("LE3", CalculationMode.Price, newstopprice2, false);
				}
				if (setnewstop2short)
				{
                    Print("setting stop short after 1st target" + newstopprice2.ToString());
                    setnewstop2short = false;
					SetStopLoss("SE1", CalculationMode.Price, newstopprice2, false);
					SetStopLoss("SE2", CalculationMode.Price, newstopprice2, false);
					SetStopLoss("SE3", CalculationMode.Price, newstopprice2, false);
				}
				if (setnewtarget)
				{
					setnewtarget = false;
					SetProfitTarget(fromEntrySignalTarget, CalculationMode.Price, newtargetprice, false);
				}
				#endregion
				// At the first bar of each series-5 session, the daily flags clear. The cumulative
				// realised profit so far becomes the baseline that session profit is measured
				// from.
				if (BarsArray[5].IsFirstBarOfSession) //added to truncate datafeed.  Was messing up daily stop calculations
				{
					dailyStopHappened = false;
					dailyTargetReached = false;
					priorTradesCumProfit = SystemPerformance.AllTrades.TradesPerformance.Currency.CumProfit;
				}
				
				// Session PnL is realised profit since the baseline plus open profit valued at
				// series 5's last close. Example: baseline 1200, cumulative 1450 and open −80 give
				// 170.
				double unrealizedPnL = 0.0;
				if(Position.MarketPosition != MarketPosition.Flat)
				unrealizedPnL = Position.GetUnrealizedProfitLoss(PerformanceUnit.Currency, Closes[5][0]);
				
				double sessionRealizedPnL = SystemPerformance.AllTrades.TradesPerformance.Currency.CumProfit - priorTradesCumProfit;
				
				totalPnL = sessionRealizedPnL + unrealizedPnL;
				
				// One fixed-tag text is replaced on each call and coloured by sign. The "#.##"
				// format drops trailing zeros and, for values under 1 in size, the leading zero
				// (0.5 shows as .5).
				if (ShowPnLTextonChart)
				{
					if (totalPnL > 0)
					Draw.TextFixed(this, "MyTextFixed", "DAILY PNL $" + totalPnL.ToString("#.##"), TextPosition.BottomRight,Brushes.Lime, myFont, Brushes.Transparent, Brushes.Transparent, 100);
					if (totalPnL < 0 )
					Draw.TextFixed(this, "MyTextFixed", "DAILY PNL $" + totalPnL.ToString("#.##"), TextPosition.BottomRight,Brushes.Brown, myFont, Brushes.Transparent, Brushes.Transparent, 100);
					if (totalPnL == 0 )
					Draw.TextFixed(this, "MyTextFixed", "DAILY PNL $0" , TextPosition.BottomRight,Brushes.GhostWhite, myFont, Brushes.Transparent, Brushes.Transparent, 100);
				}
				
				// Once either daily limit has fired, the checks below are skipped until the
				// session reset.
				if (dailyStopHappened || dailyTargetReached)
					return;
				
				    //Stop Loss
					if (totalPnL < -MaxDailyLoss && UseMaxDailyLoss)
					{
						// Daily loss limit: with MaxDailyLoss 500, a totalPnL of −520 triggers it.
						// Any open position is closed through marketable profit targets on every
						// entry name. dailyStopHappened and StopTrading then block further
						// trading, and the bar is marked.
						Print("Daily Stop Loss Hit" + totalPnL.ToString());
						if (Position.MarketPosition == MarketPosition.Long)
						{
						SetProfitTarget("LE1",CalculationMode.Price, GetCurrentBid()-100 * TickSize);
						SetProfitTarget("LE2",CalculationMode.Price, GetCurrentBid()-100 * TickSize);
	                    SetProfitTarget("LE3",CalculationMode.Price, GetCurrentBid()-100 * TickSize);
						SetProfitTarget("",CalculationMode.Price, GetCurrentBid()-100 * TickSize);
						}
						if (Position.MarketPosition == MarketPosition.Short)
						{
						SetProfitTarget("SE1",CalculationMode.Price, GetCurrentAsk()+100 * TickSize);
						SetProfitTarget("SE2",CalculationMode.Price, GetCurrentAsk()+100 * TickSize);	
						SetProfitTarget("SE3",CalculationMode.Price, GetCurrentAsk()+100 * TickSize);
						SetProfitTarget("",CalculationMode.Price, GetCurrentAsk()+100 * TickSize);
						}
						dailyStopHappened = true;
						StopTrading = true;
						Draw.VerticalLine(this, "MaxLoss" + CurrentBar.ToString(), Times[5][0], Brushes.Red);
						Draw.Diamond(this, "MaxLossDiamond" + CurrentBar.ToString(),false, 0, Closes[5][0], Brushes.White);
					}
					
					// Profit Target
					if (totalPnL > MaxDailyProfit && UseMaxDailyProfit)
					{
						// Daily profit limit: the same closing steps run when totalPnL exceeds
						// MaxDailyProfit, setting dailyTargetReached instead of dailyStopHappened.
						Print("Daily Profit Hit" + totalPnL.ToString());
						if (Position.MarketPosition == MarketPosition.Long)
						{
						SetProfitTarget("LE1",CalculationMode.Price, GetCurrentBid()-100 * TickSize);
						SetProfitTarget("LE2",CalculationMode.Price, GetCurrentBid()-100 * TickSize);
						SetProfitTarget("LE3",CalculationMode.Price, GetCurrentBid()-100 * TickSize);
						SetProfitTarget("",CalculationMode.Price, GetCurrentBid()-100 * TickSize);
						}
						if (Position.MarketPosition == MarketPosition.Short)
						{
						SetProfitTarget("SE1",CalculationMode.Price, GetCurrentAsk()+100 * TickSize);
						SetProfitTarget("SE2",CalculationMode.Price, GetCurrentAsk()+100 * TickSize);
						SetProfitTarget("SE3",CalculationMode.Price, GetCurrentAsk()+100 * TickSize);
						SetProfitTarget("",CalculationMode.Price, GetCurrentAsk()+100 * TickSize);
						}
						dailyTargetReached = true;
						StopTrading = true;
						Draw.VerticalLine(this, "MaxProfit" + CurrentBar.ToString(), Times[5][0], Brushes.Green);
						Draw.Diamond(this, "MaxProfitDiamond" + CurrentBar.ToString(),false, 0, Closes[5][0], Brushes.White);
					}
				}
		}
		
		#endregion
	}
}
