/*
 * Carries the outcome of a start-calibration request as either a payload or an error, chosen by
 * which public constructor is used; both go through the private constructor, which sets Ok, Data
 * and Error together. Equality checks the cached hash, the flag and both nullable members, and the
 * hash is built once from all three.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.StartCalibration
{
    public sealed class StartCalibrationActionResponse : IRequestActionResponse, IEquatable<IRequestActionResponse>, IEquatable<StartCalibrationActionResponse>
    {
        private int? _hashCode;
        /// <summary>
        /// Success form: Ok is true and Error is left null.
        /// </summary>
        public StartCalibrationActionResponse(IRequestActionModel data) : this(true, data, null)
        {
        }

        /// <summary>
        /// Failure form: Ok is false and Data is left null.
        /// </summary>
        public StartCalibrationActionResponse(IRequestActionError error) : this(false, null, error)
        {
        }

        private StartCalibrationActionResponse(bool ok, IRequestActionModel data, IRequestActionError error)
        {
            Ok = ok;
            Data = data;
            Error = error;
        }

        public bool Ok { get; private set; }
        public IRequestActionModel Data { get; private set; }
        public IRequestActionError Error { get; private set; }

        #region Implement IEquatable StartCalibrationActionResponse
        public bool Equals(StartCalibrationActionResponse other)
        {
            // Data and Error each match when both sides are null or when this side's member equals
            // the other's; a null on only one side makes the whole result false.
            return other is object
                   && GetHashCode().Equals(other.GetHashCode())
                   && Ok.Equals(other.Ok)
                   && (Data == null && other.Data == null || Data?.Equals(other.Data) == true)
                   && (Error == null && other.Error == null || Error is object && Error.Equals(other.Error));
        }

        public override bool Equals(object obj)
        {
            return obj is StartCalibrationActionResponse item && Equals(item);
        }

        /// <summary>
        /// Lets a response be compared through the interface type; any IRequestActionResponse that
        /// is not a StartCalibrationActionResponse is never equal.
        /// </summary>
        public bool Equals(IRequestActionResponse obj)
        {
            return obj is StartCalibrationActionResponse item && Equals(item);
        }

        public override int GetHashCode()
        {
            // Built from Ok, Data and Error on the first call and reused afterwards; none of the
            // three can change after construction.
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(Ok, Data, Error)).GetValueOrDefault();
        }

        public static bool operator ==(StartCalibrationActionResponse leftSide, StartCalibrationActionResponse rightSide)
        {
            if (leftSide is null)
            {
                return rightSide is null;
            }

            return leftSide.Equals(rightSide);
        }

        public static bool operator !=(StartCalibrationActionResponse leftSide, StartCalibrationActionResponse rightSide)
        {
            return !(leftSide == rightSide);
        }
        #endregion
    }
}
