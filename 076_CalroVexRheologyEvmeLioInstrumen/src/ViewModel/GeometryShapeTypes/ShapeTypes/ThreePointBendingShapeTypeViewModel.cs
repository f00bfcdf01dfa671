using CalroVex.Rheology.EvmeLio.ElectroForceData;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeParameters;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeTypes;

/// <summary>
/// Shape-type view model for three-point bending specimens: length, thickness, width and Poisson's
/// ratio come from the instrument.
/// </summary>
public class ThreePointBendingShapeTypeViewModel : ShapeTypeViewModel
{
    public override ShapeTypeEnum ShapeType => ShapeTypeEnum.ThreePointBending;

    /// <summary>
    /// Parameters are created and filled before subscribing; otherwise an event arriving during
    /// construction would find no parameters view model to write into.
    /// </summary>
    public ThreePointBendingShapeTypeViewModel(ILs1EventHub ls1EventHub, ThreePointBendingSpecimen e) : base(ls1EventHub)
    {
        ParametersViewModel = new ThreePointBendingShapeTypeParametersViewModel();
        ShapeTypeText = Resources.ThreePointBending;
        OnThreePointBendingSpecimenDataReceived(this, e);
        Subscribe();
    }

    public override void Subscribe()
    {
        base.Subscribe();
        _ls1EventHub.ThreePointBendingSpecimenDataReceived += OnThreePointBendingSpecimenDataReceived;
    }

    public override void Unsubscribe()
    {
        base.Unsubscribe();
        _ls1EventHub.ThreePointBendingSpecimenDataReceived -= OnThreePointBendingSpecimenDataReceived;
    }

    /// <summary>
    /// Each assignment goes through SetProperty, so bound fields refresh and re-run validation, and
    /// every field that passes validation reports the specimen data again.
    /// </summary>
    private void OnThreePointBendingSpecimenDataReceived(object sender, ThreePointBendingSpecimen e)
    {
        if (ParametersViewModel is ThreePointBendingShapeTypeParametersViewModel viewModel)
        {
            viewModel.Length = e.Length;
            viewModel.Thickness = e.Thickness;
            viewModel.Width = e.Width;
            viewModel.PoissonsRatio = e.PoissonRatio;
        }
    }
}
