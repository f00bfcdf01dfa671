/*
 * Base for header and footer commands that insert a special field. Insert resolves an
 * IFieldAdapter<S> registered under the Name chosen by the subclass and passes it to the creator,
 * which builds the field. Container and creator must not be null.
 */
#region Using

using System;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.ReportViews.Interfaces;
using Unity;

#endregion

namespace CalroVex.Common.ReportViews.Classes.Ribbon.HeaderFooter.Insert
{
    internal abstract class AbstractInsert<TEnum, S> : IInsert
        where TEnum : struct, IComparable, IFormattable, IConvertible
        where S : struct, IComparable, IFormattable, IConvertible
    {
        #region Protected Properties

        /// <summary>
        /// Must be set by the subclass constructor before Insert is called; it picks the named
        /// container registration.
        /// </summary>
        protected string Name { get; set; }

        protected IUnityContainer Container { get; }

        protected ISpecialCreator<TEnum, S> Creator { get; }

        #endregion

        #region Construction

        public AbstractInsert(IUnityContainer container, ICommonText commonText, ISpecialCreator<TEnum, S> creator)
        {
            Container = container ?? throw new ArgumentNullException();
            Creator = creator ?? throw new ArgumentNullException();
        }

        #endregion

        #region IInsert Members

        public virtual void Insert()
        {
            // A new adapter is resolved on every call, so no adapter is shared between inserts.
            var adapter = Container.Resolve<IFieldAdapter<S>>(Name);
            Creator.Create(adapter);
        }

        #endregion
    }
}
