/*
 * Holds the method Guid sent with a start-calibration command and converts it to and from UTF-8
 * JSON bytes. Equality and the cached hash depend only on MethodId.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using Immutable2;
using Newtonsoft.Json;
using System.Text;
using System.Linq;


namespace Trios.Bqr.TouchscreenLink.Handlers.StartCalibration
{
    /// <summary>
    /// Represents arguments for a request to start a calibration. Includes information about the method.
    /// </summary>
    public sealed class StartCalibrationArguments : ICommandArguments,IEquatable<StartCalibrationArguments>
    {
        private int? _hashCode;

        public StartCalibrationArguments(Guid methodId)
        {
            MethodId = methodId;
        }

        public Guid MethodId { get; private set; }

        #region Implement Iequatable

        /// <summary>
        /// Result stays false unless other is non-null, the cached hashes match and the two Guids
        /// are equal.
        /// </summary>
        public bool Equals(StartCalibrationArguments other)
        {
            bool result = false;
            if (other is object)
            {
                if (GetHashCode().Equals(other.GetHashCode()))
                {
                    _ = MethodId;
                    result = MethodId.Equals(other.MethodId);
                }
            }

            return result;
        }

        public override bool Equals(object obj)
        {
            return (obj is StartCalibrationArguments item) && Equals(item);
        }

        public override int GetHashCode()
        {
            // Computed from MethodId on the first call and stored; later calls return the stored
            // value.
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(MethodId)).GetValueOrDefault();
        }

        public static bool operator ==(StartCalibrationArguments leftSide, StartCalibrationArguments rightSide)
        {
            if (leftSide is null)
            {
                return rightSide is null;
            }

            return leftSide.Equals(rightSide);
        }

        public static bool operator !=(StartCalibrationArguments leftSide, StartCalibrationArguments rightSide)
        {
            return !(leftSide == rightSide);
        }
        #endregion

        public static StartCalibrationArguments Deserialize(IImmutableList<byte> bytes)
        {
            // The immutable list is copied to an array because GetString needs one; the whole
            // buffer is decoded as UTF-8 before parsing.
            string jsonString = Encoding.UTF8.GetString(bytes.ToArray());
            return JsonConvert.DeserializeObject<StartCalibrationArguments>(jsonString);
        }

        public IImmutableList<byte> Serialize()
        {
            // Serializes this object, so the JSON carries its public property MethodId but not the
            // private hash cache.
            return ImmutableList<byte>.Create(Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(this)));
        }
    }
}
