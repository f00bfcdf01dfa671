/*
 * Defines the base document used for instrument calibration and parameter screens, plus a family
 * of subclasses that mostly differ only in type tag, resource texts, images and whether they raise
 * the daemon's calibrating flag. Construction optionally sets that flag through the static
 * CalDaemonBase call. It then builds a single Calibrate view from a factory, reading the virtual
 * CalType. Later DocState changes update IsCalibrating and fire RunStateChanged with a
 * CalDocRunStateEventArg. Dispose clears the flag again when this instance set it and moves the
 * state to Done. The instrument helpers look the instrument up through MainApp.App on every access
 * rather than caching it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

using CalroVex.Utils;
using CalroVex.Common;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.InstrumentAresG3.CalDaemon;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.TartUI.G3.DocTabs;
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.G3.Calibration
{
    /// <summary>
    /// Carries the run state a document has just entered; the DocState setter builds one from the
    /// value it assigned, so State matches the document's DocState while handlers run.
    /// </summary>
    public class CalDocRunStateEventArg : EventArgs
    {
        public CalDocRunStateEventArg(CalDocRunState rs)
        {
            State = rs;
        }
        public CalDocRunState State { get; set; }
    }
    /// <summary>
    /// Shared base for the calibration and parameter documents in this file. Derived classes mainly
    /// override CalType, Title, Description, Header and the images. Anything that touches the
    /// instrument is fetched afresh through MainApp.App on each access.
    /// </summary>
    public class TartCalBaseDoc : CalibrationBaseDoc
    {

        /// <summary>
        /// Backing field for DocState, starting at Idle; change it only through the DocState setter
        /// so IsCalibrating and RunStateChanged stay in step with it.
        /// </summary>
        protected CalDocRunState docState = CalDocRunState.Idle;

        /// <summary>
        /// Records the constructor argument so that Dispose clears the daemon's calibrating flag
        /// only when this instance raised it.
        /// </summary>
        private readonly bool setsCalibrating;

        /// <remarks>
        /// Set to invalid zero unless overridden.
        /// </remarks>
        public virtual TocDef CalTD { get { return TocDef.NULL; } }


        /// <remarks>
        /// use a boolean to control whether the CalibrationDaemon is set to calibrating.
        /// </remarks>
        protected TartCalBaseDoc(bool setCalibrating=true)
            : base()
        {            
            // With the base setter this is a no-op: docState already holds Idle and the setter
            // acts only on a change, so no event fires and IsCalibrating is not assigned during
            // construction.
            this.DocState = CalDocRunState.Idle;
            // Parameter and dictionary documents pass false because they only view data; Dispose
            // clears the flag only for documents that set it.
            this.setsCalibrating = setCalibrating;
            // The flag is set through a static call, so it is not tied to this instance; Dispose
            // turns it off again for documents built with true.
            if(setCalibrating)
                CalDaemonBase.SetCalibrating(true);
            // CreateDefaultViews runs inside the base constructor, so the virtual CalType it reads
            // executes in the derived class before that class's constructor body. Overrides must
            // not depend on derived fields; every override here returns a constant.
            CreateDefaultViews();
        }

        /// <summary>
        /// Placeholder text returned when a subclass does not override it; DisplayFileName reads
        /// Title and Description through these virtual members.
        /// </summary>
        public virtual string Title { get { return "_Title"; } }

        public virtual string Description { get { return "_Description"; } }
        public virtual string Header { get { return "This is the default Header Text"; } }
        /// <summary>
        /// Creates a new AresG3AppViewFactory on every call; nothing is cached, so createView gets
        /// a fresh factory each time.
        /// </summary>
        protected override IAppViewFactory GetOrCreateAppViewFactory()
        {
            return new AresG3AppViewFactory();
        }
        /// <summary>
        /// Long maps to Description and every other type to Title. For a TartTempDoc, Long returns
        /// the TartTempDoc_Description resource and any other form returns TartTempDoc_ShortTitle.
        /// </summary>
        public override string DisplayFileName(DisplayFileNameType dispType)
        {
            if (dispType == DisplayFileNameType.Long)
                return Description;
            else
                return Title;
        }

        /// <summary>
        /// Joins the instrument's type name and the given text with " : ", so a type name A and
        /// text B give "A : B". TartInstr is dereferenced directly, so an instrument must be
        /// present whenever a Header built this way is read.
        /// </summary>
        protected string instrumentPrefixTitle(string s)
        {
            return TartInstr.InstrumentTypeName + " : " + s;
        }

        /// <summary>
        /// Utility: find and return this document's ITartInstrument object.
        /// </summary>
        protected ITartInstrument TartInstr
        {
            // Returns null in three cases: the app does not implement IHasInstrument, its
            // Instrument is null, or the instrument is not an ITartInstrument so the as cast
            // yields null.
            get
            {
                if (MainApp.App is IHasInstrument &&
                    (MainApp.App as IHasInstrument).Instrument != null)
                {
                    return ((MainApp.App as IHasInstrument).Instrument) as ITartInstrument;
                }
                return null;
            }
        }

        /// <summary>
        /// Assigning the current value does nothing. On a change the field is written first, then
        /// IsCalibrating becomes true only for Run and false for any other state, and only after
        /// that are handlers told, so they see both values already updated.
        /// </summary>
        public virtual CalDocRunState DocState
        {
            get { return docState; }
            set
            {
                if (value != docState)
                {
                    docState = value;
                    IsCalibrating= (docState == CalDocRunState.Run);
                    if (RunStateChanged != null)
                        RunStateChanged(this, new CalDocRunStateEventArg(docState));
                }
            }
        }
        /// <summary>
        /// Raised by the DocState setter after each real change, including the move to Done in
        /// Dispose.
        /// </summary>
        public event EventHandler<CalDocRunStateEventArg> RunStateChanged;

        public IAresCalDocMgr DocMgr
        {
            // Returns null when the app has no ITartInstrument. Otherwise TartUI is converted with
            // a direct cast to TartUIWrapper, so a TartUI of another type throws
            // InvalidCastException instead of giving null.
            get
            {
                if (MainApp.App is IHasInstrument)
                {
                    ITartInstrument t = (MainApp.App as IHasInstrument).Instrument as ITartInstrument; //need TartInstrument, not just IInstrument (which App has).
                    if (t != null)
                        return ((TartUIWrapper)t.TartUI).CalDocMgr;
                }
                return null;
            }
        }

        /// <summary>
        /// A callibration source produces Calibration files Results.
        /// </summary>
        public IResultsFile ResultsSrc { get; set; }
        /// <summary>
        /// A calibration destination accepts Calibration files Results.
        /// </summary>
        public IResultsFile ResultsDest { get; set; }

        /// <summary>
        /// Clears the daemon's calibrating flag only for documents that set it, and
        /// moves to Done so listeners see the close before base cleanup runs.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            // The daemon flag is cleared before the state change, so RunStateChanged handlers
            // already see it off.
            if (setsCalibrating)
                CalDaemonBase.SetCalibrating(false);
            // Done is not Run, so this also turns IsCalibrating off; if the document is already
            // Done, the setter raises no second event.
            this.DocState = CalDocRunState.Done;
            base.Dispose(isDisposing);
        }

        /// <summary>
        /// generic "engage the doc's primary user function". could be used to compute, or to send.
        /// </summary>
        public virtual void DoCalc()
        {
            // Refreshes the UI only when the active physical view is a CalDocTab; with any other
            // view, or none, the call does nothing.
            if (ActivePhysicalView is CalDocTab) (ActivePhysicalView as CalDocTab).UpdateUI();
        }

        /// <summary>
        /// Static, so it cannot be overridden. Subclasses declare their own DocumentImage that
        /// hides this one and must also override Image32 for their picture to show through the
        /// instance. Subclasses that override neither show this image through Image32.
        /// </summary>
        public static System.Drawing.Image DocumentImage
        {
            get { return Properties.Resources.TartMan; }
        }
        public virtual System.Drawing.Image Image32
        {
            get { return DocumentImage; }
        }

        public override System.Drawing.Image Image16
        {
            get { return Properties.Resources.TartManSmall; }
        }

        /// <summary>
        /// Invalid unless a subclass names its calibration; createView receives this value when the
        /// default view is built.
        /// </summary>
        public virtual AresCalDocType CalType
        {
            get { return AresCalDocType.Invalid; }
        }
        /// <summary>
        /// Asks the factory for settings of the requested view type, registers them with the
        /// document and makes them the active view.
        /// </summary>
        private void createView(AppViewType appViewType, AresCalDocType calType)
        {
            IAppViewSettings view = GetOrCreateAppViewFactory().CreateViewSettings(appViewType);
            AddView(view);
            ActiveView = view;
        }

        /// <summary>
        /// Sealed, so every document built on this class starts with one Calibrate view added from
        /// its constructor. Subclasses change the document through CalType and the text and image
        /// members instead.
        /// </summary>
        public sealed override void CreateDefaultViews()
        {
            createView(AppViewType.Calibrate, CalType);
        }

        // always allow close
        public override bool CanRemoveAllViews()
        {
            return true;
        }

        // always allow close
        public override bool CanRemoveView(IAppViewSettings view)
        {
            return true;
        }

        // always allow close
        public override bool CanRemoveAllViewsButOne(IAppViewSettings view)
        {
            return true;
        }

        /// <summary>
        /// Utility: access to this doc's global App selected geometry (or null if not defined).
        /// </summary>
        public IRheologyGeometry ActiveGeom
        {
            get
            {
                // Unlike TartInstr, this reads Instrument without checking that MainApp.App
                // implements IHasInstrument, so it expects an app that does.
                ITartInstrument it = (MainApp.App as IHasInstrument).Instrument as ITartInstrument;
                if (it != null)
                {
                    // The instrument must also be an AresG3Instrument, because the result of this
                    // as cast is used without a null check. The getter returns null when the
                    // selected geometry is not an IRheologyGeometry.
                    IGeometryManager gMgr = (it as AresG3Instrument).GeometryManager;
                    IRheologyGeometry g = gMgr.SelectedGeometry as IRheologyGeometry;
                    return g;
                }
                return null;
            }
        }

    }
    public class TartParameterDoc : TartCalBaseDoc
    { // general Instrument Control Parameters.
        public TartParameterDoc() : base(false) { }

        public override AresCalDocType CalType
        {
            get { return AresCalDocType.TartParameters; }
        }
        public override string Title
        {
            get { return Properties.Resources.TartParameterDoc_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.TartParameterDoc_Description; }
        }
        public override string Header
        {
            get { return Properties.Resources.TartParameterDoc_Header; }
        }
        public static System.Drawing.Image DocumentImage
        {
            get { return Properties.Resources.gears; }
        }
        /// <summary>
        /// The large and small pictures come from separate resources. Here Image16 reuses the
        /// static DocumentImage, the reverse of the base class, where DocumentImage feeds Image32.
        /// </summary>
        public override System.Drawing.Image Image32
        {
            get { return Properties.Resources.gears_large; }
        }
        public override System.Drawing.Image Image16
        {
            get { return DocumentImage; }
        }

    }
    /// <summary>
    /// Temperature calibration document; constructing it raises the daemon calibrating flag, which
    /// Dispose clears again.
    /// </summary>
    public class TartTempDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.Temperature; }
        }
        public override string Title
        {
            get { return Properties.Resources.TartTempDoc_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.TartTempDoc_Description; }
        }
        public override string Header
        {
            get { return Properties.Resources.TartTempDoc_Header; }
        }
        public static System.Drawing.Image DocumentImage
        {
            get { return Properties.Resources.environmental_small; }
        }
        public override System.Drawing.Image Image32
        {
            get { return Properties.Resources.environmental_large; }
        }
        public override System.Drawing.Image Image16
        {
            get { return DocumentImage; }
        }

        public TartTempDoc() : base(true) { }
    }
    public class TartCommutationDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.Commutation; }
        }
        public override string Title
        {
            get { return Properties.Resources.TartCommutationDoc_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.TartCommutationDoc_Description; }
        }
        public override string Header
        {
            get { return Properties.Resources.TartCommutationDoc_Header; }
        }
        public static System.Drawing.Image DocumentImage
        {
            get { return Properties.Resources.TartMan; }
        }
        /// <summary>
        /// Gives the same TartMan picture the base Image32 would. Image16 below also returns
        /// TartMan rather than the base's TartManSmall.
        /// </summary>
        public override System.Drawing.Image Image32
        {
            get { return Properties.Resources.TartMan; }
        }
        public override System.Drawing.Image Image16
        {
            get { return DocumentImage; }
        }

        public TartCommutationDoc() : base(true) { }
    }
    public class AresXducerCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.AresXducerCal; }
        }
        public override string Title
        {
            get { return Properties.Resources.AresXducerCalDoc_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.AresXducerCalDoc_Description; }
        }
        public override string Header
        {
            get { return Properties.Resources.AresXducerCalDoc_Header; }
        }
        public static System.Drawing.Image DocumentImage
        {
            get { return Properties.Resources.TorqueNormal; }
        }
        public override System.Drawing.Image Image32
        {
            get { return DocumentImage; }
        }
        public override System.Drawing.Image Image16
        {
            get { return Properties.Resources.weight; }
        }

        public AresXducerCalDoc() : base(true) { }
    }
    /// <summary>
    /// Declares no image members, so it shows the base TartMan and TartManSmall pictures, as do the
    /// other subclasses below that declare no images.
    /// </summary>
    public class AresMotorTorqueCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.AresMotorTorque; }
        }
        public override string Title
        {
            get { return Properties.Resources.AresMotorTorqueCalDoc_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.AresMotorTorqueCalDoc_Description; }
        }
        public override string Header
        {
            get { return Properties.Resources.AresMotorTorqueCalDoc_Header; }
        }

        public AresMotorTorqueCalDoc() : base(true) { }
    }
    public class NormalPositionSpringOffsetCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.NormalPositionSpringOffset; }
        }
        public override string Title
        {
            get { return Properties.Resources.NormalPositionSpringOffsetCalDoc_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.NormalPositionSpringOffsetCalDoc_Description; }
        }
        public override string Header
        {
            get { return Properties.Resources.NormalPositionSpringOffsetCalDoc_Header; }
        }

        public NormalPositionSpringOffsetCalDoc() : base(true) { }
    }
    public class EncoderMappingCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.EncoderMapping; }
        }
        public override string Title
        {
            get { return Properties.Resources.EncoderMappingCalDoc_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.EncoderMappingCalDoc_Description; }
        }
        public override string Header
        {
            get { return Properties.Resources.EncoderMappingCalDoc_Header; }
        }

        public EncoderMappingCalDoc() : base(true) { }
    }
    public class NormalGainBandwidthCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.NormalGainBandwidth; }
        }
        public override string Title
        {
            get { return Properties.Resources.NormalGainBandwidthCalDoc_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.NormalGainBandwidthCalDoc_Description; }
        }
        public override string Header
        {
            get { return Properties.Resources.NormalGainBandwidthCalDoc_Header; }
        }

        public NormalGainBandwidthCalDoc() : base(true) { }
    }
    public class ResidualMotorTorqueCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.ResidualMotorTorque; }
        }
        public override string Title
        {
            get { return Properties.Resources.ResidualMotorTorqueCalDoc_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.ResidualMotorTorqueCalDoc_Description; }
        }
        public override string Header
        {
            get { return Properties.Resources.ResidualMotorTorqueCalDoc_Header; }
        }

        public ResidualMotorTorqueCalDoc() : base(true) { }
    }
    public class ShaftMassCompensationCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.ShaftMassCompensation; }
        }
        public override string Title
        {
            get { return Properties.Resources.ShaftMassCompensationCalDoc_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.ShaftMassCompensationCalDoc_Description; }
        }
        public override string Header
        {
            get { return Properties.Resources.ShaftMassCompensationCalDoc_Header; }
        }

        public ShaftMassCompensationCalDoc() : base(true) { }
    }
    public class TorqueGainBandwidthCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.TorqueGainBandwidth; }
        }
        public override string Title
        {
            get { return Properties.Resources.TorqueGainBandwidthCalDoc_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.TorqueGainBandwidthCalDoc_Description; }
        }
        public override string Header
        {
            get { return Properties.Resources.TorqueGainBandwidthCalDoc_Header; }
        }

        public TorqueGainBandwidthCalDoc() : base(true) { }
    }
    public class TorqueTransducerMotorConstantCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.TorqueTransducerMotorConstant; }
        }
        public override string Title
        {
            get { return Properties.Resources.TorqueTransducerMotorTorqueConstant_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.TorqueTransducerMotorTorqueConstant_Description; }
        }
        public override string Header
        {
            get { return Properties.Resources.TorqueTransducerMotorTorqueConstant_Header; }
        }

        public TorqueTransducerMotorConstantCalDoc() : base(true) { }
    }
    public class OrthogonalNormalPositionCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.OrthogonalNormalPosition; }
        }
        public override string Title
        {
            get { return Properties.Resources.OrthogonalNormalPosition_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.OrthogonalNormalPosition_Description; }
        }
        public override string Header
        {
            get { return Properties.Resources.OrthogonalNormalPosition_Header; }
        }

        public OrthogonalNormalPositionCalDoc() : base(true) { }
    }
    public class LoopBackTestCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.LoopBackTest; }
        }
        public override string Title
        {
            get { return Properties.Resources.LoopBackTest_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.LoopBackTest_Description; }
        }
        public override string Header
        {
            get { return Properties.Resources.LoopBackTest_Header; }
        }

        public LoopBackTestCalDoc() : base(true) { }
    }
    public class NormalTransducerMotorConstantCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.NormalTransducerMotorConstant; }
        }
        public override string Title
        {
            get { return Properties.Resources.NormalTransducerMotorTorqueConstant_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.NormalTransducerMotorTorqueConstant_Description; }
        }
        public override string Header
        {
            get { return Properties.Resources.NormalTransducerMotorTorqueConstant_Header; }
        }

        public NormalTransducerMotorConstantCalDoc() : base(true) { }
    }
    public class XducerComplCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.XducerCompl; }
        }
        public override string Title
        {
            get { return Properties.Resources.AresCalXdCompShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.AresCalXdCompDesc; }
        }
        /// <summary>
        /// Unlike the other headers in this file except through instrumentPrefixTitle, this one
        /// carries the instrument type name in front, so it needs an instrument whenever it is
        /// read.
        /// </summary>
        public override string Header
        {
            get { return instrumentPrefixTitle(Properties.Resources.AresCalXdCompHeader); }
        }
        public XducerComplCalDoc() : base(true) { }
    }

    public class ToolExpansionCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.ToolExpansion; }
        }
        public override string Title
        {
            get { return Properties.Resources.ToolExpansionCalDoc_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.ToolExpansionCalDoc_Description; }
        }
        public override string Header
        {
            get { 
                // ActiveGeom is read twice, and each read queries the geometry manager again. With
                // a selected geometry named P the header is the resource text followed by " : P";
                // with none it is the resource text alone.
                if(this.ActiveGeom != null)
                    return Properties.Resources.ToolExpansionCalDoc_Header + " : " + this.ActiveGeom.Name; 
                else
                    return Properties.Resources.ToolExpansionCalDoc_Header;
             
            }
        }
        public static System.Drawing.Image DocumentImage
        {
            get { return Properties.Resources.ParallelPlate2; }
        }
        public override System.Drawing.Image Image32
        {
            get { return DocumentImage; }
        }
        public override System.Drawing.Image Image16
        {
            get { return Properties.Resources.Plate2; }
        }
        public ToolExpansionCalDoc() : base(true) { }
    }
    public class ToolMassCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.ToolMass; }
        }
        public override string Title
        {
            get { return Properties.Resources.ToolMassCalDoc_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.ToolMassCalDoc_Description; }
        }
        public override string Header
        {
            get { 
                // Same rule as the tool expansion header: the geometry name is appended only while
                // a geometry is selected.
                if(this.ActiveGeom != null)
                    return Properties.Resources.ToolMassCalDoc_Header + " : " + this.ActiveGeom.Name;
                else
                    return Properties.Resources.ToolMassCalDoc_Header;
            }
        }
        public static System.Drawing.Image DocumentImage
        {
            get { return Properties.Resources.ParallelPlate2; }
        }
        public override System.Drawing.Image Image32
        {
            get { return DocumentImage; }
        }
        public override System.Drawing.Image Image16
        {
            get { return Properties.Resources.Plate2; }
        }
        public ToolMassCalDoc() : base(true) { }
    }

    /// <summary>
    /// Shows dictionary entries. Unlike the calibration documents, it enables the print menu items.
    /// </summary>
    public class TartDictDoc : TartCalBaseDoc
    { // display Tart Dictionary Entries.
        public TartDictDoc() : base(false) { }

        public override AresCalDocType CalType
        {
            get { return AresCalDocType.TartDic; }
        }
        public override string Title
        {
            get { return Properties.Resources.TartDictDoc_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.TartDictDoc_Description; }
        }
        public override string Header
        {
            get { return Properties.Resources.TartDictDoc_Header; }
        }
        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
            bool retVal = false;
            // FilePrint and FilePrintPreview are switched on whatever their prior state, and true
            // is returned for them; any other item is left unchanged and false is returned.
            switch (mi.MenuCmd)
            {
                case "FilePrint":
                case "FilePrintPreview":
					System.Diagnostics.Trace.WriteLine("TweakMenuItem: " + mi.Text);
                    //we want these active for this type of windows
                    mi.Enabled = true;
                    retVal = true;
                    break;
                default:
                    break;
            }

            return retVal;
        }

        public override bool HandleCmd(string command, string options)
        {
            bool retVal = false;
            // FilePrint is reported as handled without further action in this method; every other
            // command, FilePrintPreview included, returns false.
            switch (command)
            {
                case "FilePrint":
                    retVal = true;
                    break;
                default:
                    break;
            }

            return retVal;
        }

        public override IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
        {
            return base.CreateView(document, settings);
        }
    }
}
