/*
 * Reads thermal data files and the converter override lists of several instruments through the
 * code that uses them. The override lists are all opened from the assembly that holds
 * ConverterManager, and the Nano loader fills the scalar and variable managers reached through
 * Instance. The thermal results-file type converter is not public, so it is found by its full name
 * and its static methods are invoked by reflection.
 */
using System.Reflection;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentNano;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Converters;
using Xunit;

namespace CalroVex.Tests.Resources
{
    /// <summary>
    /// The data files of the thermal parts (and the converter override lists of every instrument),
    /// read by the code that the instruments and results loaders run.
    /// </summary>
    public class ThermalResourceTests
    {
        /// <summary>
        /// There is one case per instrument container.
        /// </summary>
        [Theory]
        [InlineData("CalroVex.Thermal.Mercury.JalraRix.Container.ValleTec.ConverterOverrideList.xml")]
        [InlineData("CalroVex.Thermal.Mercury.Tma.Container.TmaContainer.ConverterOverrideList.xml")]
        [InlineData("CalroVex.Thermal.Discovery.ThermalGeneral.ConverterOverrideList.xml")]
        [InlineData("CalroVex.Common.MvvmApp.Container.AppCommonContainer.ConverterOverrideList.xml")]
        [InlineData("CalroVex.Rheology.ElectroForce.InstrumentElectroForce.ConverterOverrideList.xml")]
        [InlineData("CalroVex.Rheology.AR.InstrumentAR.ConverterOverrideList.xml")]
        [InlineData("CalroVex.Rheology.ARES.InstrumentAresG3.ConverterOverrideList.xml")]
        public void InstrumentConverterOverrideListLoads(string resource)
        {
            // A null stream means the resource name is not embedded in the assembly, which fails
            // the first assertion before parsing.
            var stream = typeof(ConverterManager).Assembly.GetManifestResourceStream(resource);
            Assert.NotNull(stream);
            // Each list must give an empty result from GetConverterOderList. The test checks only
            // emptiness, not the content of the file.
            Assert.Empty(ConverterManager.Instance.GetConverterOderList(stream));
        }

        [Fact]
        public void NanoScalarsAndVariablesLoad()
        {
            // PSV must be a string scalar and CellVolume a double, so the storage types in the
            // file are checked as well as the ids.
            NanoVariablesLoader.Instance.EnsureLoaded();
            Assert.Equal(ValueStorageType.String, ScalarManager2.Instance.GetScalarDefinition(NanoScalarIds.PSV).StorageType);
            Assert.Equal(ValueStorageType.Double, ScalarManager2.Instance.GetScalarDefinition(NanoScalarIds.CellVolume).StorageType);
            Assert.NotNull(VariablesManager.Instance.FindVariable(NanoVariableConstants.CellPressure));
        }

        [Fact]
        public void ThermalTemplatesGiveTheirRampAndProcedureTypes()
        {
            // GetRampType maps a template string to a ThermalRampType value returned as an int.
            // GetProcedureType takes the template string together with an instrument type.
            var converter = typeof(ConverterManager).Assembly.GetType("CalroVex.ThermalGeneral.ResultsFileThermalTypeConverter");
            var rampType = converter.GetMethod("GetRampType", BindingFlags.Public | BindingFlags.Static);
            var procedureType = converter.GetMethod("GetProcedureType", BindingFlags.Public | BindingFlags.Static);
            // For example, the TGA Curie point template gives the Curie ramp, and a DSC heat
            // capacity template gives a plain Ramp. The modulated DSC mode on NGDSC gives the
            // DSCModulated procedure type.
            Assert.Equal((int)ThermalRampType.Curie, rampType.Invoke(null, new object[] { "TGA.CalibrationTypes.CuriePoint" }));
            Assert.Equal((int)ThermalRampType.Ramp, rampType.Invoke(null, new object[] { "DSC.CalibrationTypes.StdHeatCapacity" }));
            Assert.Equal(ProcedureType.DSCModulated, procedureType.Invoke(null, new object[] { "DSC.InstrumentMode.Modulated", InstrumentType.NGDSC }));
        }
    }
}
