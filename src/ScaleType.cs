/*
 * The supported scale protocols; the example program's usage message lists these names.
 */
namespace GenLib.Periphery.Scale
{
    public enum ScaleType
    {
        Avery,
        DiniArgeoAF03,
        NuweighJAC320SB400,
        NuweighJAC350,
        Rinstrum
    }
}
