/*
 * Two delegate shapes write an entity's content through an IWriter. The second adds an optional
 * Keyword that defaults to null.
 */
using Immutable2;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General.FastSerialization;

public delegate void WriteContentHandler(IWriter writer, EntityId entityId, object context);
public delegate void WriteContentHandler2(IWriter writer, EntityId entityId, object context, Keyword elementKeyword = null);
