/*
 * Builds a fifteen-button panel inside the chart window's Chart Trader area and places long or
 * short limit entries with a stop and a target attached to each. CreateWPFControls builds the
 * buttons, sends every Click to ButtonClick, adds a logo and a label to the main menu, and inserts
 * the panel only when TabSelected() is true. DisposeWPFControls detaches the handlers and menu
 * items before calling RemoveWPFControls. The three entry methods run the same sequence: first the
 * stop-and-reverse addition path, then the multiply path, then the filters, and finally the
 * LE1/SE1 and runner LE3/SE3 limit orders on BarsInProgress 5.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using NinjaTrader.Cbi;
using NinjaTrader.Core.FloatingPoint;
using NinjaTrader.Data;
using NinjaTrader.Gui.Chart;
using NinjaTrader.Gui.Tools;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript.Indicators;
using NinjaTrader.NinjaScript.Strategies;
using NinjaTrader.Gui;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using SharpDX.Mathematics.Interop;
using System.Windows.Media.Media3D;

namespace NinjaTrader.NinjaScript.Strategies.CalneTra
{
	public partial class SniperSlingshot : Strategy
	{
		
			/// <summary>
			/// Must run with ChartControl available; if no Chart window is found it returns before
			/// any field is set, leaving buttonsArray, myLabel and myLogoButton null for
			/// DisposeWPFControls to skip.
			/// </summary>
			protected void CreateWPFControls()
		{
			// Find the chart, its tab and underlying grid.
			chartWindow = Window.GetWindow(ChartControl.Parent) as Chart;
			if (chartWindow == null)
			return;

			// The Chart Trader content grid is the host that InsertWPFControls later adds a row
			// to, so it has to be captured here.
			chartTraderGrid = (chartWindow.FindFirst("ChartWindowChartTraderControl") as ChartTrader).Content as Grid;
			chartTraderButtonsGrid = chartTraderGrid.Children[0] as Grid;

			// Create a grid for the buttons we'll create. Make it span the width of the chart trader and go below the standard bid/ask row.
			lowerButtonsGrid = new Grid();
			// These spans take effect once lowerButtonsGrid is placed inside chartTraderGrid,
			// letting the panel stretch across the Chart Trader columns.
			Grid.SetColumnSpan(lowerButtonsGrid, 3);
			Grid.SetRowSpan(lowerButtonsGrid, 9);
			
			// Kept in a field so the same RowDefinition instance can be added to chartTraderGrid
			// by InsertWPFControls; its fixed 400-unit height holds the eight button rows at 37
			// units each.
			addedRowBelowBidAsk = new RowDefinition { Height = new GridLength(400) };

			lowerButtonsGrid.ColumnDefinitions.Add(new ColumnDefinition());
			// The middle column is a fixed gap sized from the application's MarginBase resource,
			// so the two star columns (0 and 2) split the remaining width evenly between the left
			// and right buttons.
			lowerButtonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength((double)Application.Current.FindResource("MarginBase")) });
			lowerButtonsGrid.ColumnDefinitions.Add(new ColumnDefinition());
			// Ten rows are defined but buttons only use rows 0 to 7; row 7 holds the full-width
			// Runner button.
			lowerButtonsGrid.RowDefinitions.Add(new RowDefinition());
			lowerButtonsGrid.RowDefinitions.Add(new RowDefinition());
			lowerButtonsGrid.RowDefinitions.Add(new RowDefinition());
			lowerButtonsGrid.RowDefinitions.Add(new RowDefinition());
			lowerButtonsGrid.RowDefinitions.Add(new RowDefinition());
			lowerButtonsGrid.RowDefinitions.Add(new RowDefinition());
			lowerButtonsGrid.RowDefinitions.Add(new RowDefinition());
			lowerButtonsGrid.RowDefinitions.Add(new RowDefinition());
			lowerButtonsGrid.RowDefinitions.Add(new RowDefinition());
			lowerButtonsGrid.RowDefinitions.Add(new RowDefinition());

			// FindResource throws if the key is absent, while the 'as' cast yields null if the
			// resource is not a Style.
			Style buttonStyle = Application.Current.FindResource("BasicEntryButton") as Style;

			// Create our custom buttons. 
			buttonsArray = new Button[15];
			// The generic text, height and gray colours are defaults; the Content, Background and
			// Foreground assignments below override them per index.
			for (int bb = 0; bb < 15; bb++)
			{
				buttonsArray[bb] = new Button
				{
					Content = string.Format("MyButton{0}", bb + 1),
					Height = 37,
					Margin = new Thickness(0, 0, 0, 0),
					Padding = new Thickness(0, 0, 0, 0),
					Style = buttonStyle,
					Background = Brushes.DimGray,
					BorderBrush = Brushes.DimGray,
				};
			}

			// Set custom button content.
			buttonsArray[0].Content = "OFF";
			// ButtonClick is shared by all fifteen buttons, so any logic that tells buttons apart
			// depends on these indexes and captions staying in step.
			buttonsArray[1].Content = "Close";
			buttonsArray[2].Content = "Auto";
			buttonsArray[3].Content = "Manual";
			buttonsArray[4].Content = "Long";
			buttonsArray[5].Content = "Short";
			buttonsArray[6].Content = "Explosion entry";
			// The News button's caption and colour are taken from NewsFilterEnabled only at
			// creation time, so its initial state matches the setting.
			if (NewsFilterEnabled) buttonsArray[7].Content = "News ON"; else buttonsArray[7].Content = "News OFF";
			buttonsArray[8].Content = "Band Crossover";
			buttonsArray[9].Content = "EMA Crossover";
			buttonsArray[10].Content = "M/E";
			buttonsArray[11].Content = "S&R";
			buttonsArray[12].Content = "Breakeven";
			buttonsArray[13].Content = "Auto Trail";
			buttonsArray[14].Content = "Runner";


			// Subscribe handler methods to the Click events.
			buttonsArray[0].Click += ButtonClick;
			buttonsArray[1].Click += ButtonClick;
			buttonsArray[2].Click += ButtonClick;
			buttonsArray[3].Click += ButtonClick;
			buttonsArray[4].Click += ButtonClick;
			buttonsArray[5].Click += ButtonClick;
			buttonsArray[6].Click += ButtonClick;
			buttonsArray[7].Click += ButtonClick;
			buttonsArray[8].Click += ButtonClick;
			buttonsArray[9].Click += ButtonClick;
			buttonsArray[10].Click += ButtonClick;		
			buttonsArray[11].Click += ButtonClick;	
			buttonsArray[12].Click += ButtonClick;	
			buttonsArray[13].Click += ButtonClick;	
			buttonsArray[14].Click += ButtonClick;

			// Set custom grid locations.
			Grid.SetColumn(buttonsArray[0], 0);
			// Even indexes go to column 0 and odd indexes to column 2, giving a left/right pair
			// per row, e.g. index 5 lands in row 5/2 = 2, column 2.
			Grid.SetColumn(buttonsArray[1], 2);
			Grid.SetColumn(buttonsArray[2], 0);
			Grid.SetColumn(buttonsArray[3], 2);
			Grid.SetColumn(buttonsArray[4], 0);
			Grid.SetColumn(buttonsArray[5], 2);
			Grid.SetColumn(buttonsArray[6], 0);
			Grid.SetColumn(buttonsArray[7], 2);
			Grid.SetColumn(buttonsArray[8], 0);
			Grid.SetColumn(buttonsArray[9], 2);
			Grid.SetColumn(buttonsArray[10], 0);
			Grid.SetColumn(buttonsArray[11], 2);
			Grid.SetColumn(buttonsArray[12], 0);
			Grid.SetColumn(buttonsArray[13], 2);
			Grid.SetColumn(buttonsArray[14], 0);

			// Each row holds the pair of buttons at indexes 2r and 2r+1, except row 7, which holds
			// only index 14.
			Grid.SetRow(buttonsArray[0], 0);
			Grid.SetRow(buttonsArray[1], 0);
			Grid.SetRow(buttonsArray[2], 1);
			Grid.SetRow(buttonsArray[3], 1);
			Grid.SetRow(buttonsArray[4], 2);
			Grid.SetRow(buttonsArray[5], 2);
			Grid.SetRow(buttonsArray[6], 3);
			Grid.SetRow(buttonsArray[7], 3);
			Grid.SetRow(buttonsArray[8], 4);
			Grid.SetRow(buttonsArray[9], 4);
			Grid.SetRow(buttonsArray[10], 5);
			Grid.SetRow(buttonsArray[11], 5);
			Grid.SetRow(buttonsArray[12], 6);
			Grid.SetRow(buttonsArray[13], 6);
			Grid.SetRow(buttonsArray[14], 7);


			// Set custom button colors.
			buttonsArray[0].Background = Brushes.Brown;
			buttonsArray[1].Background = Brushes.DarkGoldenrod;
			buttonsArray[2].Background = Brushes.WhiteSmoke;
			buttonsArray[3].Background = Brushes.Silver;
			buttonsArray[4].Background = Brushes.Silver;
			buttonsArray[5].Background = Brushes.Silver;
			buttonsArray[6].Background = Brushes.Silver;
			if (NewsFilterEnabled) buttonsArray[7].Background = Brushes.IndianRed; else buttonsArray[7].Background = Brushes.Silver;
			buttonsArray[8].Background = Brushes.Silver;
			buttonsArray[9].Background = Brushes.Silver;
			buttonsArray[10].Background = Brushes.Silver;
			buttonsArray[11].Background = Brushes.Silver;
			buttonsArray[12].Background = Brushes.Silver;
			buttonsArray[13].Background = Brushes.Silver;
			buttonsArray[14].Background = Brushes.DimGray;


			// Dark text is needed on the light Silver and WhiteSmoke backgrounds; buttons 0 and 1
			// keep the style's default foreground.
			buttonsArray[2].Foreground = Brushes.Black;
			buttonsArray[3].Foreground = Brushes.Black;
			buttonsArray[4].Foreground = Brushes.Black;
			buttonsArray[5].Foreground = Brushes.Black;
			buttonsArray[6].Foreground = Brushes.Black;
			buttonsArray[7].Foreground = Brushes.Black;
			buttonsArray[8].Foreground = Brushes.Black;
			buttonsArray[9].Foreground = Brushes.Black;
			buttonsArray[10].Foreground = Brushes.Black;			
			buttonsArray[11].Foreground = Brushes.Black;
			buttonsArray[12].Foreground = Brushes.Black;
			buttonsArray[13].Foreground = Brushes.Black;
			buttonsArray[14].Foreground = Brushes.Black;
			// Stretching and spanning all three columns, gap included, makes Runner the single
			// full-width button in row 7.
			buttonsArray[14].HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
			Grid.SetColumnSpan(buttonsArray[14], 3);

			// Both direction flags start cleared whenever the panel is built.
			TradeLong = false;
			TradeShort = false;
			
			// Add all buttons to the grid.
			for (int bb = 0; bb < 15; bb++)
				lowerButtonsGrid.Children.Add(buttonsArray[bb]);

			// The logo image becomes the button's background brush, so the green Background set in
			// the initializer is replaced a few lines below.
			myLogoButton = new Button{ Name = "MyLogoButton", Content = "", Foreground = Brushes.White, Background = Brushes.Green };
			// The image is read from the user data folder under templates\SniperSlingshot, so that
			// file has to be present there.
			string LogoFilePath = NinjaTrader.Core.Globals.UserDataDir + @"templates\SniperSlingshot\SniperSlingshotLogo.png";
			System.Windows.Media.ImageBrush LogoImage = new System.Windows.Media.ImageBrush();
			LogoImage.ImageSource = new BitmapImage(new Uri(LogoFilePath));
			LogoImage.Opacity = 1;
			LogoImage.Stretch = System.Windows.Media.Stretch.Uniform; 
			myLogoButton.Background = LogoImage;
			
			
			myLabel = new System.Windows.Controls.Label();
			myLabel.Content = "Sniper  AutoTrader™";
			myLabel.Foreground = Brushes.Sienna;
			myLogoButton.Width = 44;
			// Both controls are appended to the chart window's main menu, and DisposeWPFControls
			// removes these same instances.
			chartWindow.MainMenu.Add(myLogoButton);
			chartWindow.MainMenu.Add(myLabel);


			// The panel is added only if TabSelected() returns true; otherwise it waits for later
			// tab changes.
			if (TabSelected())
				InsertWPFControls();

			// Subscribed last, after the controls exist, so TabChangedHandler never runs against a
			// half-built panel.
			chartWindow.MainTabControl.SelectionChanged += TabChangedHandler;
		}


		/// <summary>
		/// Each step is guarded by a null check, so the method can run even after a partial
		/// CreateWPFControls.
		/// </summary>
		public void DisposeWPFControls()
		{
			// First, remove handler for tab change events (if applicable).
			if (chartWindow != null)
			{
				// The tab handler is detached first so a tab change during teardown cannot
				// reinsert the panel.
				chartWindow.MainTabControl.SelectionChanged -= TabChangedHandler;
			}

			// Next, remove handlers for button presses (if applicable)
			if (buttonsArray != null)
			{
				// Every handler attached in CreateWPFControls is detached so the buttons no longer
				// hold a reference back to this strategy.
				buttonsArray[0].Click -= ButtonClick;
				buttonsArray[1].Click -= ButtonClick;
				buttonsArray[2].Click -= ButtonClick;
				buttonsArray[3].Click -= ButtonClick;
				buttonsArray[4].Click -= ButtonClick;
				buttonsArray[5].Click -= ButtonClick;
				buttonsArray[6].Click -= ButtonClick;
				buttonsArray[7].Click -= ButtonClick;
				buttonsArray[8].Click -= ButtonClick;
				buttonsArray[9].Click -= ButtonClick;
				buttonsArray[10].Click -= ButtonClick;
				buttonsArray[11].Click -= ButtonClick;
				buttonsArray[12].Click -= ButtonClick;
				buttonsArray[13].Click -= ButtonClick;
				buttonsArray[14].Click -= ButtonClick;
			}

			if (myLabel != null)
			{
				// The fields are nulled after removal so a second call skips these blocks.
				chartWindow.MainMenu.Remove(myLabel);
				myLabel = null;
			}

			if (myLogoButton != null)
			{
				chartWindow.MainMenu.Remove(myLogoButton);
				myLogoButton = null;
			}

			// Finally, remove our custom controls.
			RemoveWPFControls();
		}


		/// <summary>
		/// The panelActive guard keeps the shared addedRowBelowBidAsk and lowerButtonsGrid from
		/// being added to chartTraderGrid twice, which WPF would reject for an element that already
		/// has a parent.
		/// </summary>
		public void InsertWPFControls()
		{
			// Add our panel of buttons to our modified chart trader.
			if (panelActive) return;

			chartTraderGrid.RowDefinitions.Add(addedRowBelowBidAsk);

			// Count - 1 is the index of the row just added, so the panel sits below every existing
			// Chart Trader row.
			Grid.SetRow(lowerButtonsGrid, chartTraderGrid.RowDefinitions.Count - 1);
			chartTraderGrid.Children.Add(lowerButtonsGrid);

			panelActive = true;
		}

		
		
		/// <summary>
		/// Entry order matters: laststopprice is reset first, then the two stop-and-reverse paths
		/// may place their own orders and return, and only after that do the level, choppy and ADX
		/// filters decide on LE1 and LE3.
		/// </summary>
		private void EnterLongSniper()
		{
			laststopprice = 0;
			
			if (lastTrade != null && lastTrade.ProfitCurrency <= 0)
			{
				Print("Last Trade profit : " + lastTrade.ProfitCurrency + " first target hit: " + FirstTargetHit );
			}
			else
			{
				Print("last trade was null");
			}	
				
			
			// This addition path only applies when the previous trade made zero or a loss and
			// either the first target was not hit or Entry1Qty is 0. With a max of 2, the first
			// two such calls increment the counter to 1 and 2 and return, and the third call falls
			// through.
			if (StopandReverseEnabled && StopAndReverseWaitForNextValidTrade2 && lastTrade != null && lastTrade.ProfitCurrency <= 0)
			{
				if (FirstTargetHit == false || Entry1Qty == 0)
				{
					if (StopAndReverseAdditionEnabled && StopandReverseAdditionAttempts < StopandReverseAdditionMaxAttempts)
					{
						StopandReverseAdditionAttempts++;
						Print("SR Addition " + StopandReverseAdditionAttempts.ToString());
						StopAndReverseLongAddition();
						return;
					}	
				}
			}
				
			// Reached whenever the addition path is not taken, so a profitable trade or an
			// exhausted attempt count restarts the addition count at 0.
			StopandReverseAdditionAttempts = 0;	
			StopandReverseProfitTargetReductions = 0;
			
			// The multiply path uses the same loss and target conditions but has its own flag and
			// counter, so it is tried only after the addition path is skipped or used up.
			if (StopandReverseEnabled && StopAndReverseWaitForNextValidTrade && lastTrade != null && lastTrade.ProfitCurrency <= 0)
			{
				if (FirstTargetHit == false || Entry1Qty == 0)
				{
					if (StopandReverseDynamicEnabled && StopandReverseDynamicAttempts < StopandReverseDynamicMaxAttempts )
					{
						StopandReverseDynamicAttempts++;
						Print("SR Multiply " + StopandReverseDynamicAttempts.ToString());
						StopAndReverseLongMultiply();
						return;
					}	
				}
			}
				
			StopandReverseDynamicAttempts = 0;	
			StopandReverseProfitTargetReductions = 0;
			
			// Cleared before the filters run, so a filtered-out signal still starts the next trade
			// with FirstTargetHit false.
			FirstTargetHit = false;
			
			// When LevelFilter is on, the pullback room check applies; when it is off, the
			// universal target check below applies. Both filters, plus the choppy filter, are
			// bypassed when FullAuto is 6 or AutoCEnabled is true.
			if (LevelFilter && !checkRoomforTargetPullbackEntryLong() && FullAuto != 6 && AutoCEnabled == false)
			{
				// The marker tag includes CurrentBar, so each rejected bar gets its own square,
				// and a repeat on the same bar replaces it.
				Draw.Square(this, "LevelFilter" + CurrentBar, false, 0, Close[0], Brushes.Yellow);
				return;
			}

			if (!LevelFilter && !checkRoomforUniversalTargetLong() && FullAuto != 6 && AutoCEnabled == false)
			{
				Draw.Square(this, "LevelFilter" + CurrentBar, false, 0, Close[0], Brushes.Yellow);
				return;
			}

			if (direction == 1 && ChoppyMarketFilter && IsChoppyZoneLong && FullAuto != 6 && AutoCEnabled == false)
			{
				Draw.Square(this, "ChoppyFilter" + CurrentBar, false, 0, Close[0], Brushes.Cyan);
				return;
			}
			
		
			if (Entry1Qty != 0)
			{
				// Prices are absolute and set before the entry call so they are ready for LE1.
				// Example: Close 100.00, TickSize 0.25, Entry1StopLoss 8 and Entry1ProfitTarget 16
				// give a stop at 98.00 and a target at 104.00.
				SetStopLoss("LE1", CalculationMode.Price, Close[0] + 0 * TickSize - Entry1StopLoss * TickSize, false);
							
				SetProfitTarget("LE1", CalculationMode.Price, Close[0] + 0 * TickSize + Entry1ProfitTarget * TickSize, false);

				
				StopandReverseAdditionAttempts = 0;				
				
				// The limit is 3 ticks above the close (100.75 in the example above), submitted on
				// BarsInProgress 5 and live until cancelled. A failed ADX check returns here,
				// which also skips the runner entry unless FullAuto is 6 or AutoC is on.
				if (!ADXFilter || (ADXFilter && ADX(5)[0] > ADXFilterMinimum)) LE1 = EnterLongLimit(5, true, Entry1Qty, Close[0] + 3 * TickSize, "LE1");
				else if (FullAuto != 6 && AutoCEnabled == false)
				{
					Draw.Square(this, "ADXFilter" + CurrentBar, false, 0, Close[0], Brushes.Purple);
					return;
				}
				
				
			}
			
			if (RunnerTradeEnabled)
            {
                // The runner uses its own signal name, so its stop and target are kept apart from
                // LE1's.
                SetStopLoss("LE3", CalculationMode.Price, Close[0] + 0 * TickSize - Entry3StopLoss * TickSize, false);
                SetProfitTarget("LE3", CalculationMode.Price, Close[0] + 0 * TickSize + Entry3ProfitTarget * TickSize, false);

				if (!ADXFilter || (ADXFilter && ADX(5)[0] > ADXFilterMinimum)) LE3 = EnterLongLimit(5, true, RunnerTradeQty, Close[0] + 3 * TickSize, "LE3");
				else if (FullAuto != 6 && AutoCEnabled == false)
				{
					Draw.Square(this, "ADXFilter" + CurrentBar, false, 0, Close[0], Brushes.Purple);
					return;
				}
				
            }

		}

		private void EnterShortSniper()
		{
			// For shorts the reset value is 1000000000 instead of 0.
			laststopprice = 1000000000;
			
			if (lastTrade != null && lastTrade.ProfitCurrency <= 0)
			{
				Print(lastTrade.ProfitCurrency) ;
			}
			else
			{
				Print("last trade was null");
			}	
				
			
			if (StopandReverseEnabled && StopAndReverseWaitForNextValidTrade2 && lastTrade != null && lastTrade.ProfitCurrency <= 0)
			{
				if ( FirstTargetHit == false || Entry1Qty == 0)
				{
					if (StopAndReverseAdditionEnabled && StopandReverseAdditionAttempts < StopandReverseAdditionMaxAttempts)
					{
						StopandReverseAdditionAttempts++;
						Print("SR Addition " + StopandReverseAdditionAttempts.ToString() );
						StopAndReverseShortAddition();
						return;
					}	
				}	
			}
				
			StopandReverseAdditionAttempts = 0;	
			StopandReverseProfitTargetReductions = 0;
			
			if (StopandReverseEnabled && StopAndReverseWaitForNextValidTrade && lastTrade != null && lastTrade.ProfitCurrency <= 0)
			{
				if ( FirstTargetHit == false || Entry1Qty == 0)
				{
					if (StopandReverseDynamicEnabled && StopandReverseDynamicAttempts < StopandReverseDynamicMaxAttempts)
					{
						StopandReverseDynamicAttempts++;
						Print("SR Multiply " + StopandReverseDynamicAttempts.ToString() );
						StopAndReverseShortMultiply();
						return;
					}					
				}
			}

			StopandReverseDynamicAttempts = 0;	
			StopandReverseProfitTargetReductions = 0;
			
			FirstTargetHit = false;


			if (LevelFilter && !checkRoomforTargetPullbackEntryShort() && FullAuto != 6 && AutoCEnabled == false)
			{
				Draw.Square(this, "LevelFilter" + CurrentBar, false, 0, Close[0], Brushes.Yellow);
				return;
			}

			if (!LevelFilter && !checkRoomforUniversalTargetShort() && FullAuto != 6 && AutoCEnabled == false)
			{
				Draw.Square(this, "LevelFilter" + CurrentBar, false, 0, Close[0], Brushes.Yellow);
				return;
			}

			if (direction == -1 && ChoppyMarketFilter && IsChoppyZoneShort && FullAuto != 6 && AutoCEnabled == false)
			{
				Draw.Square(this, "ChoppyFilter" + CurrentBar, false, 0, Close[0], Brushes.Cyan);
				return;
			}
			
			
			if (Entry1Qty != 0)
			{
				// These mirror the long side: the stop is above the close and the target below.
				// With Close 100.00, TickSize 0.25, Entry1StopLoss 8 and Entry1ProfitTarget 16,
				// the stop is 102.00 and the target is 96.00.
				SetStopLoss("SE1", CalculationMode.Price, Close[0] - 0 * TickSize + Entry1StopLoss * TickSize, false);
				SetProfitTarget("SE1", CalculationMode.Price, Close[0] - 0 * TickSize - Entry1ProfitTarget * TickSize, false);
				
				StopandReverseAdditionAttempts = 0;

				// The limit is 3 ticks below the close, at 99.25 for a close of 100.00.
				if (!ADXFilter || (ADXFilter && ADX(5)[0] > ADXFilterMinimum)) SE1 = EnterShortLimit(5, true, Entry1Qty, Close[0] - 3 * TickSize, "SE1");
				else if (FullAuto != 6 && AutoCEnabled == false)
				{
					Draw.Square(this, "ADXFilter" + CurrentBar, false, 0, Close[0], Brushes.Purple);
					return;
				}
				
			}

            if (RunnerTradeEnabled)
            {
                // The short runner's prices start one tick below the close. With Close 100.00,
                // TickSize 0.25, Entry3StopLoss 12 and Entry3ProfitTarget 20, the stop is 102.75
                // and the target is 94.75.
                SetStopLoss("SE3", CalculationMode.Price, Close[0] - 1 * TickSize + Entry3StopLoss * TickSize, false);
                SetProfitTarget("SE3", CalculationMode.Price, Close[0] - 1 * TickSize - Entry3ProfitTarget * TickSize, false);

				if (!ADXFilter || (ADXFilter && ADX(5)[0] > ADXFilterMinimum)) SE3 = EnterShortLimit(5, true, RunnerTradeQty, Close[0] - 3 * TickSize, "SE3");
				else if (FullAuto != 6 && AutoCEnabled == false)
				{
					Draw.Square(this, "ADXFilter" + CurrentBar, false, 0, Close[0], Brushes.Purple);
					return;
				}
				
			}
		}


		/// <summary>
		/// Variant entry that uses tick-based stop and target and skips the level and choppy
		/// filters. The stop-and-reverse sequencing is the same as in EnterLongSniper.
		/// </summary>
		private void EnterLongSniperb()
		{
			
			laststopprice = 0;
			
			if (StopandReverseEnabled && StopAndReverseWaitForNextValidTrade2 && lastTrade != null && lastTrade.ProfitCurrency <= 0)
			{
				if (FirstTargetHit == false || Entry1Qty == 0)
				{
					if (StopAndReverseAdditionEnabled && StopandReverseAdditionAttempts < StopandReverseAdditionMaxAttempts)
					{
						StopandReverseAdditionAttempts++;
						Print("SR Addition " + StopandReverseAdditionAttempts.ToString());
						StopAndReverseLongAddition();
						return;
					}	
				}
			}
			
			StopandReverseAdditionAttempts = 0;	
			StopandReverseProfitTargetReductions = 0;
			
			if (StopandReverseEnabled && StopAndReverseWaitForNextValidTrade && lastTrade != null && lastTrade.ProfitCurrency <= 0)
			{
				if (FirstTargetHit == false || Entry1Qty == 0)
				{
					if (StopandReverseDynamicEnabled && StopandReverseDynamicAttempts < StopandReverseDynamicMaxAttempts )
					{
						StopandReverseDynamicAttempts++;
						Print("SR Multiply " + StopandReverseDynamicAttempts.ToString());
						StopAndReverseLongMultiply();
						return;
					}	
				}
			}
			
			StopandReverseDynamicAttempts = 0;	
			StopandReverseProfitTargetReductions = 0;

			FirstTargetHit = false;

			// Uses the Entry1b quantity, stop and target instead of the Entry1 values, but keeps
			// the same LE1 signal name.
			if (Entry1bQty != 0) {
				// In Ticks mode the stop and target are offsets from the average entry price, not
				// from the close. A fill at 100.75 with Entry1bStopLoss 8 and TickSize 0.25 puts
				// the stop at 98.75.
				SetStopLoss("LE1", CalculationMode.Ticks, Entry1bStopLoss, false);
				
				SetProfitTarget("LE1", CalculationMode.Ticks, Entry1bProfitTarget, false);

				
				StopandReverseAdditionAttempts = 0;				

				if (!ADXFilter || (ADXFilter && ADX(5)[0] > ADXFilterMinimum)) LE1 = EnterLongLimit(5, true, Entry1bQty, Close[0] + 3 * TickSize, "LE1");
				else if (FullAuto != 6 && AutoCEnabled == false)
				{
					Draw.Square(this, "ADXFilter" + CurrentBar, false, 0, Close[0], Brushes.Purple);
					return;
				}
			}

			if (RunnerTradeEnabled)
            {
                SetStopLoss("LE3", CalculationMode.Ticks, Entry3StopLoss, false);
                SetProfitTarget("LE3", CalculationMode.Ticks, Entry3ProfitTarget, false);

				// As in EnterLongSniper, an ADX rejection on the LE1 branch returns before this
				// runner entry is reached.
				if (!ADXFilter || (ADXFilter && ADX(5)[0] > ADXFilterMinimum)) LE3 = EnterLongLimit(5, true, RunnerTradeQty, Close[0] + 3 * TickSize, "LE3");
				else if (FullAuto != 6 && AutoCEnabled == false)
				{
					Draw.Square(this, "ADXFilter" + CurrentBar, false, 0, Close[0], Brushes.Purple);
					return;
				}
				
            }


		}

	}
}
