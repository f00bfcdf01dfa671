using System;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Guardian;

namespace CalroVex.Asphalt.Panels
{
    /// <summary>
    /// Ties a main-menu button to the conditions under which it is offered: whether it needs the
    /// instrument online, and the Guardian setting (empty for none) the user must have enabled.
    /// The button's Tag names its activity.
    /// </summary>
    internal class ActivityControlHelper
    {
        private readonly bool _requiresOnline;
        private readonly string _guardianSetting;

        public ActivityControlHelper(Control control, bool requiresOnline, string guardianSetting)
        {
            Control = control;
            _requiresOnline = requiresOnline;
            _guardianSetting = guardianSetting;
        }

        public Control Control { get; }

        /// <summary>
        /// False while offline for a button that needs the instrument; otherwise true unless an
        /// active Guardian denies the button's setting to the current user.
        /// </summary>
        public bool GetIsAvailable(bool isOnline)
        {
            if (_requiresOnline && !isOnline)
            {
                return false;
            }

            if (string.IsNullOrEmpty(_guardianSetting))
            {
                return true;
            }

            IGuardian guardian = AsphaltApp.Instance.Guardian;
            return guardian == null || !guardian.Active || guardian.CurrentUser.IsEnabled(_guardianSetting);
        }

        /// <summary>
        /// The activity named by the control's Tag.
        /// </summary>
        public static AsphaltAdd.AsphaltActivityType GetActivityFromControl(Control control)
        {
            return (AsphaltAdd.AsphaltActivityType)Enum.Parse(typeof(AsphaltAdd.AsphaltActivityType), (string)control.Tag);
        }
    }
}
