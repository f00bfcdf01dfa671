using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CalroVex.ThermalGeneral;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using Xunit;

namespace CalroVex.Tests.ThermalGeneral
{
    /// <summary>
    /// The Discovery TGA's interface classes, compiled at run time from the embedded sources as the
    /// accessor compiles them, hold the experiment the accessor builds through its calls and reads back.
    /// </summary>
    public class InstrumentClassesTests
    {
        [Fact]
        public void TheTgaClassesCompileAndHoldTheExperimentTheAccessorBuilds()
        {
            string folder = Path.Combine(Path.GetTempPath(), "classes" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var startup = new InstStartupInfo { InstType = "NGTGA", InstOffline = true };
            Assembly classes = iiAccessor.CompileInstrumentClasses(Path.Combine(folder, "NGTGA_Offline-NGTGA_InstInterfaceCache.dll"), startup, true, false, out bool newAssembly);
            Assert.True(newAssembly);
            Assert.NotNull(classes);
            // As the accessor's LinkedAssembly asks first, then hands on the compiled classes (an NGTGA
            // connected earlier in this process, tests/Discovery, has handed on its own).
            if (TAXmlRpcProxyBase.GetAssembly("NGTGA", false) == null)
                TAXmlRpcProxyBase.SetAssembly("NGTGA", classes);

            // The experiment as the accessor makes it, and the elements made and joined through its own calls.
            object experiment = Activator.CreateInstance(classes.GetType("CalroVex.ThermalGeneral.Experiment"), true, null);
            object sequence = iiAccessor.CallObjectMethod("CreateExperimentObject", experiment, "Sequence", new object[] { true, null });
            object procedure = iiAccessor.CallObjectMethod("CreateExperimentObject", experiment, "Procedure", new object[] { true, null });
            object segment = iiAccessor.CallObjectMethod("CreateExperimentObject", experiment, "Segment", new object[] { true, null });
            iiAccessor.CallObjectMethod("AddChildCollectionItem", experiment, "Root", "Sequence", sequence);
            iiAccessor.CallObjectMethod("AddChildCollectionItem", experiment, Id(sequence), "Procedure", procedure);
            iiAccessor.CallObjectMethod("AddChildCollectionItem", experiment, Id(procedure), "Segment", segment);

            Assert.Equal(new[] { Id(sequence) }, (string[])iiAccessor.GetObjectProperty("sequenceGUIDs", experiment));
            Assert.Same(procedure, iiAccessor.CollectionGetItem(iiAccessor.GetProcedureList(sequence), 0));
            Assert.Same(segment, iiAccessor.CallObjectMethod("GetObjectByID", experiment, Id(segment), "Segment"));
            Assert.Equal(5, ((string)iiAccessor.CallObjectMethod("GetFullPath", experiment, Id(segment))).Split('.').Length);

            string xml = iiAccessor.SerializeObjectToXmlString(sequence, "NGTGA", true);
            object copy = iiAccessor.DeserializeXmlStringToObject(iiAccessor.GetInstObjecTypeByName("Sequence", experiment), xml, "NGTGA", true);
            Assert.Equal(Id(procedure), ((string[])iiAccessor.GetObjectProperty("procedureGUIDs", copy)).Single());
            Directory.Delete(folder, true);
        }

        private static string Id(object element)
        {
            return (string)iiAccessor.GetData(element, "Id", out Type _);
        }
    }
}
