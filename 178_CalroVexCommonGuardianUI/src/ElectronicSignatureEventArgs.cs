using System;

namespace CalroVex.Common.GuardianUI
{
    /// <summary>
    /// The user name entered in a failed signing attempt.
    /// </summary>
    public class ElectronicSignatureEventArgs : EventArgs
    {
        public ElectronicSignatureEventArgs(string userName)
        {
            UserName = userName;
        }

        public string UserName { get; }
    }
}
