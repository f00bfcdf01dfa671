/*
 * Time insert command: it sets Name to "Time", so Insert resolves the field adapter registered
 * under that name and passes it to the creator; all other behaviour comes from AbstractInsert.
 */
#region Using

using CalroVex.Common.ReportViews.Interfaces;
using Unity;
using System;

#endregion

namespace CalroVex.Common.ReportViews.Classes.Ribbon.HeaderFooter.Insert
{
    internal class TimeInsert<TEnum, S> : AbstractInsert<TEnum, S>
        where TEnum : struct, IComparable, IFormattable, IConvertible
        where S : struct, IComparable, IFormattable, IConvertible
    {
        #region Construction

        public TimeInsert(IUnityContainer container, ICommonText commonText, ISpecialCreator<TEnum, S> creator)
            : base(container, commonText, creator) => Name = "Time";

        #endregion
    }
}
