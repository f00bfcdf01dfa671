using System;

namespace CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters
{
    /// <summary>
    /// A twin graph adapter typed by the object positions it stores (TObjectPositions) and the
    /// context those positions are loaded with (TObjectPositionsLoadContext).
    /// </summary>
    public interface ITwinGraphAdapter2<TEnum, TObjectPositions, TObjectPositionsLoadContext> : ITwinGraphAdapter<TEnum>
        where TEnum : struct, IConvertible, IComparable, IFormattable
    {
    }
}
