/*
 * Lists the ways a frequency list is calculated. The explicit values 0 to 3 fix each member's
 * number.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.DocTabs
{
    enum FreqCalcType { Linear = 0, Log = 1, PathLength = 2, DMATable = 3 };
}
