/*
 * Declares the states of putting calibration settings and the modes of a panel.
 */
using System.Windows.Forms;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink;
using System.Threading;

namespace CalroVex.CommonComponents.TartUI.Forms
{
    public enum PutCalState { Init, PutSettings, Serialize, Done, Timeout, Error };

    public enum ADPanelMode { None, Torque, Force, Disp,
 /// <summary>
 /// Ares, DMA and RSA continue at 4 to 6, directly after Disp at 3.
 /// </summary>
 Ares = 4,
 DMA = 5,
 RSA = 6,}
}
