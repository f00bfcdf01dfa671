/*
 * Defines five named states that a value of this type can take.
 */
using System;

namespace QuadaRio
{
    #region Utility Enum and object definitions
    public enum BackGroundTypeEnum
    {
        /// <summary>
        /// Being zero, this is the value of any field of this type left unset.
        /// </summary>
        Unknown,
        Disconnected,
        Available,
        ConnectedAlready,
        PermanentOffline
    }

    #endregion Utility Enum and object defintions
}
