using System.Text;
using Immutable2;
using Newtonsoft.Json;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using System;

namespace Trios.Bqr.TouchscreenLink.Handlers.GetRheoGuideDtoBundle
{
    #region Using Directives

    #endregion

    /// <summary>
    /// Model to respond to client request for DCR for all tests in a method.
    /// </summary>
    public sealed class GetRheoGuideDtoBundleActionModel : IRequestActionModel, IEquatable<GetRheoGuideDtoBundleActionModel>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GetRheoGuideDtoBundleActionModel" /> class.
        /// </summary>
        /// <param name="data">The data to be serialize.</param>
        public GetRheoGuideDtoBundleActionModel(RheoGuideDtoBundle data)
        {
            // A null bundle is rejected here, so the null branches in Equals below can never both
            // hold.
            Data = data ?? throw new ArgumentNullException(nameof(data));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the payload intended to be serialize and send to the requesting client.
        /// </summary>
        public RheoGuideDtoBundle Data { get;  }

        #endregion

        #region Public Methods

        /// <summary>
        /// Typed implementation of Equals.
        /// </summary>
        /// <param name="other">The item to compare.</param>
        /// <returns>True if equals, False otherwise.</returns>
        public bool Equals(GetRheoGuideDtoBundleActionModel other)
        {
            // A cheap hash comparison runs first. The hash is cached from Data, and the bundle's
            // own Equals decides the final result.
            return other != null &&
                   GetHashCode().Equals(other.GetHashCode()) &&
                   ((Data == null && other.Data == null) || (Data?.Equals(other.Data) ?? false));
        }

        /// <summary>
        /// Checks if two objects are equal.
        /// </summary>
        /// <param name="obj">The other object.</param>
        /// <returns>True if objects are equal, False otherwise.</returns>
        public override bool Equals(object obj)
        {
            return obj is GetRheoGuideDtoBundleActionModel message && Equals(message);
        }


        /// <summary>
        /// HashSet implementation.
        /// </summary>
        /// <returns>The hashset code.</returns>
        private int? _hashCode;

        public override int GetHashCode()
        {
            // The hash is computed once and then reused. If the bundle object is changed after the
            // first call, the cached value goes stale and Equals can give wrong answers.
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(Data)).Value;
        }

        /// <summary>
        /// Operator == overload.
        /// </summary>
        /// <param name="leftSide">The left side object.</param>
        /// <param name="rightSide">The right side object.</param>
        /// <returns>True if objects are equal, False otherwise.</returns>
        public static bool operator ==(GetRheoGuideDtoBundleActionModel leftSide, GetRheoGuideDtoBundleActionModel rightSide)
        {
            return leftSide is null ? rightSide is null : leftSide.Equals(rightSide);
        }


        /// <summary>
        /// Operator != overload.
        /// </summary>
        /// <param name="leftSide">The left side object.</param>
        /// <param name="rightSide">The right side object.</param>
        /// <returns>True if objects are not equal, False otherwise.</returns>
        public static bool operator !=(GetRheoGuideDtoBundleActionModel leftSide, GetRheoGuideDtoBundleActionModel rightSide)
        {
            return !(leftSide == rightSide);
        }

        /// <summary>
        /// Serialize the specified Data.
        /// </summary>
        /// <returns>An array of byte representation of the Data.</returns>
        public IImmutableList<byte> Serialize()
        {
            // The bundle is serialized as UTF-8 JSON using Newtonsoft's default settings, so the
            // property names on the bundle type become the JSON keys.
            return ImmutableList<byte>.Create(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Data)));
        }

        #endregion
    }
}
