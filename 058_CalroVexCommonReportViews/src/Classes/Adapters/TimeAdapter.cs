/*
 * Field adapter that yields the current time as a long time string, worked out again on every
 * read, with its element type parsed from the SpecialTimeField member of T.
 */
using System;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.ReportViews.Classes.Util;
using Unity;

namespace CalroVex.Common.ReportViews.Classes.Adapters
{
    internal class TimeAdapter<T> : AbstractPropertyChangedNotifier, IFieldAdapter<T> where T : struct, IComparable, IFormattable, IConvertible
    {
        public TimeAdapter(IUnityContainer container) : base(container)
        {
        }

        public override void Dispose()
        {
        }

        public Guid AdditionalId { get; private set; }
        public string FieldName { get { return Properties.Resources.TimeField; } }

        public string Value
        {
            get { return DateTime.Now.ToLongTimeString(); }
        }

        public long ValueIndex { get; set; }
        public Guid ValueId { get; set; }
        public T ElementType
        {
            // Enum.Parse throws if T has no member with that exact name, so every T used here must
            // define it; the setter discards any value.
            get { return (T)Enum.Parse(typeof(T), Constants.SpecialTimeField); }   
            private set{ }
        }

        public Guid ViewId { get; private set; }
    }
}
