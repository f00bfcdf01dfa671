namespace CalroVex.Utils.PNGLib.Chunks
{
  /// <summary>
  /// The frame control chunk of an animated PNG: where a frame is drawn, for how long it is
  /// shown and how it is disposed of and blended.
  /// </summary>
  public class fcTLChunk
  {
    public uint SequenceNumber { get; internal set; }

    public uint Width { get; internal set; }

    public uint Height { get; internal set; }

    public uint XOffset { get; internal set; }

    public uint YOffset { get; internal set; }

    /// <summary>
    /// Numerator of the delay in seconds.
    /// </summary>
    public ushort DelayNum { get; internal set; }

    /// <summary>
    /// Denominator of the delay in seconds; 0 stands for 100.
    /// </summary>
    public ushort DelayDen { get; internal set; }

    public DisposeOps DisposeOp { get; internal set; }

    public BlendOps BlendOp { get; internal set; }
  }
}
