/*
 * Picks a scale decoder by the single command-line argument, wraps standard input in a
 * DataProvider, and prints one line per WeightUpdated event until input ends. A missing, extra or
 * unknown argument prints the usage text with every ScaleType name to standard error and returns
 * 1. Otherwise it returns 0 once the stream is exhausted.
 */
using System;
using System.Collections.Generic;
using GenLib.Periphery.DataSource;
using GenLib.Periphery.Scale;


namespace GenLib.Example
{
    /// <summary>
    /// Reads a scale's output from standard input, which stands in for its serial line, and prints each weight.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Keys come from nameof, so they spell the same ScaleType names the usage text lists; the
        /// default string comparer is case-sensitive, so "avery" is rejected.
        /// </summary>
        private static readonly Dictionary<string, Func<DataProvider, ScaleDevice>> _scales =
            new Dictionary<string, Func<DataProvider, ScaleDevice>>
            {
                { nameof(ScaleType.Avery), p => new ScaleAvery(p) },
                { nameof(ScaleType.DiniArgeoAF03), p => new ScaleDiniArgeoAF03(p) },
                { nameof(ScaleType.NuweighJAC320SB400), p => new ScaleNuweighJAC320SB400(p) },
                { nameof(ScaleType.NuweighJAC350), p => new ScaleNuweighJAC350(p) },
                { nameof(ScaleType.Rinstrum), p => new ScaleRinstrum(p) }
            };


        public static int Main(string[] args)
        {
            Func<DataProvider, ScaleDevice> createScale;
            if (args.Length != 1 || !_scales.TryGetValue(args[0], out createScale))
            {
                Console.Error.WriteLine(string.Format("Usage: dotnet run --project example -- SCALE, where SCALE is one of: {0}",
                    string.Join(", ", Enum.GetNames(typeof(ScaleType)))));
                return 1;
            }

            var provider = new DataProvider(Console.OpenStandardInput());
            ScaleDevice scale = createScale(provider);
            scale.WeightUpdated += (sender, e) => Console.WriteLine(string.Format("{0}, in motion: {1}, in error: {2}",
                e.WeightData, e.IsMotion, e.IsError));
            provider.Run();
            return 0;
        }
    }
}
