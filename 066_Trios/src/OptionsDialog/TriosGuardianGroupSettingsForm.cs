using System;
using System.Collections.Generic;
using CalroVex.Common.GuardianUI;
using CalroVex.Common.PublicInterfaces.Guardian;

namespace Trios.OptionsDialog
{
    /// <summary>
    /// The Guardian user level (group) editor, with TRIOS's main form as the owner of its pop-ups.
    /// </summary>
    public class TriosGuardianGroupSettingsForm : GuardianGroupSettingsForm
    {
        public TriosGuardianGroupSettingsForm(IGuardian guardian, string title, Dictionary<Guid, string> settingToDisplayString)
            : base(guardian, title, settingToDisplayString, EuphylliaAppWrap.Instance.MainForm)
        {
        }
    }
}
