#region Using declarations
using NinjaTrader.Cbi;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
#endregion

//This namespace holds Indicators in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.Indicators.SniperIndicators
{
	public class SniperDivergenceOBOS : Indicator
	{
		private int entrymatch = 0;
		
		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description									= @"Enter the description for your new custom Indicator here.";
				Name										= "SniperDivergenceOBOS";
				Calculate									= Calculate.OnBarClose;
				IsOverlay									= false;
				DisplayInDataBox							= true;
				DrawOnPricePanel							= true;
				DrawHorizontalGridLines						= true;
				DrawVerticalGridLines						= true;
				PaintPriceMarkers							= true;
				ScaleJustification							= NinjaTrader.Gui.Chart.ScaleJustification.Right;
				//Disable this property if your indicator requires custom values that cumulate with each new market data event. 
				//See Help Guide for additional information.
				IsSuspendedWhileInactive					= true;
				AddPlot(new Stroke(Brushes.Blue, 1), PlotStyle.Line, "Plot");
			}
		}

		protected override void OnBarUpdate()
		{
			// The first bar is skipped and gets no plot value.
			if (CurrentBar < 1)
				return;
			// Counts how many conditions agree. It is reset before each group, so tallies never
			// carry over between the oversold and overbought sets.
			entrymatch = 0;
			if (DoubleStochastics(25)[0] <= 10)
			entrymatch = entrymatch + 1;
			if (PsychologicalLine(20)[0] <= 25)
			entrymatch = entrymatch + 1;
			if (CCI(25)[0] <= -100)
			entrymatch = entrymatch + 1;
			if(entrymatch == 3)
			{
			// The plot value is always 1, and only the brush carries the strength. Later matches
			// on the same bar overwrite this colour, so the highest level reached wins.
			Plot[0] = 1;
			PlotBrushes[0][0] = Brushes.Yellow;
			}
			
			entrymatch = 0;
			// ADX(5) >= 80 alone gives silver. The oversold checks below add to the same count, so
			// 4 means ADX plus all three, and 5 also needs RSI(20, 3) <= 30.
			if (ADX(5)[0] >= 80)
			entrymatch = entrymatch + 1;
			if (entrymatch == 1)
			{
			Plot[0] = 1;
			PlotBrushes[0][0] = Brushes.Silver;
			}
			
			if (DoubleStochastics(25)[0] <= 10)
			entrymatch = entrymatch + 1;
			if (PsychologicalLine(20)[0] <= 25)
			entrymatch = entrymatch + 1;
			if (CCI(25)[0] <= -100)
			entrymatch = entrymatch + 1;
			if(entrymatch == 4)
			{
			Plot[0] = 1;
			PlotBrushes[0][0] = Brushes.LimeGreen;
			}
			
			if (RSI(20, 3)[0] <= 30)
			entrymatch = entrymatch + 1;
			if(entrymatch == 5)
			{
			Plot[0] = 1;
			PlotBrushes[0][0] = Brushes.DarkOliveGreen;
			}
			
			entrymatch = 0;
			if (DoubleStochastics(25)[0] >= 90)
			entrymatch = entrymatch + 1;
			if (PsychologicalLine(20)[0] >= 75)
			entrymatch = entrymatch + 1;
			if (CCI(25)[0] >= 100)
			entrymatch = entrymatch + 1;
			if(entrymatch == 3)
			{
			Plot[0] = 1;
			PlotBrushes[0][0] = Brushes.Purple;
			}
			
			if (ADX(5)[0] >= 80)
			entrymatch = entrymatch + 1;
			if (entrymatch == 4)
			{
			Plot[0] = 1;
			PlotBrushes[0][0] = Brushes.IndianRed;
			}

			if (RSI(20, 3)[0] >= 70)
			entrymatch = entrymatch + 1;
			if(entrymatch == 5)
			{
			Plot[0] = 1;
			PlotBrushes[0][0] = Brushes.DarkRed;
			}
		}

		#region Properties

		[Browsable(false)]
		[XmlIgnore]
		public Series<double> Plot
		{
			get { return Values[0]; }
		}
		#endregion
	}
}
