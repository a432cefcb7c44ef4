/*
 * Feeds canned scale output through a DataProvider one byte per read and checks the weight, unit,
 * type and status flags each decoder raises. A theory also checks that a rejected payload raises
 * nothing and writes its reason to standard error. Read builds the provider, scale and collector
 * in the same order as the example program.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GenLib.Periphery.DataSource;
using GenLib.Periphery.Scale;
using Xunit;

namespace GenLib.Tests
{
    // Every test that writes to or captures standard error stays in this class, so none runs beside another.
    public class ScaleTests
    {
        // Hands on one byte a read, as a serial line may, so that every payload arrives in pieces.
        private class TrickleStream : MemoryStream
        {
            public TrickleStream(byte[] buffer)
                : base(buffer)
            {
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                // Capping each read at one byte makes Run's loop take every character separately,
                // so each payload is built across many reads. At the end of the data the base read
                // returns 0, which ends Run.
                return base.Read(buffer, offset, Math.Min(count, 1));
            }
        }

        /// <summary>
        /// The scale is created before Run because its constructor subscribes to LineReceived. Run
        /// returns only when the stream is exhausted, so the list is complete on return.
        /// </summary>
        private static List<WeightUpdatedEventArgs> Read(Func<DataProvider, ScaleDevice> create, string input)
        {
            var provider = new DataProvider(new TrickleStream(Encoding.ASCII.GetBytes(input)));
            var readings = new List<WeightUpdatedEventArgs>();
            create(provider).WeightUpdated += (sender, e) => readings.Add(e);
            provider.Run();
            return readings;
        }

        private static void AssertWeight(WeightUpdatedEventArgs reading, float amount, UnitOfMessure unit, WeightType weightType)
        {
            // Float comparison is exact. It holds here because the expected literal and the parsed
            // text round to the same float.
            Assert.Equal(amount, reading.WeightData.Amount);
            Assert.Equal(unit, reading.WeightData.Unit);
            Assert.Equal(weightType, reading.WeightData.WeightType);
        }

        [Fact]
        public void AveryReadsTonnesGrossAndNet()
        {
            // Each frame is wrapped in STX and ETX control characters and ends with CRLF. No unit
            // appears in the text, yet tonnes are expected, with G and N giving gross and net.
            var readings = Read(p => new ScaleAvery(p), "\u0002  12.34G\u0003\r\n\u0002   5.5N\u0003\r\n");

            Assert.Equal(2, readings.Count);
            AssertWeight(readings[0], 12.34f, UnitOfMessure.Tonne, WeightType.Gross);
            AssertWeight(readings[1], 5.5f, UnitOfMessure.Tonne, WeightType.Net);
        }

        [Fact]
        public void RinstrumReadsTonnesGrossAndNet()
        {
            var readings = Read(p => new ScaleRinstrum(p), "\u0002  -0.25N\u0003\r\n\u0002  40.00G\u0003\r\n");

            Assert.Equal(2, readings.Count);
            AssertWeight(readings[0], -0.25f, UnitOfMessure.Tonne, WeightType.Net);
            AssertWeight(readings[1], 40f, UnitOfMessure.Tonne, WeightType.Gross);
        }

        [Fact]
        public void DiniArgeoReadsUnitAndMotion()
        {
            // In these comma-separated fields, status US expects motion and ST none, GS and NT
            // expect gross and net, and the last field names the unit.
            var readings = Read(p => new ScaleDiniArgeoAF03(p), "US,GS,   1000.00,Kg\r\nST,NT,     20.5,lb\r\n");

            Assert.Equal(2, readings.Count);
            AssertWeight(readings[0], 1000f, UnitOfMessure.Kg, WeightType.Gross);
            Assert.True(readings[0].IsMotion);
            AssertWeight(readings[1], 20.5f, UnitOfMessure.Pound, WeightType.Net);
            Assert.False(readings[1].IsMotion);
        }

        [Fact]
        public void NuweighJAC320ReadsUnitTypeAndStatus()
        {
            // Only the first frame has STX and ETX and ends in a doubled CR. The trailing MO and
            // EE are expected to set motion and error.
            var readings = Read(p => new ScaleNuweighJAC320SB400(p), "\u000200100 kg G MO\u0003\r\r\n00250 lb N EE\r\n");

            Assert.Equal(2, readings.Count);
            AssertWeight(readings[0], 100f, UnitOfMessure.Kg, WeightType.Gross);
            Assert.True(readings[0].IsMotion);
            Assert.False(readings[0].IsError);
            AssertWeight(readings[1], 250f, UnitOfMessure.Pound, WeightType.Net);
            Assert.True(readings[1].IsError);
        }

        [Fact]
        public void NuweighJAC350ReadsKilograms()
        {
            // Bare numbers with no unit or type text are expected as kilograms with WeightType
            // Unknown.
            var readings = Read(p => new ScaleNuweighJAC350(p), "  1234 \r\n -56.5\r\n");

            Assert.Equal(2, readings.Count);
            AssertWeight(readings[0], 1234f, UnitOfMessure.Kg, WeightType.Unknown);
            AssertWeight(readings[1], -56.5f, UnitOfMessure.Kg, WeightType.Unknown);
        }

        [Theory]
        [InlineData(ScaleType.DiniArgeoAF03, "US,GS,1000.00\r\n", "WARNING DiniArgeoAF03: Expecting at least 4 comma-separated fields but got 3: \"US,GS,1000.00\"")]
        [InlineData(ScaleType.NuweighJAC320SB400, "00100 I/o G\r\n", "WARNING Nuweigh JAC320 SB400: Unsupported UOM: 'I/o'")]
        public void RejectedPayloadRaisesNothingAndLogsItsReason(ScaleType scaleType, string input, string expected)
        {
            var error = new StringWriter();
            TextWriter standardError = Console.Error;
            // Logger writes to Console.Error at each call, so the swap captures the warning. The
            // finally block restores the real writer even when an assertion throws.
            Console.SetError(error);
            try
            {
                // Attribute arguments must be constants, so the theory passes a ScaleType and
                // picks the factory here.
                var readings = scaleType == ScaleType.DiniArgeoAF03
                    ? Read(p => new ScaleDiniArgeoAF03(p), input)
                    : Read(p => new ScaleNuweighJAC320SB400(p), input);

                Assert.Empty(readings);
                Assert.Contains(expected, error.ToString());
            }
            finally
            {
                Console.SetError(standardError);
            }
        }
    }
}
