/*
 * Declares twelve int X, Y and Z coordinate properties for the reference and sample A to C
 * positions, with change notification through INotifyPropertyChanged. It also declares
 * LocationEnum, which numbers those four positions 0 to 3.
 */
using System.ComponentModel;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.AutoSampler
{
    public enum LocationEnum
    {
        Reference = 0,
        SampleA = 1,
        SampleB = 2,
        SampleC = 3
    }
    /// <summary>
    /// No member takes a LocationEnum, so a caller that picks a position by enum must map it to the
    /// matching X, Y, Z triple itself.
    /// </summary>
    public interface IDscMultiSampleAutoSamplerPositionData : INotifyPropertyChanged
    {
        int MsReferenceX { get; set; }
        int MsReferenceY { get; set; }
        int MsReferenceZ { get; set; }
        int MsSampleAX { get; set; }
        int MsSampleAY { get; set; }
        int MsSampleAZ { get; set; }
        int MsSampleBX { get; set; }
        int MsSampleBY { get; set; }
        int MsSampleBZ { get; set; }
        int MsSampleCX { get; set; }
        int MsSampleCY { get; set; }
        int MsSampleCZ { get; set; }
    }
}
