/*
 * Base for the colour accessors: it holds the container and the text, rejects null for either, and
 * leaves reading and writing the colour to subclasses through the abstract Value.
 */
using System;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.ReportViews.Interfaces;
using Unity;

namespace CalroVex.Common.ReportViews.Classes.Ribbon.Colors
{
    internal abstract class AbstractColorAccessor : IAccessor<IColor>
    {
        protected IUnityContainer Container { get; }
        protected ICommonText CommonText { get; }

        public AbstractColorAccessor(IUnityContainer container, ICommonText commonText)
        {
            Container = container ?? throw new ArgumentNullException();
            CommonText = commonText ?? throw new ArgumentNullException();
        }

        public abstract IColor Value { get; set; }
    }
}
