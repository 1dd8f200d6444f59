/*
 * Handles every click on the trader panel's buttons and turns each click into changes of the
 * strategy's trading flags, the clicked button's label and colours, and the look of related
 * buttons in buttonsArray. The button is identified by its current label, and for several toggles
 * its current background colour is the stored state, so a label or colour change here decides what
 * the next click does. The checks are mostly independent if blocks, with else-if chains where a
 * branch relabels the button into the label the next branch tests. Several modes exclude each
 * other: choosing one resets the flags and colours of the others.
 */
#region Using declarations

using System;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Threading;
using NinjaTrader.Cbi;
using NinjaTrader.Core;
using NinjaTrader.Core.FloatingPoint;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript.Indicators;

#endregion
namespace NinjaTrader.NinjaScript.Strategies.CalneTra
{
    public partial class SniperSlingshot : Strategy
    {
	
		//---------Settings-----------//
		
			
		//---------Settings-----------//		
		
		
		//--------Trader Panel Control---------//
		
		// Panel buttons clicking
		
    protected void ButtonClick(object sender, RoutedEventArgs e)
    {
    // Only Button senders are handled; any other sender returns at once with nothing changed.
    Button button = sender as Button;
    if (button == null)
        return;	
		//Stop trading yes or no button			
			
			if (button.Content == "OFF" || button.Content == "ON")
				{
					
            	// The label shows the trading state, not the action: "ON" means StopTrading is
            	// false and entries are allowed, "OFF" means StopTrading is true.
            	if (button.Content == "OFF")
				{
					button.Background = Brushes.DarkOliveGreen;
					button.Content = "ON";
					StopTrading = false;
					
				}
				else
				{
					button.Background = Brushes.Brown;
					button.Content = "OFF";
					StopTrading = true;
				}
			}
       

        	//Close postion button
			
			if (button.Content == "Close")
				{
					// Exit on next bar open
        			if (Position.MarketPosition == MarketPosition.Long)
            		ExitLong();
        			else if (Position.MarketPosition == MarketPosition.Short)
            		ExitShort();
				}
				
			//Enable Auto trailing
			
				if (button.Content == "Auto")
				{
	

                    // Remove B/C
                    BandCrossoverEntryEnabled = false;

                    // Any Auto click turns off band crossover, EMA crossover and manual direction,
                    // so only one entry source stays active. The buttonsArray[8] and [9] buttons
                    // get the same silver look that the Band and EMA handlers use for "off".
                    buttonsArray[8].Foreground = Brushes.Black;
                    buttonsArray[8].Background = Brushes.Silver;

                    buttonsArray[9].Foreground = Brushes.Black;
                    buttonsArray[9].Background = Brushes.Silver;

					// The label cycles Auto → Auto (A) → Auto (B) → Auto (C) → Auto. Because the
					// later tests are else-if, the new label is not matched again during the same
					// click; with separate ifs a single click would run through the whole cycle.
					button.Content = "Auto (A)";
		
					// FullAuto follows the label: Auto (A) = 1, Auto (B) = 2, Auto (C) = 3, plain
					// Auto = 0. Manual mode uses 6.
					FullAuto = 1;
					
					EMACrossoverEntryNumber = 0;
					
					
					
        				buttonsArray[3].Background = Brushes.Silver;
        				
						buttonsArray[4].Background = Brushes.Silver;
        				
						buttonsArray[5].Background = Brushes.Silver;
					
					buttonsArray[4].Foreground = Brushes.Black;
        				
						buttonsArray[5].Foreground = Brushes.Black;
						
						// Leaving manual direction: both flags are cleared, and the Long and Short
						// buttons (buttonsArray[4] and [5]) were greyed above so the panel
						// matches.
						TradeLong = false;
										
						TradeShort = false;			
					}
				
				
				else if (button.Content == "Auto (A)")
				{
					
                    // Remove B/C
                    BandCrossoverEntryEnabled = false;
					EMACrossoverEntryNumber = 0;

                    buttonsArray[8].Foreground = Brushes.Black;
                    buttonsArray[8].Background = Brushes.Silver;

                    buttonsArray[9].Foreground = Brushes.Black;
                    buttonsArray[9].Background = Brushes.Silver;

					button.Content = "Auto (B)";
		
					FullAuto = 2;
					
					EMACrossoverEntryNumber = 0;
					
					
					
        				buttonsArray[3].Background = Brushes.Silver;
        				
						buttonsArray[4].Background = Brushes.Silver;
        				
						buttonsArray[5].Background = Brushes.Silver;
					
					buttonsArray[4].Foreground = Brushes.Black;
        				
						buttonsArray[5].Foreground = Brushes.Black;
						
						TradeLong = false;
										
						TradeShort = false;			
					}
				
				else if (button.Content == "Auto (B)")
				{
					
                    // Remove B/C
                    BandCrossoverEntryEnabled = false;
					EMACrossoverEntryNumber = 0;

                    buttonsArray[8].Foreground = Brushes.Black;
                    buttonsArray[8].Background = Brushes.Silver;

                    buttonsArray[9].Foreground = Brushes.Black;
                    buttonsArray[9].Background = Brushes.Silver;

                    button.Content = "Auto (C)";
		
            FullAuto = 3;
            EMACrossoverEntryNumber = 0;
            // AutoCEnabled is set only on entering Auto (C) and cleared only when the cycle
            // returns to plain Auto.
            AutoCEnabled = true;

            buttonsArray[3].Background = Brushes.Silver;
            buttonsArray[4].Background = Brushes.Silver;
            buttonsArray[5].Background = Brushes.Silver;

            buttonsArray[4].Foreground = Brushes.Black;
            buttonsArray[5].Foreground = Brushes.Black;

            TradeLong = false;
            TradeShort = false;
        }
		
		
		else if (button.Content == "Auto (C)")
				{
					

                    // Remove B/C
                    BandCrossoverEntryEnabled = false;
					EMACrossoverEntryNumber = 0;

                    buttonsArray[8].Foreground = Brushes.Black;
                    buttonsArray[8].Background = Brushes.Silver;

                    buttonsArray[9].Foreground = Brushes.Black;
                    buttonsArray[9].Background = Brushes.Silver;

					button.Content = "Auto";
		
            FullAuto = 0;
            AutoCEnabled = false;
            EMACrossoverEntryNumber = 0;

            buttonsArray[3].Background = Brushes.Silver;
            buttonsArray[4].Background = Brushes.Silver;
            buttonsArray[5].Background = Brushes.Silver;

            buttonsArray[4].Foreground = Brushes.Black;
            buttonsArray[5].Foreground = Brushes.Black;

            TradeLong = false;
            TradeShort = false;
        }

		
		//Manual entry button
			
			else if (button.Content == "Manual")
				{

					// Manual mode always clears any armed direction and puts the Auto button
					// (buttonsArray[2]) back to its plain label, whichever way it toggles.
					TradeLong = false;
										
					TradeShort = false;
								
        			buttonsArray[2].Content = "Auto";
        				
						buttonsArray[4].Background = Brushes.Silver;
        				
						buttonsArray[5].Background = Brushes.Silver;
					
					buttonsArray[4].Foreground = Brushes.Black;
        				
						buttonsArray[5].Foreground = Brushes.Black;
					
						
        					// The manual button's own state is read from buttonsArray[3]'s
        					// background: silver means off, so this click turns it on.
        					if (buttonsArray[3].Background == Brushes.Silver)
							{
        						buttonsArray[3].Background = Brushes.OliveDrab;
        						// Manual mode sets FullAuto to 6. It also switches off explosion
        						// entry and greys buttonsArray[6], because the Explosion handler
        						// reads silver as its "off" state.
        						FullAuto = 6;
								
								buttonsArray[6].Background = Brushes.Silver;	
								
								ExplosionEntryEnabled = false;
        					}
							else
							{
								buttonsArray[3].Background = Brushes.Silver;
        						 FullAuto = 0;
							
        					}
						}
						
					//News Filter		
				
				
				else if (button.Content == "News ON")
				{
					// The News Filter colour is set on buttonsArray[7], not on the clicked button:
					// silver shows the filter is off and IndianRed shows it is on.
					button.Content = "News OFF"; // Update button text
					NewsFilterEnabled = false; // Disable the News Filter

       			 // Update the button's background color
					buttonsArray[7].Background = Brushes.Silver;
				}
				else if (button.Content == "News OFF")
				{
					buttonsArray[7].Background = Brushes.IndianRed;
					 button.Content = "News ON"; // Update button text
					NewsFilterEnabled = true; // Enable the News Filter
				}
				
				
			//End news filter
				
				
        //Manual long short buttons Entry
			
			// Manual LONG Entry Button Logic
        		if (button.Content == "Long")
        		{
					
            		// DarkOliveGreen on the Long button means a long entry is armed, so this click
            		// disarms it; any other colour arms it. The text colour is set on
            		// buttonsArray[4].
            		if (button.Background == Brushes.DarkOliveGreen)
            		{
                		// Stay within manual mode; just reset the button and disable auto trading
                		TradeLong = false;
                		button.Background = Brushes.Silver;
                		buttonsArray[4].Foreground = Brushes.Black; // Or your default text color
            		}
            		else
            		{
                		// Enable trading without auto
                		TradeLong = true;
                		button.Background = Brushes.DarkOliveGreen;
                		buttonsArray[4].Foreground = Brushes.White;
            		}
        		}
				
				
			// Manual SHORT Entry Button Logic
        		if (button.Content == "Short")
        		{
					
            		// The same toggle as Long, with Brown as the armed colour and buttonsArray[5]
            		// for the text colour. Long and Short are separate, so both can be armed at
            		// once.
            		if (button.Background == Brushes.Brown)
            		{
                		// Stay within manual mode; just reset the button and disable auto trading
                		TradeShort = false;
                		button.Background = Brushes.Silver;
                		buttonsArray[5].Foreground = Brushes.Black; // Or your default text color
            		}
            		else
            		{
                		// Enable trading without auto
                		TradeShort = true;
                		button.Background = Brushes.Brown;
                		buttonsArray[5].Foreground = Brushes.White;
            		}
        		}
				
				
				
			//Reset the breakeven trigger
				if (button.Content == "Breakeven")
				{
					// This click only sets Breakeventriggered to true; nothing here sets it back
					// to false.
					Breakeventriggered = true;
				}
				
				//Explosion Entry check-----//
                   //Explosion Entry check-----//                    
                     if (button.Content == "Explosion entry")
					 {

					// The background drives a three-state cycle: Silver → RoyalBlue (one trade per
					// leg, limit 1) → DarkMagenta (limit taken from ExplosionMaxTradesperLeg, more
					// than one per leg allowed) → Silver (off). Any other background leaves the
					// click with no effect.
					if (button.Background == Brushes.Silver)
					{
    					// ONE-TIME
    					button.Background = Brushes.RoyalBlue;
    					ExplosionMaxTradesperLegCurrent = 1;
    					ExplosionEntryEnabled = true;
    					ExplosionOnlyOnePerLeg = true;
					}
					else if (button.Background == Brushes.RoyalBlue)
					{
    					// EXPLOSION
    					button.Background = Brushes.DarkMagenta;
    					ExplosionMaxTradesperLegCurrent = ExplosionMaxTradesperLeg;
   						ExplosionEntryEnabled = true;
    					ExplosionOnlyOnePerLeg = false;
					}
					else if (button.Background == Brushes.DarkMagenta)
					{
    					// OFF
    					button.Background = Brushes.Silver;
    					// Turning off clears only ExplosionEntryEnabled;
    					// ExplosionMaxTradesperLegCurrent and ExplosionOnlyOnePerLeg keep their
    					// last values.
    					ExplosionEntryEnabled = false;
					}
					
					}
					
			//Band Crossover additional entry buttons
			
			// ——— BAND Crossover toggle ———
			if (button.Content.ToString().StartsWith("Band"))
			{
    			// Any Band click first clears the M/E entry mode and greys buttonsArray[10], even
    			// when the background matches neither branch below.
    			MEEntryEnabled = 0;
    			buttonsArray[10].Foreground = Brushes.Black;
    			buttonsArray[10].Background = Brushes.Silver;

    			// Silver means band crossover is off. Turning it on also turns EMA crossover off
    			// (EMACrossoverEntryNumber = 0), sets FullAuto to 0 and relabels the Auto button,
    			// so it cannot run alongside an Auto mode.
    			if (button.Background == Brushes.Silver)
    			{
        			// ENABLE B/C Entry
        			button.Content = "Band Crossover";
        			buttonsArray[2].Content = "Auto";   // Restore Auto
        			FullAuto = 0;

        			// Disable EMA Crossover
        			buttonsArray[9].Foreground = Brushes.Black;
        			buttonsArray[9].Background = Brushes.Silver;
        			EMACrossoverEntryNumber = 0;

        			button.Background = Brushes.SteelBlue;
        			button.Foreground = Brushes.Black;

        			BandCrossoverEntryEnabled = true;
    			}
    			else if (button.Background == Brushes.SteelBlue)
    			{
        			// DISABLE B/C Entry
        			button.Content = "Band Crossover";
        			buttonsArray[2].Content = "Auto";   // Restore Auto
        			FullAuto = 0;

        			// Ensure EMA Crossover is OFF
        			buttonsArray[9].Foreground = Brushes.Black;
        			buttonsArray[9].Background = Brushes.Silver;
        			EMACrossoverEntryNumber = 0;

        			button.Background = Brushes.Silver;
        			button.Foreground = Brushes.Black;

        			BandCrossoverEntryEnabled = false;
    			}
			}
			
			
			// ——— EMA Crossover toggle ———
			if (button.Content.ToString().StartsWith("EMA"))
			{
    			MEEntryEnabled = 0;
    			buttonsArray[10].Foreground = Brushes.Black;
    			buttonsArray[10].Background = Brushes.Silver;

    			// This mirrors the Band toggle: SeaGreen marks it on, and enabling sets
    			// EMACrossoverEntryNumber to 2 while clearing the band flag and greying
    			// buttonsArray[8].
    			if (button.Background == Brushes.Silver)
    			{
        			// ENABLE EMA Crossover
        			button.Content = "EMA Crossover";
        			buttonsArray[2].Content = "Auto";   // Restore Auto
        			FullAuto = 0;

        			// Disable Band Crossover
        			buttonsArray[8].Foreground = Brushes.Black;
        			buttonsArray[8].Background = Brushes.Silver;
        			BandCrossoverEntryEnabled = false;

        			button.Background = Brushes.SeaGreen;
        			button.Foreground = Brushes.White;

        			EMACrossoverEntryNumber = 2;
    			}
    			else if (button.Background == Brushes.SeaGreen)
    			{
        			// DISABLE EMA Crossover
        			button.Content = "EMA Crossover";
        			buttonsArray[2].Content = "Auto";   // Restore Auto
        			FullAuto = 0;

        			// Ensure Band Crossover is OFF
        			buttonsArray[8].Foreground = Brushes.Black;
        			buttonsArray[8].Background = Brushes.Silver;
        			BandCrossoverEntryEnabled = false;

        			button.Background = Brushes.Silver;
        			button.Foreground = Brushes.Black;

        			EMACrossoverEntryNumber = 0;
    			}
			}



         	
			
			
			
			//Additional entry 2 buttons
			
			
			if (button.Content=="Manual B/C")
				{
					
					// The M/E button cycles M/E → Manual E/C → Manual B/C → M/E, with
					// MEEntryEnabled = 0, 1, 2 in that order. Every step sets FullAuto to 0,
					// clears the band flag and greys the Band and EMA buttons.
					button.Content ="M/E";
					
					buttonsArray[2].Content = "Auto";
					
					FullAuto = 0;
					
					buttonsArray[8].Foreground = Brushes.Black;
        			buttonsArray[8].Background = Brushes.Silver;
        			
					buttonsArray[9].Foreground = Brushes.Black;
        			buttonsArray[9].Background = Brushes.Silver;
					

					button.Background = Brushes.Silver;
					button.Foreground = Brushes.Black;
					
					MEEntryEnabled = 0;
					BandCrossoverEntryEnabled = false;
					
					
					
				}
				
				
				else if (button.Content=="Manual E/C")
				{
					
					// Manual B/C is shown in SteelBlue, the colour used for band crossover, and
					// sets MEEntryEnabled to 2.
					button.Content ="Manual B/C";
					buttonsArray[2].Content = "Auto";
					
					FullAuto = 0;
					
					buttonsArray[8].Foreground = Brushes.Black;
        			buttonsArray[8].Background = Brushes.Silver;
        			
					buttonsArray[9].Foreground = Brushes.Black;
        			buttonsArray[9].Background = Brushes.Silver;
					
					
					button.Background = Brushes.SteelBlue;
					button.Foreground = Brushes.Black;
					
					MEEntryEnabled = 2;
					BandCrossoverEntryEnabled = false;
					
					
					
				}
				
				
				else if (button.Content =="M/E")
				{
					// Manual E/C is shown in SeaGreen, the colour used for EMA crossover, and sets
					// MEEntryEnabled to 1.
					button.Content ="Manual E/C";
						
						buttonsArray[2].Content = "Auto";
						
						FullAuto = 0; 
						
						
						buttonsArray[8].Foreground = Brushes.Black;
        				buttonsArray[8].Background = Brushes.Silver;
        			
						buttonsArray[9].Foreground = Brushes.Black;
        				buttonsArray[9].Background = Brushes.Silver;
						
						button.Background = Brushes.SeaGreen;
						button.Foreground = Brushes.White;
						
						MEEntryEnabled = 1;
						
						BandCrossoverEntryEnabled = false;

					
				}
				
				
		
		//Stop and reverse adding button.

				
				if (button.Content == "S&R")
				{
					// Silver means stop-and-reverse is off. Turning it on also turns on the
					// extra-contract flags for D and E.
					if (button.Background == Brushes.Silver)
						{
							button.Background = Brushes.Yellow;
							button.Foreground = Brushes.Black;
							StopandReverseEnabled = true;
							AddExtraContractsAutoD = true;
							AddExtraContractsAutoE = true;
						}
						else
						{
							// Turning it off lowers numbercontractsD and numbercontractsE by one
							// each time. For example, a value of 3 becomes 2 on the next order.
							button.Background = Brushes.Silver;
							button.Foreground = Brushes.Black;
							StopandReverseEnabled = false;
							AddExtraContractsAutoD = false;
							AddExtraContractsAutoE = false;
							//Remove additional contracts traded on the next order
							numbercontractsD -= 1;
							numbercontractsE -= 1;
						
						}
				}
				
				
				
				
				
				//Auto trailing button adjustment			

				if (button.Content.ToString().EndsWith("Trail") && button.Background != Brushes.DarkSeaGreen)
				{
					
					// Any label ending in "Trail" qualifies unless the background is DarkSeaGreen,
					// which blocks the toggle. The cycle runs Silver → SteelBlue "Bar Trail" (type
					// 1) → DarkOliveGreen "Swing Trail" (type 2) → back to "Auto Trail".
					if (button.Background == Brushes.Silver)
					{
						AutoTrailType =1;
							button.Content ="Bar Trail";
							button.Background = Brushes.SteelBlue;
					}
					else if (button.Background == Brushes.SteelBlue)
					{
						AutoTrailType =2;
							button.Content ="Swing Trail";
							button.Background = Brushes.DarkOliveGreen;
							button.Foreground = Brushes.White;
					}
					else 
					{
						// Any background other than Silver or SteelBlue lands here, so an
						// unexpected colour resets trailing to type 0.
						AutoTrailType =0;
							button.Content = "Auto Trail";
							button.Background = Brushes.Silver;
							button.Foreground = Brushes.Black;
					}
					
				}
				
				//Trade Runner for Entry 2
				
				if (button.Content == "Runner")
				{
					
					// Only DimGray counts as off; any other background, including the starting
					// colour, turns the runner off and sets the button to DimGray.
					if (button.Background == Brushes.DimGray)
					{
						RunnerTradeEnabled = true;
						button.Background = Brushes.SeaGreen;
						button.Foreground = Brushes.White;
					}
					else
					{
						RunnerTradeEnabled = false;
						button.Background = Brushes.DimGray;
						button.Foreground = Brushes.Black;
					}
					
				}
	
		
    }
		
		//End of trader panel click control ------------//
		
		
		
  }
}
