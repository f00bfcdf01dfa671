/*
 * Shows the specimen shape and the zeroing controls for an LS1 test section. The constructor
 * builds the zeroing view model on the same event hub and subscribes to seven specimen-data
 * events. Whichever of those events arrives first while no shape view model exists decides which
 * shape view model gets built, and later specimen events are ignored. SetTestCompleted and
 * SetZeroStressStrainMonotonicFlag pass straight through to the zeroing view model, and Refresh
 * pushes change notifications down to the header and the current shape view model. Dispose
 * detaches the same seven handlers that Subscribe attached.
 */
using System;
using System.Windows;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.Mvvm;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeTypes;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel
{
    /// <summary>
    /// Overview
    /// View model for view that will display LS1 shape information
    /// </summary>
    public class ShapeInfoViewModel : UISectionViewModel, IDisposable, ILs1EventHubSubscriber
    {
        //--------------------------------------------------------------------
        #region members
        private readonly ILs1EventHub _ls1EventHub;    //InstrumentGUI eventhub       
        /// <summary>
        /// Null until the first specimen event arrives, then set by whichever handler runs first
        /// and not replaced by later specimen events.
        /// </summary>
        private ShapeTypeViewModel _shapeTypeViewModel;  //geometry shape type
        /// <summary>
        /// Created in the constructor, so SetTestCompleted and SetZeroStressStrainMonotonicFlag can
        /// dereference it without a null check unless a caller later sets the property to null.
        /// </summary>
        private ZeroingStressStrainViewModel _zeroingStressStrainViewModel;        //zero stress/strain
                                                                                   //--------------------------------------------------------------------

        #endregion members

        #region public methods

        /// <summary>
        /// constructor
        /// </summary>
        public ShapeInfoViewModel(ILs1EventHub ls1EventHub)
        {
            // Replaces the header the base constructor already created, then sets its text.
            Header = new StringHeaderViewModel();
            Header.HeaderText = Resources.ShapeInfo;
            // Built from the constructor argument because the field is only assigned on the next
            // line; both view models share the same hub.
            ZeroingStressStrainViewModel = new ZeroingStressStrainViewModel(ls1EventHub);
            _ls1EventHub = ls1EventHub;
            // Subscribe reads _ls1EventHub, so it must run after the field is assigned.
            Subscribe();
        }

        public ShapeTypeViewModel ShapeTypeViewModel
        {
            get { return _shapeTypeViewModel; }
            set { SetProperty(ref _shapeTypeViewModel, value); }
        }

        public ZeroingStressStrainViewModel ZeroingStressStrainViewModel
        {
            get { return _zeroingStressStrainViewModel; }
            set { SetProperty(ref _zeroingStressStrainViewModel, value); }
        }

        
        /// <summary>
        /// Alert VM that experiment is completed
        /// </summary>
        public void SetTestCompleted()
        {
            // Marks only the zeroing section complete; the shape view model is not told.
            ZeroingStressStrainViewModel.SetTestCompleted();
        }

        public void SetZeroStressStrainMonotonicFlag(bool isMonotonicTest)
        {
            // Forwarded to the zeroing view model's IsMonotonicTest; nothing is stored in this
            // class.
            ZeroingStressStrainViewModel.IsMonotonicTest = isMonotonicTest;
        }

        public void Dispose()
        {
            // Detaches the seven specimen handlers so the hub stops calling into this instance.
            Unsubscribe();
        }
        #endregion public methods

        #region ILs1EventHubSubscriber implementation

        /// <summary>
        /// Subscribe to events
        /// </summary>
        public void Subscribe()
        {            
            // Each handler below builds a shape view model only when none exists yet, so the order
            // in which the hub raises these events, not the order of subscription, picks the
            // shape.
            _ls1EventHub.ClampedDualSpecimenDataReceived += _ls1EventHub_ClampedDualSpecimenDataReceived;
            _ls1EventHub.CylindricalSpecimenDataReceived += _ls1EventHub_CylindricalSpecimenDataReceived;
            _ls1EventHub.SpecialGeometrySpecimenDataReceived += _ls1EventHub_SpecialGeometrySpecimenDataReceived;
            _ls1EventHub.RectangularSpecimenDataReceived += _ls1EventHub_RectangularSpecimenDataReceived;
            _ls1EventHub.FourPointBendingSpecimenDataReceived += _ls1EventHub_FourPointBendingSpecimenDataReceived;
            _ls1EventHub.ShearSandwichSpecimenDataReceived += _ls1EventHub_ShearSandwichSpecimenDataReceived;
            _ls1EventHub.ThreePointBendingSpecimenDataReceived += _ls1EventHub_ThreePointBendingSpecimenDataReceived;            
        }

        #endregion ILs1EventHubSubscriber implementation

        public override void Refresh()
        {
            base.Refresh();
            // Assigns the current value back through the setter, which uses SetProperty, before
            // refreshing; when no specimen has arrived yet, the null-conditional call skips the
            // refresh.
            ShapeTypeViewModel = _shapeTypeViewModel;
            ShapeTypeViewModel?.Refresh();
        }

        //--------------------------------------------------------------------        
        /// <summary>
        /// Receives ThreePointBendingSpecimen to initialize ShapeType view.
        /// </summary>
        /// <param name="sender">object that raised the notification</param>        
        private void _ls1EventHub_ThreePointBendingSpecimenDataReceived(object sender, ThreePointBendingSpecimen e)
        {
            // Guard shared by all seven handlers: a second specimen of any type, or a repeat of
            // the same type, leaves the existing shape view model and its data untouched.
            if (ShapeTypeViewModel == null)
            {
                // The hub and the received specimen are passed on to the new shape view model.
                ShapeTypeViewModel = new ThreePointBendingShapeTypeViewModel(_ls1EventHub, e);
            }
        }
        //--------------------------------------------------------------------
        /// <summary>
        /// Receives ShearSandwichSpecimen to initialize ShapeType view.
        /// </summary>
        /// <param name="sender">object that raised the notification</param>        
        private void _ls1EventHub_ShearSandwichSpecimenDataReceived(object sender, ShearSandwichSpecimen e)
        {
            if (ShapeTypeViewModel == null)
            {
                // Same first-wins rule, for a shear sandwich specimen.
                ShapeTypeViewModel = new ShearSandwichShapeTypeViewModel(_ls1EventHub, e);
            }
        }
        //--------------------------------------------------------------------
        /// <summary>
        /// Receives Four point bending specimen to initialize ShapeType view.
        /// </summary>
        /// <param name="sender">object that raised the notification</param>        
        private void _ls1EventHub_FourPointBendingSpecimenDataReceived(object sender, FourPointBendingSpecimen e)
        {
            if (ShapeTypeViewModel == null)
            {
                // Same first-wins rule, for a four point bending specimen.
                ShapeTypeViewModel = new FourPointBendingShapeTypeViewModel(_ls1EventHub, e);
            }
        }
        //--------------------------------------------------------------------
        /// <summary>
        /// Receives rectangular specimen to initialize ShapeType view.
        /// </summary>
        /// <param name="sender">object that raised the notification</param>        
        private void _ls1EventHub_RectangularSpecimenDataReceived(object sender, RectangularSpecimen e)
        {
            if (ShapeTypeViewModel == null)
            {
                // Same first-wins rule, for a rectangular specimen.
                ShapeTypeViewModel = new RectangularShapeTypeViewModel(_ls1EventHub, e);
            }
        }
        //--------------------------------------------------------------------
        /// <summary>
        /// Receives special geometry specimen to initialize ShapeType view.
        /// </summary>
        /// <param name="sender">object that raised the notification</param>        
        private void _ls1EventHub_SpecialGeometrySpecimenDataReceived(object sender, SpecialGeometrySpecimen e)
        {
            if (ShapeTypeViewModel == null)
            {
                // Same first-wins rule, for a special geometry specimen.
                ShapeTypeViewModel = new SpecialGeometryShapeTypeViewModel(_ls1EventHub, e);
            }
        }
        //--------------------------------------------------------------------
        /// <summary>
        /// Receives cylindrical specimen to initialize ShapeType view.
        /// </summary>
        /// <param name="sender">object that raised the notification</param>        
        private void _ls1EventHub_CylindricalSpecimenDataReceived(object sender, CylindricalSpecimen e)
        {
            if (ShapeTypeViewModel == null)
            {
                // Same first-wins rule, for a cylindrical specimen.
                ShapeTypeViewModel = new CylindricalShapeTypeViewModel(_ls1EventHub, e);
            }
        }
        //--------------------------------------------------------------------
        /// <summary>
        /// Receives clamped bending dual specimen to initialize ShapeType view.
        /// </summary>
        /// <param name="sender">object that raised the notification</param>        
        private void _ls1EventHub_ClampedDualSpecimenDataReceived(object sender, ClampedBendingDualSpecimen e)
        {
            if (ShapeTypeViewModel == null)
            {
                // Same first-wins rule, for a clamped bending dual specimen.
                ShapeTypeViewModel = new ClampedBendingDualShapeTypeViewModel(_ls1EventHub, e);
            }
        }
        //--------------------------------------------------------------------
        public void Unsubscribe()
        {
            // Must mirror Subscribe event for event; a handler left attached would keep the hub
            // calling into a disposed instance.
            _ls1EventHub.ClampedDualSpecimenDataReceived -= _ls1EventHub_ClampedDualSpecimenDataReceived;
            _ls1EventHub.CylindricalSpecimenDataReceived -= _ls1EventHub_CylindricalSpecimenDataReceived;
            _ls1EventHub.SpecialGeometrySpecimenDataReceived -= _ls1EventHub_SpecialGeometrySpecimenDataReceived;
            _ls1EventHub.RectangularSpecimenDataReceived -= _ls1EventHub_RectangularSpecimenDataReceived;
            _ls1EventHub.FourPointBendingSpecimenDataReceived -= _ls1EventHub_FourPointBendingSpecimenDataReceived;
            _ls1EventHub.ShearSandwichSpecimenDataReceived -= _ls1EventHub_ShearSandwichSpecimenDataReceived;
            _ls1EventHub.ThreePointBendingSpecimenDataReceived -= _ls1EventHub_ThreePointBendingSpecimenDataReceived;
        }
    }    
}
