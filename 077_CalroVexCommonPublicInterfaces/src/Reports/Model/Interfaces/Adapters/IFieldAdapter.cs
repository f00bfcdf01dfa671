using System;

namespace CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters {
    /// <summary>
    /// Supplies one named field value as a string; ValueIndex and ValueId are settable so the
    /// report can pick among several values of the same ElementType.
    /// </summary>
    public interface IFieldAdapter<TEnum> : System.ComponentModel.INotifyPropertyChanged, IReportAdapter
    where TEnum : struct, IConvertible, IComparable, IFormattable {
        /// <summary>
        /// the AdditionalId
        /// </summary>
        Guid AdditionalId { get; }

        /// <summary>
        /// Field Name
        /// </summary>
        string FieldName { get; }

        /// <summary>
        /// Actual field value in string form.
        /// </summary>
        string Value { get; }

        /// <summary>
        /// optional index and used to distinguish between multiple values of the same type
        /// </summary>
        long ValueIndex { get; set; }

        /// <summary>
        /// Optional identifier to distinguish between multiple values of the same type
        /// </summary>
        Guid ValueId { get; set; }

        /// <summary>
        /// element type, defined by the implementer
        /// </summary>
        TEnum ElementType { get; }
    }
}
