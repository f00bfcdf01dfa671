/*
 * Holds the outcome of a required-geometry-calibrations request, either a success with an action
 * model or a failure with an error, never both. Both public constructors delegate to the private
 * one, which fixes Ok, Data and Error for the object's lifetime. Equality first compares cached
 * hashes, then Ok, then Data and Error with null-aware checks.
 */
namespace Trios.Bqr.TouchscreenLink.Handlers.GetRequiredGeometryCalibrations
{
    using System;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

    public sealed class GetRequiredGeometryCalibrationsActionResponse : IRequestActionResponse, IEquatable<GetRequiredGeometryCalibrationsActionResponse>
    {
        /// <summary>
        /// Computed from Ok, Data and Error on first use; their private setters keep the cached
        /// value matching them.
        /// </summary>
        private int? _hashCode;

        /// <summary>
        /// Success form: Ok is true and Error stays null.
        /// </summary>
        public GetRequiredGeometryCalibrationsActionResponse(IRequestActionModel data)
            : this(true, data, null)
        {
        }

        /// <summary>
        /// Failure form: Ok is false and Data stays null.
        /// </summary>
        public GetRequiredGeometryCalibrationsActionResponse(IRequestActionError error)
            : this(false, null, error)
        {
        }

        private GetRequiredGeometryCalibrationsActionResponse(bool ok, IRequestActionModel data, IRequestActionError error)
        {
            this.Ok = ok;
            this.Data = data;
            this.Error = error;
        }

        public bool Ok { get; private set; }

        public IRequestActionModel Data { get; private set; }

        public IRequestActionError Error { get; private set; }

        #region Equality

        public bool Equals(GetRequiredGeometryCalibrationsActionResponse other)
        {
            // Null on both sides counts as a match for Data or Error; null on this side only,
            // against a non-null value, fails the check.
            return other != null
                   && this.GetHashCode().Equals(other.GetHashCode())
                   && this.Ok.Equals(other.Ok)
                   && (this.Data == null && other.Data == null || (this.Data?.Equals(other.Data) ?? false))
                   && (this.Error == null && other.Error == null || this.Error != null && this.Error.Equals(other.Error));
        }

        public override bool Equals(object obj)
        {
            var item = obj as GetRequiredGeometryCalibrationsActionResponse;
            return item != null && this.Equals(item);
        }

        /// <summary>
        /// Supports comparison through the interface type; an argument of another implementing type
        /// returns false.
        /// </summary>
        public bool Equals(IRequestActionResponse obj)
        {
            var item = obj as GetRequiredGeometryCalibrationsActionResponse;
            return item != null && this.Equals(item);
        }

        public override int GetHashCode()
        {
            return this._hashCode ??
                   (int)(this._hashCode = HashCodeHelper.Combine(this.Ok, this.Data, this.Error));
        }

        public static bool operator ==(GetRequiredGeometryCalibrationsActionResponse leftSide, GetRequiredGeometryCalibrationsActionResponse rightSide)
        {
            if (ReferenceEquals(leftSide, null))
            {
                return ReferenceEquals(rightSide, null);
            }

            return leftSide.Equals(rightSide);
        }

        public static bool operator !=(GetRequiredGeometryCalibrationsActionResponse leftSide, GetRequiredGeometryCalibrationsActionResponse rightSide)
        {
            return !(leftSide == rightSide);
        }

        #endregion
    }
}
