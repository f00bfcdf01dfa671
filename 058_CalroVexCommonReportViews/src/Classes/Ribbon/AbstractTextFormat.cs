/*
 * Gathers the ribbon's text-formatting controls for one ICommonText. The constructor resolves a
 * font-size stepper, six on/off toggles and two colour accessors from the Unity container. Each
 * one gets the same text through a "commonText" parameter override, so all of them read and write
 * that text's InputFormat. Font family and alignment are not stored; every access passes straight
 * through to the text.
 */
using System;
using CalroVex.Common.PublicInterfaces.Core.Enums;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.ReportViews.Classes.Util;
using CalroVex.Common.ReportViews.Interfaces;
using Unity;
using Unity.Resolution;

namespace CalroVex.Common.ReportViews.Classes.Ribbon
{
    internal abstract class AbstractTextFormat : AbstractPropertyChangedNotifier, ITextFormat
    {
        protected ICommonText CommonText { get; }

        public AbstractTextFormat(IUnityContainer container, ICommonText commonText): base(container)
        {
            // A null text is rejected before any facet is resolved, because every facet below is
            // bound to it.
            CommonText = commonText ?? throw new ArgumentNullException();

            FontSize = container.Resolve<IIncrementable<int?>>(new ParameterOverride("commonText", CommonText));
            // The toggles share one interface and differ only by registration name, so each name
            // picks the implementation that flips one InputFormat flag.
            IsBold = container.Resolve<IToggleable<bool?>>("Bold", new ParameterOverride("commonText", CommonText));
            IsItalic = container.Resolve<IToggleable<bool?>>("Italic", new ParameterOverride("commonText", CommonText));
            IsUnderline = container.Resolve<IToggleable<bool?>>("Underline", new ParameterOverride("commonText", CommonText));
            IsStrikeout = container.Resolve<IToggleable<bool?>>("Strikeout", new ParameterOverride("commonText", CommonText));
            IsSubscript = container.Resolve<IToggleable<bool?>>("Subscript", new ParameterOverride("commonText", CommonText));
            IsSuperscript = container.Resolve<IToggleable<bool?>>("Superscript", new ParameterOverride("commonText", CommonText));
            // The colour accessors also take the container as a constructor argument, which they
            // use to build the IColor values they return.
            TextColor = container.Resolve<IAccessor<IColor>>("TextColor", 
                new ParameterOverride("container", container),
                new ParameterOverride("commonText", CommonText));
            TextBackColor = container.Resolve<IAccessor<IColor>>("TextBackColor", 
                new ParameterOverride("container", container), 
                new ParameterOverride("commonText", CommonText));
        }
        public string FontFamily { get => CommonText.InputFormat.FontFamily; set => CommonText.InputFormat.FontFamily = value; }
        public IIncrementable<int?> FontSize { get; }
        public Align Alignment
        {
            // The accessor comes from the base class's Container on every call and is given this
            // text as its context, so it holds no state of its own.
            get => Container.Resolve<IContextAccessor<Align, ICommonText>>().GetValue(CommonText);
            set => Container.Resolve<IContextAccessor<Align, ICommonText>>().SetValue(value, CommonText);
        }
        public IToggleable<bool?> IsBold { get; }
        public IToggleable<bool?> IsItalic { get; }
        public IToggleable<bool?> IsUnderline { get; }
        public IToggleable<bool?> IsStrikeout { get; }
        public IToggleable<bool?> IsSubscript { get; }
        public IToggleable<bool?> IsSuperscript { get; }
        public IAccessor<IColor> TextColor { get; }
        public IAccessor<IColor> TextBackColor { get; }
    }
}
