// The start: loads a tick file, puts one script on a chart of the given bars period, applies Name=Value
// settings to its public properties (as the platform's property grid does), plays the ticks and prints
// what the platform would show.
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.NinjaScript;

public static class Program
{
	private const string Usage = "usage: example <Script> <tick file> [--period \"Minute 1\"|\"Tick 100\"|\"Renko 4 8\"] [--instrument \"ES 03-27\"] [--tick-size 0.25] [--point-value 50] [--realtime-from \"yyyyMMdd HHmmss\"] [Name=Value ...]";

	public static int Main(string[] args)
	{
		List<string> positional = new List<string>();
		Dictionary<string, string> options = new Dictionary<string, string>();
		List<KeyValuePair<string, string>> settings = new List<KeyValuePair<string, string>>();
		for (int i = 0; i < args.Length; i++)
		{
			// A flag takes the next argument as its value even when that argument holds '='. A
			// flag given last has no value, so it counts as positional and ends in the usage
			// message. A repeated flag keeps its last value.
			if (args[i].StartsWith("--") && i + 1 < args.Length)
				options[args[i].Substring(2)] = args[++i];
			else if (args[i].Contains("="))
				settings.Add(new KeyValuePair<string, string>(args[i].Substring(0, args[i].IndexOf('=')), args[i].Substring(args[i].IndexOf('=') + 1)));
			else
				positional.Add(args[i]);
		}
		// Exit codes: 2 for a mistake in the arguments, 1 when the vendor licence is refused, 0
		// when the run completes.
		if (positional.Count != 2)
		{
			Console.Error.WriteLine(Usage);
			return 2;
		}
		// An exact name first: the strategy "ema" and the indicator "EMA" differ only in case.
		Type[] scripts = typeof(Host).Assembly.GetTypes().Where(t => typeof(NinjaScriptBase).IsAssignableFrom(t) && !t.IsAbstract).ToArray();
		Type type = scripts.FirstOrDefault(t => t.Name == positional[0]) ?? scripts.FirstOrDefault(t => string.Equals(t.Name, positional[0], StringComparison.OrdinalIgnoreCase));
		if (type == null)
		{
			Console.Error.WriteLine("No indicator or strategy named " + positional[0] + ".");
			return 2;
		}
		List<Tick> ticks;
		Instrument instrument;
		BarsPeriod period;
		DateTime? realtimeFrom = null;
		try
		{
			using (StreamReader reader = new StreamReader(positional[1]))
				ticks = Tick.Parse(reader);
			instrument = new Instrument(Option(options, "instrument", "ES 03-27"), double.Parse(Option(options, "tick-size", "0.25"), CultureInfo.InvariantCulture), double.Parse(Option(options, "point-value", "50"), CultureInfo.InvariantCulture));
			period = ParsePeriod(Option(options, "period", "Minute 1"));
			if (options.ContainsKey("realtime-from"))
				realtimeFrom = DateTime.ParseExact(options["realtime-from"], "yyyyMMdd HHmmss", CultureInfo.InvariantCulture);
		}
		catch (Exception mistake) when (IsMistake(mistake))
		{
			Console.Error.WriteLine(mistake.Message);
			return 2;
		}
		Host host = new Host(ticks, instrument);
		host.RealtimeFrom = realtimeFrom;
		NinjaScriptBase script = (NinjaScriptBase)Activator.CreateInstance(type);
		StrategyBase strategy = script as StrategyBase;
		// A line is printed only when the event names this script itself.
		if (strategy == null)
			host.PrimaryBarClosed += s => { if (s == script) Console.WriteLine(BarLine(script)); };
		else
		{
			strategy.OrderUpdated += order => Console.WriteLine("Order " + order);
			strategy.ExecutionUpdated += execution => Console.WriteLine("Fill " + execution);
			strategy.TradeClosed += trade => Console.WriteLine("Trade " + trade);
		}
		try
		{
			// The settings run inside Add, through this callback. A SettingException they throw is
			// caught below and gives exit code 2.
			host.Add(script, period, s => { foreach (KeyValuePair<string, string> setting in settings) Apply(s, setting.Key, setting.Value); }, NinjaTrader.Gui.Chart.Chart.Create());
			host.Run();
			// Drawing one tag again replaces the kept object, so this lists the last drawing under
			// each tag.
			foreach (NinjaTrader.NinjaScript.DrawingTools.DrawingTool drawing in script.DrawObjects)
				Console.WriteLine("Drawing " + drawing.Tag + " " + drawing.GetType().Name);
			if (strategy != null)
				Console.WriteLine(Summary(strategy));
		}
		catch (VendorLicenseException refused)
		{
			Console.Error.WriteLine(refused.Message);
			return 1;
		}
		catch (SettingException mistake)
		{
			Console.Error.WriteLine(mistake.Message);
			return 2;
		}
		return 0;
	}

