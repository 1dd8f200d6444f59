/*
 * Places the short entries for the second setup variant unless the last trade lost or broke even,
 * in which case a stop-and-reverse addition or multiply step may run instead and end the call
 * early. Addition is tried before multiply, and each path's attempt counter is cleared once it is
 * passed over. Each entry gets its tick-based stop and target before a limit order is sent, and an
 * ADX(5) filter can block entries.
 */
#region Using declarations
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript.Indicators;
using NinjaTrader.NinjaScript.DrawingTools;
#endregion

namespace NinjaTrader.NinjaScript.Strategies.CalneTra
{
    public partial class SniperSlingshot : Strategy
    {
		private void EnterShortSniperb()
        {
			
			
			laststopprice = 1000000000;
      
			// Diverts only after a trade with profit at or below zero whose first target was not
			// hit or that had no SE1 quantity. For example, with 2 attempts of a maximum of 3, the
			// count becomes 3 and the addition runs; on the next call 3 < 3 fails and the code
			// falls through.
			if(StopandReverseEnabled && StopAndReverseWaitForNextValidTrade2 && lastTrade != null && lastTrade.ProfitCurrency <= 0 && (FirstTargetHit == false || Entry1Qty == 0)){
				
				if(StopAndReverseAdditionEnabled && StopandReverseAdditionAttempts < StopandReverseAdditionMaxAttempts){
					
					StopandReverseAdditionAttempts += 1;
				    Print("SR Addition "+StopandReverseAdditionAttempts);
					
					StopAndReverseShortAddition();
					
					return;
					
				}
				
				
			}
			
			// Reaching this line means no addition ran, so the counters restart at zero for the
			// next losing run.
			StopandReverseAdditionAttempts = 0;
			StopandReverseProfitTargetReductions = 0;
			
			
			
				if(StopandReverseEnabled && StopAndReverseWaitForNextValidTrade && lastTrade != null && lastTrade.ProfitCurrency <= 0 && (FirstTargetHit == false || Entry1Qty == 0)){
					
					if(StopandReverseDynamicEnabled && StopandReverseDynamicAttempts < StopandReverseDynamicMaxAttempts){
						
						StopandReverseDynamicAttempts += 1;
					    Print("SR Multiply "+StopandReverseDynamicAttempts);
						
						StopAndReverseShortMultiply();
						
						return;
						
				  }
					
				
				}
			
				// Clears the multiply count the same way once that path is not taken.
				StopandReverseDynamicAttempts = 0;
		        StopandReverseProfitTargetReductions = 0;
  
			FirstTargetHit = false;
			
            if(Entry1bQty != 0)
            {
				
				Print("taking short entry on 2.1 --- "+Entry1bStopLoss+" "+Entry1bProfitTarget);
				
			    // Stop and target are set before the order so they apply when SE1 fills.
			    SetStopLoss("SE1", CalculationMode.Ticks, Entry1bStopLoss, false);
                SetProfitTarget("SE1", CalculationMode.Ticks, Entry1bProfitTarget, false);
				
				StopandReverseAdditionAttempts = 0;
				
				
				if(!ADXFilter || (ADXFilter && ADX(5)[0] > ADXFilterMinimum)){
					
					// Limit price is three ticks under the close: at a close of 4500.00 and a tick
					// of 0.25, the limit is 4499.25.
					SE1 = EnterShortLimit(5, true, Entry1bQty, Close[0]-3*TickSize, "SE1");
				}
				else if(FullAuto != 6 && !AutoCEnabled)
							{
								
								

                                    // A blocked filter marks the bar and returns, which also skips
                                    // the runner entry; in mode 6 or with AutoC enabled, the code
                                    // falls through instead.
                                    Draw.Square(this, "ADXFilter"+CurrentBar, false, 0, Close[0], Brushes.Purple);
                                    return;
                            }
                
            }
			            
            if(RunnerTradeEnabled)
            {
				 
                SetStopLoss("SE3", CalculationMode.Ticks, Entry3StopLoss, false);
                SetProfitTarget("SE3", CalculationMode.Ticks, Entry3ProfitTarget, false);
				
			    // Same ADX gate as SE1, applied to the runner quantity.
			    if(!ADXFilter || (ADXFilter && ADX(5)[0] > ADXFilterMinimum)){
					
					SE3 = EnterShortLimit(5, true, RunnerTradeQty, Close[0]-3*TickSize, "SE3");
				}
				else if(FullAuto != 6 && !AutoCEnabled)
							{
								
								

                                    Draw.Square(this, "ADXFilter"+CurrentBar, false, 0, Close[0], Brushes.Purple);
                                    return;
                            }
				
            }
           
		    
        }
        
		
    }
}
