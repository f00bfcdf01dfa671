using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Converters;
using Xunit;

namespace CalroVex.Tests.General
{
    /// <summary>
    /// Conversions between a variable's units: the SI/CGS converter and a unit type's conversion from display.
    /// </summary>
    public class VariableUnitsTests
    {
        /// <summary>
        /// Converting values between the same units leaves them as they are, for a whole array as for one value.
        /// </summary>
        [Fact]
        public void ConvertingAnArrayBetweenTheSameUnitsLeavesItsValuesUnchanged()
        {
            var converter = new SiCgsConverter { SiFactor = 2, CgsFactor = 10 };
            var values = new[] { 3.0, 4.0 };

            converter.Convert(values, 2, (int)SiCgsType.Si, (int)SiCgsType.Si, ConversionType.Normal);
            converter.Convert(values, 2, (int)SiCgsType.Cgs, (int)SiCgsType.Cgs, ConversionType.Inverse);

            Assert.Equal(new[] { 3.0, 4.0 }, values);
            Assert.Equal(3.0, converter.Convert(3.0, (int)SiCgsType.Si, (int)SiCgsType.Si, ConversionType.Normal));
        }

        /// <summary>
        /// A value shown in kilo of the display unit comes back in base units the same, whether its units are given
        /// by the display index and multipliers (one value or an array) or by value settings.
        /// </summary>
        [Fact]
        public void AKiloDisplayValueConvertsToTheSameBaseValueByIndexAsByValueSettings()
        {
            var gStar = VariablesManager.Instance.FindVariable(VariableConstants.GStar);
            var preferences = new VariablePreferences();
            int index = gStar.UnitType.GetDisplayIndex(preferences);
            var kilo = new[] { MultiplierType.Kilo };

            double bySettings = gStar.ConvertFromDisplay(5.0, new ValueSettings(index, kilo), preferences);

            Assert.Equal(5000.0, bySettings, 9);
            Assert.Equal(bySettings, gStar.UnitType.ConvertFromDisplay(5.0, index, preferences, kilo), 9);
            var values = new[] { 5.0 };
            gStar.UnitType.ConvertFromDisplay(values, 1, index, kilo, preferences);
            Assert.Equal(bySettings, values[0], 9);
        }
    }
}
