// Stand-in for the WPF brushes and colours (System.Windows.Media) that the platform hands to scripts:
// they hold values only, nothing is drawn.
using System.Collections.Generic;

namespace System.Windows.Media
{
	public struct Color
	{
		public byte A, R, G, B;

		public static Color FromArgb(byte a, byte r, byte g, byte b) { return new Color { A = a, R = r, G = g, B = b }; }

		public static Color FromRgb(byte r, byte g, byte b) { return FromArgb(255, r, g, b); }

		public override string ToString() { return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B); }
	}

	public abstract class Brush
	{
		private double opacity = 1;

		public double Opacity
		{
			get { return opacity; }
			set { if (IsFrozen) throw new InvalidOperationException("Cannot set a property on a frozen brush."); opacity = value; }
		}

		public bool IsFrozen { get; private set; }

		public void Freeze() { IsFrozen = true; }
	}

	public class SolidColorBrush : Brush
	{
		internal string KnownName;

		public SolidColorBrush(Color color) { Color = color; }

		/// <summary>
		/// The setter is private here. In WPF, Color can be set on a brush that is not frozen.
		/// </summary>
		public Color Color { get; private set; }

		/// <summary>
		/// WPF's SolidColorBrush.ToString gives the colour as #AARRGGBB even for a named brush.
		/// This stub gives the name (for example "Black") when KnownName is set.
		/// </summary>
		public override string ToString() { return KnownName ?? Color.ToString(); }
	}

	public static class Brushes
	{
		internal static readonly Dictionary<string, SolidColorBrush> ByName = new Dictionary<string, SolidColorBrush>(StringComparer.OrdinalIgnoreCase);

		private static SolidColorBrush Known(string name, uint argb)
		{
			SolidColorBrush brush = new SolidColorBrush(Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb)) { KnownName = name };
			brush.Freeze();
			ByName[name] = brush;
			return brush;
		}

		public static readonly SolidColorBrush Black = Known("Black", 0xFF000000);
		public static readonly SolidColorBrush Blue = Known("Blue", 0xFF0000FF);
		public static readonly SolidColorBrush Brown = Known("Brown", 0xFFA52A2A);
		public static readonly SolidColorBrush Cyan = Known("Cyan", 0xFF00FFFF);
		public static readonly SolidColorBrush DarkGoldenrod = Known("DarkGoldenrod", 0xFFB8860B);
		public static readonly SolidColorBrush DarkGray = Known("DarkGray", 0xFFA9A9A9);
		public static readonly SolidColorBrush DarkGreen = Known("DarkGreen", 0xFF006400);
		public static readonly SolidColorBrush DarkMagenta = Known("DarkMagenta", 0xFF8B008B);
		public static readonly SolidColorBrush DarkOliveGreen = Known("DarkOliveGreen", 0xFF556B2F);
		public static readonly SolidColorBrush DarkRed = Known("DarkRed", 0xFF8B0000);
		public static readonly SolidColorBrush DarkSeaGreen = Known("DarkSeaGreen", 0xFF8FBC8F);
		public static readonly SolidColorBrush DimGray = Known("DimGray", 0xFF696969);
		public static readonly SolidColorBrush DodgerBlue = Known("DodgerBlue", 0xFF1E90FF);
		public static readonly SolidColorBrush GhostWhite = Known("GhostWhite", 0xFFF8F8FF);
		public static readonly SolidColorBrush Green = Known("Green", 0xFF008000);
		public static readonly SolidColorBrush IndianRed = Known("IndianRed", 0xFFCD5C5C);
		public static readonly SolidColorBrush LightGreen = Known("LightGreen", 0xFF90EE90);
		public static readonly SolidColorBrush Lime = Known("Lime", 0xFF00FF00);
		public static readonly SolidColorBrush LimeGreen = Known("LimeGreen", 0xFF32CD32);
		public static readonly SolidColorBrush Maroon = Known("Maroon", 0xFF800000);
		public static readonly SolidColorBrush MediumSeaGreen = Known("MediumSeaGreen", 0xFF3CB371);
		public static readonly SolidColorBrush MediumVioletRed = Known("MediumVioletRed", 0xFFC71585);
		public static readonly SolidColorBrush OliveDrab = Known("OliveDrab", 0xFF6B8E23);
		public static readonly SolidColorBrush Orange = Known("Orange", 0xFFFFA500);
		public static readonly SolidColorBrush OrangeRed = Known("OrangeRed", 0xFFFF4500);
		public static readonly SolidColorBrush Purple = Known("Purple", 0xFF800080);
		public static readonly SolidColorBrush Red = Known("Red", 0xFFFF0000);
		public static readonly SolidColorBrush RoyalBlue = Known("RoyalBlue", 0xFF4169E1);
		public static readonly SolidColorBrush SeaGreen = Known("SeaGreen", 0xFF2E8B57);
		public static readonly SolidColorBrush Sienna = Known("Sienna", 0xFFA0522D);
		public static readonly SolidColorBrush Silver = Known("Silver", 0xFFC0C0C0);
		public static readonly SolidColorBrush SlateGray = Known("SlateGray", 0xFF708090);
		public static readonly SolidColorBrush SteelBlue = Known("SteelBlue", 0xFF4682B4);
		public static readonly SolidColorBrush Tan = Known("Tan", 0xFFD2B48C);
		public static readonly SolidColorBrush Transparent = Known("Transparent", 0x00FFFFFF);
		public static readonly SolidColorBrush White = Known("White", 0xFFFFFFFF);
		public static readonly SolidColorBrush WhiteSmoke = Known("WhiteSmoke", 0xFFF5F5F5);
		public static readonly SolidColorBrush Yellow = Known("Yellow", 0xFFFFFF00);
	}
}
