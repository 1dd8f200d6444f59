using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript.Indicators;
using NinjaTrader.NinjaScript.Indicators.SniperIndicators;
using Xunit;

namespace NinjaTrader.Custom.Tests
{
	public class LicensedIndicatorTests
	{
		[Fact]
		public void The_start_refuses_each_licensed_indicator_and_exits_1()
		{
			// Each run gets two ticks as input. The file is deleted in finally even when an
			// assertion fails.
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "20261208 090030;6000;1\n20261208 090130;6001;1\n");
			TextWriter error = Console.Error;
			try
			{
				// Error output is silenced for the three refused starts and restored in finally,
				// so later tests still write to the real stream.
				Console.SetError(TextWriter.Null);
				foreach (string script in new[] { "SniperExplosion", "SniperTrend", "SniperMultipleLevel" })
					Assert.Equal(1, Program.Main(new[] { script, file }));
				// Adding the indicator to a host directly must also throw, not only the
				// command-line start.
				Assert.Throws<VendorLicenseException>(() => Run.NewHost(new List<Tick>()).Add(new SniperTrend(), Run.Minute(1)));
			}
			finally
			{
				Console.SetError(error);
				File.Delete(file);
			}
		}

		[Fact]
		public void Explosion_outputs_the_size_of_the_change_in_the_EMA_gap_with_its_direction()
		{
			// The input is 30 bars at 6000, then 10 bars rising by 2 to 6018, then 10 bars flat at
			// 6018. The EMA gap widens and then narrows, which gives the positive and negative
			// changes required below.
			double[] prices = Run.Line(6000, 0, 30).Concat(Run.Line(6000, 2, 10)).Concat(Run.Line(6018, 0, 10)).ToArray();
			List<double[]> rows = new List<double[]>();
			Run.Script(new SniperExplosion(), Run.Minutes(Run.Day.AddHours(9), prices), Run.Minute(1), s => { s.Fastma = 3; s.Slowma = 6; }, s =>
			{
				// Bar 0 has no previous EMA value to take the change from.
				if (s.CurrentBar < 1)
					return;
				double change = s.EMA(3)[0] - s.EMA(6)[0] - (s.EMA(3)[1] - s.EMA(6)[1]);
				// Green maps to +1 and any other brush to -1, so the colour can be compared with
				// Direction.
				rows.Add(new[] { s.Output[0], s.Direction[0], change, s.PlotBrushes[0][0] == Brushes.Green ? 1 : -1 });
			});

			Assert.Contains(rows, r => r[2] > 0);
			Assert.Contains(rows, r => r[2] < 0);
			foreach (double[] row in rows)
			{
				Assert.Equal(Math.Abs(row[2]), row[0], 9);
				Assert.Equal(row[2] > 0 ? 1 : -1, row[1]);
				Assert.Equal(row[1], row[3]);
			}
		}

		/// <summary>Renko ticks: down 10 points, up 40, down 15, a quarter point a tick.</summary>
		private static List<Tick> DownUpDown()
		{
			List<Tick> ticks = new List<Tick>();
			double price = 6000;
			DateTime time = Run.Day.AddHours(9);
			// The price runs 6000 → 5990 → 6030 → 6015, one tick every 10 seconds.
			foreach (int step in Enumerable.Repeat(-1, 40).Concat(Enumerable.Repeat(1, 160)).Concat(Enumerable.Repeat(-1, 60)))
				ticks.Add(new Tick { Time = time = time.AddSeconds(10), Price = price += step * 0.25, Volume = 1 });
			return ticks;
		}

		/// <summary>Per primary bar: HTF1 bar index, whether that HTF1 bar fell, HTF2 bar index, whether it fell, BarColor, CloudColor.</summary>
		private static List<double[]> Trend(Action<SniperTrend> settings)
		{
			List<double[]> rows = new List<double[]>();
			Run.Script(new SniperTrend(), DownUpDown(), Run.Renko(1, 2), s =>
			{
				s.x2Trend = 2; s.x2BrickSize = 4; s.x3Trend = 3; s.x3BrickSize = 6; s.x4Trend = 4; s.x4BrickSize = 8; s.x5Trend = 5; s.x5BrickSize = 10;
				s.WMALowValue = 3; s.WMAHighValue = 30;
				settings(s);
			}, s => { if (s.CurrentBars[2] >= 0) rows.Add(new[] { s.CurrentBars[1], s.Closes[1][0] < s.Opens[1][0] ? 1 : 0, s.CurrentBars[2], s.Closes[2][0] < s.Opens[2][0] ? 1 : 0,
				s.BarColor.IsValidDataPoint(0) ? s.BarColor[0] : 0, s.CloudColor.IsValidDataPoint(0) ? s.CloudColor[0] : 0 }); });
			return rows;
		}

