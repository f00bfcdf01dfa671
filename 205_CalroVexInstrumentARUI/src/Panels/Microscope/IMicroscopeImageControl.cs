using System;
using System.Drawing;

namespace CalroVex.InstrumentARUI.Panels.Microscope
{
    /// <summary>
    /// A control showing a microscope image, with zoom, the measuring overlay and its line
    /// settings. Recorded files are played back in it as well.
    /// </summary>
    public interface IMicroscopeImageControl : IPlaybackImageControl
    {
        Image Image { get; }

        double ObjectiveCalibration { get; set; }

        MicroscopeDrawOverlay Overlay { get; set; }

        Color LineColor { get; set; }

        int LineWidth { get; set; }

        bool IsZoomed { get; }

        bool IsZooming { get; }

        event EventHandler StartPositionSetChanged;

        event EventHandler ZoomChanged;

        void StartZoom();

        void EndZoom();
    }
}
