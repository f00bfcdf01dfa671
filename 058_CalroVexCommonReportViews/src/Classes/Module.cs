/*
 * Builds and fills a Unity dependency-injection container that wires up the report-view editor.
 * The constructor registers the front text buffer and the token view. The write-only setters
 * register services supplied by the caller. Initialize then registers defaults for any service
 * still missing, named constants, and every block, ribbon, serialization and document type.
 * DocumentName and the optional setters must be set before Initialize, because Initialize reads
 * DocumentName once, hands the image list to the token view, and fills in defaults only where
 * nothing is registered yet. Initialize ends by resolving the event-handler singleton, so that
 * handler exists as soon as setup is done.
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

namespace CalroVex.Common.ReportViews.Classes
{
    /// <summary>
    /// TEnum is the token enum the whole container is built for. TObjectPositions must be writable,
    /// must be able to deserialize the legacy format with a TObjectPositionsLoadContext, and must
    /// have a parameterless constructor. Those three type parameters are only passed on to
    /// GraphBlock and ReportDocumentImages.
    /// </summary>
    internal class Module<TEnum, TEnumKeyword, TObjectPositions, TObjectPositionsLoadContext>
        where TEnum : struct, System.IComparable, System.IFormattable, System.IConvertible
        where TObjectPositions : IWritable, ILegacyObjectPositionsDeserializer<TObjectPositionsLoadContext>, new()
    {
        /// <summary>
        /// Created once in the constructor and shared by every setter and by Initialize. Callers
        /// resolve the finished services from it after Initialize.
        /// </summary>
        public IUnityContainer Container { get; }

        /// <summary>
        /// Read only once, inside Initialize, where it is copied into the singleton Document.Path
        /// accessor. This class does not pass a later change of this property on to that accessor.
        /// </summary>
        public string DocumentName { get; set; }

        /// <summary>
        /// A null value is ignored, so Initialize falls back to a new empty ImageList. Set it
        /// before Initialize, because that is when the registered list is assigned to the token
        /// view's Images.
        /// </summary>
        public ImageList ImageList
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                Container.RegisterInstance(value, new ContainerControlledLifetimeManager());
            }
        }

        /// <summary>
        /// A null value is ignored. Initialize registers DefaultFastSerializationHelperFactory only
        /// when nothing is registered for this interface.
        /// </summary>
        public IFastSerializationHelperFactory FastSerializationHelperFactory
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                Container.RegisterInstance(value, new ContainerControlledLifetimeManager());

            }
        }

        /// <summary>
        /// A null value is ignored. Initialize registers DefaultNotifyable2 as a singleton only
        /// when no instance was supplied here.
        /// </summary>
        public INotifyable2 Notifyable2
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                Container.RegisterInstance(value, new ContainerControlledLifetimeManager());
            }
        }

        /// <summary>
        /// A null value is ignored. If this is never set, Initialize registers
        /// DefaultReportNotificationIds near the end of its registrations.
        /// </summary>
        public IReportNotificationIds ReportNotificationIds
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                Container.RegisterInstance(value, new ContainerControlledLifetimeManager());
            }
        }

        /// <summary>
        /// Both arguments are required and are registered straight away as container-owned
        /// singletons. This is why the container exists before any setter or Initialize runs.
        /// </summary>
        public Module(ICommonText frontBuffer, TokenView elementView)
        {
            if (frontBuffer == null)
            {
                throw new System.ArgumentNullException("frontBuffer cannot be null.");
            }
            if (elementView == null)
            {
                throw new System.ArgumentNullException("elementView cannot be null.");
            }

            Container = new UnityContainer();
            // Registered under the name "Front" so it stays separate from the "Back" ICommonText
            // that Initialize registers. Consumers must ask for it by that name.
            Container.RegisterInstance("Front", frontBuffer, new ContainerControlledLifetimeManager());
            // Registered without a name. Initialize resolves this same instance to set its Images
            // and Source.
            Container.RegisterInstance(elementView, new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Picks the enum used for the special date and time fields. If TEnum declares both
        /// SpecialDateField and SpecialTimeField, S is TEnum and SKeyword is TEnumKeyword. If TEnum
        /// has only one of them, or neither, SpecialReportTypes and SpecialReportType are used.
        /// TEnum has to be a real enum type, because Type.GetEnumNames throws ArgumentException for
        /// other structs.
        /// </summary>
        public void Initialize()
        {
            if (new List<string>(typeof(TEnum).GetEnumNames()).Contains("SpecialDateField") &&
                new List<string>(typeof(TEnum).GetEnumNames()).Contains("SpecialTimeField"))
            {
                Initialize<TEnum, TEnumKeyword>();
            }
            else
            {
                Initialize<SpecialReportTypes, SpecialReportType>();
            }
        }

        /// <summary>
        /// S is the special-field enum chosen by Initialize(). It parameterizes the date and time
        /// adapters, the inserts and most document services alongside TEnum. Registrations without
        /// a lifetime manager are transient in Unity, so each resolve builds a new object, while
        /// ContainerControlledLifetimeManager keeps one instance per container.
        /// </summary>
        protected void Initialize<S, SKeyword>()
            where S : struct, System.IComparable, System.IFormattable, System.IConvertible
        {
            // The path accessor is a singleton, so the value assigned right after is what every
            // later consumer of IAccessor<string> sees.
            Container.RegisterType<IAccessor<string>, Document.Path>(new ContainerControlledLifetimeManager());
            Container.Resolve<IAccessor<string>>().Value = DocumentName;
              
            // The next three checks supply defaults only when the caller did not set the
            // corresponding property before this call.
            if (!Container.IsRegistered<ImageList>())
            {
                Container.RegisterInstance(new ImageList(), new ContainerControlledLifetimeManager());
            }

            if (!Container.IsRegistered<INotifyable2>())
            {
                Container.RegisterType<INotifyable2, DefaultNotifyable2>(new ContainerControlledLifetimeManager());
            }

            if (!Container.IsRegistered<IFastSerializationHelperFactory>())
            {
                Container.RegisterType<IFastSerializationHelperFactory, DefaultFastSerializationHelperFactory>(new ContainerControlledLifetimeManager());
            }
                                    
            // Runs the token module against the same container. It has to run after the defaults
            // above and before ITokenTree<TEnum> is resolved below, because that registration must
            // exist by then.
            new CalroVex.Common.Tokens.Module<TEnum>(Container).Initialize();

            // Resolves the instance registered in the constructor, not a new view, so the caller's
            // control gets the images and the token tree.
            TokenView ElementView = Container.Resolve<TokenView>();
            ElementView.Images = Container.Resolve<ImageList>();
            ElementView.Source = Container.Resolve<ITokenTree<TEnum>>();
                                                    
            // Named constants that consumers receive by name. A type registered under a different
            // name, or with no name, does not see them.
            Container.RegisterInstance("TimeoutSecs", 2);
            Container.RegisterInstance("NamePrefix", "txmb_");
            Container.RegisterInstance("TableListNamePrefix", "TableList_");
            Container.RegisterInstance("HeaderRowBackgroundColor", Color.CornflowerBlue);
            Container.RegisterInstance("FieldRowBackgroundColor", Color.White);
            // The alpha value of 60 out of 255 makes the red highlight mostly transparent.
            Container.RegisterInstance("HighlightColor", Color.FromArgb(60, 255, 0, 0));
            // Sixteen font sizes, in ascending order from 8 to 72.
            Container.RegisterInstance<IList<int>>("PointSizes", new List<int>() { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 });

            Container.RegisterType<IFontManipulator, FontManipulator>();
            // The "Back" buffer is a singleton ServerTextControlAdapter, created on first resolve.
            // It works alongside the "Front" buffer supplied to the constructor.
            Container.RegisterType<ICommonText, ServerTextControlAdapter>("Back", new ContainerControlledLifetimeManager());
            Container.RegisterType<IBlockDefinitions<TEnum>, Blocks.BlockDefinitions<TEnum>>();
            Container.RegisterType<IBlock<TEnum>, Block<TEnum, TEnumKeyword>>();
            Container.RegisterType<IFieldBlock<TEnum>, FieldBlock<TEnum, TEnumKeyword>>();
            Container.RegisterType<ITableListBlock<TEnum>, TableListBlock<TEnum, TEnumKeyword>>();
            // A singleton, so every consumer of IResumable shares the same logging state.
            Container.RegisterType<IResumable, LoggingState>(new ContainerControlledLifetimeManager());

            Container.RegisterType<ITextControlFieldsHelper, TextControlFieldsHelper>();
            // Two named implementations of the same interface. Resolving ITextControlIdHelper
            // therefore needs the name "Tables" or "Images".
            Container.RegisterType<ITextControlIdHelper, TextControlTablesHelper>("Tables");
            Container.RegisterType<ITextControlIdHelper, TextControlImagesHelper>("Images");
            Container.RegisterType<IContextMenuHelper, ContextMenuHelper>(new ContainerControlledLifetimeManager());

            // These converters are singletons, so one instance of each is shared by all consumers.
            Container.RegisterType<IConverter<int, int>, ConvertPointsToTwips>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IConverter<IPoint<int>, Point>, ConvertIPointToPoint>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IConverter<ISize<int>, Size>, ConvertISizeIntToSize>(new ContainerControlledLifetimeManager());

            Container.RegisterType<IColor, ColorAdapter>();
            // The text color and the background color share an interface and are told apart only
            // by name.
            Container.RegisterType<IAccessor<IColor>, TextColorAccessor>("TextColor");
            Container.RegisterType<IAccessor<IColor>, TextBackColorWrapper>("TextBackColor");
            Container.RegisterType<IContextAccessor<Align, ICommonText>, AlignmentHandler>();


            // Each formatting toggle is a named registration of IToggleable<bool?>. The bool?
            // value type lets a toggle carry a third state besides true and false.
            Container.RegisterType<IToggleable<bool?>, BoldToggle>("Bold");
            Container.RegisterType<IToggleable<bool?>, ItalicToggle>("Italic");
            Container.RegisterType<IToggleable<bool?>, UnderlineToggle>("Underline");
            Container.RegisterType<IToggleable<bool?>, StrikeoutToggle>("Strikeout");
            Container.RegisterType<IToggleable<bool?>, SubscriptToggle>("Subscript");
            Container.RegisterType<IToggleable<bool?>, SuperscriptToggle>("Superscript");
            Container.RegisterType<IIncrementable<int?>, FontSize>();
            Container.RegisterType<ITextFormat, TextFormat>();

            Container.RegisterType<IHeaderFooter, Ribbon.HeaderFooter.HeaderFooter>();
            Container.RegisterType<IEditDelete, HeaderEditDelete>("Header");
            Container.RegisterType<IEditDelete, FooterEditDelete>("Footer");
            Container.RegisterType<IInsertDelete, PageNumberInsertDelete>("PageNumbers");
            Container.RegisterType<IInsertDelete, TotalPagesInsertDelete>("TotalPages");
            // The empty InjectionConstructor selects the parameterless constructor, and the four
            // property values are applied to every PageNumberField that is resolved.
            Container.RegisterType<PageNumberField>(
                new InjectionConstructor(),
                new InjectionProperty("StartNumber", 1),
                new InjectionProperty("Editable", false),
                new InjectionProperty("DoubledInputPosition", true),
                new InjectionProperty("ShowActivated", true));
            // The date and time adapters and inserts are keyed by the names "Date" and "Time" and
            // are typed on S, the special-field enum chosen by Initialize().
            Container.RegisterType<IFieldAdapter<S>, DateAdapter<S>>("Date");
            Container.RegisterType<IFieldAdapter<S>, TimeAdapter<S>>("Time");
            Container.RegisterType<ISpecialCreator<TEnum, S>, SpecialCreator<TEnum, S>>();
            Container.RegisterType<IInsert, DateInsert<TEnum, S>>("Date");
            Container.RegisterType<IInsert, TimeInsert<TEnum, S>>("Time");



            // A single ribbon handler serves the whole container.
            Container.RegisterType<IRibbonSupport, RibbonHandler<TEnum, S>>(new ContainerControlledLifetimeManager());
            // The caller's instance from the ReportNotificationIds setter takes priority. The
            // default is registered only when none was given.
            if (!Container.IsRegistered<IReportNotificationIds>())
            {
                Container.RegisterType<IReportNotificationIds, DefaultReportNotificationIds>(new ContainerControlledLifetimeManager());
            }
            Container.RegisterType<IFactory, Factory<TEnum>>(new ContainerControlledLifetimeManager());
            Container.RegisterType<ISize<int>, SizeInt>();
            Container.RegisterType<ISize<float>, SizeFloat>();
            Container.RegisterType<ISize<double>, SizeDouble>();
            Container.RegisterType<IRect<double>, RectDouble>();
            Container.RegisterType<IPoint<int>, PointInt>();

            Container.RegisterType<IStopWatch, StopWatchTimer>();

            // Collections are registered with an empty InjectionConstructor so that Unity uses
            // their default constructor, rather than the longest one it would otherwise try to
            // satisfy.
            Container.RegisterType<INodeDefinition<TEnum>, NodeDefinition<TEnum>>();
            Container.RegisterType<IList<INodeDefinition<TEnum>>, List<INodeDefinition<TEnum>>>(new InjectionConstructor());
            Container.RegisterType<IWrappedImage, WrappedImage>();

            Container.RegisterType<IGraphEditRequestArgs<TEnum>, GraphEditRequestArgs<TEnum, S>>();
            Container.RegisterType<IRequest<string>, Request<string>>();

            Container.RegisterType<IBlockDefinitions<TEnum>, Blocks.BlockDefinitions<TEnum>>();
            Container.RegisterType<IBlockDefinitions<S>, Blocks.BlockDefinitions<S>>();

            // Block definitions are told apart by name. "ReportGraphBlock" maps to the same graph
            // block type as "ReportBlockGraphDefinition".
            Container.RegisterType<IBlockDefinition<TEnum>, GraphBlock<TEnum, TEnumKeyword, TObjectPositions, TObjectPositionsLoadContext>>("ReportBlockGraphDefinition");
            Container.RegisterType<IBlockDefinition<TEnum>, Block<TEnum, TEnumKeyword>>("ReportBlockTableDefinition");
            Container.RegisterType<IBlockDefinition<TEnum>, FieldBlock<TEnum, TEnumKeyword>>("ReportBlockFieldDefinition");
            Container.RegisterType<IBlockDefinition<TEnum>, TableListBlock<TEnum, TEnumKeyword>>("ReportBlockTableListDefinition");
            Container.RegisterType<IBlockDefinition<TEnum>, ImageBlockDefinition<TEnum, TEnumKeyword>>("ReportBlockImageDefinition");

            Container.RegisterType<IBlockDefinition<TEnum>, GraphBlock<TEnum, TEnumKeyword, TObjectPositions, TObjectPositionsLoadContext>>("ReportGraphBlock");
            // This registration has the same name as the TEnum field definition above, but its
            // generic service type IBlockDefinition<S> is different, so the two do not replace
            // each other.
            Container.RegisterType<IBlockDefinition<S>, FieldBlock<S, SKeyword>>("ReportBlockFieldDefinition");

            Container.RegisterType<ITableListBlockDefinition<TEnum>, TableListBlockDefinition<TEnum, TEnumKeyword>>();

            Container.RegisterType<IBlock<TEnum>, Block<TEnum, TEnumKeyword>>();
            Container.RegisterType<IFieldBlock<TEnum>, FieldBlock<TEnum, TEnumKeyword>>();
            Container.RegisterType<IFieldBlock<S>, FieldBlock<S, SKeyword>>();
            Container.RegisterType<ITableListBlock<TEnum>, TableListBlock<TEnum, TEnumKeyword>>();
            Container.RegisterType<IGraphBlock<TEnum>, GraphBlock<TEnum, TEnumKeyword, TObjectPositions, TObjectPositionsLoadContext>>();
            Container.RegisterType<IGraphBlocks<TEnum>, GraphBlocks<TEnum>>();
            // Empty dictionaries and lists, each built with its parameterless constructor. As
            // transient registrations, every consumer gets its own fresh collection.
            Container.RegisterType<IDictionary<int, IBlock<TEnum>>, Dictionary<int, IBlock<TEnum>>>(new InjectionConstructor());

            Container.RegisterType<IList<int>, List<int>>(new InjectionConstructor());
            Container.RegisterType<IDictionary<int, IFieldBlock<TEnum>>, Dictionary<int, IFieldBlock<TEnum>>>(new InjectionConstructor());
            Container.RegisterType<IDictionary<int, IFieldBlock<S>>, Dictionary<int, IFieldBlock<S>>>(new InjectionConstructor());
            Container.RegisterType<IList<ITableListBlock<TEnum>>, List<ITableListBlock<TEnum>>>(new InjectionConstructor());
            Container.RegisterType<IList<IGraphAdapter<TEnum>>, List<IGraphAdapter<TEnum>>>(new InjectionConstructor());

            // The report context, the token state manipulator and the creator are singletons, so
            // every service resolved from this container shares one instance of each.
            Container.RegisterType<IReportContext<TEnum, S>, ReportContext<TEnum, S>>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IToggleable<bool>, TokenStateManipulator<TEnum, S>>(new ContainerControlledLifetimeManager());
            Container.RegisterType<ICreator<TEnum>, Creator<TEnum, S>>(new ContainerControlledLifetimeManager());
            Container.RegisterType<ITableManipulator<TEnum>, TableManipulator<TEnum, S>>();
            Container.RegisterType<IBufferSync, BufferSync>();
            Container.RegisterType<IHydration<TEnum, S>, Hydrator<TEnum, S>>();
            Container.RegisterType<IDeHydration<TEnum, S>, DeHydrator<TEnum, TEnumKeyword, S>>();
            Container.RegisterType<IManipulator<TEnum>, ReportManipulator<TEnum, S>>();
            Container.RegisterType<ISubTextManipulator, SubTextManipulator>();
            Container.RegisterType<ISerializedContent<TEnum, S>, SerializedContent<TEnum, S>>();
            Container.RegisterType<ISerialize<TEnum>, SerializerLegacy<TEnum, S>>();
            Container.RegisterType<IPrintableEx, Printer<TEnum, S>>();
            Container.RegisterType<IExportable<Common.PublicInterfaces.Reports.Model.Enums.ExportType>, Exporter<TEnum, S>>();

            Container.RegisterType<IIdMaker<TEnum>, IdMaker<TEnum, S>>();
            Container.RegisterType<IPositionComparer, PositionComparer>();
            Container.RegisterType<IBlockMaker<TEnum>, BlockMaker<TEnum, S>>();
            Container.RegisterType<IFontManipulator, FontManipulator>();
            Container.RegisterType<IRemoveHandler, RemoveHandler<TEnum, S>>();
            // Registered as a singleton here and resolved near the end of Initialize, after
            // everything it may depend on has been registered.
            Container.RegisterType<EventHandlers<TEnum, S>>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IGraphEvents<TEnum>, GraphEvents<TEnum, S>>();
            Container.RegisterType<IContextMenuEvents, ContextMenuHandler<TEnum, S>>(new ContainerControlledLifetimeManager());
            // UndoManager, Remover and Refresher are each a single shared instance.
            Container.RegisterType<IClearable, UndoManager>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IRemovable<System.Guid>, Remover<TEnum, S>>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IOperator, Refresher<TEnum, S>>(new ContainerControlledLifetimeManager());

            Container.RegisterType<IBlockRemover<TEnum>, BlockRemover<TEnum>>();

            // Every resolved NotifyingAccessorImpl<bool> is built with the constructor that takes
            // the value false.
            Container.RegisterType<INotifyingAccessor<bool>, NotifyingAccessorImpl<bool>>(new InjectionConstructor(false));
                                                
            // The "short_ctor" registration passes concrete values that are taken now, when this
            // line runs: the container itself and the "Front" buffer, which the constructor
            // registered earlier.
            Container.RegisterType<IReportDocumentImages<TEnum>, ReportDocumentImages<TEnum, TEnumKeyword, TObjectPositions, TObjectPositionsLoadContext>
                >("short_ctor", new InjectionConstructor(
                  Container,
                  Container.Resolve<ICommonText>("Front")));
            
            // The "long_ctor" registration names only parameter types. Unity picks the constructor
            // with these three parameter types and resolves the arguments each time this named
            // registration is resolved.
            Container.RegisterType<IReportDocumentImages<TEnum>, ReportDocumentImages<TEnum, TEnumKeyword, TObjectPositions, TObjectPositionsLoadContext>
                >("long_ctor", new InjectionConstructor(
                     typeof(IUnityContainer),
                     typeof(ICommonText),
                     typeof(IReportDocumentImages<TEnum>)));

            // The report document and the scripting agent are singletons, so callers share one
            // document per container.
            Container.RegisterType<IReportDocument2<TEnum>, ReportDocument<TEnum, S>>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IScripting, ScriptingAgent<TEnum>>(new ContainerControlledLifetimeManager());
            // Resolved here only to create the singleton event handlers at once. The returned
            // object is not used, but the container keeps it alive.
            Container.Resolve<EventHandlers<TEnum, S>>();
            Container.RegisterType<PropertyChangedEventArgs>();
            Container.RegisterType<ITablePrompt, TablePrompt>();
            Container.RegisterType<TableSelectionView>();
            Container.RegisterType<TADialogTemplate>();
            Container.RegisterType<IGenericDragDrop<object>, DragDropEvents<TEnum>>();

            // Every resolved OpenFileDialog allows several files to be selected and requires them
            // to exist. It starts on the second filter entry, since WinForms counts FilterIndex
            // from 1.
            Container.RegisterType<OpenFileDialog>(
                   new InjectionProperty("Filter", Resources.ImageFileDialogFilter),
                   new InjectionProperty("Multiselect", true),
                   new InjectionProperty("CheckFileExists", true),
                   new InjectionProperty("FilterIndex", 2));

        }
    }
}
