/*
 * Manages trade events for the strategy: room checks against reference levels before entries,
 * fixed time windows in IsNewsTime, chart button colouring in OnRender, and the order and
 * execution callbacks that drive breakeven and stop-and-reverse logic. OnOrderUpdate does not move
 * stops itself; it records requested stop and target prices in shared fields such as setnewstop,
 * newstopprice, setnewtarget and laststopprice. OnExecutionUpdate reacts to stop-loss and
 * profit-target fills of the LE1 and SE1 entries by counting attempts and, while under the
 * configured maximum, calling one of the StopAndReverse helpers. Those helpers set stop and target
 * prices for a signal name, then submit the entry on series index 5, and they reset laststopprice
 * and FirstTargetHit for the new trade.
 */
#region Using declarations
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using NinjaTrader.Cbi;
using NinjaTrader.Gui.Chart;
#endregion


//This namespace holds Strategies in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.Strategies.CalneTra
{
    public partial class SniperSlingshot : Strategy
    {
        /// <summary>
        /// Returns false when any of nine reference levels sits at or above the close but below the
        /// long target price, Close[0] plus Entry1bProfitTarget ticks; levels under the close are
        /// ignored. Example: close 100, tick 0.25 and Entry1bProfitTarget 8 give a target of 102,
        /// so a prior high of 101 fails the check while one of 103 passes.
        /// </summary>
        private bool checkRoomforTargetExplosionEntryLong()
        {
            // Check if High of yesterday's price is above close and within target of exit 1
            if (PriorDayOHLC().PriorHigh[0] >= Close[0] && (Close[0] + Entry1bProfitTarget * TickSize) > PriorDayOHLC().PriorHigh[0])
            {
                return false; // Risky: No room for the target
            }

            // Check if Low of yesterday's price is above close and within target of exit 1
            if (PriorDayOHLC().PriorLow[0] >= Close[0] && (Close[0] + Entry1bProfitTarget * TickSize) > PriorDayOHLC().PriorLow[0])
            {
                return false; // Risky
            }

            // A level exactly at the target price passes, because the second comparison is strict;
            // a level exactly at the close fails whenever the target is above the close.
            if (VWAP81978().PlotVWAP[0] >= Close[0] && (Close[0] + Entry1bProfitTarget * TickSize) > VWAP81978().PlotVWAP[0]) // Numbers have to match if multiple VWAPs
            {
                return false; // Risky
            }                                                                                                                                                    // Round Numbers
            // Every check builds SniperMultipleLevel with the same arguments, so all four
            // initial-balance levels come from one configuration.
            if (SniperMultipleLevel(Brushes.Tan, 0, Brushes.Tan, 0).IBExtLow[0] >= Close[0] && (Close[0] + Entry1bProfitTarget * TickSize) > SniperMultipleLevel(Brushes.Tan, 0, Brushes.Tan, 0).IBExtLow[0])
            {
                return false; // Risky
            }

            if (SniperMultipleLevel(Brushes.Tan, 0, Brushes.Tan, 0).IBExtHigh[0] >= Close[0] && (Close[0] + Entry1bProfitTarget * TickSize) > SniperMultipleLevel(Brushes.Tan, 0, Brushes.Tan, 0).IBExtHigh[0])
            {
                return false; // Risky
            }

            if (SniperMultipleLevel(Brushes.Tan, 0, Brushes.Tan, 0).IBHigh[0] >= Close[0] && (Close[0] + Entry1bProfitTarget * TickSize) > SniperMultipleLevel(Brushes.Tan, 0, Brushes.Tan, 0).IBHigh[0])
            {
                return false; // Risky
            }
            if (SniperMultipleLevel(Brushes.Tan, 0, Brushes.Tan, 0).IBLow[0] >= Close[0] && (Close[0] + Entry1bProfitTarget * TickSize) > SniperMultipleLevel(Brushes.Tan, 0, Brushes.Tan, 0).IBLow[0])
            {
                return false; // Risky
            }                                                       // EMAs
            // The 200 and 140 bar EMAs are checked the same way; the order of the checks does not
            // change the result, since any single failure returns false.
            if (EMA(200)[0] >= Close[0] && (Close[0] + Entry1bProfitTarget * TickSize) > EMA(200)[0])
            {
                return false; // Risky
            }
            if (EMA(140)[0] >= Close[0] && (Close[0] + Entry1bProfitTarget * TickSize) > EMA(140)[0])
            {
                return false; // Risky
            }

            // If no risks, allow the trade
            return true;

        }

        /// <summary>
        /// Mirror of the long check: a level fails when it is at or below the close and above
        /// Close[0] minus Entry1bProfitTarget ticks. Example: close 100, tick 0.25 and 8 ticks give
        /// 98, so a VWAP of 99 fails and one of 97 passes.
        /// </summary>
        private bool checkRoomforTargetExplosionEntryShort()
        {
            // Check if High of yesterday's price is below close and within target of exit 1
            if (PriorDayOHLC().PriorHigh[0] <= Close[0] && (Close[0] - Entry1bProfitTarget * TickSize) < PriorDayOHLC().PriorHigh[0])
            {
                return false; // Risky: No room for the target
            }

            // Check if Low of yesterday's price is below close and within target of exit 1
            if (PriorDayOHLC().PriorLow[0] <= Close[0] && (Close[0] - Entry1bProfitTarget * TickSize) < PriorDayOHLC().PriorLow[0])
            {
                return false; // Risky
            }

            if (VWAP81978().PlotVWAP[0] <= Close[0] && (Close[0] - Entry1bProfitTarget * TickSize) < VWAP81978().PlotVWAP[0])
            {
                return false; // Risky
            } // Round Numbers
            if (SniperMultipleLevel(Brushes.Tan, 0, Brushes.Tan, 0).IBExtLow[0] <= Close[0] && (Close[0] - Entry1bProfitTarget * TickSize) < SniperMultipleLevel(Brushes.Tan, 0, Brushes.Tan, 0).IBExtLow[0])
            {
                return false; // Risky
            }

            if (SniperMultipleLevel(Brushes.Tan, 0, Brushes.Tan, 0).IBExtHigh[0] <= Close[0] && (Close[0] - Entry1bProfitTarget * TickSize) < SniperMultipleLevel(Brushes.Tan, 0, Brushes.Tan, 0).IBExtHigh[0])
            {
                return false; // Risky
            }

            if (SniperMultipleLevel(Brushes.Tan, 0, Brushes.Tan, 0).IBHigh[0] <= Close[0] && (Close[0] - Entry1bProfitTarget * TickSize) < SniperMultipleLevel(Brushes.Tan, 0, Brushes.Tan, 0).IBHigh[0])
            {
                return false; // Risky
            }
            if (SniperMultipleLevel(Brushes.Tan, 0, Brushes.Tan, 0).IBLow[0] <= Close[0] && (Close[0] - Entry1bProfitTarget * TickSize) < SniperMultipleLevel(Brushes.Tan, 0, Brushes.Tan, 0).IBLow[0])
            {
                return false; // Risky
            } // EMAs
            if (EMA(200)[0] <= Close[0] && (Close[0] - Entry1bProfitTarget * TickSize) < EMA(200)[0])
            {
                return false; // Risky
            }
            if (EMA(140)[0] <= Close[0] && (Close[0] - Entry1bProfitTarget * TickSize) < EMA(140)[0])
            {
                return false; // Risky
            }

            // If no risks, allow the trade
            return true;
        }
        #region Methods

        /// <summary>
        /// Sets StopTrading, which OnRender turns into a Brown OFF first button, and moves the
        /// profit targets of all three entry signals 100 ticks to the wrong side of the market. A
        /// sell limit 100 ticks below the bid, or a buy limit 100 ticks above the ask, is
        /// marketable, so the open legs close at once through their own target orders.
        /// </summary>
        private void StopTradingMethod()
        {
            Print("Stopped Trading");
            StopTrading = true;
            // Long and short are tested separately; when flat neither branch runs and only the
            // flag changes.
            if (Position.MarketPosition == MarketPosition.Long)
            {
                SetProfitTarget("LE1", CalculationMode.Price, GetCurrentBid() - (100 * TickSize));
                SetProfitTarget("LE2", CalculationMode.Price, GetCurrentBid() - (100 * TickSize));
                SetProfitTarget("LE3", CalculationMode.Price, GetCurrentBid() - (100 * TickSize));

            }
            if (Position.MarketPosition == MarketPosition.Short)
            {
                SetProfitTarget("SE1", CalculationMode.Price, GetCurrentAsk() + (100 * TickSize));
                SetProfitTarget("SE2", CalculationMode.Price, GetCurrentAsk() + (100 * TickSize));
                SetProfitTarget("SE3", CalculationMode.Price, GetCurrentAsk() + (100 * TickSize));


            }
        }

        /// <summary>
        /// Returns true when the current bar's time of day falls inside one of the fixed windows
        /// below, both ends included, so dates are ignored and only the 10:28 to 10:32 window also
        /// depends on the weekday. Bounds are parsed with the invariant culture, giving the same
        /// TimeSpan on any machine locale. The windows are unsorted and each match returns at once,
        /// so their order does not affect the result.
        /// </summary>
        private bool IsNewsTime()
        {
            // Check if current time is between 18:00 and 18:02
            if (Time[0].TimeOfDay >= DateTime.Parse("18:00", CultureInfo.InvariantCulture).TimeOfDay &&
                Time[0].TimeOfDay <= DateTime.Parse("18:02", CultureInfo.InvariantCulture).TimeOfDay)
            {
                return true;
            }

            // Check if current time is between 18:58 and 19:02
            if (Time[0].TimeOfDay >= DateTime.Parse("18:58", CultureInfo.InvariantCulture).TimeOfDay &&
                Time[0].TimeOfDay <= DateTime.Parse("19:02", CultureInfo.InvariantCulture).TimeOfDay)
            {
                return true;
            }

            // Check if current time is between 01:58 and 02:02
            if (Time[0].TimeOfDay >= DateTime.Parse("01:58", CultureInfo.InvariantCulture).TimeOfDay &&
                Time[0].TimeOfDay <= DateTime.Parse("02:02", CultureInfo.InvariantCulture).TimeOfDay)
            {
                return true;
            }

            // Check if current time is between 02:58 and 03:02
            if (Time[0].TimeOfDay >= DateTime.Parse("02:58", CultureInfo.InvariantCulture).TimeOfDay &&
                Time[0].TimeOfDay <= DateTime.Parse("03:02", CultureInfo.InvariantCulture).TimeOfDay)
            {
                return true;
            }
            // Check if current time is between 09:28 and 09:32
            if (Time[0].TimeOfDay >= DateTime.Parse("09:28", CultureInfo.InvariantCulture).TimeOfDay &&
                Time[0].TimeOfDay <= DateTime.Parse("09:32", CultureInfo.InvariantCulture).TimeOfDay)
            {
                return true;
            }
            // Check if current time is between 08:14 and 08:16
            if (Time[0].TimeOfDay >= DateTime.Parse("08:14", CultureInfo.InvariantCulture).TimeOfDay &&
                Time[0].TimeOfDay <= DateTime.Parse("08:16", CultureInfo.InvariantCulture).TimeOfDay)
            {
                return true;
            }


            // Check if current time is between 08:28 and 08:32
            if (Time[0].TimeOfDay >= DateTime.Parse("08:28", CultureInfo.InvariantCulture).TimeOfDay &&
                Time[0].TimeOfDay <= DateTime.Parse("08:32", CultureInfo.InvariantCulture).TimeOfDay)
            {
                return true;
            }
            // Check if current time is between 09:58 and 10:02
            if (Time[0].TimeOfDay >= DateTime.Parse("09:58", CultureInfo.InvariantCulture).TimeOfDay &&
                Time[0].TimeOfDay <= DateTime.Parse("10:02", CultureInfo.InvariantCulture).TimeOfDay)
            {
                return true;
            }




            // Check if current time is between 10:28 and 10:32 on a Wednesday
            if (Time[0].TimeOfDay >= DateTime.Parse("10:28", CultureInfo.InvariantCulture).TimeOfDay &&
                Time[0].TimeOfDay <= DateTime.Parse("10:32", CultureInfo.InvariantCulture).TimeOfDay)
            {
                // On other weekdays this window falls through to the remaining checks instead of
                // returning false.
                if (Time[0].DayOfWeek == DayOfWeek.Wednesday)
                {
                    return true;
                }
                   
            }


            // Check if current time is between 13:58 and 14:02
            if (Time[0].TimeOfDay >= DateTime.Parse("13:58", CultureInfo.InvariantCulture).TimeOfDay &&
                Time[0].TimeOfDay <= DateTime.Parse("14:02", CultureInfo.InvariantCulture).TimeOfDay)
            {
                return true;
            }

            // Check if current time is between 14:28 and 14:32
            if (Time[0].TimeOfDay >= DateTime.Parse("14:28", CultureInfo.InvariantCulture).TimeOfDay &&
                Time[0].TimeOfDay <= DateTime.Parse("14:32", CultureInfo.InvariantCulture).TimeOfDay)
            {
                return true;
            }

            // No news time found
            return false;
        }






        /// <summary>
        /// Recolours the chart buttons on each render pass; nothing is drawn. Every branch requires
        /// buttonsArray to be non-null, and indexes 0, 3, 4, 5 and 10 must exist when it is.
        /// </summary>
        protected override void OnRender(ChartControl chartControl, ChartScale chartScale)
        {

            // Position colours are set only while button 3 has the SlateGray background and button
            // 0 reads ON; otherwise buttons 4 and 5 keep whatever colours they last had.
            if (buttonsArray != null && buttonsArray[3].Background == System.Windows.Media.Brushes.SlateGray &&
                buttonsArray[0].Content == "ON")
            {
                // Button 4 turns DarkGreen for a long position and button 5 DarkRed for a short;
                // flat greys both.
                if (Position.MarketPosition == MarketPosition.Flat)
                {
                    buttonsArray[4].Background = System.Windows.Media.Brushes.DimGray;
                    buttonsArray[5].Background = System.Windows.Media.Brushes.DimGray;
                }
                if (Position.MarketPosition == MarketPosition.Long)
                {
                    buttonsArray[4].Background = System.Windows.Media.Brushes.DarkGreen;
                    buttonsArray[5].Background = System.Windows.Media.Brushes.DimGray;
                }
                if (Position.MarketPosition == MarketPosition.Short)
                {
                    buttonsArray[4].Background = System.Windows.Media.Brushes.DimGray;
                    buttonsArray[5].Background = System.Windows.Media.Brushes.DarkRed;
                }
            }
            // Runs after the position block, so once StopTrading is set button 0 shows OFF, and on
            // later renders the ON test above no longer passes.
            if (buttonsArray != null && StopTrading)
            {
                buttonsArray[0].Background = System.Windows.Media.Brushes.Brown;
                buttonsArray[0].Content = "OFF";
            }
            // Button 10 is shown Silver with black text whenever MEEntryEnabled is zero or
            // negative; this block only sets these colours and never resets them.
            if (buttonsArray != null && MEEntryEnabled <= 0)
            {
                buttonsArray[10].Background= System.Windows.Media.Brushes.Silver;
                buttonsArray[10].Foreground = System.Windows.Media.Brushes.Black;
            }
        }

        #endregion










        #region Events

        /// <summary>
        /// Handles every order state change. It logs errors, resets a stop rejected as
        /// wrong-direction, turns a profit-target fill into a breakeven request, and records stop
        /// or target moves in shared fields for other code to apply. The two return statements end
        /// processing early, so an update that is recorded there skips the emergency-exit
        /// bookkeeping at the end.
        /// </summary>
        protected override void OnOrderUpdate(Cbi.Order order, double limitPrice, double stopPrice, int quantity,
        int filled, double averageFillPrice, Cbi.OrderState orderState, DateTime time, Cbi.ErrorCode error, string nativeError)
        {


            if (error != ErrorCode.NoError)
            {
                Print("Error" + error.ToString());
            }




            // When a stop is rejected as on the wrong side of the market, a new stop for the same
            // entry signal is set 5 ticks below the current bid for a long or above the ask for a
            // short. When flat nothing is set.
            if (error == ErrorCode.ManualOrderWrongDirectionOrder)
            {
                if (Position.MarketPosition == MarketPosition.Long)
                {
                    SetStopLoss(order.FromEntrySignal, CalculationMode.Price, GetCurrentBid() - (5 * TickSize), false);
                }
                else if (Position.MarketPosition == MarketPosition.Short)
                {
                    SetStopLoss(order.FromEntrySignal, CalculationMode.Price, GetCurrentAsk() + (5 * TickSize), false);
                }
            }

            // Matches on the order name, so a fill of any profit target, including the runner
            // legs, sets FirstTargetHit, which the stop-and-reverse blocks in OnExecutionUpdate
            // read.
            if (order.Name == "Profit target")
            {


                if (order.OrderState == Cbi.OrderState.Filled || order.OrderState == Cbi.OrderState.PartFilled)
                {
                    Print("First target hit");
                    FirstTargetHit = true;
                    // The breakeven level is the average entry price plus
                    // BreakevenTicksafter1stTarget ticks for LE1, or minus them for SE1, and it is
                    // requested only when it tightens laststopprice and the market is already
                    // beyond it. Example: average 100 and 2 ticks of 0.25 give 100.5; with
                    // laststopprice 99 and a bid of 101, laststopprice becomes 100.5 and
                    // setnewstop2long is set, while a bid of 100.4 changes nothing.
                    if (EnableBreakevenon1stTarget)
                    {
                        if (order.FromEntrySignal == "LE1" && laststopprice < Position.AveragePrice + (BreakevenTicksafter1stTarget * TickSize) &&
                             GetCurrentBid() > Position.AveragePrice + (BreakevenTicksafter1stTarget * TickSize))
                        {
                            laststopprice = Position.AveragePrice + (BreakevenTicksafter1stTarget * TickSize);
                            setnewstop2long = true;
                            newstopprice2 = Position.AveragePrice + (BreakevenTicksafter1stTarget * TickSize);

                        }
                        if (order.FromEntrySignal == "SE1" && laststopprice > Position.AveragePrice - (BreakevenTicksafter1stTarget * TickSize) &&
                            GetCurrentAsk() < Position.AveragePrice - (BreakevenTicksafter1stTarget * TickSize))
                        {
                            laststopprice = Position.AveragePrice - (BreakevenTicksafter1stTarget * TickSize);
                            setnewstop2short = true;
                            newstopprice2 = Position.AveragePrice - (BreakevenTicksafter1stTarget * TickSize);

                        }
                    }

                }
            }

            // Treats a working stop-loss change as a manual drag only if it arrives within 3
            // seconds after MouseUpTime and more than 5 seconds after BreakEvenTime, both by
            // wall-clock time. Writing BreakEvenTime here blocks a second detection for the next 5
            // seconds.
            if (DateTime.Now > BreakEvenTime.AddSeconds(5) && MouseUpTime.AddSeconds(3) > DateTime.Now && order.Name == "Stop loss" && order.OrderState == OrderState.Working && order.StopPriceChanged != 0)
            {
                Print("mouse detected, order manually moved");


                BreakEvenTime = DateTime.Now;

                // A new stop on an IsShort order is accepted only below the bid, and on an IsLong
                // order only above the ask; otherwise nothing is recorded and the checks below
                // continue.
                if (order.IsShort && order.StopPriceChanged < GetCurrentBid())
                {
                    laststopprice = order.StopPriceChanged;
                    setnewstop = true;
                    newstopprice = order.StopPriceChanged;
                    fromEntrySignal = order.FromEntrySignal;
                    return;

                }
                else if (order.IsLong && order.StopPriceChanged > GetCurrentAsk())
                {
                    laststopprice = order.StopPriceChanged;
                    setnewstop = true;
                    newstopprice = order.StopPriceChanged;
                    fromEntrySignal = order.FromEntrySignal;
                    return;
                }
            }
            // Any update that leaves a profit target working, not only a manual one, is recorded
            // as the new target price for its entry signal.
            if (order.Name == "Profit target" && order.OrderState == OrderState.Working)
            {

                setnewtarget = true;
                newtargetprice = order.LimitPriceChanged;
                fromEntrySignalTarget = order.FromEntrySignal;
                return;

            }
            // References to the emergency exit orders are kept by name so the class can reach them
            // later.
            if (order.Name == "Emergency Exit Long")
            {
                EmergencyLongStop = order;
            }
            if (order.Name == "Emergency Exit Short")
            {
                EmergencyShortStop = order;
            }

        }









        /// <summary>
        /// Reacts to fills. Any fill or part fill clears Breakeventriggered. A stop-loss fill of
        /// LE1 or SE1 before a profit target was hit reverses the position by addition, by
        /// multiplication, or by both when both modes are enabled; a profit-target fill after an
        /// opposite-bar-close signal also triggers a multiplied reversal.
        /// </summary>
        protected override void OnExecutionUpdate(Cbi.Execution execution, string executionId, double price,
            int quantity, Cbi.MarketPosition marketPosition, string orderId, DateTime time)
        {

            if (execution.Order.OrderState == OrderState.Filled || execution.Order.OrderState == OrderState.PartFilled)
            {
                Breakeventriggered = false;
            }

            // The attempt counter is raised before it is compared, and it is raised even when no
            // order is sent. With StopandReverseAdditionMaxAttempts of 2, the first two counted
            // stop-outs reverse and the third only raises the count to 3.
            if (StopandReverseEnabled && StopAndReverseWaitForNextValidTrade2 == false && execution.Name == "Stop loss" && execution.Order.OrderState == Cbi.OrderState.Filled &&
                StopAndReverseAdditionEnabled == true && FirstTargetHit == false)
            {
                // The reversal is opposite to the stopped entry: a stopped LE1 opens shorts, a
                // stopped SE1 opens longs. Stops of other legs are not counted here.
                if (execution.Order.FromEntrySignal == "LE1")
                {
                    Print("didn't hit first target, sending short addition");
                    StopandReverseAdditionAttempts++;
                    if (StopandReverseAdditionAttempts <= StopandReverseAdditionMaxAttempts)
                    {
                        StopAndReverseShortAddition();
                    }
                }

                if (execution.Order.FromEntrySignal == "SE1")
                {
                    Print("didn't hit first target, sending long addition");
                    StopandReverseAdditionAttempts++;
                    if (StopandReverseAdditionAttempts <= StopandReverseAdditionMaxAttempts)
                    {
                        StopAndReverseLongAddition();
                    }
                }

            }



            // Gated by StopAndReverseWaitForNextValidTrade, while the addition block above uses
            // StopAndReverseWaitForNextValidTrade2, so the two modes can be held back separately.
            // StopandReverseDynamicAttempts is raised first, and that raised value becomes the
            // exponent in the multiply helpers.
            if (StopandReverseEnabled && StopAndReverseWaitForNextValidTrade == false && execution.Name == "Stop loss" && execution.Order.OrderState == Cbi.OrderState.Filled && StopandReverseDynamicEnabled == true && FirstTargetHit == false)
            {
                Print("immediate");
                if (execution.Order.FromEntrySignal == "LE1")
                {
                    StopandReverseDynamicAttempts++;
                    if (StopandReverseDynamicAttempts <= StopandReverseDynamicMaxAttempts)
                    {
                        StopAndReverseShortMultiply();
                    }
                }

                if (execution.Order.FromEntrySignal == "SE1")
                {
                    StopandReverseDynamicAttempts++;
                    if (StopandReverseDynamicAttempts <= StopandReverseDynamicMaxAttempts)
                    {
                        StopAndReverseLongMultiply();
                    }
                }

            }

            // Stop and Reverse Immediate reversal Dynamic
            if (StopandReverseEnabled && StopAndReverseWaitForNextValidTrade == false && execution.Name == "Profit target" && execution.Order.OrderState == Cbi.OrderState.Filled &&
                StopandReverseDynamicEnabled == true && OppositebarcloseSR == true && OppositebarcloseSRhit == true)
            {
                // Cleared first so a later target fill does not reverse again until
                // OppositebarcloseSRhit is set once more.
                OppositebarcloseSRhit = false;
                FirstTargetHit = true; // Don't do addition zigzag in this case
                if (execution.Order.FromEntrySignal == "LE1")
                {
                    StopandReverseDynamicAttempts++;
                    if (StopandReverseDynamicAttempts <= StopandReverseDynamicMaxAttempts)
                    {
                        StopAndReverseShortMultiply();
                    }

                }
                else if (execution.Order.FromEntrySignal == "SE1")
                {
                    StopandReverseDynamicAttempts++;
                    if (StopandReverseDynamicAttempts <= StopandReverseDynamicMaxAttempts)
                    {
                        StopAndReverseLongMultiply();
                    }
                }
                // Logs even when the attempt limit blocked the order, and also for target fills of
                // signals other than LE1 and SE1.
                Print("Multiply sent " + execution.Order.FromEntrySignal + "Dyn Attempts: " + StopandReverseDynamicAttempts);
            }
        }
        #endregion

        #region Stop and Reverse
        /// <summary>
        /// Opens a fixed-size short reversal: the SE1 leg of Entry1Qty contracts, skipped when that
        /// is 0, and the SE3 runner of RunnerTradeQty when RunnerTradeEnabled. Stop and target are
        /// set before EnterShort so the new entry uses these prices, which are measured from the
        /// current ask.
        /// </summary>
        private void StopAndReverseShortSimple()
        {

            // A very high value lets any later tightening test of the form laststopprice greater
            // than a level pass for the new short, as the SE1 breakeven check in OnOrderUpdate
            // requires.
            laststopprice = 1000000000;
            if (Entry1Qty != 0)
            {
                SetStopLoss("SE1", CalculationMode.Price, GetCurrentAsk() + (Entry1StopLoss * TickSize), false);
                SetProfitTarget("SE1", CalculationMode.Price, GetCurrentAsk() - (Entry1ProfitTarget * TickSize), false);
                EnterShort(5, Entry1Qty, "SE1");
            }
            if (RunnerTradeEnabled)
            {
                SetStopLoss("SE3", CalculationMode.Price, GetCurrentAsk() + (Entry3StopLoss * TickSize), false);
                SetProfitTarget("SE3", CalculationMode.Price, GetCurrentAsk() - (Entry3ProfitTarget * TickSize), false);
                EnterShort(5, RunnerTradeQty, "SE3");
            }
        }
        private void StopAndReverseLongSimple()
        {
            // Zero lets any later test of laststopprice less than a level pass for the new long,
            // as the LE1 breakeven check requires.
            laststopprice = 0;
            if (Entry1Qty != 0)
            {
                SetStopLoss("LE1", CalculationMode.Price, GetCurrentBid() - (Entry1StopLoss * TickSize), false);
                SetProfitTarget("LE1", CalculationMode.Price, GetCurrentBid() + (Entry1ProfitTarget * TickSize), false);
                EnterLong(5, Entry1Qty, "LE1");
            }
            if (RunnerTradeEnabled)
            {
                SetStopLoss("LE3", CalculationMode.Price, GetCurrentBid() - (Entry3StopLoss * TickSize), false);
                SetProfitTarget("LE3", CalculationMode.Price, GetCurrentBid() + (Entry3ProfitTarget * TickSize), false);
                EnterLong(5, RunnerTradeQty, "LE3");
            }
        }

        /// <summary>
        /// The caller has already raised StopandReverseAdditionAttempts, so the first addition
        /// already carries one step of extra contracts. FirstTargetHit is cleared so a stop-out of
        /// this new trade can start another addition.
        /// </summary>
        private void StopAndReverseShortAddition()
        {
            Print("Short addition Rev********************");
            laststopprice = 1000000000;
            FirstTargetHit = false;
            if (Entry1Qty != 0)
            {
                SetStopLoss("SE1", CalculationMode.Price, GetCurrentAsk() + (Entry1StopLoss * TickSize), false);
                SetProfitTarget("SE1", CalculationMode.Price, GetCurrentAsk() - (Entry1ProfitTarget * TickSize), false);
                // The size grows linearly with attempts. With Entry1Qty 2, 2 attempts and
                // StopAndReverseContractstoAdd1 of 1, 4 contracts are sent. The runner adds
                // StopAndReverseContractstoAdd2 contracts per attempt.
                EnterShort(5, Entry1Qty + (StopandReverseAdditionAttempts * StopAndReverseContractstoAdd1), "SE1");
            }
            if (RunnerTradeEnabled)
            {
                SetStopLoss("SE3", CalculationMode.Price, GetCurrentAsk() + (Entry3StopLoss * TickSize), false);
                SetProfitTarget("SE3", CalculationMode.Price, GetCurrentAsk() - (Entry3ProfitTarget * TickSize), false);
                EnterShort(5, RunnerTradeQty + (StopandReverseAdditionAttempts * StopAndReverseContractstoAdd2), "SE3");
            }
        }

        private void StopAndReverseLongAddition()
        {
            Print("Long addition Rev********************");
            laststopprice = 0;
            FirstTargetHit = false;
            if (Entry1Qty != 0)
            {
                SetStopLoss("LE1", CalculationMode.Price, GetCurrentBid() - (Entry1StopLoss * TickSize), false);
                SetProfitTarget("LE1", CalculationMode.Price, GetCurrentBid() + (Entry1ProfitTarget * TickSize), false);
                EnterLong(5, Entry1Qty + (StopandReverseAdditionAttempts * StopAndReverseContractstoAdd1), "LE1");
            }
            if (RunnerTradeEnabled)
            {
                SetStopLoss("LE3", CalculationMode.Price, GetCurrentBid() - (Entry3StopLoss * TickSize), false);
                SetProfitTarget("LE3", CalculationMode.Price, GetCurrentBid() + (Entry3ProfitTarget * TickSize), false);
                EnterLong(5, RunnerTradeQty + (StopandReverseAdditionAttempts * StopAndReverseContractstoAdd2), "LE3");
            }
        }

        /// <summary>
        /// Scales only the SE1 leg geometrically: QtyToGo is Entry1Qty times
        /// StopandReverseDynamicMultiplier to the power of the attempt count, truncated toward zero
        /// by the int cast. Example: Entry1Qty 2 and multiplier 1.5 give 3 on attempt 1 and 4 on
        /// attempt 2, from 4.5. The SE3 runner stays at RunnerTradeQty.
        /// </summary>
        private void StopAndReverseShortMultiply()
        {
            FirstTargetHit = false;
            laststopprice = 1000000000;
            var QtyToGo = (int)((Entry1Qty) * Math.Pow(StopandReverseDynamicMultiplier, StopandReverseDynamicAttempts));
            Print("sending" + QtyToGo + "contracts" + StopandReverseDynamicMultiplier + " " + StopandReverseDynamicAttempts);
            // Clearing the hit flag here means a reversal started by a stop-out also drops any
            // pending opposite-bar-close reversal.
            OppositebarcloseSRhit = false;

            if (Entry1Qty != 0)
            {
                SetStopLoss("SE1", CalculationMode.Price, GetCurrentAsk() + (Entry1StopLoss * TickSize), false);
                SetProfitTarget("SE1", CalculationMode.Price, GetCurrentAsk() - (Entry1ProfitTarget * TickSize), false);
                EnterShort(5, QtyToGo, "SE1");
            }
            if (RunnerTradeEnabled)
            {
                SetStopLoss("SE3", CalculationMode.Price, GetCurrentAsk() + (Entry3StopLoss * TickSize), false);
                SetProfitTarget("SE3", CalculationMode.Price, GetCurrentAsk() - (Entry3ProfitTarget * TickSize), false);
                EnterShort(5, RunnerTradeQty, "SE3");
            }
        }
        /// <summary>
        /// Long mirror of StopAndReverseShortMultiply, with prices measured from the current bid
        /// and laststopprice reset to 0.
        /// </summary>
        private void StopAndReverseLongMultiply()
        {
            FirstTargetHit = false;
            laststopprice = 0;
            var QtyToGo = (int)((Entry1Qty) * Math.Pow(StopandReverseDynamicMultiplier, StopandReverseDynamicAttempts));
            Print("sending" + QtyToGo + "contracts" + StopandReverseDynamicMultiplier + " " + StopandReverseDynamicAttempts);
            OppositebarcloseSRhit = false;

            if (Entry1Qty != 0)
            {
                SetStopLoss("LE1", CalculationMode.Price, GetCurrentBid() - (Entry1StopLoss * TickSize), false);
                SetProfitTarget("LE1", CalculationMode.Price, GetCurrentBid() + (Entry1ProfitTarget * TickSize), false);
                EnterLong(5, QtyToGo, "LE1");
            }
            if (RunnerTradeEnabled)
            {
                SetStopLoss("LE3", CalculationMode.Price, GetCurrentBid() - (Entry3StopLoss * TickSize), false);
                SetProfitTarget("LE3", CalculationMode.Price, GetCurrentBid() + (Entry3ProfitTarget * TickSize), false);
                EnterLong(5, RunnerTradeQty, "LE3");
            }
        }
        #endregion
    }
}
