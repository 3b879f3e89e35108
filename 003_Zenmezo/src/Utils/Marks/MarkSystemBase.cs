using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using DevExpress.Xpf.Charts;
using Zenmezo.Common;
using Zenmezo.DataAccess.Entities;
using Zenmezo.ViewModels.Marks;

namespace Zenmezo.Utils.Marks
{
    /// <summary>
    ///     Basisklasse um verschiedene Notenskalen abzubilden.
    /// </summary>
    public abstract class MarkSystemBase
    {
        public abstract Guid MarkSystemTypeId { get; }

        public abstract string Name { get; }

        /// <summary>
        ///     Besteroder höchste Notenwert
        /// </summary>
        public abstract double BestMark { get; }

        /// <summary>
        ///     Schlechtester oder niedrigste Notenwert
        /// </summary>
        public abstract double WorstMark { get; }

        public virtual int Position => 0;

        /// <summary>
        ///     Gibt an, ob der schlechteste Notenwert größer als der beste Notenwert ist.
        /// </summary>
        public bool IsReversed
        {
            get { return WorstMark > BestMark; }
        }
        public static double TOLERANCE = 0.00001;

        /// <summary>
        /// User defined configuration of the mark system. For example rounding mode, value digits, etc.
        /// </summary>
        Zenmezo.DataAccess.Entities.MarkSystemConfig _MarkSystemConfig;

        /// <summary>
        /// Returns the current configuration of this mark system instance.
        /// </summary>
        public virtual MarkSystemConfig MarkSystemConfig
        {
            get { return _MarkSystemConfig; }
            set { _MarkSystemConfig = value; }
        }

        /// <summary>
        /// Returns the default configuration of this mark system instance.
        /// </summary>
        public abstract MarkSystemConfig DefaultMarkSystemConfig { get; }
        

        /// <summary>
        ///     Liste der Werte die innerhalb des Prognosezeugnisses (Ausbildungsbetrieb) ausgewählt werden können
        /// </summary>
        public abstract List<MarkScaleOutputItem> MarkScaleOutputItems { get; }

        /// <summary>
        ///     Regulärer Ausdruck für die Eingabemaske bei einem Zeugniswert
        /// </summary>
        public abstract string CertificationMarkInputMask { get; }

        /// <summary>
        ///     IsCertificationMark Wert der Tendenz beim Laufbahnabschluss
        /// </summary>
        public abstract string MarkInputTrendMask { get; }

        /// <summary>
        ///     Regulärer Ausdruck für die Eingabemaske bei einem Wert
        /// </summary>
        public abstract string MarkInputMask { get; }

        public abstract string MarkValueToString(double markValue, bool isTrend, int? displayValueDigits = null);

        public virtual bool CanUseTrendValues
        {
            get { return Position != 0; }
        }

        protected bool PreValidate(double markValue)
        {
            return (Math.Abs(markValue - (-1)) > 0.000001);
        }

        public virtual string GetMarkDisplayValue(double markValue, bool isTrend, int? displayValueDigits = null)
        {
            if (!PreValidate(markValue))
                return string.Empty;

            return MarkValueToString(markValue, isTrend, displayValueDigits);
        }

        /// <summary>
        ///     Überprüft ob der Eingegebene Wert der Noteneingabe dem erwarteten entspricht
        /// </summary>
        public virtual bool IsDisplayValueValid(string displayValue)
        {
            string markScaleDisplayValues = @"^[a-zA-Z." + Name + @"]$";
            return Regex.IsMatch(displayValue, markScaleDisplayValues);
        }

        /// <summary>
        ///     Überprüft ob der Wert der übergeben wird (Zahl) im Notenspektrum des aktuellen Notenschemas liegt
        /// </summary>
        public bool IsMarkScalePlausible(MarkScale markScale)
        {
            var isPlausible = true;

            var maximumMarkScaleValues = markScale.Value.Split(';');
            var minimumMarkScaleValues = markScale.Percentage.Split(';');

            if (maximumMarkScaleValues.Length != minimumMarkScaleValues.Length)
            {
                isPlausible = false;
            }
            return isPlausible;
        }

        /// <summary>Gibt den gerundeten Wert zurück.</summary>
        /// <param name="value">Zu rundender Wert.</param>
        public virtual double GetRoundedValue(double value)
        {
            return GetRoundedValue(value, MarkSystemConfig.Digits);
        }

