/*
 * Carries the outcome of a resume-calibration request: either success with a model or failure with
 * an error. Both public constructors pass through one private constructor. A success has Ok true
 * and a null Error, and a failure has Ok false and a null Data. Equality compares the cached hash
 * codes, then Ok, Data and Error, and treats two nulls as equal.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.ResumeCalibration
{
    public sealed class ResumeCalibrationActionResponse : IRequestActionResponse, IEquatable<IRequestActionResponse>, IEquatable<ResumeCalibrationActionResponse>
    {
        /// <summary>
        /// Filled on the first GetHashCode call; Ok, Data and Error are set only in the
        /// constructor, so it never goes stale.
        /// </summary>
        private int?        _hashCode;

        public ResumeCalibrationActionResponse(IRequestActionModel data) : this(ok: true, data, error: null)
        {
        }

        public ResumeCalibrationActionResponse(IRequestActionError error) : this(ok: false, data: null, error)
        {
        }

        private ResumeCalibrationActionResponse(bool ok, IRequestActionModel data, IRequestActionError error)
        {
            Ok = ok;
            Data = data;
            Error = error;
        }

        public bool Ok { get; private set; }

        public IRequestActionModel Data { get; private set; }

        public IRequestActionError Error { get; private set; }

        public bool Equals(ResumeCalibrationActionResponse other)
        {
            // For Data and Error, both null counts as a match. If only this side is null, the ?.
            // chain yields null and the match fails. If only the other side is null, the result
            // depends on that model's or error's own Equals.
            return other != null && GetHashCode().Equals(other.GetHashCode()) &&
                Ok.Equals(other.Ok) &&
                (Data == null && other.Data == null || (Data?.Equals(other.Data) ?? false)) &&
                ((Error == null && other.Error == null) || Error?.Equals(other.Error) is true);
        }

        public override bool Equals(object obj)
        {
            return obj is ResumeCalibrationActionResponse response && Equals(response);
        }

        public bool Equals(IRequestActionResponse obj)
        {
            // Only another ResumeCalibrationActionResponse can be equal; any other
            // IRequestActionResponse type gives false.
            return obj is ResumeCalibrationActionResponse response && Equals(response);
        }

        public override int GetHashCode()
        {
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(Ok, Data, Error)).Value;
        }

        public static bool operator ==(ResumeCalibrationActionResponse leftSide, ResumeCalibrationActionResponse rightSide)
        {
            return leftSide is null ? rightSide is null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(ResumeCalibrationActionResponse leftSide, ResumeCalibrationActionResponse rightSide)
        {
            return !(leftSide == rightSide);
        }
    }
}
