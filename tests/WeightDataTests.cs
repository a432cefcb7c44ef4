/*
 * Checks both WeightData parsers on accepted and rejected text, including the value each leaves in
 * its out parameter after a failure.
 */
using GenLib.Periphery.Scale;
using Xunit;

namespace GenLib.Tests
{
    public class WeightDataTests
    {
        [Theory]
        [InlineData("Tonne", true, UnitOfMessure.Tonne)]
        [InlineData("t", true, UnitOfMessure.Tonne)]
        [InlineData("I/o", false, UnitOfMessure.Kg)]
        [InlineData("12", false, UnitOfMessure.Kg)]
        public void UnitTexts(string text, bool parsed, UnitOfMessure expected)
        {
            UnitOfMessure unit;
            Assert.Equal(parsed, WeightData.TryParseUnitOfMeasurement(text, out unit));
            Assert.Equal(expected, unit);
        }

        [Theory]
        [InlineData(" -12.5", true, -12.5f)]
        [InlineData("+0012.34", true, 12.34f)]
        [InlineData("1,5", false, 0f)]
        [InlineData("abc", false, 0f)]
        public void Amounts(string text, bool parsed, float expected)
        {
            float amount;
            Assert.Equal(parsed, WeightData.TryParseWeightAmount(text, out amount));
            Assert.Equal(expected, amount);
        }
    }
}
