using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using NinjaTrader.NinjaScript.Indicators;
using NinjaTrader.NinjaScript.Indicators.SniperIndicators;
using Xunit;

namespace NinjaTrader.Custom.Tests
{
	public class SniperIndicatorTests
	{
		private static List<Brush> Brushes(SniperDivergenceOBOS script, double[] prices)
		{
			List<Brush> brushes = new List<Brush>();
			// A bar whose plot is not set gives null, as bar 0 does.
			Run.Script(script, Run.Minutes(Run.Day.AddHours(9), prices), Run.Minute(1), onBar: s => brushes.Add(s.Plot.IsValidDataPoint(0) ? s.PlotBrushes[0][0] : null));
			return brushes;
		}

		[Fact]
		public void DivergenceOBOS_colours_a_long_fall_dark_olive_green_and_a_long_rise_dark_red_and_skips_bar_zero()
		{
			List<Brush> falling = Brushes(new SniperDivergenceOBOS(), Run.Line(6000, -1, 60));
			List<Brush> rising = Brushes(new SniperDivergenceOBOS(), Run.Line(6000, 1, 60));

			Assert.Null(falling[0]);
			Assert.Same(System.Windows.Media.Brushes.DarkOliveGreen, falling[59]);
			Assert.Same(System.Windows.Media.Brushes.DarkRed, rising[59]);
		}

		[Fact]
		public void DivergenceOBOS_marks_a_high_ADX_alone_silver_and_three_oversold_readings_without_it_yellow()
		{
			double[] bounce = Run.Line(6000, -1, 40).Concat(new double[] { 5962 }).ToArray();
			// Seven bars stepping down 1, with odd bars lifted 2.5: 6000, 6001.5, 5998, 5999.5,
			// 5996, 5997.5, 5994.
			double[] choppy = Enumerable.Range(0, 7).Select(i => 6000 - i + (i % 2 == 0 ? 0 : 2.5)).ToArray();

			Assert.Same(System.Windows.Media.Brushes.Silver, Brushes(new SniperDivergenceOBOS(), bounce)[40]);
			Assert.Same(System.Windows.Media.Brushes.Yellow, Brushes(new SniperDivergenceOBOS(), choppy)[6]);
		}

		[Fact]
		public void EMABand_plots_nothing_before_bar_200_then_each_group_that_is_switched_on()
		{
			double[] prices = Run.Line(6000, 0.25, 230);
			List<int> setPerBar = new List<int>();
			SniperEMABand both = Run.Script(new SniperEMABand(), Run.Minutes(Run.Day.AddHours(2), prices), Run.Minute(1), onBar: s =>
			{
				int set = 0;
				foreach (var plot in s.Values)
					set += plot.IsValidDataPoint(0) ? 1 : 0;
				setPerBar.Add(set);
				if (s.CurrentBar == 220)
					Assert.Equal(s.EMA(200)[0], s.EMA200[0]);
			});
			SniperEMABand small = Run.Script(new SniperEMABand(), Run.Minutes(Run.Day.AddHours(2), prices), Run.Minute(1), s => s.EMABig = false);
			SniperEMABand big = Run.Script(new SniperEMABand(), Run.Minutes(Run.Day.AddHours(2), prices), Run.Minute(1), s => s.EMASmall = false);

			Assert.Equal(0, setPerBar[199]);
			// With both groups on, all seven plots start at bar 200.
			Assert.Equal(7, setPerBar[200]);
			Assert.False(small.EMA200.IsValidDataPoint(0));
			Assert.True(small.EMA9.IsValidDataPoint(0));
			Assert.True(big.EMA200.IsValidDataPoint(0));
			Assert.False(big.EMA9.IsValidDataPoint(0));
		}

		[Fact]
		public void Volatility_draws_both_levels_the_ADX_and_its_3_and_9_bar_averages()
		{
			double[] prices = { 6000, 6002, 6001, 6004, 6003, 6001, 5999, 6000, 6005, 6007, 6006, 6003 };
			List<double[]> rows = new List<double[]>();
			// The lower level is 100 minus the upper, so an upper of 70 gives a lower of 30.
			Run.Script(new SniperVolatility(), Run.Minutes(Run.Day.AddHours(9), prices), Run.Minute(1), s => { s.ADXPeriod = 3; s.UpperLevel = 70; },
				s => rows.Add(new[] { s.UpperLine[0], s.LowerLine[0], s.ADXLine[0], s.EMAFast[0], s.EMASlow[0], s.ADX(3)[0] }));

			Assert.Equal(12, rows.Count);
			// The loop starts at 1 because both averages need the previous row.
			for (int i = 1; i < rows.Count; i++)
			{
				Assert.Equal(70, rows[i][0]);
				Assert.Equal(30, rows[i][1]);
				Assert.Equal(rows[i][5], rows[i][2]);
				// A smoothing of 0.5 is 2/(3+1), a 3-bar EMA, and the slow 0.2 is 2/(9+1), a 9-bar
				// EMA.
				Assert.Equal(rows[i][2] * 0.5 + rows[i - 1][3] * 0.5, rows[i][3], 9);
				Assert.Equal(rows[i][2] * 0.2 + rows[i - 1][4] * 0.8, rows[i][4], 9);
			}
		}
	}
}
