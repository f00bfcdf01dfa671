/*
 * Base for the format toggles, each bound to one non-null text whose flag the subclass chooses
 * through Value.
 */
using System;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.ReportViews.Interfaces;

namespace CalroVex.Common.ReportViews.Classes.Ribbon.Togglers
{
    internal abstract class AbstractToggler : IToggleable<bool?>
    {
        protected ICommonText CommonText { get; }
        public AbstractToggler(ICommonText commonText)
        {
            CommonText = commonText ?? throw new ArgumentNullException();
        }

        /// <summary>
        /// Null becomes true, true becomes false, and false becomes true; the assigned value is
        /// returned, not re-read from the getter.
        /// </summary>
        public virtual bool? Toggle() => Value = Value != null ? !Value : true;
        public abstract bool? Value { get; set; }
    }
}
