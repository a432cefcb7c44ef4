/*
 * Event data for one reading: the weight is fixed at construction, while the motion and error
 * flags are settable and start false.
 */
using System;

namespace GenLib.Periphery.Scale
{
    public class WeightUpdatedEventArgs : EventArgs
    {
        public WeightUpdatedEventArgs(WeightData weightData)
        {
            WeightData = weightData;
        }

        public WeightData WeightData { get; private set; }

        public bool IsMotion { get; set; }

        public bool IsError { get; set; }
    }
}
