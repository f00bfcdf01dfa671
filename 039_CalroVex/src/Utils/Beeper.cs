using System.Media;

namespace CalroVex.Utils
{
    /// <summary>
    /// Plays the system sound that goes with a refused or failed user action.
    /// </summary>
    public static class Beeper
    {
        public enum Type
        {
            Error,
            InvalidOperation
        }

        public static void Beep()
        {
            SystemSounds.Beep.Play();
        }

        public static void Beep(Type type)
        {
            if (type == Type.Error)
            {
                SystemSounds.Hand.Play();
            }
            else
            {
                SystemSounds.Exclamation.Play();
            }
        }
    }
}
