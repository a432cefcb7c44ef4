/*
 * Units a WeightData can carry; WeightData maps short unit texts such as "kg" onto them.
 */
namespace GenLib.Periphery.Scale
{
    public enum UnitOfMessure
    {
        Kg,
        Tonne,
        Gram,
        Pound,
        Ounce,
        Ton
    }
}
