/*
 * The kind of a weight reading; Unknown, the zero value, is what a new WeightData holds.
 */
namespace GenLib.Periphery.Scale
{
    public enum WeightType
    {
        Unknown,
        Gross,
        Net
    }
}
