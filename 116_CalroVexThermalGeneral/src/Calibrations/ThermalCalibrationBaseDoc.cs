/*
 * Forms an abstract calibration document whose views come from a factory type given to its
 * constructor. The constructor stores that type and then builds one default view: it creates the
 * settings through a new factory, adds them and makes them the active view. The static
 * ActiveDocumentName is shared by all documents, and its setter does nothing while iiAccessor
 * reports that document changes are ignored.
 */
using System;
using System.Drawing;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.ThermalGeneral.Calibrations
{
    public abstract class ThermalCalibrationBaseDoc : CalibrationBaseDoc
    {
        private Type viewFactoryType;

        public abstract ThermalCalibrationDocumentType DocumentType { get; }

        public iiAccessor Accessor { get; set; }

        public static string ActiveDocumentName
        {
            get
            {
                return activeDocumentName;
            }
            set
            {
                if (!iiAccessor.IsResultsManagerIgnoreDocChange())
                    activeDocumentName = value ;
            }
        }

        /// <summary>
        /// viewFactoryType must be set before CreateDefaultViews, because that call instantiates
        /// the factory. The constructor builds the view from its argument, while the public
        /// CreateDefaultViews uses the virtual AppViewType property.
        /// </summary>
        protected ThermalCalibrationBaseDoc(AppViewType appViewType, Type ViewFactoryType)
        {
            viewFactoryType = ViewFactoryType;

            CreateDefaultViews(appViewType);
        }

        public override Image Image16
        {
            // Always throws NotSupportedException.
            get { throw new NotSupportedException(); }
        }

        protected override IAppViewFactory GetOrCreateAppViewFactory()
        {
            // Creates a new factory on every call. The type needs a public parameterless
            // constructor for Activator, and it must implement IAppViewFactory, or the cast gives
            // null.
            return Activator.CreateInstance(viewFactoryType) as IAppViewFactory;
        }

        //produce the specific view
        protected virtual AppViewType AppViewType
        {
            get
            {
                // Subclasses override this to choose the view type that the public
                // CreateDefaultViews builds.
                return AppViewType.Calibration;
            }
        }

        private void CreateDefaultViews(AppViewType appViewType)
        {
            var view = GetOrCreateAppViewFactory().CreateViewSettings(appViewType);

            base.AddView(view);

            base.ActiveView = view;
        }

        public override void CreateDefaultViews()
        {
            CreateDefaultViews(AppViewType);
        }

        private static string activeDocumentName = "";
    }
}
