/*
 * Metadata held as a string-to-string dictionary that also implements IWritable and
 * ILegacyFormatReadable.
 */
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General;

public interface IMetadata : 
    IWritable, ILegacyFormatReadable
{
    Dictionary<string, string> Data { get; }
}
