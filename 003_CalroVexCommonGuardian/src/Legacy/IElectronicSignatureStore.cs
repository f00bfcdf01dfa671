namespace CalroVex.Common.Guardian.Legacy
{
    using System.Collections.Generic;
    using CalroVex.Common.PublicInterfaces.Guardian;
    using CalroVex.Common.PublicInterfaces.Utils.Guardian.Legacy;

    /// <summary>
    /// Interface is used to get settings managed in Guardian 
    /// </summary>
    internal interface IElectronicSignatureStore
    {
        /// <summary>
        /// Gets available levels from Guardian
        /// </summary>
        List<IGuardianSignatureLevel> Levels { get; set; }

        /// <summary>
        /// Adds signature level
        /// </summary>
        /// <param name="meaningOfSignature">string meaning of signature</param>
        /// <param name="signatureLevel">meaning level 1,2,3</param>
        bool AddSignatureLevel(string meaningOfSignature, int signatureLevel);

        /// <summary>
        /// Called when Guardian becomes enabled, so the store can react to that change.
        /// </summary>
        void GuardianNowEnabled();
    }
}
