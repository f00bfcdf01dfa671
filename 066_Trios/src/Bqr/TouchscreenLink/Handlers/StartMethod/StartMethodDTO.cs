/*
 * Reports whether a method run was started and the UTC time stamped for it, written under the JSON
 * names IsMethodStarted and StartTime. Equality and the hash cached on first use rest on both
 * values.
 */
using System;
using Newtonsoft.Json;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.StartMethod
{
    public sealed class StartMethodDTO : IEquatable<StartMethodDTO>
    {
        private int? _hashCode;

        public StartMethodDTO(bool isMethodStarted, DateTime startTimeUTC)
        {
            IsMethodStarted = isMethodStarted;
            StartTime = startTimeUTC;
        }

        [JsonProperty("IsMethodStarted")]
        public bool IsMethodStarted { get; private set; }

        [JsonProperty("StartTime")]
        public DateTime StartTime { get; private set; }

        #region Implement IEquatable StartMethodDTO
        public bool Equals(StartMethodDTO other)
        {
            // DateTime.Equals compares ticks only, so two times with the same ticks but a
            // different Kind still count as equal here.
            return other is object && GetHashCode().Equals(other.GetHashCode()) &&
                   IsMethodStarted.Equals(other.IsMethodStarted) &&
                   StartTime.Equals(other.StartTime);
        }

        public override bool Equals(object obj)
        {
            return obj is StartMethodDTO item && Equals(item);
        }

        public override int GetHashCode()
        {
            // Combines the flag and the time on the first call and stores the result; both are
            // fixed after construction.
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(IsMethodStarted, StartTime)).GetValueOrDefault();
        }

        public static bool operator ==(StartMethodDTO leftSide, StartMethodDTO rightSide)
        {
            // Null on the left is handled here so Equals is never called on null; two nulls are
            // equal.
            if (leftSide is null)
            {
                return rightSide is null;
            }

            return leftSide.Equals(rightSide);
        }

        public static bool operator !=(StartMethodDTO leftSide, StartMethodDTO rightSide)
        {
            return !(leftSide == rightSide);
        }

        #endregion
    }
}
