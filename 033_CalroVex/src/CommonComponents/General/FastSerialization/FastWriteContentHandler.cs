/*
 * Delegate that writes an object's content to a BinaryWriter and returns nothing.
 */
namespace CalroVex.CommonComponents.General.FastSerialization;

public delegate void FastWriteContentHandler(System.IO.BinaryWriter writer, object o);
