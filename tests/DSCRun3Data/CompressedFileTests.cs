/*
 * Tests XMLFileIO's compressed run files, which are a GZip stream around a BinaryFormatter graph.
 * A written ExperimentList2 must read back with its steps, points and LiquidSense log. A file
 * written with the older ExperimentList must load into the new list. A file holding some other
 * serializable type must not get that type built while it is read.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using GARVANEX.DSCRun3Data;
using ICSharpCode.SharpZipLib.GZip;
using Xunit;

namespace CalroVex.Tests.DSCRun3Data
{
    public class CompressedFileTests
    {
        /// <summary>
        /// Its deserialization constructor sets Built, so the test can tell whether the reader
        /// constructed it. The flag is static and is never reset.
        /// </summary>
        [System.Serializable]
        private sealed class OtherContent : ISerializable
        {
            public static bool Built;
            public OtherContent() { }
            private OtherContent(SerializationInfo info, StreamingContext context) { Built = true; }
            public void GetObjectData(SerializationInfo info, StreamingContext context) { }
        }

        private static StepData Scan()
        {
            // Two points are added. The test reads back the first argument of each point as Heat
            // and the third as Temp.
            var step = new StepData(3, true, false, 0.0);
            step.Add(1.5, 10.0, 25.0, 0.0);
            step.Add(1.7, 20.0, 26.0, 0.0);
            return step;
        }

        [Fact]
        public void WrittenRunReadsBackWithItsStepsAndLog()
        {
            string file = Path.GetTempFileName();
            try
            {
                var run = new ExperimentList2();
                run.Add(Scan());
                // One log entry, with one value in each of the four value lists.
                run.SetLiquidSenseLogValues(new List<System.DateTime> { new System.DateTime(2026, 1, 2) },
                    new List<double> { 1 }, new List<double> { 2 }, new List<double> { 3 }, new List<double> { 4 });
                XMLFileIO.WriteCompressedFile(file, run);

                ExperimentList2 read = XMLFileIO.ReadCompressedFile(file);

                // A file written by WriteCompressedFile reads back as version 2.
                Assert.Equal(2, read.Version);
                Assert.Equal(1, read.Count);
                Assert.True(read.GetAt(0).IsScan);
                Assert.Equal(2, read.GetAt(0).Count);
                Assert.Equal(26.0, read.GetAt(0).DataPointAt(1).Temp);
                // The fourth value list comes back in liquidSenseLoadingLogADC2.
                Assert.Equal(4.0, read.liquidSenseLoadingLogADC2[0]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void OldStepListIsReadIntoTheNewList()
        {
            string file = Path.GetTempFileName();
            try
            {
                var old = new ExperimentList();
                old.Add(Scan());
                old.Add(new StepData(1, false, false, 0.0));
                // The old list is written straight through GZip and BinaryFormatter, without
                // XMLFileIO.
                using (var stream = new FileStream(file, FileMode.Create))
                using (var zip = new GZipOutputStream(stream))
                    new BinaryFormatter().Serialize(zip, old);

                ExperimentList2 read = XMLFileIO.ReadCompressedFile(file);

                Assert.Equal(2, read.Count);
                Assert.Equal(1.7, read.GetAt(0).DataPointAt(1).Heat);
                // The second step, built with false for its second argument, reads back as
                // isothermal.
                Assert.True(read.GetAt(1).IsIsothermal);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void FileHoldingAnotherTypeDoesNotBuildIt()
        {
            string file = Path.GetTempFileName();
            try
            {
                using (var stream = new FileStream(file, FileMode.Create))
                using (var zip = new GZipOutputStream(stream))
                    new BinaryFormatter().Serialize(zip, new OtherContent());

                // Whatever the reader throws is swallowed. The test only checks that
                // OtherContent's constructor never ran.
                Record.Exception(() => XMLFileIO.ReadCompressedFile(file));

                Assert.False(OtherContent.Built);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
