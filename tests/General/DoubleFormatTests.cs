using System;
using System.Globalization;
using System.Xml;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Tests.MainProgram;
using Xunit;
using DoubleFormat = CalroVex.CommonComponents.General.DoubleFormatter.DoubleFormat;

namespace CalroVex.Tests.General
{
    [Collection("MainApp")]
    public class DoubleFormatTests
    {
        /// <summary>
        /// The format names the callers use reach the first commit's formats: 008 MultiSampleCalValidator's temperature
        /// difference (Fixed, 8, 4) shows four decimals, and a variable given the asphalt program's display override
        /// (AsphaltVariableSupport's MakePrecisionVariableOverride: precision 3, EngineeringNotation) takes it and shows
        /// its values in scientific form.
        /// </summary>
        [Fact]
        public void AddedFormatNamesFormatAsTheFormatTheyStandFor()
        {
            Assert.Equal("0.1235", DoubleFormatter.Format(0.12345678, DoubleFormat.Fixed, 8, 4, CultureInfo.InvariantCulture, false));

            using var host = new JobsHost();
            var handler = (FullVariablesHandler)host.VariablesHandler;
            var gStar = handler.GetVariable(VariableConstants.GStar);
            // As AsphaltVariableSupport's MakePrecisionVariableOverride makes it; the program's user overrides take it.
            var display = new VariableOverride(VariableConstants.GStar);
            display.AddSetting(OverrideSetting.Precision, handler.VariablePreferences.Clone(), 3);
            display.AddSetting(OverrideSetting.OutputStyle, handler.VariablePreferences.Clone(), (int)DoubleFormat.EngineeringNotation);
            handler.UserOverrides.AddOverride(display, AllowDuplicateIds.No);

            Assert.Equal("1.235e5", gStar.Format(123456.789, handler.VariablePreferences, null));
        }

        /// <summary>
        /// A user override of a variable's own id, already held when the variable is first looked up (as after the
        /// user overrides load at start), is the one the variable shows, though its unit type has none.
        /// </summary>
        [Fact]
        public void AUserOverrideHeldBeforeAVariableIsFirstLookedUpIsShown()
        {
            using var host = new JobsHost();
            var handler = (FullVariablesHandler)host.VariablesHandler;
            var display = new VariableOverride(VariableConstants.GStar);
            display.AddSetting(OverrideSetting.Precision, handler.VariablePreferences.Clone(), 3);
            display.AddSetting(OverrideSetting.OutputStyle, handler.VariablePreferences.Clone(), (int)DoubleFormat.EngineeringNotation);
            handler.UserOverrides.AddOverride(display, AllowDuplicateIds.No);

            var gStar = handler.GetVariable(VariableConstants.GStar);
            Assert.Equal("1.235e5", gStar.Format(123456.789, handler.VariablePreferences, null));
        }

        /// <summary>
        /// Variable definitions whose display style carries the legacy date-and-time name load it as the date and
        /// time style.
        /// </summary>
        [Fact]
        public void ALegacyDateAndTimeStyleNameLoadsAsTheDateAndTimeStyle()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Variables><Variable><ID>" + Guid.NewGuid() + "</ID><DisplaySettings><OutputStyle>DateAndTime</OutputStyle>" +
                "<Digits>6</Digits></DisplaySettings></Variable></Variables>");

            var variable = new VariableCollection().Load(doc.DocumentElement)[0].Variable;

            Assert.Equal(DoubleFormat.DateTime, variable.DisplaySettingsCollection[0].OutputStyle);
        }
    }
}
