/*
 * Reports whether a calibration start was accepted, as one flag written under the JSON name
 * IsCalibrationStarted. Equality and a hash cached on first use both rest on that flag.
 */
using System;
using Newtonsoft.Json;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.StartCalibration
{
    public sealed class StartCalibrationDTO : IEquatable<StartCalibrationDTO>
    {
        private int? _hashCode;

        public StartCalibrationDTO(bool isCalibratedStarted)
        {
            IsCalibrationStarted = isCalibratedStarted;
        }

        [JsonProperty("IsCalibrationStarted")]
        public bool IsCalibrationStarted { get; private set; }

        #region Implement Iequatable StartCalibrationDTO
        public bool Equals(StartCalibrationDTO other)
        {
            // A null other gives false; otherwise the cached hashes and then the flags must both
            // match.
            return other is object && GetHashCode().Equals(other.GetHashCode()) &&
                   IsCalibrationStarted.Equals(other.IsCalibrationStarted);
                  
        }

        public override bool Equals(object obj)
        {
            return obj is StartCalibrationDTO item && Equals(item);
        }

        public override int GetHashCode()
        {
            // First call stores the combined hash in _hashCode; later calls return it unchanged.
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(IsCalibrationStarted)).GetValueOrDefault();
        }

        public static bool operator ==(StartCalibrationDTO leftSide, StartCalibrationDTO rightSide)
        {
            // Handling null on the left here keeps Equals from being called on null; two nulls
            // count as equal.
            if (leftSide is null)
            {
                return rightSide is null;
            }

            return leftSide.Equals(rightSide);
        }

        public static bool operator !=(StartCalibrationDTO leftSide, StartCalibrationDTO rightSide)
        {
            return !(leftSide == rightSide);
        }
        #endregion
    }
}
