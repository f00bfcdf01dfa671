/*
 * Runs the scalar and variable loaders of the ElectroForce, AR and asphalt parts. For each part,
 * it checks that one scalar definition and one variable reached ScalarManager2.Instance and
 * VariablesManager.Instance. All three tests read those same Instance objects, so each sees what
 * earlier loads put there.
 */
using CalroVex.Asphalt;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentElectroForce;
using CalroVex.CommonComponents.Variables;
using Xunit;

namespace CalroVex.Tests.Resources
{
    /// <summary>
    /// The scalar and variable catalogues of the ElectroForce, AR and asphalt parts, loaded by the
    /// loaders their instruments and programs run.
    /// </summary>
    public class RheologyResourceTests
    {
        [Fact]
        public void ElectroForceScalarsAndVariablesLoad()
        {
            // After this load, the same oven temperature name must resolve both as a scalar
            // definition and as a variable.
            ElectroForceVariablesLoader.Instance.EnsureLoaded();
            Assert.NotNull(ScalarManager2.Instance.GetScalarDefinition(ElectroForceScalarIds.MeasuredOvenTemp));
            Assert.NotNull(VariablesManager.Instance.FindVariable(ElectroForceVariableConstants.MeasuredOvenTemp));
        }

        [Fact]
        public void ArScalarsAndVariablesLoad()
        {
            // The AR version string is checked in both managers, as a scalar id and as a variable
            // constant.
            ArDefinitions.Instance.EnsureLoaded();
            Assert.NotNull(ScalarManager2.Instance.GetScalarDefinition(ARScalarIds.ARInstrumentVersionString));
            Assert.NotNull(VariablesManager.Instance.FindVariable(ARVariableConstants.ARInstrumentVersionString));
        }

        [Fact]
        public void AsphaltScalarsAndVariablesLoad()
        {
            // The loading steps of AsphaltApp.LoadScalarsAndVariables (the program's type needs WPF,
            // which Mono lacks).
            var assembly = typeof(AsphaltScalarIds).Assembly;
            // The AR definitions are loaded before the asphalt files, and the scalars before the
            // variables.
            ArDefinitions.Instance.EnsureLoaded();
            // The scalar load takes a stream opened from the full resource name.
            ScalarManager2.Instance.LoadFromResources(assembly.GetManifestResourceStream("CalroVex.Rheology.AR.FastTrack.AsphaltScalars.xml"));
            // The variable load instead takes the file name and the namespace separately, together
            // with the Asphalt group name and the assembly.
            VariablesManager.Instance.LoadVariables("AsphaltVariables.xml", "Asphalt", assembly, "CalroVex.Rheology.AR.FastTrack");
            // The sample name scalar must be stored as a string, which checks that the storage
            // type was read and not only the id.
            Assert.Equal(ValueStorageType.String, ScalarManager2.Instance.GetScalarDefinition(AsphaltScalarIds.AsphaltSampleName).StorageType);
            Assert.NotNull(VariablesManager.Instance.FindVariable(AsphaltVariableConstants.AsphaltOperator));
        }
    }
}
