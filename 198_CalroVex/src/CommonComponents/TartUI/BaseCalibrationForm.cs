using System.Windows.Forms;

using ActiproSoftware.UIStudio.Dock;

namespace CalroVex.CommonComponents.TartUI
{
}
