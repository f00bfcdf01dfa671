/*
 * Wraps a ResumeCalibrationDTO as a request action model that compares by value and turns into
 * UTF-8 JSON bytes. Equality first compares the hash codes, which are computed once from Data and
 * cached, then defers to the DTO's own Equals. Serialize writes only the DTO, not this wrapper.
 */
using Immutable2;
using Newtonsoft.Json;
using System;
using System.Text;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.ResumeCalibration
{
    public sealed class ResumeCalibrationActionModel : IRequestActionModel, IEquatable<ResumeCalibrationActionModel>
    {
        /// <summary>
        /// Cached on the first GetHashCode call; Data is set only in the constructor, so the cached
        /// value stays valid.
        /// </summary>
        private int? _hashCode;

        public ResumeCalibrationActionModel(ResumeCalibrationDTO data)
        {
            Data = data;
        }

        public ResumeCalibrationDTO Data { get; private set; }

        public bool Equals(ResumeCalibrationActionModel other)
        {
            // Different hash codes mean the objects are unequal, so most mismatches are rejected
            // before the DTO comparison runs.
            return other != null && GetHashCode().Equals(other.GetHashCode()) && Data.Equals(other.Data);
        }

        public override bool Equals(object obj)
        {
            return obj is ResumeCalibrationActionModel arguments && Equals(arguments);
        }

        public override int GetHashCode()
        {
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(Data)).Value;
        }

        public IImmutableList<byte> Serialize()
        {
            // The JSON is the DTO's shape alone, with no wrapper property around it.
            return ImmutableList<byte>.Create(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Data)));
        }

        public static bool operator ==(ResumeCalibrationActionModel leftSide, ResumeCalibrationActionModel rightSide)
        {
            return leftSide is null ? rightSide is null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(ResumeCalibrationActionModel leftSide, ResumeCalibrationActionModel rightSide)
        {
            return !(leftSide == rightSide);
        }
    }
}
