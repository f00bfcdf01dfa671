/*
 * Exposes a two-level immutable map: one Guid, then a second Guid, leading to an IField.
 */
using Immutable2;

namespace CalroVex.Common.General.DataExport;

public interface IDataExportFieldByScalarIdByBucketIdContainer
{
    IImmutableDictionary<System.Guid, IImmutableDictionary<System.Guid, IField>> GetMapping();
}
