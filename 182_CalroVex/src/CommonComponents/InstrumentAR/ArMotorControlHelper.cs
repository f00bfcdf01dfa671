using System;

using System.Diagnostics;

using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Helper class for the clojure generated results and experiments
    /// </summary>
    public static class ArMotorControlHelper
    {
        /// <summary>
        /// Translates the command to a motor control enum
        /// </summary>
        /// <param name="tag">The motor control tag from the experiment</param>
        /// <returns>Returns the MotorControlCommand</returns>
        public static MotorControlCommand GetCommandFromTag(this string tag)
        {
            // Stays None when the tag is null or does not name a member, so callers get None
            // rather than an exception for an unsupported tag.
            MotorControlCommand result = MotorControlCommand.None;
            try
            {
                CheckParameter.ForNull(tag);
                // Enum.Parse is case-sensitive here and also accepts numeric strings, so a tag
                // such as "3" maps to whatever value 3 is.
                result = (MotorControlCommand)Enum.Parse(typeof(MotorControlCommand), tag);
            }
            catch (ArgumentException ae)
            {
                // CheckParameter.ForNull is expected to throw an ArgumentException type for a null
                // tag, which this handler then reports like any unknown tag.
                Trace.WriteLine("ArMotorControl.GetCommandFromTag - tag is not command " + tag);
                // log the exception and continue. 
                CalroVex.Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.DEVELOPER, (ushort)0x8986,
                            string.Format(ExceptionResources.ArMotorControlHelper_GetCommandFromTag_The_motor_control_tag__0__is_not_supported,
                            tag),
                            ae, false);
            }
            return result;
        }
    }
}
