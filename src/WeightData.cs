/*
 * Holds one reading's amount and unit, and turns scale text into them. TryParse runs the amount
 * and unit parsers and builds a WeightData only when both succeed. WeightType is left for the
 * caller to set and otherwise stays Unknown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GenLib.Periphery.Scale
{
    public class WeightData
    {
        /// <summary>
        /// Lookups ignore case, so "KG" and "Kg" both give Kg. "t" and "Tonne" both mean Tonne,
        /// while "tn" is the separate Ton.
        /// </summary>
        private static readonly Dictionary<string, UnitOfMessure> _unitTexts =
            new Dictionary<string, UnitOfMessure>(StringComparer.OrdinalIgnoreCase)
            {
                { "Tonne", UnitOfMessure.Tonne },
                { "t", UnitOfMessure.Tonne },
                { "kg", UnitOfMessure.Kg },
                { "g", UnitOfMessure.Gram },
                { "lb", UnitOfMessure.Pound },
                { "oz", UnitOfMessure.Ounce },
                { "tn", UnitOfMessure.Ton }
            };


        public WeightData(float amount, UnitOfMessure unit)
        {
            Amount = amount;
            Unit = unit;
        }

        public float Amount { get; private set; }

        public UnitOfMessure Unit { get; private set; }

        public WeightType WeightType { get; set; }


        public static bool TryParseWeightAmount(string text, out float amount)
        {
            // Invariant culture fixes the point as the decimal mark, and thousands separators and
            // exponents are not allowed: "+0012.34" gives 12.34, but "1,5" fails.
            return float.TryParse(text,
                NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
                CultureInfo.InvariantCulture, out amount);
        }

        public static bool TryParseUnitOfMeasurement(string text, out UnitOfMessure unit)
        {
            return _unitTexts.TryGetValue(text, out unit);
        }

        public static bool TryParse(string amount, string unit, out WeightData weightData)
        {
            weightData = null;
            float value;
            UnitOfMessure units;
            if (!TryParseWeightAmount(amount, out value) || !TryParseUnitOfMeasurement(unit, out units))
            {
                return false;
            }

            weightData = new WeightData(value, units);
            return true;
        }

        public override string ToString()
        {
            // For example, an amount of 12.34 in Tonne, marked Gross, prints "12.34 Tonne Gross".
            return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", Amount, Unit, WeightType);
        }
    }
}
