/*
 * Carries the outcome of building a firmware manager: either the manager itself, or an error code
 * paired with an optional message. When only a code is given, the message is null. The format
 * overload formats its message with the invariant culture, so the text does not depend on the
 * machine's locale.
 */
using System.Globalization;
using CalroVex.Common.Response;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager {
    public sealed class FirmwareManagerFactoryResponse : DataResponse<IFirmwareManager, DetailedError<FirmwareManagerFactoryErrorCodes, string>> {
        public FirmwareManagerFactoryResponse(IFirmwareManager data) : base(data) { }
        public FirmwareManagerFactoryResponse(FirmwareManagerFactoryErrorCodes errorCode) : base(new DetailedError<FirmwareManagerFactoryErrorCodes, string>(errorCode, null)) { }
        public FirmwareManagerFactoryResponse(FirmwareManagerFactoryErrorCodes errorCode, string errorMessage) : base(new DetailedError<FirmwareManagerFactoryErrorCodes, string>(errorCode, errorMessage)) { }
        public FirmwareManagerFactoryResponse(FirmwareManagerFactoryErrorCodes errorCode, string format, params object[] args) : base(new DetailedError<FirmwareManagerFactoryErrorCodes, string>(errorCode, string.Format(CultureInfo.InvariantCulture, format, args))) { }
    }
}
