/*
 * Lists table kinds: upper tool, lower tool, mid-air, Peltier and immersion. UpperTool is value 0.
 */
using System.Windows.Forms;

using CalroVex;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.ISLCode.BinOp;
using CalroVex.ISLCode.BaseOp;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    enum tempTableType {UpperTool, LowerTool, MidAir, Peltier, Immersion};
}
