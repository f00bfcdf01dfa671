/*
 * Shows the parameters of a clamped bending dual specimen and keeps them current from the event
 * hub. The constructor installs a matching parameters view model. It then fills that view model
 * from the given specimen by calling the same handler the hub triggers later. It subscribes only
 * after that, because the base Subscribe hooks the parameters view model's change event.
 */
using CalroVex.Rheology.EvmeLio.ElectroForceData;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeParameters;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeTypes
{
  public class ClampedBendingDualShapeTypeViewModel : ShapeTypeViewModel
  {
    public override ShapeTypeEnum ShapeType { get { return ShapeTypeEnum.ClampedBendingDual; } }

    public ClampedBendingDualShapeTypeViewModel(ILs1EventHub ls1EventHub, ClampedBendingDualSpecimen e) : base(ls1EventHub)
    {
      ParametersViewModel = new ClampedBendingDualShapeTypeParametersViewModel();
      ShapeTypeText = Resources.ClampedBendingDual;
      OnClampedDualSpecimenDataReceived(this, e);
      Subscribe();
    }

    public override void Subscribe()
    {
      base.Subscribe();
      _ls1EventHub.ClampedDualSpecimenDataReceived += OnClampedDualSpecimenDataReceived;
    }

    public override void Unsubscribe()
    {
      base.Unsubscribe();
      _ls1EventHub.ClampedDualSpecimenDataReceived -= OnClampedDualSpecimenDataReceived;

    }
    private void OnClampedDualSpecimenDataReceived(object sender, ClampedBendingDualSpecimen e)
    {
      // The pattern match skips the update when ParametersViewModel has been replaced by another
      // type.
      if (ParametersViewModel is ClampedBendingDualShapeTypeParametersViewModel vm)
      {
        vm.PoissonsRatio = e.PoissonRatio;
        vm.Width = e.Width;
        vm.Length = e.Length;
        // Direction is read through the Specimen base type and stored as its string form.
        vm.Direction = ((Specimen)e).Direction.ToString();
        vm.Thickness = e.Thickness;
      }
    }
  }
}
