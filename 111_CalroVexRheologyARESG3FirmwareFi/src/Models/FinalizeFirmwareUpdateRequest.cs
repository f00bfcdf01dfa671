/*
 * Request with no fields beyond the finalize operation id, so equality reduces to the base check
 * and any two non-null instances compare equal.
 */
using System;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareLink.Models
{
    public sealed class FinalizeFirmwareUpdateRequest : RequestBase, IEquatable<FinalizeFirmwareUpdateRequest>
    {
        public FinalizeFirmwareUpdateRequest()
            : base(FINALIZE_FIRMWARE_UPDATE_OPERATION_ID)
        { }

        public bool Equals(FinalizeFirmwareUpdateRequest other)
        {
            return base.Equals(other);
        }
    }
}