	/// <summary>A mistake in the start's arguments: a setting that names no property, or a value it does not take.</summary>
	private class SettingException : Exception
	{
		public SettingException(string message) : base(message) {}
	}

	private static bool IsMistake(Exception exception)
	{
		return exception is IOException || exception is UnauthorizedAccessException || exception is FormatException || exception is OverflowException || exception is ArgumentException || exception is IndexOutOfRangeException;
	}

	private static string Option(Dictionary<string, string> options, string name, string fallback)
	{
		string value;
		return options.TryGetValue(name, out value) ? value : fallback;
	}

	private static BarsPeriod ParsePeriod(string text)
	{
		string[] parts = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Renko needs three parts and every other type needs two. Empty text fails on the count
		// before parts[0] is read. The name must match a BarsPeriodType name exactly, so "minute
		// 1" is refused.
		if (parts.Length != (parts.Length > 0 && parts[0] == "Renko" ? 3 : 2) || !Enum.IsDefined(typeof(BarsPeriodType), parts[0]) && parts[0] != "Renko")
			throw new FormatException("Unknown bars period \"" + text + "\": use \"Minute N\", \"Tick N\" or \"Renko Value Reversal\".");
		if (parts[0] == "Renko")
			return new BarsPeriod { BarsPeriodType = (BarsPeriodType)1596, Value = int.Parse(parts[1]), BaseBarsPeriodValue = int.Parse(parts[2]) };
		return new BarsPeriod { BarsPeriodType = (BarsPeriodType)Enum.Parse(typeof(BarsPeriodType), parts[0]), Value = int.Parse(parts[1]) };
	}

	/// <summary>Sets a public property from its text, as the property grid does: a value outside its [Range] is refused.</summary>
	private static void Apply(NinjaScriptBase script, string name, string text)
	{
		// IgnoreCase lets "period=10" set Period.
		PropertyInfo property = script.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
		if (property == null || !property.CanWrite)
			throw new SettingException("No settable property " + name + " on " + script.GetType().Name + ".");
		Type type = property.PropertyType;
		object value;
		try
		{
			if (type == typeof(System.Windows.Media.Brush))
				value = Serialize.StringToBrush(text);
			else if (type == typeof(DateTime))
				value = DateTime.Parse(text, CultureInfo.InvariantCulture);
			else if (type.IsEnum)
				value = Enum.Parse(type, text, true);
			else
				value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
		catch (Exception mistake) when (IsMistake(mistake))
		{
			throw new SettingException(name + ": \"" + text + "\" is not a " + type.Name + ".");
		}
		// The range is checked on the converted value. With [Range(1, int.MaxValue)], "Period=0"
		// is refused before anything is set.
		RangeAttribute range = property.GetCustomAttribute<RangeAttribute>();
		if (range != null && !range.IsValid(value))
			throw new SettingException(name + ": " + text + " is outside its range " + range.Minimum + " to " + range.Maximum + ".");
		property.SetValue(script, value);
	}

	private static string Summary(StrategyBase strategy)
	{
		string text = string.Format(CultureInfo.InvariantCulture, "Summary: {0} trades, cumulative profit {1:0.00}", strategy.SystemPerformance.AllTrades.Count, strategy.SystemPerformance.AllTrades.TradesPerformance.Currency.CumProfit);
		if (strategy.Position.MarketPosition != MarketPosition.Flat)
			text += string.Format(CultureInfo.InvariantCulture, ", open {0} {1} @ {2}", strategy.Position.MarketPosition, strategy.Position.Quantity, strategy.Position.AveragePrice);
		return text;
	}

	private static string BarLine(NinjaScriptBase script)
	{
		StringBuilder line = new StringBuilder();
		line.AppendFormat(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss} O {1} H {2} L {3} C {4} V {5}", script.Times[0][0], script.Opens[0][0], script.Highs[0][0], script.Lows[0][0], script.Closes[0][0], script.Volumes[0][0]);
		// A plot with no valid value on this bar is left out of the line.
		for (int i = 0; i < script.Plots.Count; i++)
		{
			if (!script.Values[i].IsValidDataPoint(0))
				continue;
			line.AppendFormat(CultureInfo.InvariantCulture, " | {0} {1:0.####}", script.Plots[i].Name, script.Values[i][0]);
			// The brush is printed only when it was set for this bar.
			if (script.PlotBrushes[i][0] != null)
				line.Append(" ").Append(script.PlotBrushes[i][0]);
		}
		return line.ToString();
	}
}
