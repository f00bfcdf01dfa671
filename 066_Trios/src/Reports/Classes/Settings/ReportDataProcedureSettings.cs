/*
 * Declares the data-procedure chunk of a report's settings as an AppViewSettingsChunkBase subclass
 * with Write, Read and Version members. ReportViewSettings.FastReadContent creates one and calls
 * its Read only when the stream's procedure flag is true; each member shown here throws an
 * Exception when called.
 */
using System;
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

namespace Trios.Reports.Classes.Settings
{
    internal class ReportDataProcedureSettings : AppViewSettingsChunkBase
    {
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default(EntityId?), Immutable2.Keyword elementKeyword = null)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public byte Version
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }
    }
}
