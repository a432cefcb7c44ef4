/*
 * Parses one comma-separated line from a Dini Argeo AF03 indicator into a weight reading and
 * raises the weight-updated event. The constructor makes CRLF the provider's line separator. The
 * four leading fields supply the status, gross or net type, amount and unit. The status field
 * alone decides whether the event is flagged as in motion.
 */
using System;
using GenLib.Utils;
using GenLib.Periphery.DataSource;


namespace GenLib.Periphery.Scale
{
    public class ScaleDiniArgeoAF03 : ScaleDevice
    {
        private static readonly string LogSource = "ScaleDiniArgeoAF03";
        private static readonly char[] FieldDelimiter = new[] { ',' };


        public ScaleDiniArgeoAF03(DataProvider provider)
            : base(provider, "DiniArgeoAF03")
        {
            ScaleType = ScaleType.DiniArgeoAF03;
            provider.LineSeparator = "\r\n";
        }





        /// <summary>
        /// Parses well formed messages of the form
        /// "US,GS,   1000.00,Kg"
        /// </summary>
        /// <param name="payload"></param>
        protected override bool ParseTextPayload(string payload, out string failReason)
        {
            // Assigned first so every return path leaves a value; failure branches replace it.
            failReason = string.Empty;

            // sanity check's
            if (payload.Length < 2 ||
                payload.Length > 50)
            {
                failReason = string.Format("Invalid length ({0})", payload.Length);
                return false;
            }

            var parts = payload.Split(FieldDelimiter);
            // Fields after the fourth are ignored, so a longer line still parses if its first four
            // fields are valid.
            if (parts.Length < 4)
            {
                failReason = string.Format("Expecting at least 4 comma-separated fields but got {0}: \"{1}\"",
                    parts.Length, payload);
                return false;
            }

            // Each field is trimmed, so padding such as "   1000.00" is accepted.
            string statusField = parts[0].Trim();
            string weightTypeField = parts[1].Trim();
            string valueAmountField = parts[2].Trim();
            string valueUomField = parts[3].Trim();

            WeightData weightData;
            // The unit comes from the message itself rather than a fixed value. For "US,GS,
            // 1000.00,Kg" the amount is "1000.00" and the unit is "Kg".
            if (!WeightData.TryParse(valueAmountField, valueUomField, out weightData))
            {
                failReason = string.Format("Unable to parse data: \"{0}\"", payload);
                return false;
            }

            WeightType weightType = WeightType.Unknown;
            // Comparison ignores case. Any code other than GS or NT leaves the type Unknown.
            if (string.Equals(weightTypeField, "GS", StringComparison.OrdinalIgnoreCase))
            {
                weightType = WeightType.Gross;
            }
            else if (string.Equals(weightTypeField, "NT", StringComparison.OrdinalIgnoreCase))
            {
                weightType = WeightType.Net;
            }

            weightData.WeightType = weightType;

            Logger.Debug(LogSource,
                string.Format("Status:{0}, Weight:{1}", statusField, weightData));
            var eventArg = new WeightUpdatedEventArgs(weightData);
            // Only the status "US" sets IsMotion. Every other status, including an empty one,
            // leaves it false.
            eventArg.IsMotion = string.Equals(statusField, "US", StringComparison.OrdinalIgnoreCase);

            OnWeightUpdated(eventArg);
            return true;
        }
    }
}
