/*
 * Carries the outcome of a get-projects request: either a successful payload or error details,
 * with Ok telling which. Both public constructors funnel into the private one, so a success has a
 * null Error and an error has null Data. Equality is by value across Ok, Data and Error. A lazily
 * cached hash code is compared first as a quick reject.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.GetProjects
{
    #region Using Directives

    #endregion

    /// <summary>
    /// Response to get projects command.
    /// </summary>
    public sealed class GetProjectsActionResponse : IRequestActionResponse, IEquatable<IRequestActionResponse>, IEquatable<GetProjectsActionResponse>
    {
        #region Constructors

        /// <summary>
        /// Successful constructor.
        /// </summary>
        /// <param name="data">Data if successful.</param>
        public GetProjectsActionResponse(IRequestActionModel data)
            : this(true, data, null)
        {
            // do nothing.
        }

        /// <summary>
        /// Error constructor.
        /// </summary>
        /// <param name="error">Error details.</param>
        public GetProjectsActionResponse(IRequestActionError error)
            : this(false, null, error)
        {
            // do nothing.
        }

        /// <summary>
        /// This is the single place where all three properties are set. Nothing else in the class
        /// writes them after construction.
        /// </summary>
        private GetProjectsActionResponse(bool ok, IRequestActionModel data, IRequestActionError error)
        {
            Ok = ok;
            Data = data;
            Error = error;
        }

        #endregion

        #region Properties

        public bool Ok { get; private set; }

        public IRequestActionModel Data { get; private set; }

        public IRequestActionError Error { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Computed on the first call and reused afterwards. This holds only because Ok, Data and
        /// Error are not reassigned after the constructor.
        /// </summary>
        private int? _hashCode;
        public override int GetHashCode()
        {
            return
                _hashCode ?? (_hashCode = HashCodeHelper.Combine(Ok, Data, Error)).Value;
        }

        public bool Equals(GetProjectsActionResponse other)
        {
            // The hash comparison runs first as a cheap reject. Data and Error count as equal when
            // both are null, or when this side's Equals accepts the other. A null on only one side
            // gives false. For example, a null Data against a set Data fails the first test, and
            // the ?. then yields null rather than true.
            return other != null && this.GetHashCode().Equals(other.GetHashCode()) &&
                this.Ok.Equals(other.Ok) && (this.Data is null && other.Data is null || this.Data?.Equals(other.Data) == true) &&
                (this.Error is null && other.Error is null || this.Error?.Equals(other.Error) == true);
        }

        public override bool Equals(object obj)
        {
            return obj is GetProjectsActionResponse response && Equals(response);
        }

        /// <summary>
        /// Any other IRequestActionResponse implementation compares unequal, even if it carries the
        /// same Ok, Data and Error.
        /// </summary>
        public bool Equals(IRequestActionResponse obj)
        {
            return obj is GetProjectsActionResponse response && Equals(response);
        }

        public static bool operator ==(GetProjectsActionResponse leftSide, GetProjectsActionResponse rightSide)
        {
            // Two nulls are equal. A null left side against a non-null right side is not.
            return leftSide is null ? rightSide is null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(GetProjectsActionResponse leftSide, GetProjectsActionResponse rightSide)
        {
            return !(leftSide == rightSide);
        }

        #endregion
    }
}
