/*
 * Lays out the editor and wires it to one dependency container. The constructor creates the token
 * view and report control, hands both to a Module, initializes it, and resolves the IReport2
 * services from the module's container once. Its setters change three things: the splitter
 * position through SplitRatio, the tree's enabled state through EnableEdit, and the timeout. The
 * timeout lives in the container as a named int, so later resolves see the latest value.
 * Serialization ids are fixed defaults rather than container services.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.Core.Enums;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.LegacySerialize;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Graph;
using CalroVex.Common.PublicInterfaces.Tokens.Interfaces;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using CalroVex.Common.ReportViews.Classes.Adapters;
using CalroVex.Common.ReportViews.Classes.Blocks;
using CalroVex.Common.ReportViews.Classes.Buffers;
using CalroVex.Common.ReportViews.Classes.Comparers;
using CalroVex.Common.ReportViews.Classes.Converters;
using CalroVex.Common.ReportViews.Classes.Document;
using CalroVex.Common.ReportViews.Classes.Document.Events;
using CalroVex.Common.ReportViews.Classes.Factory;
using CalroVex.Common.ReportViews.Classes.Helpers;
using CalroVex.Common.ReportViews.Classes.Ribbon;
using CalroVex.Common.ReportViews.Classes.Ribbon.Alignment;
using CalroVex.Common.ReportViews.Classes.Ribbon.Colors;
using CalroVex.Common.ReportViews.Classes.Ribbon.HeaderFooter;
using CalroVex.Common.ReportViews.Classes.Ribbon.HeaderFooter.EditDelete;
using CalroVex.Common.ReportViews.Classes.Ribbon.HeaderFooter.Insert;
using CalroVex.Common.ReportViews.Classes.Ribbon.HeaderFooter.InsertDelete;
using CalroVex.Common.ReportViews.Classes.Ribbon.Togglers;
using CalroVex.Common.ReportViews.Classes.Scripting;
using CalroVex.Common.ReportViews.Classes.UI;
using CalroVex.Common.ReportViews.Classes.Util;
using CalroVex.Common.ReportViews.Classes.Views;
using CalroVex.Common.ReportViews.Enums;
using CalroVex.Common.ReportViews.Interfaces;
using CalroVex.Common.ReportViews.Properties;
using CalroVex.Common.Tokens;
using CalroVex.Common.TokenViews;
using TXTextControl;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace CalroVex.Common.ReportViews.Classes.Views
{
    /// <summary>
    /// The report editor control: the token tree on the left, the report document on the right,
    /// split by SplitRatio. Everything behind IReport2 comes from one Module container built for
    /// this view.
    /// </summary>
    public class ReportView<TEnum, TEnumKeyword, TObjectPositions, TObjectPositionsLoadContext> : UserControl, IReport2<TEnum>
        where TEnum : struct, System.IComparable, System.IFormattable, System.IConvertible
        where TObjectPositions : IWritable, ILegacyObjectPositionsDeserializer<TObjectPositionsLoadContext>, new()
    {
        /// <summary>
        /// Holds the token view in Panel1 and the report control in Panel2; SplitRatio reads and
        /// moves its splitter.
        /// </summary>
        private readonly SplitContainer _split;
        private readonly TokenView _tokenView;
        private readonly ReportControl _reportControl;
        /// <summary>
        /// The module's container, kept after construction because TimeoutSecs reads and writes it
        /// on each access.
        /// </summary>
        private readonly IUnityContainer _container;
        /// <summary>
        /// Starts true, matching a new control's default Enabled state; only the EnableEdit setter
        /// changes it.
        /// </summary>
        private bool _enableEdit = true;

        /// <summary>
        /// Null imageList, fastSerializationHelperFactory, notifyable2 or reportNotificationIds
        /// leave the module's defaults in place.
        /// </summary>
        public ReportView(string documentName, ImageList imageList, IFastSerializationHelperFactory fastSerializationHelperFactory, INotifyable2 notifyable2, IReportNotificationIds reportNotificationIds)
        {
            Dock = DockStyle.Fill;
            _tokenView = new TokenView { Dock = DockStyle.Fill };
            _reportControl = new ReportControl { Dock = DockStyle.Fill };
            _split = new SplitContainer { Dock = DockStyle.Fill };
            // With the default vertical orientation Panel1 is the left side, so SplitRatio is the
            // tree's share.
            _split.Panel1.Controls.Add(_tokenView);
            _split.Panel2.Controls.Add(_reportControl);
            Controls.Add(_split);

            // The module is handed this view's own text control and token view, so the services it
            // builds work on the controls shown here; the optional settings are assigned before
            // Initialize.
            var module = new Module<TEnum, TEnumKeyword, TObjectPositions, TObjectPositionsLoadContext>(_reportControl.TextControl, _tokenView)
            {
                DocumentName = documentName,
                ImageList = imageList,
                FastSerializationHelperFactory = fastSerializationHelperFactory,
                Notifyable2 = notifyable2,
                ReportNotificationIds = reportNotificationIds
            };
            // Initialize runs before the Resolve calls, so they see the module's registrations
            // together with the settings assigned above.
            module.Initialize();
            _container = module.Container;

            // Each service is resolved once here and kept in a get-only property, so the view
            // keeps these instances even if the container's registrations change later.
            Tree = _container.Resolve<ITokenTree<TEnum>>();
            Document = _container.Resolve<IReportDocument2<TEnum>>();
            RibbonSupport = _container.Resolve<IRibbonSupport>();
            Utility = _container.Resolve<IFactory>();
            LogState = _container.Resolve<IResumable>();
            // Read back from the container rather than taken from the argument, so a null
            // reportNotificationIds gives the module's default here.
            NotificationIds = _container.Resolve<IReportNotificationIds>();
            Scripting = _container.Resolve<IScripting>();
        }

        /// <summary>False shows the token tree disabled; nothing else changes.</summary>
        public bool EnableEdit
        {
            get { return _enableEdit; }
            set
            {
                _enableEdit = value;
                _tokenView.Enabled = value;
            }
        }

        public ITokenTree<TEnum> Tree { get; }

        public IReportDocument2<TEnum> Document { get; }

        public IRibbonSupport RibbonSupport { get; }

        public IFactory Utility { get; }

        public IResumable LogState { get; }

        public IReportNotificationIds NotificationIds { get; }

        /// <summary>
        /// Not resolved from the container: each view builds its own SerializationIdsDefault with
        /// the fixed default ids.
        /// </summary>
        public IReportSerializationIds SerializationIds { get; } = new SerializationIdsDefault();

        public IScripting Scripting { get; }

        /// <summary>The tree's share of the width, 0..1.</summary>
        public double SplitRatio
        {
            // A zero width gives 0.0 rather than dividing by zero. With width 400 and
            // SplitterDistance 120, the ratio is 0.3.
            get { return _split.Width > 0 ? (double)_split.SplitterDistance / _split.Width : 0.0; }
            set
            {
                // The value is clamped to 0..1 first, so 1.5 acts as 1 and -0.2 acts as 0.
                double ratio = System.Math.Max(0.0, System.Math.Min(1.0, value));
                // Math.Round rounds halves to even here, so 0.5 of width 405 gives 202, not 203.
                int distance = (int)System.Math.Round(ratio * _split.Width);
                // The distance is kept between Panel1MinSize and the width left after
                // Panel2MinSize and the splitter. With the default minimums of 25 and a 4-pixel
                // splitter on width 400, ratio 1 gives 400, cut to 371, so the getter then returns
                // 0.9275, not 1. Max is outermost, so when the control is too narrow for both
                // minimums, Panel1MinSize wins.
                distance = System.Math.Max(_split.Panel1MinSize, System.Math.Min(_split.Width - _split.Panel2MinSize - _split.SplitterWidth, distance));
                // A distance of zero or less leaves the splitter where it was; since the clamp
                // never goes below Panel1MinSize, this only happens when Panel1MinSize is 0.
                if (distance > 0)
                    _split.SplitterDistance = distance;
            }
        }

        /// <summary>The limit, in seconds, the document's refresh uses after generating a report.</summary>
        public int TimeoutSecs
        {
            // Resolves the int registered under the name "TimeoutSecs"; what it gives before any
            // set depends on what the module registered under that name.
            get { return _container.Resolve<int>("TimeoutSecs"); }
            // RegisterInstance replaces the earlier registration of that name, so later resolves
            // from this container see the new value.
            set { _container.RegisterInstance("TimeoutSecs", value); }
        }

        /// <summary>The report object type ids, as DefaultReportSerializationIds gives them.</summary>
        private sealed class SerializationIdsDefault : IReportSerializationIds
        {
            /// <summary>
            /// Each id is forwarded under its own name from DefaultReportSerializationIds; nothing
            /// here lets a view override one.
            /// </summary>
            public short ReportViewSettings => DefaultReportSerializationIds.ReportViewSettings;
            public short ReportViewPresentationSettings => DefaultReportSerializationIds.ReportViewPresentationSettings;
            public short ReportViewDataSettings => DefaultReportSerializationIds.ReportViewDataSettings;
            public short ReportViewDataProcedureSettings => DefaultReportSerializationIds.ReportViewDataProcedureSettings;
            public short ReportViewsAndTypes => DefaultReportSerializationIds.ReportViewsAndTypes;
            public short ReportBlockDefinition => DefaultReportSerializationIds.ReportBlockDefinition;
            public short ReportBlockGraphDefinition => DefaultReportSerializationIds.ReportBlockGraphDefinition;
            public short ReportBlockTableDefinition => DefaultReportSerializationIds.ReportBlockTableDefinition;
            public short ReportBlockFieldDefinition => DefaultReportSerializationIds.ReportBlockFieldDefinition;
            public short ReportBlockDefinitions => DefaultReportSerializationIds.ReportBlockDefinitions;
            public short ReportBlockTableListDefinition => DefaultReportSerializationIds.ReportBlockTableListDefinition;
            public short ReportBlockImageDefinition => DefaultReportSerializationIds.ReportBlockImageDefinition;
            public short ReportNamedBlockDefinition => DefaultReportSerializationIds.ReportNamedBlockDefinition;
            public short ReportIdentifiedBlockDefinition => DefaultReportSerializationIds.ReportIdentifiedBlockDefinition;
        }
    }
}
