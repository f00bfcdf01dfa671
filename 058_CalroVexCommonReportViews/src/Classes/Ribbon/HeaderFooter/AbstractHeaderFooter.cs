/*
 * Base for the ribbon's header and footer model. The constructor requires a non-null ICommonText,
 * then resolves six named commands from the Unity container: Header and Footer edit/delete,
 * PageNumbers and TotalPages insert/delete, and Date and Time insert. Each command receives the
 * same text control through a parameter override. IsEditing is recomputed on every read from the
 * active text part, so it keeps no state of its own.
 */
#region Using

using System;
using System.Runtime.CompilerServices;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.ReportViews.Classes.Util;
using CalroVex.Common.ReportViews.Interfaces;
using TXTextControl;
using Unity;
using Unity.Resolution;

#endregion

namespace CalroVex.Common.ReportViews.Classes.Ribbon.HeaderFooter
{
    /// <summary>
    /// Support class for view control to allow to cut out the header and footer.
    /// </summary>
    internal abstract class AbstractHeaderFooter : AbstractPropertyChangedNotifier, IHeaderFooter
    {
        #region Protected Properties

        protected ICommonText CommonText { get; }

        #endregion

        #region Construction

        public AbstractHeaderFooter(IUnityContainer container, ICommonText commonText)
            : base(container)
        {
            // CommonText has to be assigned before the resolves below, because every parameter
            // override passes it on.
            CommonText = commonText ?? throw new ArgumentNullException();

            // The string picks the named registration. The override only reaches a constructor
            // parameter named exactly commonText, so each registered type must use that parameter
            // name.
            Header = container.Resolve<IEditDelete>("Header", new ParameterOverride("commonText", CommonText));
            Footer = container.Resolve<IEditDelete>("Footer", new ParameterOverride("commonText", CommonText));
            PageNumbers = container.Resolve<IInsertDelete>("PageNumbers", new ParameterOverride("commonText", CommonText));
            TotalPages = container.Resolve<IInsertDelete>("TotalPages", new ParameterOverride("commonText", CommonText));
            Date = container.Resolve<IInsert>("Date", new ParameterOverride("commonText", CommonText));
            Time = container.Resolve<IInsert>("Time", new ParameterOverride("commonText", CommonText));
        }

        #endregion

        #region IHeaderFooter Members

        /// <summary>
        /// True only while the active text part is a TXTextControl header or footer, meaning the
        /// user is editing inside one.
        /// </summary>
        public bool IsEditing => CommonText.TextParts.GetItem() is TXTextControl.HeaderFooter;

        public IEditDelete Header { get; }

        public IEditDelete Footer { get; }

        public IInsertDelete PageNumbers { get; }

        public IInsertDelete TotalPages { get; }

        public IInsert Date { get; }

        public IInsert Time { get; }

        #endregion
    }
}
