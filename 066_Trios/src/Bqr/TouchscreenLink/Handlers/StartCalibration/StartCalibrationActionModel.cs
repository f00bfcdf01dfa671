/*
 * Wraps a StartCalibrationDTO as the payload of a start-calibration response and turns it into
 * UTF-8 JSON bytes for sending. Equality and hashing both go through the wrapped DTO, and the hash
 * is computed once and then cached.
 */
using System;
using Immutable2;
using Newtonsoft.Json;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using System.Text;


namespace Trios.Bqr.TouchscreenLink.Handlers.StartCalibration
{
    public sealed class StartCalibrationActionModel : IRequestActionModel, IEquatable<StartCalibrationActionModel>
    {
        private int? _hashCode;
        public StartCalibrationActionModel(StartCalibrationDTO data)
        {
            Data = data;
        }

        public StartCalibrationDTO Data { get; private set; }

        #region Implement IEquatable on StartCalibrationActionModel
        /// <summary>
        /// Compares the cached hash codes first, so a mismatch returns false without touching the
        /// payloads; only equal hashes go on to the DTO's own Equals.
        /// </summary>
        public bool Equals(StartCalibrationActionModel other)
        {
            return other is object && GetHashCode().Equals(other.GetHashCode()) && Data.Equals(other.Data);
        }

        public override bool Equals(object obj)
        {
            return obj is StartCalibrationActionModel item && Equals(item);
        }

        public override int GetHashCode()
        {
            // The assignment inside ?? stores the combined hash on the first call and later calls
            // return it; Data is only set in the constructor, so the cached value stays current.
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(Data)).GetValueOrDefault();
        }

        /// <summary>
        /// Only Data is serialized, not this wrapper, so the bytes hold just the DTO's JSON object.
        /// </summary>
        public IImmutableList<byte> Serialize()=> ImmutableList<byte>.Create(Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(Data)));

        public static bool operator ==(StartCalibrationActionModel leftSide, StartCalibrationActionModel rightSide)
        {
            if (leftSide is null)
            {
                return rightSide is null;
            }

            return leftSide.Equals(rightSide);
        }

        public static bool operator !=(StartCalibrationActionModel leftSide, StartCalibrationActionModel rightSide)
        {
            return !(leftSide == rightSide);
        }
        #endregion
    }
}
