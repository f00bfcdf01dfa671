using System;

namespace CalroVex.Asphalt
{
    /// <summary>
    /// The event args for the AsphaltBase.UserInput event: raised when the user has given input
    /// the activity waits for.
    /// </summary>
    public class UserInputEventArgs : EventArgs
    {
    }
}
