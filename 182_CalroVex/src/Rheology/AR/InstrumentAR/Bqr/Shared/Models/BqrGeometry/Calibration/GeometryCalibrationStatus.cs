/*
 * Carries the calibration status for one method id plus a list of per-calibration entries, and
 * turns itself into and back from UTF-8 JSON bytes as command arguments. Serialize writes the
 * whole object with Json.NET's default settings; Deserialize reads it back with
 * ImmutableListJsonConverter added so the list property, declared as an interface, can be built.
 * Equality, hashing and the operators follow the same cached-hash-then-fields pattern as the other
 * calibration models.
 */
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration
{
    public class GeometryCalibrationStatus : IEquatable<GeometryCalibrationStatus>, ICommandArguments
    {
        /// <summary>
        /// With no parameterless constructor, Json.NET fills this one by matching parameter names
        /// to JSON property names case-insensitively, which is how Deserialize sets the
        /// private-setter properties.
        /// </summary>
        public GeometryCalibrationStatus(Guid methodId, CalibrationStatus status, IImmutableList<GeometryCalibration> geometryCalibration)
        {
            MethodId = methodId;
            Status = status;
            GeometryCalibration = geometryCalibration;
        }

        /// <summary>
        /// MethodId
        /// </summary>
        public Guid MethodId { get; private set; }

        /// <summary>
        /// Status of Calibration
        /// </summary>
        public CalibrationStatus Status { get; private set; }

        /// <summary>
        /// ImmutableList of <see cref="GeometryCalibration"/>
        /// </summary>
        public IImmutableList<GeometryCalibration> GeometryCalibration { get; private set; }

        /// <summary>
        /// Compares HashCodes to determine equality between objects.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(GeometryCalibrationStatus other)
        {
            // List equality rests on the list type's own Equals; a null list matches only a null
            // list.
            return (object)other != null &&
                GetHashCode().Equals(other.GetHashCode()) &&
                MethodId.Equals(other.MethodId) &&
                Status.Equals(other.Status) &&
                (GeometryCalibration == null && other.GeometryCalibration == null || GeometryCalibration?.Equals(other.GeometryCalibration) == true);
        }

        public override bool Equals(object obj)
        {
            return obj is GeometryCalibrationStatus comparisonObject && Equals(comparisonObject);
        }

        private int? _hashCode;

        /// <summary>
        /// The list is part of the hash, so its own GetHashCode decides whether equal contents give
        /// equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            _hashCode = _hashCode ?? HashCodeHelper.Combine(MethodId, Status, GeometryCalibration);
            return _hashCode.Value;
        }

        public IImmutableList<byte> Serialize()
        {
            return ImmutableList<byte>.Create(
                Encoding.UTF8.GetBytes(
                    JsonConvert.SerializeObject(this)));
        }

        public static bool operator ==(GeometryCalibrationStatus leftSide, GeometryCalibrationStatus rightSide)
        {
            return (object)leftSide == null ? (object)rightSide == null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(GeometryCalibrationStatus leftSide, GeometryCalibrationStatus rightSide)
        {
            return !(leftSide == rightSide);
        }

        public static GeometryCalibrationStatus Deserialize(IImmutableList<byte> bytes)
        {
            // Bytes are decoded as UTF-8, matching Serialize, so a round trip sees the same JSON
            // text.
            var json = Encoding.UTF8.GetString(bytes.ToArray());

            var jsonSerializerSettings = new JsonSerializerSettings();
            jsonSerializerSettings.Converters.Add(new ImmutableListJsonConverter());

            return JsonConvert.DeserializeObject<GeometryCalibrationStatus>(json, jsonSerializerSettings);
        }
    }
}
