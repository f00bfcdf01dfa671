/*
 * Defines a report field source: a named string value with change notification through
 * INotifyPropertyChanged, plus a settable ValueIndex and ValueId that IFieldBlockDefinition also
 * carries.
 */
using System;
using System.ComponentModel;
using CalroVex.PublicInterfaces.Core.Delegates;
using CalroVex.PublicInterfaces.Reports.Model.Enums;

namespace CalroVex.PublicInterfaces.Reports.Model.Interfaces.Adapters
{
    public interface IFieldAdapter<TEnum> : IReportAdapter, INotifyPropertyChanged where TEnum: struct, IComparable, IFormattable, IConvertible
    {
        Guid AdditionalId { get; }
        string FieldName { get;}
        string Value { get; }
        long ValueIndex { get; set; }

        Guid ValueId { get; set; }

        TEnum ElementType { get; }

    }
}
