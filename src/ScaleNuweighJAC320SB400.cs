/*
 * Extracts weight, unit, gross or net type and a status flag from a free-form Nuweigh JAC320 SB400
 * line such as "00100 kg G", then raises the weight-updated event. It first finds a known unit
 * string, then takes the text before the unit as the amount. The text after the unit is split into
 * fields. The first field gives the weight type and the second may set the motion or error flag.
 * The provider's line separator is built from STX, ETX, CR and LF.
 */
using System;
using System.Linq;
using GenLib.Utils;
using GenLib.Periphery.DataSource;

namespace GenLib.Periphery.Scale
{
    /// <summary>
    /// This class can extract the weight amount and the type (gross/net) from this kind of payloads: "00100 kg G"
    /// A following status field of "MO" marks the reading as in motion and "EE" marks it as an error.
    /// </summary>
    public class ScaleNuweighJAC320SB400 : ScaleDevice
    {
        private static readonly string LogSource = "ScaleNuweighJAC320SB400";
        /// <summary>
        /// Order matters because the first unit found wins. "kg" is tried before "g", so "00100 kg
        /// G" matches "kg" at index 6 and not the "g" of "kg" or the trailing "G".
        /// </summary>
        private static string[] _validUnits = new[] { "tn", "lb", "I/o", "oz", "t", "kg", "g" };


        public ScaleNuweighJAC320SB400(DataProvider provider)
            : base(provider, "Nuweigh JAC320 SB400")
        {
            ScaleType = ScaleType.NuweighJAC320SB400;
            provider.LineSeparator = new string(new[] { '\u0002', '\u0003', '\r', '\n' });
        }

        protected override bool ParseTextPayload(string payload, out string failReason)
        {
            // sanity check's
            if (payload.Length < 2 || payload.Length > 50)
            {
                failReason = string.Format("Invalid length ({0})", payload.Length);
                return false;
            }

            // extract the units
            int startIndex = -1;
            string unitsString = string.Empty;
            foreach (string unit in _validUnits)
            {
                // The search ignores case, so "KG" and "Kg" also match.
                int pos = payload.IndexOf(unit, StringComparison.InvariantCultureIgnoreCase);
                // A unit at index 0 has no amount in front of it. It is skipped and the next unit
                // in the list is tried.
                if (pos >= 1)
                {
                    startIndex = pos;
                    unitsString = unit;
                    break;
                }
            }
            if (startIndex < 0)
            {
                failReason = "Couldn't find the unit string.";
                return false;
            }

            // parse the weight based on the units
            UnitOfMessure units = UnitOfMessure.Kg;
            if (!WeightData.TryParseUnitOfMeasurement(unitsString, out units))
            {
                failReason = string.Format("Unsupported UOM: '{0}'", unitsString);
                return false;
            }

            // get the number before the unit
            if (startIndex <= 0)
            {
                failReason = "Couldn't find the unit string.";
                return false;
            }

            // Every space is removed, not only the outer ones. For example, "1 000 " becomes
            // "1000".
            string valueString = payload.Substring(0, startIndex).Trim().Replace(" ", string.Empty);
            float value = 0;
            if (!WeightData.TryParseWeightAmount(valueString, out value))
            {
                failReason = string.Format("Failed to parse weight amount '{0}'", valueString);
                return false;
            }

            var weightData = new WeightData(value, units);

            // Get the rest of the fields
            String[] fields = payload.Substring(startIndex + unitsString.Length).Split(SpaceDelimiter, StringSplitOptions.RemoveEmptyEntries);

            WeightType weightType = WeightType.Unknown;
            if (fields.Length > 0)
            {
                // ToUpper makes the match case-insensitive. A missing or unrecognised first field
                // leaves the type Unknown.
                switch (fields[0].ToUpper())
                {
                    case "G":
                        weightType = WeightType.Gross;
                        break;
                    case "N":
                        weightType = WeightType.Net;
                        break;
                }
            }
            weightData.WeightType = weightType;

            Logger.Debug(LogSource,
                string.Format("Weight:{0}", weightData));
            var eventArg = new WeightUpdatedEventArgs(weightData);
            if (fields.Length > 1)
            {
                // "OC" and "CZ" leave both flags false, the same as any unrecognised status.
                switch (fields[1].ToUpper())
                {
                    case "OC":
                    case "CZ":
                        break;

                    case "MO":
                        eventArg.IsMotion = true;
                        break;

                    case "EE":
                        eventArg.IsError = true;
                        break;
                }
            }

            OnWeightUpdated(eventArg);
            // Set only at the end, because every earlier exit assigns its own reason.
            failReason = string.Empty;
            return true;
        }
    }
}
