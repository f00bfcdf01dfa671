/*
 * Result of SetTemperatureAsync: the parameterless constructor is the success result; the other
 * wraps an error code and optional message in a DetailedError. Equality is left to the base
 * response.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace Trios.Bqr.Instrument.Temperature.Responses
{
    public class SetTemperatureResponse : ErrorResponse<DetailedError<ErrorCodes.SetTemperatureErrorCodes , string>>, IEquatable<SetTemperatureResponse>
    {


        public SetTemperatureResponse() : base() { }
        public SetTemperatureResponse(ErrorCodes.SetTemperatureErrorCodes errorCode, string errorMessage = null) : base(new DetailedError<ErrorCodes.SetTemperatureErrorCodes, string>(errorCode, errorMessage))
        {
        }
        public bool Equals(SetTemperatureResponse other) => base.Equals(other);
        
    }
}
