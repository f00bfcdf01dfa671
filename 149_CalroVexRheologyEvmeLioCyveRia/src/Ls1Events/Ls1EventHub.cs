/*
 * Takes composite test records and fans them out as strongly typed events, with the hub itself as
 * sender. HandleData and HandleTestSetup split a record apart and route each piece in turn. The
 * specimen is matched by concrete type in HandleSpecimen. Enabled monotonic steps go through
 * HandleMonotonicTestSteps. Then come the test type and either the block-wave setup or the single
 * waveform step and its setup. The one piece of state is _experimentStepIndex, which lets
 * HandleData raise a step change only when the index moves. The remaining Raise methods forward
 * their argument straight to one event, and subscribers run synchronously on the calling thread in
 * subscription order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.Common.CachedDataGraph;
using CalroVex.Common.CachedDataGraph.GraphDataProvider;
using CalroVex.Rheology.EvmeLio.ElectroForceData;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1EventArgs;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;

/// <summary>
/// Best for documentation:
/// https://learn.microsoft.com/en-us/dotnet/standard/events/how-to-raise-and-consume-events
/// 
/// </summary>
public class Ls1EventHub : ILs1EventHub
{
    /// <summary>
    /// Last step index passed to HandleTestStepChange and the only field this class writes. It
    /// starts at 0, so a first HandleData record with StepIndex 0 raises no
    /// ExperimentStepChangeReceived. HandleTestSetup never reads or updates it.
    /// </summary>
    private int _experimentStepIndex;

    /// <inheritdoc />
    public event EventHandler<ClampedBendingDualSpecimen>? ClampedDualSpecimenDataReceived;

    /// <inheritdoc />
    public event EventHandler<CylindricalSpecimen>? CylindricalSpecimenDataReceived;

    /// <inheritdoc />
    public event EventHandler<FourPointBendingSpecimen>? FourPointBendingSpecimenDataReceived;

    /// <inheritdoc />
    public event EventHandler<RectangularSpecimen>? RectangularSpecimenDataReceived;

    /// <inheritdoc />
    public event EventHandler<ShearSandwichSpecimen>? ShearSandwichSpecimenDataReceived;

    /// <inheritdoc />
    public event EventHandler<SpecialGeometrySpecimen>? SpecialGeometrySpecimenDataReceived;

    /// <inheritdoc />
    public event EventHandler<ThreePointBendingSpecimen>? ThreePointBendingSpecimenDataReceived;

    /// <inheritdoc />
    public event EventHandler<MonotonicPreloadStep>? MonotonicPreloadStepReceived;

    /// <inheritdoc />
    public event EventHandler<MonotonicPrecycleStep>? MonotonicPrecycleStepReceived;

    /// <inheritdoc />
    public event EventHandler<MonotonicTemperatureSoakStep>? MonotonicTemperatureSoakStepReceived;

    /// <inheritdoc />
    public event EventHandler<MonotonicTestStep>? MonotonicTestStepReceived;

    /// <inheritdoc />
    public event EventHandler<int>? ExperimentStepChangeReceived;

    /// <inheritdoc />
    public event EventHandler<Ls1TestType>? TestTypeReceived;

    /// <inheritdoc />
    public event EventHandler<WaveformData>? WaveformStepReceived;

    /// <inheritdoc />
    public event EventHandler<WaveformSetup>? WaveformSetupDataReceived;

    /// <inheritdoc />
    public event EventHandler? TestCompleted;

    /// <inheritdoc />
    public event EventHandler<StressStrainConstantEventArgs>? StressStrainConstantsChanged;

    /// <inheritdoc />
    public event EventHandler<SpecimenParameterEventArgs>? SpecimenParametersChanged;

    /// <inheritdoc />
    public event EventHandler<double>? ZeroDisplacementOffsetChanged;

    /// <inheritdoc />
    public event EventHandler<double>? ZeroStrainOffsetChanged;

    /// <inheritdoc />
    public event EventHandler<CancelEventArgs>? ZeroStressAdjustmentAboutToBeChanged;

    /// <inheritdoc />
    public event EventHandler<double>? ZeroStressAdjustmentChanged;

    /// <inheritdoc />
    public event EventHandler<CancelEventArgs>? ZeroStrainAdjustmentAboutToBeChanged;

    /// <inheritdoc />
    public event EventHandler<double>? ZeroStrainAdjustmentChanged;

    /// <inheritdoc />
    public event EventHandler<Ls1Data>? Ls1DataReceived;

    /// <inheritdoc />
    public event EventHandler<ILs1GraphDataProvider>? Ls1GraphDataProviderChanged;

    /// <inheritdoc />
    public event EventHandler? Ls1DataLoadCompleted;

    /// <inheritdoc />
    public event EventHandler<Guid>? UiRequestDataProvider;

    /// <inheritdoc />
    public event EventHandler<IEnumerable<GraphDataPoint>>? PointDataCollectionReady;

    /// <inheritdoc />
    public event EventHandler<GraphDataPoint>? PointDataReady;

    /// <inheritdoc />
    public event EventHandler<(string AppDocTitle, Guid AppDocId)>? ActiveDocumentChanged;

    /// <inheritdoc />
    public event EventHandler? ActiveDocumentChangedFromUi;

    /// <inheritdoc />
    public event EventHandler<IEnumerable<(BlockSetup BlockSetup, DataAcqSetupBlockWave DataAcqSetup)>>? BlockWaveDataReceived;

    /// <inheritdoc />
    public event EventHandler<ReductionEventArgs>? ReductionSettingsChanged;

    /// <inheritdoc />
    public event EventHandler<long>? ReductionOriginalFileSizeChanged;

    /// <inheritdoc />
    public event EventHandler<long>? ReductionTotalCycleCountChanged;

    /// <inheritdoc />
    public event EventHandler<long>? ReductionOutputFilesSizeChanged;

    /// <inheritdoc />
    public event EventHandler<long>? ReductionExportFileSizeUpdated;

    /// <inheritdoc />
    public event EventHandler? ReductionFileExportCancelled;

    /// <inheritdoc />
    public event EventHandler? ApplyReductionSettings;

    /// <inheritdoc />
    public event EventHandler<StressStrainSignalTypeEventArgs>? StressStrainSignalTypeChanged;

    /// <inheritdoc />
    public event EventHandler<bool>? StressStrainHasMultipleSignals;

    /// <inheritdoc />
    public event EventHandler<ControlChannelType>? BlockWaveformControlChannelTypeChanged;

    /// <inheritdoc />
    public void RaiseStressStrainConstantsChangedEvent( double stress, double strain )
    {
        // Packs both values into one args object. The null-conditional invoke makes every Raise
        // method a no-op when nothing is subscribed.
        StressStrainConstantsChanged?.Invoke( this, new StressStrainConstantEventArgs( stress, strain ) );
    }

    /// <inheritdoc />
    public void RaiseSpecimenParametersChangedEvent( ShapeTypeEnum shapeType, double width = 0.0, double thickness = 0.0, double length = 0.0, double diameter = 0.0 )
    {
        // The args constructor receives length first, then width, thickness and diameter, with the
        // last four arguments left at default. For example, width 10 and length 50 reach it as
        // (shapeType, 50, 10, 0, 0, default, default, default, default).
        SpecimenParametersChanged?.Invoke( this, new SpecimenParameterEventArgs( shapeType, length, width, thickness, diameter, default, default, default, default ) );
    }

    /// <inheritdoc />
    public void HandleData( Ls1Data data )
    {
        // Pieces are dispatched in a fixed order: specimen, monotonic steps, step change, test
        // type, then waveform. Subscribers to several events therefore see them in that sequence
        // for a single record.
        if( data.Specimen is not null )
        {
            HandleSpecimen( data.Specimen );
        }

        if( data.MonotonicTest is not null )
        {
            HandleMonotonicTestSteps( data.MonotonicTest );
        }

        // Deduplicates step changes against the stored index. If the stored index is 2, a record
        // with StepIndex 2 raises nothing, while StepIndex 3 calls HandleTestStepChange(3), which
        // stores 3 and raises the event with 3.
        if( data.StepIndex != _experimentStepIndex )
        {
            HandleTestStepChange( data.StepIndex );
        }

        // TestType is nullable on this record, so the test-type event fires only when a value is
        // present. It fires even if the value matches the previous one.
        if( data.TestType is not null )
        {
            HandleTestTypeChange( data.TestType.Value );
        }

        // The block-wave path wins when both conditions hold. If IsBlockWaveform is true but
        // BlockWaveformSettings is null, control falls to the single-waveform branch, which still
        // raises events when WaveformData is present.
        if( data.IsBlockWaveform && data.BlockWaveformSettings is not null )
        {
            HandleBlockWaveSetupRecevied( data.BlockWaveformSettings );
        }
        else
        {
            WaveformSetup setup = default;
            if( data.WaveformData is not null )
            {
                // The step event is raised before the setup is extracted, so step subscribers
                // always run before any setup subscriber for the same record.
                WaveformStepReceived?.Invoke( this, data.WaveformData );

                // The default value of setup is discarded unless TryGetWaveformSetup returns true.
                // Only then is WaveformSetupDataReceived raised, so a waveform without an
                // extractable setup produces just the step event.
                if( data.WaveformData.TryGetWaveformSetup( out setup ) )
                {
                    WaveformSetupDataReceived?.Invoke( this, setup );
                }
            }
        }
    }

    /// <inheritdoc />
    public void HandleTestSetup( ApexTestSetup data )
    {
        // Mirrors HandleData with three differences. The step index is never compared or stored.
        // TestType is not nullable here, so TestTypeReceived always fires. Waveform events are
        // gated on the test type.
        if( data.Specimen is not null )
        {
            HandleSpecimen( data.Specimen );
        }

        if( data.MonotonicTest is not null )
        {
            HandleMonotonicTestSteps( data.MonotonicTest );
        }

        HandleTestTypeChange( data.TestType );

        // For a StartUp test type, specimen, monotonic and test-type events are still raised, but
        // neither block-wave nor waveform events are.
        if( data.TestType != Ls1TestType.StartUp )
        {
            if( data.IsBlockWaveform && data.BlockWaveformSettings is not null )
            {
                HandleBlockWaveSetupRecevied( data.BlockWaveformSettings );
            }
            else
            {
                WaveformSetup setup = default;
                if( data.WaveformData is not null )
                {
                    WaveformStepReceived?.Invoke( this, data.WaveformData );
                    if( data.WaveformData.TryGetWaveformSetup( out setup ) )
                    {
                        WaveformSetupDataReceived?.Invoke( this, setup );
                    };
                }
            }
        }
    }

    /// <inheritdoc />
    public void HandleTestStepChange( int stepId )
    {
        // The index is stored before invoking, so a handler that re-enters HandleData compares the
        // incoming record against the new index rather than the old one.
        _experimentStepIndex = stepId;
        ExperimentStepChangeReceived?.Invoke( this, _experimentStepIndex );
    }

    /// <inheritdoc />
    public void HandleTestTypeChange( Ls1TestType testType )
    {
        // Raised on every call with no comparison to earlier values, unlike the step index, which
        // is filtered in HandleData.
        TestTypeReceived?.Invoke( this, testType );
    }
    /// <inheritdoc />
    public void HandleBlockWaveSetupRecevied( List<(BlockSetup BlockSetup, DataAcqSetupBlockWave DataAcqSetup)> waveformSetupData )
    {
        // Forwards the caller's list instance unchanged as an IEnumerable. Subscribers share that
        // same list object with the caller.
        RaiseBlockWaveSetupReceived( waveformSetupData );
    }

    /// <inheritdoc/>
    public void CompleteTest()
    {
        // Only raises TestCompleted with EventArgs.Empty. No state is reset, so
        // _experimentStepIndex keeps its last value into the next test.
        TestCompleted?.Invoke( this, EventArgs.Empty );
    }

    /// <inheritdoc />
    public void HandleMonotonicTestSteps( MonotonicTest monotonicData )
    {
        // Preload, soak and precycle steps are forwarded only when present and IsEnabled() returns
        // true. The order is preload, soak, precycle, then the test step.
        if( monotonicData.PreloadStep is not null && monotonicData.PreloadStep.IsEnabled() )
        {
            MonotonicPreloadStepReceived?.Invoke( this, monotonicData.PreloadStep );
        }

        if( monotonicData.SoakStep is not null && monotonicData.SoakStep.IsEnabled() )
        {
            MonotonicTemperatureSoakStepReceived?.Invoke( this, monotonicData.SoakStep );
        }

        if( monotonicData.PrecycleStep is not null && monotonicData.PrecycleStep.IsEnabled() )
        {
            MonotonicPrecycleStepReceived?.Invoke( this, monotonicData.PrecycleStep );
        }

        // The test step has no IsEnabled check and is forwarded whenever it is non-null.
        if( monotonicData.TestStep is not null )
        {
            MonotonicTestStepReceived?.Invoke( this, monotonicData.TestStep );
        }
    }

    /// <inheritdoc />
    public void HandleSpecimen( Specimen specimenData )
    {
        // Types are tested in this sequence, and each branch returns after raising its event, so
        // at most one specimen event fires per call. An object matching more than one of these
        // types is reported only by the earliest matching check. A Specimen matching none raises
        // nothing.
        if( specimenData is ClampedBendingDualSpecimen clampedDualSpecimen )
        {
            ClampedDualSpecimenDataReceived?.Invoke( this, clampedDualSpecimen );
            return;
        }

        if( specimenData is CylindricalSpecimen cylinderSpecimen )
        {
            CylindricalSpecimenDataReceived?.Invoke( this, cylinderSpecimen );
            return;
        }

        if( specimenData is FourPointBendingSpecimen fourPointBendingSpecimen )
        {
            FourPointBendingSpecimenDataReceived?.Invoke( this, fourPointBendingSpecimen );
            return;
        }

        if( specimenData is RectangularSpecimen rectangularSpecimen )
        {
            RectangularSpecimenDataReceived?.Invoke( this, rectangularSpecimen );
            return;
        }

        if( specimenData is ShearSandwichSpecimen shearSandwichSpecimen )
        {
            ShearSandwichSpecimenDataReceived?.Invoke( this, shearSandwichSpecimen );
            return;
        }

        if( specimenData is SpecialGeometrySpecimen specialGeometrySpecimen )
        {
            SpecialGeometrySpecimenDataReceived?.Invoke( this, specialGeometrySpecimen );
            return;
        }

        if( specimenData is ThreePointBendingSpecimen threePointBendingSpecimen )
        {
            ThreePointBendingSpecimenDataReceived?.Invoke( this, threePointBendingSpecimen );
            return;
        }
    }

    /// <inheritdoc />
    public void RaiseSpecimenParametersChangedEvent( SpecimenParameterEventArgs e )
    {
        // Unlike the overload that builds its own args, this forwards the caller's args object
        // as-is, so every field the caller set reaches subscribers.
        SpecimenParametersChanged?.Invoke( this, e );
    }

    /// <inheritdoc />
    public void RaiseZeroDisplacementOffsetChanged( double zeroDisplacementOffset )
    {
        ZeroDisplacementOffsetChanged?.Invoke( this, zeroDisplacementOffset );
    }

    /// <inheritdoc />
    public void RaiseZeroStrainOffsetChanged( double zeroStrainOffset )
    {
        ZeroStrainOffsetChanged?.Invoke( this, zeroStrainOffset );
    }

    /// <inheritdoc />
    public void RaiseZeroStressAdjustmentAboutToBeChanged( CancelEventArgs e )
    {
        // The same CancelEventArgs instance goes to every handler in turn. A handler sees Cancel
        // as set by earlier handlers, and the caller can read e.Cancel after this returns.
        ZeroStressAdjustmentAboutToBeChanged?.Invoke( this, e );
    }

    /// <inheritdoc />
    public void RaiseZeroStressAdjustmentChanged( double zeroStressAdjustment )
    {
        ZeroStressAdjustmentChanged?.Invoke( this, zeroStressAdjustment );
    }

    /// <inheritdoc />
    public void RaiseZeroStrainAdjustmentAboutToBeChanged( CancelEventArgs e )
    {
        // Same shared CancelEventArgs behaviour as the stress variant: all handlers and the caller
        // observe one Cancel flag.
        ZeroStrainAdjustmentAboutToBeChanged?.Invoke( this, e );
    }

    /// <inheritdoc />
    public void RaiseZeroStrainAdjustmentChanged( double zeroStrainAdjustment )
    {
        ZeroStrainAdjustmentChanged?.Invoke( this, zeroStrainAdjustment );
    }

    ///<inheritdoc/>
    public void RaiseDataReceived( Ls1Data dataBlock )
    {
        // Only forwards the block to Ls1DataReceived. It does not call HandleData, so specimen,
        // step, type and waveform events need a separate HandleData call.
        Ls1DataReceived?.Invoke( this, dataBlock );
    }

    /// <inheritdoc/>
    public void RaiseLs1GraphDataProviderChanged( ILs1GraphDataProvider dataProvider )
    {
        Ls1GraphDataProviderChanged?.Invoke( this, dataProvider );
    }

    /// <inheritdoc/>
    public void RaiseLs1GraphDataLoadCompleted()
    {
        Ls1DataLoadCompleted?.Invoke( this, EventArgs.Empty );
    }

    /// <inheritdoc/>
    public void RaiseUiRequestDataProvider( Guid appDocId )
    {
        // The document Guid itself is the event argument, and nothing is returned to the caller
        // from this method.
        UiRequestDataProvider?.Invoke( this, appDocId );
    }

    /// <inheritdoc/>
    public void RaisePointDataCollectionReady( IEnumerable<GraphDataPoint> points )
    {
        PointDataCollectionReady?.Invoke( this, points );
    }

    /// <inheritdoc/>
    public void RaisePointDataReady( GraphDataPoint point )
    {
        PointDataReady?.Invoke( this, point );
    }

    /// <inheritdoc/>
    public void RaiseActiveDocumentChanged( (string AppDocTitle, Guid AppDocId) info )
    {
        // The title and id travel together as one value tuple, so subscribers receive both in a
        // single event.
        ActiveDocumentChanged?.Invoke( this, info );
    }

    /// <inheritdoc/>
    public void RaiseActiveDocumentChangedFromUi()
    {
        ActiveDocumentChangedFromUi?.Invoke( this, EventArgs.Empty );
    }

    /// <inheritdoc/>
    public void RaiseBlockWaveSetupReceived( IEnumerable<(BlockSetup BlockSetup, DataAcqSetupBlockWave DataAcqSetup)> blockWaveSetupData )
    {
        // Shared sink for HandleBlockWaveSetupRecevied and for direct callers. Both paths reach
        // the same BlockWaveDataReceived subscribers.
        BlockWaveDataReceived?.Invoke( this, blockWaveSetupData );
    }

    /// <inheritdoc/>
    public void RaiseReductionSettingsChanged( ReductionEventArgs e )
    {
        ReductionSettingsChanged?.Invoke( this, e );
    }

    /// <inheritdoc/>
    public void RaiseOriginalFileSizeChanged( long fileSize )
    {
        // The method and event names differ: this raises ReductionOriginalFileSizeChanged.
        ReductionOriginalFileSizeChanged?.Invoke( this, fileSize );
    }

    /// <inheritdoc/>
    public void RaiseTotalCycleCountChanged( long cycleCount )
    {
        // Raises ReductionTotalCycleCountChanged with the count passed through unchanged as a
        // long.
        ReductionTotalCycleCountChanged?.Invoke( this, cycleCount );
    }

    /// <inheritdoc/>
    public void RaiseReductionFileSizeOutputChanged( long fileSize )
    {
        // The names differ here too: this raises ReductionOutputFilesSizeChanged.
        ReductionOutputFilesSizeChanged?.Invoke( this, fileSize );
    }

    /// <inheritdoc/>
    public void RaiseReductionExportFileSizeUpdated( long fileSize )
    {
        // Passes the updated export size straight through as the event argument.
        ReductionExportFileSizeUpdated?.Invoke( this, fileSize );
    }

    /// <inheritdoc/>
    public void RaiseReductionFileExportCancelled()
    {
        // Carries no data: subscribers get EventArgs.Empty and only learn that the export was
        // cancelled.
        ReductionFileExportCancelled?.Invoke( this, EventArgs.Empty );
    }

    /// <inheritdoc/>
    public void RaiseApplyReductionSettings()
    {
        // Also carries EventArgs.Empty. Subscribers must read the settings themselves, since none
        // are passed with this event.
        ApplyReductionSettings?.Invoke( this, EventArgs.Empty );
    }

    /// <inheritdoc />
    public void RaiseStressStrainSignalTypeChanged( StressStrainSignalTypeEventArgs e )
    {
        StressStrainSignalTypeChanged?.Invoke( this, e );
    }

    /// <inheritdoc />
    public void RaiseStressStrainHasMultipleSignals( bool hasMultipleSignals )
    {
        // The boolean flag is the whole event argument, so subscribers see true or false as
        // passed, with no stored copy kept here.
        StressStrainHasMultipleSignals?.Invoke( this, hasMultipleSignals );
    }

    /// <inheritdoc />
    public void RaiseBlockWaveformControlChannelTypeChanged( ControlChannelType controlChannelType )
    {
        // Forwards the control channel type unchanged. No earlier value is remembered, so repeated
        // calls with the same type raise the event again.
        BlockWaveformControlChannelTypeChanged?.Invoke( this, controlChannelType );
    }
}
