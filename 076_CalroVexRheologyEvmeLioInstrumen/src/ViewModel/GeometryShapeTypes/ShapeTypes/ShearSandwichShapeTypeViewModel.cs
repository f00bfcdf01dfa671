using CalroVex.Rheology.EvmeLio.ElectroForceData;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeParameters;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeTypes;

/// <summary>
/// Shape-type view model for shear sandwich specimens, holding length, thickness, width and a
/// direction shown as text.
/// </summary>
public class ShearSandwichShapeTypeViewModel : ShapeTypeViewModel
{
    public override ShapeTypeEnum ShapeType => ShapeTypeEnum.ShearSandwich;

    /// <summary>
    /// Parameters are created and filled before Subscribe so that hub events always find the
    /// parameters view model already set.
    /// </summary>
    public ShearSandwichShapeTypeViewModel(ILs1EventHub ls1EventHub, ShearSandwichSpecimen e) : base(ls1EventHub)
    {
        ParametersViewModel = new ShearSandwichShapeTypeParametersViewModel();
        ShapeTypeText = Resources.ShearSandwich;
        OnShearSandwichSpecimenDataReceived(this, e);
        Subscribe();
    }

    public override void Subscribe()
    {
        base.Subscribe();
        _ls1EventHub.ShearSandwichSpecimenDataReceived += OnShearSandwichSpecimenDataReceived;
    }

    public override void Unsubscribe()
    {
        base.Unsubscribe();
        _ls1EventHub.ShearSandwichSpecimenDataReceived -= OnShearSandwichSpecimenDataReceived;
    }

    private void OnShearSandwichSpecimenDataReceived(object sender, ShearSandwichSpecimen e)
    {
        if (ParametersViewModel is ShearSandwichShapeTypeParametersViewModel viewModel)
        {
            viewModel.Length = e.Length;
            viewModel.Thickness = e.Thickness;
            viewModel.Width = e.Width;
            // The cast to Specimen selects the base-class Direction member. The value is stored as
            // its ToString text, so the parameters keep a display string and not the typed value.
            viewModel.Direction = ((Specimen)e).Direction.ToString();
        }
    }
}
