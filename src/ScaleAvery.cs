/*
 * Turns one framed text line from an Avery scale into a weight reading and raises the
 * weight-updated event. The constructor sets the provider's line separator from the STX, ETX, CR
 * and LF characters. ParseTextPayload then reads all but the last character as an amount in
 * tonnes, and the last character as the gross or net flag.
 */
using GenLib.Utils;
using GenLib.Periphery.DataSource;


namespace GenLib.Periphery.Scale
{
    public class ScaleAvery : ScaleDevice
    {
        private static readonly string LogSource = "ScaleAvery";


        public ScaleAvery(DataProvider provider)
            : base(provider, "Avery")
        {
            ScaleType = ScaleType.Avery;
            provider.LineSeparator = new string(new[] { '\u0002', '\u0003', '\r', '\n' });
        }

        
        protected override bool ParseTextPayload(string payload, out string failReason)
        {
            // sanity check's
            if (payload.Length < 2 || payload.Length > 50)
            {
                // The minimum of 2 leaves at least one character for the amount once the trailing
                // flag is dropped.
                failReason = string.Format("Invalid length ({0})", payload.Length);
                return false;
            }

            // Set here so the out parameter is assigned on the success path; each failure branch
            // overwrites it.
            failReason = string.Empty;

            WeightData weightData;
            // Example: "12.50G" parses "12.50" with unit "Tonne", and the 'G' is read below as
            // Gross.
            if (!WeightData.TryParse(payload.Substring(0, payload.Length - 1), "Tonne", out weightData))
            {
                failReason = string.Format("Unable to parse data: \"{0}\"", payload);
                return false;
            }

            WeightType weightType = WeightType.Unknown;
            // The match is case-sensitive, so any character other than upper-case G or N leaves
            // the type Unknown.
            char lastChar = payload[payload.Length - 1];
            switch (lastChar)
            {
                case 'G':
                    weightType = WeightType.Gross;
                    break;
                case 'N':
                    weightType = WeightType.Net;
                    break;
            }

            weightData.WeightType = weightType;

            Logger.Debug(LogSource,
                string.Format("Weight:{0}", weightData));
            var eventArg = new WeightUpdatedEventArgs(weightData);
            OnWeightUpdated(eventArg);
            return true;
        }
    }
}