        /// <summary>Gibt den gerundeten Wert zurück.</summary>
        /// <param name="value">Zu rundender Wert.</param>
        /// <param name="digits">Anzahl (Nachkomma-)Stellen, auf die gerundet werden soll.</param>
        public virtual double GetRoundedValue(double value, int digits)
        {
            var d = (decimal)value;
            // Rounds to one extra digit first so the digit just past the target can be inspected,
            // e.g. 2.3456 with 2 digits becomes 2.346.
            d = Math.Round(d, digits + 1, MidpointRounding.AwayFromZero);
            // Shifts the target digits left and keeps the fraction; 2.346 * 100 % 1 = 0.6. A
            // fraction of exactly 0.5 marks a midpoint.
            var rest = Math.Round(d * (decimal)Math.Pow(10, digits) % 1, 1);
            d = Math.Round(d, digits, MidpointRounding.AwayFromZero);
            if (rest == 0.5m)
            {
                // For non-German configurations a midpoint is rounded down one step instead of
                // away from zero.
                if (!IsGerman())
                {
                    d -= 1m / (decimal)Math.Pow(10, digits);
                }
            }
            return (double)d;
        }

        public virtual double GetUnroundedValue(double value)
        {
            var multiplier = Math.Pow(10, MarkSystemConfig.Digits);
            // Truncates toward zero rather than rounding; with 1 digit, 2.79 becomes 2.7, and
            // negative values move up, -2.79 becomes -2.7.
            return ((int)(value * multiplier)) / multiplier;
        }

        /// <summary>
        ///     Semi abstract und virtual methode, sie muss bei manchen Notenschemen überschrieben werden, Standardausgabe ist der
        ///     reale Wert.
        ///     Durchschnittsanzeige Liveberechnung Klassennotenbuch und Klassentabellen
        /// </summary>
        public virtual string GetCertificationDisplayValue(Mark mark)
        {
            if (mark == null)
                return string.Empty;
            var markValue = GetRoundedValue(mark.Value, 1);
            return GetMarkDisplayValue(markValue, false);
        }

