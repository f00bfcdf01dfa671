using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using CalroVex.Utils.PNGLib.Chunks;

namespace CalroVex.Utils.PNGLib
{
  /// <summary>
  /// One frame of an animated PNG: its frame control and the PNG stream that holds its image.
  /// </summary>
  public class Frame
  {
    private readonly byte[] _pngData;
    private Bitmap _image;

    internal Frame(fcTLChunk control, byte[] pngData)
    {
      fcTLChunk = control;
      _pngData = pngData;
    }

    public fcTLChunk fcTLChunk { get; private set; }

    /// <summary>
    /// How long the frame is shown, in milliseconds.
    /// </summary>
    public int MillisecondDelayTime
    {
      get
      {
        int den = fcTLChunk.DelayDen == 0 ? 100 : fcTLChunk.DelayDen;
        return (int)((long)fcTLChunk.DelayNum * 1000 / den);
      }
    }

    /// <summary>
    /// The frame's image, decoded on first use.
    /// </summary>
    public Image GetImage()
    {
      if (_image == null)
      {
        using (var stream = new MemoryStream(_pngData))
        using (var decoded = new Bitmap(stream))
        {
          _image = new Bitmap(decoded);
        }
      }

      return _image;
    }
  }
}
