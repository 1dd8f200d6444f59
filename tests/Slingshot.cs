using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using NinjaTrader.Data;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript.Strategies.CalneTra;

namespace NinjaTrader.Custom.Tests
{
	/// <summary>Swinging ticks for SniperSlingshot, and a look at its private state.</summary>
	internal static class Slingshot
	{
		/// <summary>Legs of 6 to 30 ticks, alternately up and down, a quarter or half point a tick, every 5 to 20 seconds.</summary>
		public static List<Tick> Swings(DateTime from, int legs, int seed = 5)
		{
			List<Tick> ticks = new List<Tick>();
			Random random = new Random(seed);
			double price = 6000;
			int direction = 1;
			for (int leg = 0; leg < legs; leg++)
			{
				direction = -direction;
				int length = random.Next(6, 30) + (direction > 0 ? 4 : 0) * (leg / 40 % 2 == 0 ? 1 : -1);
				for (int i = 0; i < length; i++)
				{
					price += direction * 0.25 * random.Next(1, 3);
					from = from.AddSeconds(random.Next(5, 20));
					ticks.Add(new Tick { Time = from, Price = price, Volume = random.Next(1, 30) });
				}
			}
			return ticks;
		}

		/// <summary>Runs SniperSlingshot past the licence check on Renko 2 4 bars.</summary>
		public static SniperSlingshot Run(IList<Tick> ticks, Action<SniperSlingshot> settings, Action<SniperSlingshot> onBar = null, TextWriter output = null, Chart chart = null)
		{
			return Tests.Run.Script(new SniperSlingshot(), ticks, Tests.Run.Renko(2, 4), settings, onBar, output, chart);
		}

		/// <summary>Every public rule group switch on, news filter aside.</summary>
		public static void AllRuleGroups(SniperSlingshot strategy)
		{
			foreach (PropertyInfo property in typeof(SniperSlingshot).GetProperties())
				if (property.Name.EndsWith("Enabled") && property.PropertyType == typeof(bool) && property.Name != "NewsFilterEnabled")
					property.SetValue(strategy, true);
		}

		/// <summary>A private field or property of the strategy (the panel's modes are private).</summary>
		public static object Get(SniperSlingshot strategy, string name)
		{
			const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
			FieldInfo field = typeof(SniperSlingshot).GetField(name, flags);
			return field != null ? field.GetValue(strategy) : typeof(SniperSlingshot).GetProperty(name, flags).GetValue(strategy);
		}

		public static void Set(SniperSlingshot strategy, string name, object value)
		{
			const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
			FieldInfo field = typeof(SniperSlingshot).GetField(name, flags);
			if (field != null)
				field.SetValue(strategy, value);
			else
				typeof(SniperSlingshot).GetProperty(name, flags).SetValue(strategy, value);
		}
	}
}