		[Fact]
		public void Trend_colours_bar_and_cloud_green_when_all_four_renko_series_rise_and_red_when_they_fall()
		{
			List<double[]> rows = Trend(s => {});
			// This picks the first falling HTF1 bar after row 150, which is past the 40-point
			// rise. Five rows earlier the run is still rising.
			double[] top = rows.First(r => r[0] > 0 && rows.IndexOf(r) > 150 && r[1] == 1);

			Assert.Equal(new double[] { 1, 2 }, rows[rows.IndexOf(top) - 5].Skip(4));
			// The last row is at the end of the 15-point fall.
			Assert.Equal(new double[] { -1, -2 }, rows.Last().Skip(4));
		}

		[Fact]
		public void Trend_HTF1_holds_its_colour_until_five_bars_go_against_its_cloud_while_HTF2_resets_on_a_mixed_candle_and_neutral_or_no_series_gives_no_colour()
		{
			List<double[]> htf1 = Trend(s => { s.UseHTF2 = false; s.UseHTF3 = false; s.UseHTF4 = false; });
			List<double[]> htf2 = Trend(s => { s.UseHTF1 = false; s.UseHTF3 = false; s.UseHTF4 = false; });
			int firstDown = (int)htf1.Skip(150).First(r => r[1] == 1)[0];
			int firstDown2 = (int)htf2.Skip(150).First(r => r[3] == 1)[2];

			// Bars firstDown to firstDown+3 make four bars against a green cloud, and BarColor
			// stays 1. The fifth, at +4, turns it -1 while the cloud is still 2.
			Assert.All(htf1.Where(r => r[0] >= firstDown + 1 && r[0] < firstDown + 4), r => Assert.Equal(1, r[4]));
			Assert.Equal(2, htf1.First(r => r[0] == firstDown + 4)[5]);
			Assert.Equal(-1, htf1.First(r => r[0] == firstDown + 4)[4]);
			// HTF2 is green up to its last rising bar and drops to 0 on the first falling one,
			// without waiting.
			Assert.Equal(1, htf2.Last(r => r[2] == firstDown2 - 1)[4]);
			Assert.Equal(0, htf2.First(r => r[2] == firstDown2)[4]);
			Assert.All(Trend(s => { s.UseHTF1 = false; s.UseHTF2 = false; s.UseHTF3 = false; s.UseHTF4 = false; }), r => Assert.Equal(new double[] { 0, 0 }, r.Skip(4)));
		}

