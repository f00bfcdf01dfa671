/*
 * Defines two enums for a connected-balance weighing row: the weighing sequence a row follows and
 * the step it has reached. Explicit values from zero let them be stored or compared as integers.
 */
using System.Runtime.CompilerServices;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.MercuryDscViewModels
{
    public enum DscConnectedBalanceRowMeasureWorkflowMode
    {
        WeighPanAndSample = 0,
        WeighPanOnly = 1,
        WeighSampleOnly = 2,
        WeighPanAndLidOnly = 3,
        WeighPanLidAndSample = 4,
    }

    public enum DscConnectedBalanceRowMeasureState
    {
        NotMeasured = 0,
        WeighPanAndLid = 1,
        WeighSample = 2,
        PlacePan = 3,
        Complete = 4
    }
}
