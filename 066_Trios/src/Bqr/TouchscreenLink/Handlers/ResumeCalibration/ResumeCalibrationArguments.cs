/*
 * Command arguments that hold a GeometryCalibrationStatus, with value equality and a JSON round
 * trip through UTF-8 bytes. Serialize writes the whole object, so the JSON key is
 * GeometryCalibrationStatus. Deserialize decodes the bytes and lets Json.NET build the object.
 * There is no parameterless constructor and the setter is private, so Json.NET fills the value
 * through the constructor parameter, matching its name to the JSON key. Equality checks the cached
 * hash first, then the status.
 */
using Immutable2;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration;

namespace Trios.Bqr.TouchscreenLink.Handlers.ResumeCalibration
{
    public sealed class ResumeCalibrationArguments : ICommandArguments, IEquatable<ResumeCalibrationArguments>
    {
        /// <summary>
        /// Private, so Json.NET's default settings leave it out of the JSON; a deserialized copy
        /// computes its own hash.
        /// </summary>
        private int? _hashCode;

        public ResumeCalibrationArguments(GeometryCalibrationStatus geometryCalibrationStatus)
        {
            GeometryCalibrationStatus = geometryCalibrationStatus;
        }

        public GeometryCalibrationStatus GeometryCalibrationStatus { get; private set; }

        public bool Equals(ResumeCalibrationArguments other)
        {
            // A null status on both sides is a match. If only this side is null, the comparison is
            // false. If only the other side is null, the result depends on the status type's
            // Equals.
            return other != null && GetHashCode().Equals(other.GetHashCode()) && 
                (GeometryCalibrationStatus == null && other.GeometryCalibrationStatus == null || (GeometryCalibrationStatus?.Equals(other.GeometryCalibrationStatus) ?? false));
        }

        public override bool Equals(object obj)
        {
            return obj is ResumeCalibrationArguments arguments && Equals(arguments);
        }

        public override int GetHashCode()
        {
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(GeometryCalibrationStatus)).Value;
        }

        public static bool operator ==(ResumeCalibrationArguments leftSide, ResumeCalibrationArguments rightSide)
        {
            return leftSide is null ? rightSide is null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(ResumeCalibrationArguments leftSide, ResumeCalibrationArguments rightSide)
        {
            return !(leftSide == rightSide);
        }

        public static ResumeCalibrationArguments Deserialize(IImmutableList<byte> bytes)
        {
            // ToArray copies the immutable list into the byte array that Encoding needs.
            string json = Encoding.UTF8.GetString(bytes.ToArray());

            JsonSerializerSettings settings = new JsonSerializerSettings();
            // The converter lets immutable-list values in the payload be read back. Serialize
            // writes without these settings.
            settings.Converters.Add(new ImmutableListJsonConverter());

            return JsonConvert.DeserializeObject<ResumeCalibrationArguments>(json, settings);
        }

        public IImmutableList<byte> Serialize()
        {
            return ImmutableList<byte>.Create(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(this)));
        }
    }
}
