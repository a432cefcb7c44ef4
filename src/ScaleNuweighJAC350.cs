/*
 * Reads a Nuweigh JAC350 line by pulling the first number out of it, treating that number as
 * kilograms, and raising the weight-updated event. The constructor joins the space and line
 * delimiter characters into the provider's line separator. No weight type and no motion or error
 * flag is set for this scale.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;
using GenLib.Utils;
using GenLib.Periphery.DataSource;


namespace GenLib.Periphery.Scale
{
    public class ScaleNuweighJAC350 : ScaleDevice
    {
        public ScaleNuweighJAC350(DataProvider provider)
            : base(provider, "Nuweigh JAC350")
        {
            ScaleType = ScaleType.NuweighJAC350;
            // The characters of SpaceDelimiter come first, followed by those of LineDelimiter, in
            // one separator string.
            provider.LineSeparator = new string(SpaceDelimiter.Concat(LineDelimiter).ToArray());
        }


        protected override bool ParseTextPayload(string payload, out string failReason)
        {
            // sanity check's
            if (payload.Length < 2 ||
                payload.Length > 50)
            {
                failReason = string.Format("Invalid length ({0})", payload.Length);
                return false;
            }

            // Only the first match is used; any further numbers in the payload are ignored.
            var match = NumberRegex.Match(payload);
            if (!match.Success)
            {
                failReason = string.Format("Failed to extract any number from '{0}'", payload);
                return false;
            }

            var stringWeight = match.Value.Trim();
            var weight = 0.0f;
            if (!WeightData.TryParseWeightAmount(stringWeight, out weight))
            {
                failReason = string.Format("Failed to parse weight amount '{0}'", stringWeight);
                return false;
            }

            // The unit is fixed to kilograms, because the payload's own unit text is never
            // examined.
            var weightData = new WeightData(weight, UnitOfMessure.Kg);

            Logger.Debug(LogSource,
                string.Format("Weight:{0}", weightData));

            var eventArg = new WeightUpdatedEventArgs(weightData);
            OnWeightUpdated(eventArg);
            failReason = string.Empty;
            return true;
        }
    }
}
