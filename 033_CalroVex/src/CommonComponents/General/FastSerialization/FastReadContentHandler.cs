/*
 * Delegate that reads an object's content given a reader, a log, a version byte and a byte count.
 */
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General.FastSerialization;

public delegate bool FastReadContentHandler(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o);
