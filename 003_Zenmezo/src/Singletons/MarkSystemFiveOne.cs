/*
 * Converts marks on a 0 to 5 scale between stored values and the text users see, and builds chart
 * axis labels with the same conversion. Display text is the stored value reflected through
 * ExpectMark + BestMark, so MarkValueToString and GetMarkValue undo each other. Trend text carries
 * an add or delete symbol, which stands for a shift of getDecimalPart(ExpectMark) from the whole
 * value. The chart config calls createLabels, and createLabels calls MarkValueToString for each
 * tick, so any change to the display formula also changes the axis labels.
 */
using DevExpress.Xpf.Charts;
using Zenmezo.Common;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Utils;
using Zenmezo.Utils.Marks;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Singletons
{
    internal class MarkSystemFiveOne : MarkSystemBase
    {
        public MarkSystemFiveOne()
        {            
        }

        public override Guid MarkSystemTypeId => MarkSystemTypeIds.Mark_5_1;

        public override string Name => "0.0-5.0分制";

        public override double BestMark => 5.0;

        public override double WorstMark => 0;

        /// <summary>
        /// Builds a new config on each read, with ExpectMark 3 and both AddUp and AddDown enabled.
        /// </summary>
        public override MarkSystemConfig DefaultMarkSystemConfig
        {
            get
            {
                var markSystemConfig = new MarkSystemConfig();
                markSystemConfig.MarkSystemTypeId = MarkSystemTypeIds.Mark_5_1;
                markSystemConfig.ExpectMark = 3;
                markSystemConfig.UserDefine = false;
                markSystemConfig.AddUp = true;
                markSystemConfig.AddDown = true;
                return markSystemConfig;
            }
        }

        /// <summary>
        /// Returns five scale items whose offsets double from -0.2 down to -1.6 after the first,
        /// all created with false as the third argument; a new list is built on each read.
        /// </summary>
        public override List<MarkScaleOutputItem> MarkScaleOutputItems
        {
            get 
            {
                return new List<MarkScaleOutputItem>()
                {
                    new MarkScaleOutputItem("达标=0-0.1",0, false),
                    new MarkScaleOutputItem("达标=-0.2",-0.20, false),
                    new MarkScaleOutputItem("达标=-0.4",-0.40, false),
                    new MarkScaleOutputItem("达标=-0.8",-0.80, false),
                    new MarkScaleOutputItem("达标=-1.6",-1.60, false)
                };
            }
        }
        

        /// <summary>
        /// The certification mask admits only the add symbol after the number, the trend mask
        /// admits the whole AllSymbol_Str set, and the general mask admits the add, delete and
        /// trend characters.
        /// </summary>
        public override string CertificationMarkInputMask => @"+\.?-?n1" + MarkStringSymbolUtils.AddSymbol_Char.ToString();
        public override string MarkInputTrendMask => @"+\.?-?n1" + MarkStringSymbolUtils.AllSymbol_Str;
        public override string MarkInputMask => @"+\.?-?n1" + MarkStringSymbolUtils.AddSymbol_Char.ToString() + MarkStringSymbolUtils.DelSymbol_Char.ToString() +
           MarkStringSymbolUtils.TrendSymbol_Char.ToString();
        

        /// <summary>
        /// Display text is (ExpectMark + BestMark) - markValue; with ExpectMark 3 and BestMark 5, a
        /// stored 2.5 shows as 5.5.
        /// </summary>
        public override string MarkValueToString(double markValue, bool isTrend, int? displayValueDigits = null)
        {
            string displayValue = string.Empty;
            if (isTrend)
            {
                // Rounding the remainder to ten places removes floating-point noise, so the
                // tolerance comparisons below can match it.
                var m_markValue = Math.Round(markValue % 0.1, 10);
                var m_expectMark = getDecimalPart(ExpectMark);
                var subMarkValue = Math.Round(0.1 - m_expectMark, 10);
                // When the remainder equals getDecimalPart(ExpectMark), the value is floored
                // before reflecting and the delete symbol is added; GetMarkValue undoes this by
                // adding that part back.
                if (Math.Abs(m_markValue - m_expectMark) < MarkSystemBase.TOLERANCE)
                {
                    markValue = Math.Floor(markValue);
                    double val = (ExpectMark + BestMark) - markValue;
                    displayValue = val.ToString(CultureInfo.CurrentCulture) ;
                    return displayValue + MarkStringSymbolUtils.DelSymbol_Char;
                }
                else if (Math.Abs(m_markValue - subMarkValue) < MarkSystemBase.TOLERANCE)
                {
                    // For the complementary remainder, 0.1 minus that part, the value is rounded
                    // up instead and gets the add symbol; GetMarkValue undoes this by subtracting
                    // the same part.
                    markValue = Math.Ceiling(markValue);
                    double val = (ExpectMark + BestMark)- markValue;
                    displayValue = val.ToString(CultureInfo.CurrentCulture) ;
                    return displayValue + MarkStringSymbolUtils.AddSymbol_Char;
                }
            }
            // Non-trend values, and trend values whose remainder matches neither case, fall
            // through to plain formatting; a digit count becomes an "n" format, so 2 gives two
            // decimals with group separators.
            if (!displayValueDigits.HasValue)
            {
                double val = (ExpectMark + BestMark) - markValue;
                displayValue = val.ToString(CultureInfo.CurrentCulture);
            }
            else 
            {
                double val = (ExpectMark + BestMark) - markValue;
                displayValue = val.ToString("n"+ displayValueDigits.ToString(), CultureInfo.CurrentCulture);
            }
            return displayValue;
        }
         
        /// <summary>
        /// Empty or whitespace input returns 0 without reflecting and without calling fixMarkValue.
        /// </summary>
        public override double GetMarkValue(string markDisplayValue) 
        {
            double markValue = default;
            if (string.IsNullOrWhiteSpace(markDisplayValue))
            {
                return markValue;
            }
            try
            {
                // The add symbol is checked first, so text that holds both symbols takes this
                // branch.
                if (markDisplayValue.Contains(MarkStringSymbolUtils.AddSymbol_Char))
                {
                    markDisplayValue = markDisplayValue.Replace(MarkStringSymbolUtils.AddSymbol_Char.ToString(), ""); 
                    // A failed parse leaves markValue at 0, so unreadable text reflects to
                    // ExpectMark + BestMark, minus the adjustment, before fixMarkValue sees it.
                    double.TryParse(markDisplayValue, out markValue);                    
                    markValue = (ExpectMark + BestMark) - markValue - getDecimalPart(ExpectMark);
                }                
                else if (markDisplayValue.Contains(MarkStringSymbolUtils.DelSymbol_Char))
                {
                    markDisplayValue = markDisplayValue.Replace(MarkStringSymbolUtils.DelSymbol_Char.ToString(), ""); 
                    double.TryParse(markDisplayValue, out markValue);                    
                    markValue = (ExpectMark + BestMark) - markValue + getDecimalPart(ExpectMark);                    
                }
                else
                {
                    double.TryParse(markDisplayValue, out markValue);
                    markValue = (ExpectMark + BestMark) - markValue;
                }
                return fixMarkValue(markValue);
            }
            catch
            {
                // If an exception is thrown, the value markValue held at that point is returned
                // without fixMarkValue.
                return markValue;
            }
        }

        public override MarkSystemChartConfig MarkSystemChartConfig
        {
            get 
            {
                var chartConfig = new MarkSystemChartConfig();
                // Both axes share one label set running from MinMark to MaxMark.
                chartConfig.XAxisCustomLabels = createLabels();
                chartConfig.YAxisCustomLabels = createLabels();
                chartConfig.YAxisInterlacedWidth = 1;
                chartConfig.YAxisVisualRange_MinValue = MinMark;
                chartConfig.YAxisVisualRange_MaxValue = MaxMark;                
                return chartConfig;
            }
        }

        /// <summary>
        /// Starts at MinMark and adds 0.1 per tick up to MaxMark. Each label sits at its stored
        /// value, while its text shows the reflected display value.
        /// </summary>
        private CustomAxisLabelCollection createLabels() 
        {
            CustomAxisLabelCollection labs = new CustomAxisLabelCollection();
            double v = MinMark;            
            while (v <= MaxMark)
            {
                // Each label shows the value of its own tick as a plain number without trend symbols.
                string lab = MarkValueToString(v, false,default);
                CustomAxisLabel item = new CustomAxisLabel(v, lab);
                labs.Add(item);
                v += 0.1;
            }
            return labs;
        }
    }
}
