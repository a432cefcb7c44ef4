/*
 * Base for scale decoders: the constructor attaches to the provider's LineReceived, and each
 * received payload goes to the subclass's ParseTextPayload. A false result is logged as a warning
 * under LogSource with the reason the subclass gave. Subclasses report readings through
 * OnWeightUpdated.
 */
using System;
using System.Text.RegularExpressions;
using GenLib.Utils;
using GenLib.Periphery.DataSource;


namespace GenLib.Periphery.Scale
{
    public abstract class ScaleDevice
    {
        protected static readonly char[] SpaceDelimiter = new[] { ' ' };
        protected static readonly char[] LineDelimiter = new[] { '\r', '\n' };
        /// <summary>
        /// Matches an optional sign, then digits, then an optional fraction that needs digits after
        /// the point: "-12.5" matches whole, while in "12." only "12" matches.
        /// </summary>
        protected static readonly Regex NumberRegex = new Regex(@"[-+]?\d+(\.\d+)?");

        protected readonly string LogSource;


        protected ScaleDevice(DataProvider provider, string name)
        {
            LogSource = name;
            provider.LineReceived += OnLineReceived;
        }

        public event EventHandler<WeightUpdatedEventArgs> WeightUpdated;

        public ScaleType ScaleType { get; protected set; }


        protected abstract bool ParseTextPayload(string payload, out string failReason);

        protected virtual void OnWeightUpdated(WeightUpdatedEventArgs e)
        {
            EventHandler<WeightUpdatedEventArgs> handler = WeightUpdated;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnLineReceived(object sender, string payload)
        {
            string failReason;
            if (!ParseTextPayload(payload, out failReason))
            {
                Logger.Warning(LogSource, failReason);
            }
        }
    }
}