		[Fact]
		public void MultipleLevel_plots_day_levels_VWAP_bands_and_the_premarket_and_first_hour_ranges_with_their_drawings()
		{
			// These spikes apply on day one only. Every other minute prices 6000 + minute % 3, so
			// 6000 to 6002.
			Dictionary<string, double> spikes = new Dictionary<string, double> { { "02:59", 6050 }, { "05:00", 5980 }, { "09:29", 6020 }, { "09:30", 6030 }, { "10:29", 5990 }, { "10:30", 5970 } };
			List<Tick> ticks = new List<Tick>();
			foreach (DateTime day in new[] { Run.Day, Run.Day.AddDays(1) })
				for (DateTime time = day.AddHours(2); time < day.AddHours(11); time = time.AddMinutes(1))
				{
					double price;
					ticks.Add(new Tick { Time = time.AddSeconds(30), Price = day == Run.Day && spikes.TryGetValue(time.ToString("HH:mm"), out price) ? price : 6000 + time.Minute % 3, Volume = 5 });
				}
			List<SniperMultipleLevel> seen = new List<SniperMultipleLevel>();
			double[] dayOne = null, dayTwoFirst = null;
			SniperMultipleLevel levels = Run.Script(new SniperMultipleLevel(), ticks, Run.Minute(1), null, s =>
			{
				if (s.CurrentBar < 1)
					return;
				// At 10:45 the 09:30 to 10:30 first hour has closed.
				if (s.Time[0] == Run.Day.AddHours(10).AddMinutes(45))
					dayOne = new[] { s.PremarketHigh[0], s.PremarketLow[0], s.IBHigh[0], s.IBLow[0], s.IBMid[0], s.IBExtHigh[0], s.IBExtLow[0], s.CDHigh[0], s.CDLow[0] };
				if (s.Bars.IsFirstBarOfSession && s.CurrentBar > 0)
					dayTwoFirst = new[] { s.PDHigh[0], s.PDLow[0], s.PDOpen[0], s.PDClose[0], s.VWAP[0], (s.High[0] + s.Low[0] + s.Close[0]) / 3, s.CDOpen[0] };
				Assert.Same(s.Close[0] > s.VWAP[0] ? Brushes.SeaGreen : Brushes.Brown, s.PlotBrushes[13][0]);
				Assert.InRange(s.VWAP[0], s.DevL1[0], s.DevU1[0]);
				Assert.True(s.DevU1[0] - s.VWAP[0] <= s.DevU2[0] - s.DevU1[0] + 1e-9 && s.DevU3[0] >= s.DevU2[0] && s.DevL3[0] <= s.DevL2[0]);
			});
			// Tags embed DateTime.ToString(), so the test builds them the same way.
			Rectangle premarket = (Rectangle)levels.DrawObjects.First(d => d.Tag == "MyRectangle" + Run.Day.AddHours(3).ToString());
			Line firstHourMid = (Line)levels.DrawObjects.First(d => d.Tag == "MyLine" + Run.Day.AddHours(9).AddMinutes(30).ToString());

			// The 02:59 spike is outside the premarket range, so the premarket is 6020/5980. The
			// first hour is 6030/5990, with mid 6010. The extensions add the 40-point range:
			// 6030+40 = 6070 and 5990-40 = 5950. The day's extremes are 6050 (02:59) and 5970
			// (10:30).
			Assert.Equal(new double[] { 6020, 5980, 6030, 5990, 6010, 6070, 5950, 6050, 5970 }, dayOne);
			// Day one opens at 02:00 at 6000 + 0 and closes at 10:59 at 6000 + 59 % 3 = 6002.
			Assert.Equal(new double[] { 6050, 5970, 6000, 6002 }, dayTwoFirst.Take(4));
			// On the first bar of a session, VWAP equals that bar's typical price.
			Assert.Equal(dayTwoFirst[5], dayTwoFirst[4], 9);
			Assert.Equal(new object[] { Run.Day.AddHours(9).AddMinutes(30), 6020.0, 5980.0 }, new object[] { premarket.EndTime, premarket.StartY, premarket.EndY });
			Assert.Equal(6010, firstHourMid.StartY);
			Assert.Equal(4, levels.DrawObjects.Count(d => d.Tag.Contains(Run.Day.ToString("d"))));
		}

		[Fact]
		public void SuperTrend_ranks_ribbon_agreement_of_the_chart_and_the_5_and_10_minute_bars()
		{
			// The input is 300 one-minute bars rising 0.5 from 6000, then 900 falling from 6150.
			double[] prices = Run.Line(6000, 0.5, 300).Concat(Run.Line(6150, -0.5, 900)).ToArray();
			List<double[]> rows = new List<double[]>();
			SniperSuperTrend trend = Run.Script(new SniperSuperTrend(), Run.Minutes(Run.Day.AddHours(2), prices), Run.Minute(1), null,
				s => rows.Add(new[] { s.BarColor.IsValidDataPoint(0) ? s.BarColor[0] : 0, s.BarColor2.IsValidDataPoint(0) ? s.BarColor2[0] : 0, s.PlotBrushes[0][0] == s.AllThreeLong ? 1 : 0 }));

			Assert.All(rows.Take(209), r => Assert.Equal(new double[] { 0, 0 }, r.Take(2)));
			Assert.Equal(new double[] { 102, 0, 1 }, rows[290]);
			Assert.Contains(rows.Skip(300), r => r[0] == 101 && r[1] == -100);
			Assert.Equal(-102, rows.Last()[1]);
		}
	}
}
