/*
 * Field adapter that yields today's date as a short date string, worked out again on every read,
 * with its element type parsed from the SpecialDateField member of T.
 */
using System;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.ReportViews.Classes.Util;
using Unity;

namespace CalroVex.Common.ReportViews.Classes.Adapters
{
    internal class DateAdapter<T> : AbstractPropertyChangedNotifier, IFieldAdapter<T> where T : struct, IComparable, IFormattable, IConvertible
    {
        public DateAdapter(IUnityContainer container) : base(container)
        {
        }

        public override void Dispose()
        {
        }

        public Guid AdditionalId { get; private set; }
        public string FieldName { get { return Properties.Resources.DateField; } }

        public string Value
        {
            get { return DateTime.Now.ToShortDateString(); }
        }

        public long ValueIndex { get; set; }
        public Guid ValueId { get; set; }

        public T ElementType
        {
            // Enum.Parse throws if T has no member with that exact name, so every T used here must
            // define it; the setter discards any value.
            get { return (T)Enum.Parse(typeof(T), Constants.SpecialDateField); }    
            private set{ }
        }

        public Guid ViewId { get; private set; }
    }
}
