/*
 * Graph block definition bound to a settable graph adapter source, exposing whether a sync is
 * required.
 */
using System;
using CalroVex.PublicInterfaces.Reports.Model.Interfaces.Adapters;

namespace CalroVex.PublicInterfaces.Reports.View.Interfaces.Blocks
{
    public interface IGraphBlock<TEnum> : IGraphBlockDefinition<TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        IGraphAdapter<TEnum> Source { get; set; }

        bool SyncRequired { get; }
    }
}
