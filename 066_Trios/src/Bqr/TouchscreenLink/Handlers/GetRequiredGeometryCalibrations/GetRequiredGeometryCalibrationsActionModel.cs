/*
 * Wraps a geometry calibration status as the result of a required-geometry-calibrations request,
 * giving it value equality and a UTF-8 JSON form. The hash code is cached, and Equals compares
 * hashes before comparing Data.
 */
namespace Trios.Bqr.TouchscreenLink.Handlers.GetRequiredGeometryCalibrations
{
    using System;
    using Immutable2;
    using Newtonsoft.Json;
    using System.Text;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration;

    public sealed class GetRequiredGeometryCalibrationsActionModel : IRequestActionModel, IEquatable<GetRequiredGeometryCalibrationsActionModel>
    {
        /// <summary>
        /// Set from Data on the first GetHashCode call and reused; Data is assigned only in the
        /// constructor.
        /// </summary>
        private int? _hashCode;

        #region Interface

        public GetRequiredGeometryCalibrationsActionModel(GeometryCalibrationStatus data)
        {
            this.Data = data;
        }

        #endregion

        public GeometryCalibrationStatus Data { get; private set; }

        #region Equality

        public bool Equals(GetRequiredGeometryCalibrationsActionModel other)
        {
            // A hash mismatch rejects early. Null Data on both sides counts as equal, and when
            // only this side's Data is null the ?? fallback yields false.
            return other != null
                   && this.GetHashCode().Equals(other.GetHashCode())
                   && (this.Data == null && other.Data == null || (this.Data?.Equals(other.Data) ?? false));
        }

        public override bool Equals(object obj)
        {
            var item = obj as GetRequiredGeometryCalibrationsActionModel;
            return item != null && this.Equals(item);
        }

        public override int GetHashCode()
        {
            return this._hashCode ??
                   (int)(this._hashCode = HashCodeHelper.Combine(this.Data)); 
        }

        public static bool operator ==(GetRequiredGeometryCalibrationsActionModel leftSide, GetRequiredGeometryCalibrationsActionModel rightSide)
        {
            if (ReferenceEquals(leftSide, null))
            {
                return ReferenceEquals(rightSide, null);
            }

            return leftSide.Equals(rightSide);
        }

        public static bool operator !=(GetRequiredGeometryCalibrationsActionModel leftSide, GetRequiredGeometryCalibrationsActionModel rightSide)
        {
            return !(leftSide == rightSide);
        }

        #endregion

        public IImmutableList<byte> Serialize()
        {
            // A null Data is written as the JSON text null; otherwise Newtonsoft writes the status
            // object's public properties and fields.
            return ImmutableList<byte>.Create(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(this.Data)));
        }
    }
}
