/*
 * Shows the parameters of a four-point bending specimen and keeps them current from the hub's
 * four-point bending specimen event. Construction follows the order the base class needs. The
 * parameters view model is assigned first, the given specimen is applied through the event
 * handler, and Subscribe runs last so the base can hook the parameters' change event.
 */
using CalroVex.Rheology.EvmeLio.ElectroForceData;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeParameters;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeTypes
{
  public class FourPointBendingShapeTypeViewModel : ShapeTypeViewModel
  {
    public override ShapeTypeEnum ShapeType { get { return ShapeTypeEnum.FourPointBending; } }

    public FourPointBendingShapeTypeViewModel(ILs1EventHub ls1EventHub, FourPointBendingSpecimen e) : base(ls1EventHub)
    {
      ParametersViewModel = new FourPointBendingShapeTypeParametersViewModel();
      ShapeTypeText = Resources.FourPointBending;
      OnFourPointBendingSpecimenDataReceived(this, e);
      Subscribe();
    }
    public override void Subscribe()
    {
      base.Subscribe();
      _ls1EventHub.FourPointBendingSpecimenDataReceived += OnFourPointBendingSpecimenDataReceived;
    }

    public override void Unsubscribe()
    {
      base.Unsubscribe();
      _ls1EventHub.FourPointBendingSpecimenDataReceived -= OnFourPointBendingSpecimenDataReceived;
    }
    private void OnFourPointBendingSpecimenDataReceived(object sender, FourPointBendingSpecimen e)
    {
      // If ParametersViewModel holds any other type, the incoming data is dropped.
      if (ParametersViewModel is FourPointBendingShapeTypeParametersViewModel vm)
      {
        vm.Thickness = e.Thickness;
        // The specimen's first length goes into the shared Length property and its second length
        // into Length2.
        vm.Length = e.Length1;
        vm.Length2 = e.Length2;
        vm.Width = e.Width;
      }
    }
  }
}
