/*
 * Plots the ADX of the chart's bars in its own panel, together with 3-bar and 9-bar EMAs of that
 * same ADX and two flat reference lines at user-set levels. OnStateChange registers the five plots
 * and default inputs, then dashes the two EMA plots. OnBarUpdate runs once per closed bar and
 * fills each plot's value for that bar. The public series properties expose those plot values by
 * index, so their order must match the order the plots were added.
 */
#region Using declarations
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript.DrawingTools;
#endregion

//This namespace holds Indicators in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.Indicators.SniperIndicators
{
    public class SniperVolatility : Indicator
    {
        protected override void OnStateChange()
        {
            
            if (State == State.SetDefaults)
            {
                Description									= @"Enter the description for your new custom Indicator here.";
                Name										= "SniperVolatility";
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
                // The AddPlot order fixes the Values indices used below: 0 upper, 1 lower, 2 ADX,
                // 3 fast EMA, 4 slow EMA. Reordering these calls breaks both the series properties
                // and the dash settings in Configure.
                AddPlot(new Stroke(Brushes.Brown, 3), PlotStyle.Hash, "UpperLine");	
                AddPlot(new Stroke(Brushes.DarkOliveGreen, 3), PlotStyle.Hash, "LowerLine");
                AddPlot(new Stroke(Brushes.Yellow, 1), PlotStyle.Line, "ADXLine");	
                AddPlot(new Stroke(Brushes.Silver, 2), PlotStyle.Hash, "EMAFast");	
								AddPlot(new Stroke(Brushes.Purple, 2), PlotStyle.Hash, "EMASlow");	


                // The level defaults are in ADX units, which run from 0 to 100.
                ADXPeriod									= 5;
                UpperLevel									= 80;
                LowerLevel									= 30;								
            }
            else if (State == State.Configure)
            {
                // Indices 3 and 4 are the two EMA plots; this runs in Configure, after SetDefaults
                // has created them.
                Plots[3].DashStyleHelper = DashStyleHelper.Dash;
                Plots[4].DashStyleHelper = DashStyleHelper.Dash;
            }
            
        }
        
		protected override void OnBarUpdate()
		{
            // The levels are written on every bar, so they draw as horizontal lines across the
            // whole chart.
            UpperLine[0] = UpperLevel;
            LowerLine[0] = LowerLevel;
            ADXLine[0] = ADX(ADXPeriod)[0];
            // The EMA weights each new ADX value by 2/(period+1), which is 0.5 for period 3: a
            // prior EMA of 20 and an ADX of 30 give 25.
            EMAFast[0] = EMA(ADX(ADXPeriod), 3)[0];
            EMASlow[0] = EMA(ADX(ADXPeriod), 9)[0];
        }

        #region Properties
        /// <summary>
        /// The UI shows this input as "Volatility", but it is the ADX period.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name="Volatility", Order=1, GroupName="Parameters")]
        public int ADXPeriod
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name="UpperLevel", Order=2, GroupName="Parameters")]
        public int UpperLevel
        { get; set; }

        [NinjaScriptProperty]
        [Display(Name="LowerLevel", Order=3, GroupName="Parameters")]
        public int LowerLevel
        { get; set; }

        /// <summary>
        /// These attributes hide the series from the property grid and from saved settings while
        /// leaving them readable by other scripts.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public Series<double> UpperLine
        {
            get { return Values[0]; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public Series<double> LowerLine
        {
            get { return Values[1]; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public Series<double> ADXLine
        {
            get { return Values[2]; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public Series<double> EMAFast
        {
            get { return Values[3]; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public Series<double> EMASlow
        {
            get { return Values[4]; }
        }
    }
    #endregion
}
