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
	public class SniperEMABand : Indicator
	{
		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description									= @"Enter the description for your new custom Indicator here.";
				Name										= "SniperEMABand";
				Calculate									= Calculate.OnBarClose;
				IsOverlay									= true;
				DisplayInDataBox							= true;
				DrawOnPricePanel							= true;
				DrawHorizontalGridLines						= true;
				DrawVerticalGridLines						= true;
				PaintPriceMarkers							= true;
				ScaleJustification							= NinjaTrader.Gui.Chart.ScaleJustification.Right;
				//Disable this property if your indicator requires custom values that cumulate with each new market data event. 
				//See Help Guide for additional information.
				IsSuspendedWhileInactive					= true;
				// Plot order fixes the Values index each property below reads, from EMA200 at 0
				// through EMA9 at 6. Reordering these calls means changing the getters to match.
				AddPlot(new Stroke(Brushes.Brown,4), PlotStyle.Line, "EMA200");
				AddPlot(new Stroke(Brushes.DodgerBlue,4), PlotStyle.Line, "EMA140");
				AddPlot(new Stroke(Brushes.DarkGoldenrod,4), PlotStyle.Line, "EMA89");
				AddPlot(new Stroke(Brushes.LimeGreen,4), PlotStyle.Line, "EMA50");
				AddPlot(new Stroke(Brushes.Purple,3), PlotStyle.Line, "EMA21");
				AddPlot(new Stroke(Brushes.Silver,3), PlotStyle.Line, "EMA13");
				AddPlot(new Stroke(Brushes.RoyalBlue,3), PlotStyle.Line, "EMA9");
				EMASmall = true;
				EMABig = true;
			}
			
			else if (State == State.Configure)
			{
				// Set in Configure so the dotted style is applied on every load, after the plot
				// settings have been read.
				Plots[0].DashStyleHelper = DashStyleHelper.Dot;
				Plots[1].DashStyleHelper = DashStyleHelper.Dot;
				Plots[2].DashStyleHelper = DashStyleHelper.Dot;
				Plots[3].DashStyleHelper = DashStyleHelper.Dot;
				Plots[4].DashStyleHelper = DashStyleHelper.Dot;
				Plots[5].DashStyleHelper = DashStyleHelper.Dot;
				Plots[6].DashStyleHelper = DashStyleHelper.Dot;
			}
		}

		protected override void OnBarUpdate()
		{
			// Nothing is plotted for bars 0 to 199, so all seven lines start together once
			// EMA(200) has at least 200 bars behind it.
			if (CurrentBar < 200)
				return;
			// When a group is switched off, its plots get no values set, so those lines are not
			// drawn.
			if (EMABig == true)
			{
				EMA200[0] = EMA(200)[0];
				EMA140[0] = EMA(140)[0];
				EMA89[0] = EMA(89)[0];
				EMA50[0] = EMA(50)[0];
			}
			if (EMASmall == true)
			{
				EMA21[0] = EMA(21)[0];
				EMA13[0] = EMA(13)[0];
				EMA9[0] = EMA(9)[0];
			}
		}

		#region Properties
		[NinjaScriptProperty]
		[Display(Name="EMASmall", Order=2, GroupName="Parameters")]
		public bool EMASmall
		{ get; set; }

		[NinjaScriptProperty]
		[Display(Name="EMABig", Order=2, GroupName="Parameters")]
		public bool EMABig
		{ get; set; }

		[Browsable(false)]
		[XmlIgnore]
		public Series<double> EMA200
		{
			get { return Values[0]; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public Series<double> EMA140
		{
			get { return Values[1]; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public Series<double> EMA89
		{
			get { return Values[2]; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public Series<double> EMA50
		{
			get { return Values[3]; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public Series<double> EMA21
		{
			get { return Values[4]; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public Series<double> EMA13
		{
			get { return Values[5]; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public Series<double> EMA9
		{
			get { return Values[6]; }
		}
		#endregion
	}
}
