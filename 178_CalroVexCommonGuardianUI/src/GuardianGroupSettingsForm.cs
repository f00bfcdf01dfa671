using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using CalroVex.Common.GuardianUI.WPF.GroupManager;
using CalroVex.Common.PublicInterfaces.Guardian;

namespace CalroVex.Common.GuardianUI
{
    /// <summary>
    /// Dialog that hosts the group (user level) editor; the editor closes the dialog when its
    /// changes are saved or cancelled.
    /// </summary>
    public class GuardianGroupSettingsForm : Form, ICloseParent
    {
        public GuardianGroupSettingsForm(IGuardian guardian, string title, Dictionary<Guid, string> settingToDisplayString, Form mainFormForPopUps)
        {
            Text = title;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            Width = 900;
            Height = 650;

            var host = new ElementHost
            {
                Dock = DockStyle.Fill,
                Child = new GroupEditing(guardian, settingToDisplayString, this, mainFormForPopUps)
            };
            Controls.Add(host);
        }
    }
}
