/*
 * Shows the thickness, length, width and direction of a rectangular specimen and keeps them
 * current from the hub's rectangular specimen event. The constructor sets the parameters view
 * model, applies the specimen it receives by calling the handler directly, and then subscribes.
 * Calling Subscribe before the parameters exist would throw in the base class.
 */
using CalroVex.Rheology.EvmeLio.ElectroForceData;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeParameters;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeTypes
{
  public class RectangularShapeTypeViewModel : ShapeTypeViewModel
  {
    public override ShapeTypeEnum ShapeType
    {
      get { return ShapeTypeEnum.Rectangular; }
    }
    public RectangularShapeTypeViewModel(ILs1EventHub ls1EventHub, RectangularSpecimen e) : base(ls1EventHub)
    {
      ParametersViewModel = new RectangularShapeTypeParametersViewModel();
      ShapeTypeText = Resources.Rectangular;
      OnRectangularSpecimenDataReceived(this, e);
      Subscribe();
    }
    public override void Subscribe()
    {
      base.Subscribe();
      _ls1EventHub.RectangularSpecimenDataReceived += OnRectangularSpecimenDataReceived;
    }

    public override void Unsubscribe()
    {
      base.Unsubscribe();
      _ls1EventHub.RectangularSpecimenDataReceived -= OnRectangularSpecimenDataReceived;
    }
    private void OnRectangularSpecimenDataReceived(object sender, RectangularSpecimen e)
    {
      if (ParametersViewModel is RectangularShapeTypeParametersViewModel vm)
      {
        vm.Thickness = e.Thickness;
        vm.Length = e.Length;
        vm.Width = e.Width;
        // Direction comes from the Specimen base type and is stored as text.
        vm.Direction = ((Specimen)e).Direction.ToString();        
      }
    }
  }
}