        /// <summary>
        ///     Ermittlung eines Vorschlages zur Note für den Abschluss innerhalb der Bewertung am typenspezifischen Notenskala.
        /// </summary>
        public virtual string GetCertificationProposal(string average, MarkScaleOutputItem outputItem)
        {
            try
            {
                if (string.IsNullOrEmpty(average)) return string.Empty;

                var averageMarkValue = (decimal)GetMarkValue(average);
                var factor = (decimal)outputItem.Value;

                // Anzahl der Schritte i. V. m. einer Tendenz
                var temp = Math.Round(averageMarkValue, 2, MidpointRounding.AwayFromZero) / factor;
                // Keeps the fractional step so an exact half step can be detected before rounding
                // loses it.
                var rest = Math.Round(temp % 1, 2);
                temp = Math.Round(temp, 0, MidpointRounding.AwayFromZero); // rounds to whole steps: 6.34 steps give the 6th step, not 6.35
                if (rest == 0.5m)
                {
                    if (!IsGerman())
                    {
                        // Outside the German configuration a half step is taken one whole step
                        // lower.
                        temp -= 1;
                    }
                }

                // Step width rounded to two places; with factor 0.5 this is 2, so multiplier
                // converts steps back into mark units.
                var oneStep = Math.Round(1m / factor, 2);
                var multiplier = Math.Round(temp / oneStep, 2, MidpointRounding.AwayFromZero);

                // Only pre-symbol trend output snaps the value onto a trend position; otherwise
                // the computed value is shown as is.
                if (outputItem.IsTrend)
                {
                    multiplier = GetMultipliedByTrend(factor, multiplier);
                }

                var markValue = (double)multiplier;

                return GetMarkDisplayValue(markValue, outputItem.IsTrend);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        decimal GetMultipliedByTrend(decimal factor, decimal multiplier)
        {
            // Fractional part of the mark to one place; a whole mark needs no trend adjustment.
            var fraction = Math.Round(multiplier % 1, 1);
            if (fraction == 0)
            {
                return multiplier;
            }

            // When the fraction already sits on a trend position, German and other configurations
            // pull it to opposite trend positions. With factor 0.3 and multiplier 2.7, German
            // gives 2.7 and others give 2.3.
            if (fraction == factor || fraction == 1 - factor)
            {
                if (IsGerman())
                {
                    multiplier = multiplier - (fraction - (1 - factor));
                }
                else
                {
                    multiplier = multiplier - (fraction - factor);
                }
            }
            else if (fraction < 0.5m)
            {
                multiplier = multiplier - (fraction - factor);
            }
            else
            {
                multiplier = multiplier - (fraction - (1 - factor));
            }
            return Math.Round(multiplier, 2);
        }

        /// <summary>
        ///     Filter um den über zu schreibenden Wert (mark) bei bedarf anzupassen- temp. bis zu vielen Notenschemata angepasst
        /// </summary>
        public virtual Mark GetFormattedMark(Mark returnMark, int? displayValueDigits = null)
        {
            // German configurations round the stored value, all others truncate it.
            if (IsGerman())
            {
                returnMark.Value = GetRoundedValue(returnMark.Value);
            }
            else
            {
                returnMark.Value = GetUnroundedValue(returnMark.Value);
            }

            // The display value is built from the adjusted value so both fields agree.
            returnMark.DisplayValue = GetMarkDisplayValue(returnMark.Value, false, displayValueDigits);

            return returnMark;
        }

        public abstract double GetMarkValue(string markDisplayValue);

        /// <summary>
        /// Converts a display string with no more than 1 character into a double value.
        /// The first character in the Unicode table is initial character.
        /// </summary>
        protected static double CharToDouble(string markDisplayValue)
        {
            // A leading minus is stripped only when more characters follow, so "-" alone is still
            // converted as a character.
            var input = (markDisplayValue.Length > 1 && markDisplayValue.StartsWith("-"))
                ? markDisplayValue.Remove(0, 1)
                : markDisplayValue;

            // Convert.ToChar throws unless exactly one character remains. 'A' maps to 0, 'B' to 1.
            return Convert.ToChar(input) - 65;
        }

        protected static string DoubleToChar(double markValue)
        {
            // Inverse of CharToDouble: 0 becomes "A"; fractions are truncated by the char cast.
            return ((char)(65 + markValue)).ToString(System.Globalization.CultureInfo.CurrentCulture);
        }

        public abstract MarkSystemChartConfig MarkSystemChartConfig { get; }

        // Helpers the mark systems share: bounds, steps and snapping of stored values.
        protected double MaxMarkValue => Math.Max(BestMark, WorstMark);
        protected double MinMarkValue => Math.Min(BestMark, WorstMark);
        public double GetMaxMarkValue() => MaxMarkValue;
        public double GetMinMarkValue() => MinMarkValue;
        protected double GetDisplayedMax() => MaxMarkValue;
        protected double GetDisplayedMin() => MinMarkValue;
        protected MarkSystemConfig CurrentConfig => MarkSystemConfig ?? DefaultMarkSystemConfig;

        /// <summary>Trend step of the configuration (e.g. 0.3 for "2+" / "2-").</summary>
        protected double MarkStep => CurrentConfig.TrendValue;

        /// <summary>Fractional part of a mark, to one place (1.5 gives 0.5).</summary>
        public static double GetMarkGenerateValue(double mark) => Math.Round(mark % 1, 1);

        protected static double RoundToPointFive(double value) => Math.Round(value * 2, MidpointRounding.AwayFromZero) / 2;

        protected static double FloorToPointFive(double value) => Math.Floor(value * 2) / 2;

        /// <summary>Keeps a value inside the scale's bounds.</summary>
        protected double NormalizeMarkValue(double value) => Math.Min(MaxMarkValue, Math.Max(MinMarkValue, value));

        protected double CorrectOverMarkValue(double value) => NormalizeMarkValue(value);

        protected double ClipMarkValue(double value, int digits) => Math.Round(NormalizeMarkValue(value), digits);

        /// <summary>Rounds to the configured digits when the configuration rounds.</summary>
        protected double RoundMarkIfNeeded(double value, int digits = 2) => CurrentConfig.UseRounding ? GetRoundedValue(value, digits) : value;

        protected double RoundingMark(double value) => GetRoundedValue(value, CurrentConfig.Digits);

        protected double RoundMarkValue(double value) => GetRoundedValue(value, 2);

        protected string GetDisplayMarkValueStep(double markValue, bool isTrend = false) => MarkValueToString(markValue, isTrend);

        /// <summary>Snaps a value to the nearest whole mark or trend position (whole +/- MarkStep).</summary>
        protected double ConvertToNearestMarkSystemStep(double value)
        {
            var whole = Math.Floor(value);
            var steps = new[] { whole, whole + MarkStep, whole + 1 - MarkStep, whole + 1 };
            return steps.OrderBy(step => Math.Abs(step - value)).First();
        }

        protected virtual CustomAxisLabelCollection GetXLabelCollection()
        {
            var customLabels = new CustomAxisLabelCollection();

            double i = WorstMark;
            // Labels every whole step from WorstMark upward, so this only yields labels when
            // WorstMark is not greater than BestMark.
            while (i <= BestMark)
            {
                var label = new CustomAxisLabel(i, MarkValueToString(i, false));
                customLabels.Add(label);
                i++;
            }

            return customLabels;
        }

        protected virtual CustomAxisLabelCollection GetYLabelCollection()
        {
            return GetXLabelCollection();
        }

        // Data lookups the marks views share.
        public static List<Subject> GetSubjects()
        {
            using (var unitOfWork = DataAccess.UnitOfWorkFactory.CreateUnitOfWork()) return unitOfWork.SubjectRepository.GetAll().ToList();
        }

        public static List<SubjectArea> GetSubjectAreas()
        {
            using (var unitOfWork = DataAccess.UnitOfWorkFactory.CreateUnitOfWork()) return unitOfWork.SubjectAreaRepository.GetAll().ToList();
        }

        public static List<AreaGroup> GetAreaGroups()
        {
            using (var unitOfWork = DataAccess.UnitOfWorkFactory.CreateUnitOfWork()) return unitOfWork.AreaGroupRepository.GetAll().ToList();
        }

        List<string> _AssignedMarkSystemCountries;
        /// <summary>
        /// Countries of the mark scale. Needed by the mark selection of each country.
        /// </summary>
        bool IsGerman()
        {
            return AssignedMarkSystemCountries.Contains(MarkSystemCountries.GERMANY);
        }

        public List<string> AssignedMarkSystemCountries
        {
            get
            {
                // Filled once on first read; later overrides of GetAssignedMarkSystemCountries do
                // not affect an already cached list.
                if (_AssignedMarkSystemCountries == null)
                {
                    _AssignedMarkSystemCountries = GetAssignedMarkSystemCountries();
                }
                return _AssignedMarkSystemCountries;
            }
        }

        protected virtual List<string> GetAssignedMarkSystemCountries()
        {
            return new List<string>() { MarkSystemCountries.OTHERS };
        }

        /// <summary>
        /// Nutzen: Ballungspunkte an einem Punkt vorzugeben; Ausdünnung von Ballungspunkten;
        /// </summary>
        public virtual List<MarkScaleItemViewModel> LoadDefaultMarksScale(MarkScaleType markScaleType = MarkScaleType.Certification)
        {
            return LoadLinearMarkScale(markScaleType);
        }

        protected List<MarkScaleItemViewModel> LoadLinearMarkScale(MarkScaleType markScaleType)
        {
            // Only scale type value 2 uses the up symbol; every other type uses the down symbol.
            var plusSymbol = (int)markScaleType == 2 ? ResourcesUtils.TREND_UP : ResourcesUtils.TREND_DOWN;
            var markScaleList = new List<MarkScaleItemViewModel>();
            // Percentage width of one mark step; a scale with equal best and worst mark divides by
            // zero and gives infinity.
            var markRange = Math.Abs(BestMark - WorstMark);
            double divisor = 100 / markRange;

            // Elementar-Notenskala 1-8: Fallunterscheidung bei Mark_1_8
            var markScaleOutputItems = new List<double> { 0, 0.9, 1, 1.5, 1.9, 2, 2.5, 3 };

            // Scales with the best mark numerically highest, despite IsReversed describing the
            // opposite case.
            var isInverse = BestMark > WorstMark;

            if (isInverse)
            {
                // Walks from best down to worst but emits marks in ascending order via BestMark +
                // 1 - i.
                for (var i = BestMark; i >= WorstMark; i--)
                {
                    double value;
                    // The worst mark always lands at 100 before the certification inversion.
                    if (Math.Abs(i - WorstMark) < TOLERANCE)
                    {
                        value = 100;
                    }
                    else
                    {
                        // Example for best 6, worst 1: divisor 20, i = 5 gives 100 - (2 * 20 + 10)
                        // = 50.
                        value = 100 - (((BestMark + 1) - i) * divisor + (int)Math.Round(divisor / 2));
                    }

                    var markValue = MarkValueToString(BestMark + 1 - i, false);

                    if (markScaleType == MarkScaleType.Certification)
                    {
                        // Certification scales use the complementary percentage.
                        value = 100 - value;
                    }

                    // The id combines the display text with the trend symbol, so it is unique only
                    // while display values are unique.
                    var id = markValue + ':' + plusSymbol;

                    var m = new Mark();
                    m.Value = BestMark + 1 - i;
                    m.DisplayValue = markValue;

                    markScaleList.Add(new MarkScaleItemViewModel(id, m, value));
                }
            }
            else
            {
                for (var i = BestMark; i <= WorstMark; i++)
                {
                    double value;
                    if (Math.Abs(i - WorstMark) < TOLERANCE)
                    {
                        value = 100;
                    }
                    else
                    {
                        if (MarkSystemTypeId == MarkSystemTypeIds.Mark_1_8)
                        {
                            value = markScaleOutputItems[(int)i];
                        }
                        else
                        {
                            // Example for best 1, worst 6: divisor 20, i = 2 gives 100 - (40 + 10)
                            // = 50.
                            value = 100 - (i * divisor + (int)Math.Round(divisor / 2));
                        }
                    }

                    var markValue = MarkValueToString(i, false);

                    if (markScaleType == MarkScaleType.Certification)
                    {
                        value = 100 - value;
                    }

                    var id = markValue + ':' + plusSymbol;

                    var m = new Mark();
                    m.Value = i;
                    m.DisplayValue = markValue;
                    markScaleList.Add(new MarkScaleItemViewModel(id, m, value));
                }
            }

            return markScaleList;
        }
    }
}
