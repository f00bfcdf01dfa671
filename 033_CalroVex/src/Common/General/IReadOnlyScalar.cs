/*
 * Read-only view of a scalar with two Guid identities and a storage type. It has one typed getter
 * per primitive kind, plus a flag saying whether it is numeric.
 */
using System;

namespace CalroVex.Common.General;

public interface IReadOnlyScalar
{
    Guid Id { get; }
    Guid VariableId { get; }
    CalroVex.CommonComponents.General.ValueStorageType StorageType { get; }

    double GetDouble();
    float GetFloat();
    string GetString();
    long GetLong();
    ulong GetULong();
    int GetInt();
    uint GetUInt();
    short GetShort();
    ushort GetUShort();
    bool GetBool();
    DateTime GetDateTime();

    bool IsNumeric { get; }
}
