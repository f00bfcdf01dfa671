/*
 * Checks that results data survives reads and edits. A version 1 image attachment is built byte by
 * byte around a binary serialized object, and reading it must return the bitmap yet never
 * construct any other serialized type. A results file written with the legacy writer must read
 * back its name, zone, procedure and ramp types and temperature. Sorting a zone must move each
 * point comment with its point.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using Xunit;

namespace CalroVex.Tests.ResultsHandler
{
    public class ResultsFileRoundTripTests
    {
        [Serializable]
        private sealed class OtherContent : ISerializable
        {
            /// <summary>
            /// Only the deserialization constructor sets this, so true means some read built an
            /// instance. It is static and never reset, so once set it stays set for the whole test
            /// run.
            /// </summary>
            public static bool Built;
            public OtherContent() { }
            private OtherContent(SerializationInfo info, StreamingContext context) { Built = true; }
            public void GetObjectData(SerializationInfo info, StreamingContext context) { }
        }

        // A version 1 image attachment: its content is a wrapped, binary serialized object.
        private static BinaryReader OldImageAttachment(object wrapped)
        {
            // The wrapped object is serialized first so that its byte length is known before the
            // attachment is written around it.
            var content = new MemoryStream();
            new BinaryFormatter().Serialize(content, wrapped);
            var stream = new MemoryStream();
            var w = new BinaryWriter(stream);
            w.Write((short)8688); w.Write((byte)1); w.Write(0);
            w.Write(0); w.Write((int)AttachmentType.Image);
            // The content is written length first, then its bytes.
            w.Write((short)8196); w.Write((byte)1); w.Write((int)content.Length); w.Write(content.ToArray()); w.Write((short)1);
            w.Write(Guid.NewGuid().ToByteArray()); w.Write((short)1);
            // Rewound so that the reader starts at the attachment's first byte.
            stream.Position = 0;
            return new BinaryReader(stream);
        }

        [Fact]
        public void OldImageAttachmentReadsItsBitmapAndBuildsNoOtherType()
        {
            var image = new Attachment();
            Assert.True(image.Read(OldImageAttachment(new Bitmap(4, 3)), null, null));
            Assert.Equal(4, ImageHelper.ExtractImage(image.TheAttachment).Width);

            // Record.Exception catches anything Read throws for the foreign type, so whether it
            // throws or returns, only the check that follows decides the test.
            Record.Exception(() => new Attachment().Read(OldImageAttachment(new OtherContent()), null, null));
            Assert.False(OtherContent.Built);
        }

        [Fact]
        public void ResultsFileWrittenInTheLegacyFormatReadsBackWithItsZoneScalars()
        {
            var file = new ResultsFile();
            file.CreateDefaultObjects();
            file.Name = "run1";
            var zone = file.AddZone(ProcedureType.TestOscillation);
            zone.RampType = (int)OscillationRampType.Frequency;
            ((SuperValue)zone.ScalarPool[ScalarIds.Temperature]).SetValue(25.0);

            var stream = new MemoryStream();
            // The BinaryWriter leaves the stream open, so disposing both writers still leaves it
            // readable for the read back below.
            using (var binary = new BinaryWriter(stream, Encoding.UTF8, true))
            using (var writer = new LegacyTriFileFormatWriter(binary, true))
                file.Write(writer, null);

            // Without rewinding, the reader would start at the end of what was written.
            stream.Position = 0;
            var back = new ResultsFile();
            // The file is read through the legacy interface, the counterpart of the legacy writer
            // used above.
            Assert.True(((ILegacyFormatReadable)back).Read(new BinaryReader(stream), new FastSerializationLog(), null));
            Assert.Equal("run1", back.Name);
            Assert.Equal(1, back.Count);
            Assert.Equal(ProcedureType.TestOscillation, back[0].ProcedureType);
            Assert.Equal((int)OscillationRampType.Frequency, back[0].RampType);
            Assert.Equal(25.0, ((SuperValue)back[0].ScalarPool[ScalarIds.Temperature]).GetDouble());
        }

        [Fact]
        public void SortingAZoneKeepsEachPointCommentOnItsPoint()
        {
            var file = new ResultsFile();
            file.CreateDefaultObjects();
            var matrix = file.AddZone().Matrix;
            var temperature = CalroVex.CommonComponents.Variables.VariableConstants.Temperature;
            matrix.AddVariable(temperature);
            matrix.AddPoint(3);
            matrix.SetValue(temperature, 0, 30.0);
            matrix.SetValue(temperature, 1, 10.0);
            matrix.SetValue(temperature, 2, 20.0);
            matrix.SetPointComments(0, new CommentList { new Comment("hottest") });

            // Points 0, 1 and 2 hold 30, 10 and 20. An ascending sort gives 10, 20 and 30, so the
            // 30 and its comment should end at point 2.
            matrix.Sort(temperature);

            Assert.Equal(30.0, matrix.GetDouble(temperature, 2));
            // Point 0 now holds the 10, which never had a comment.
            Assert.Equal(0, matrix.GetPointComments(0).Count);
            Assert.Equal("hottest", matrix.GetPointComments(2)[0].Text);
        }
    }
}
