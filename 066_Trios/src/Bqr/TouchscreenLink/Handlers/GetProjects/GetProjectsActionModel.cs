using System;
using System.Collections.Generic;
using System.Text;
using Immutable2;
using Newtonsoft.Json;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.GetProjects
{
    #region Using Directives

    #endregion

    /// <summary>
    /// Model to for getting projects response to RQC.
    /// </summary>
    public sealed class GetProjectsActionModel : IRequestActionModel, IEquatable<GetProjectsActionModel>
    {
        #region Fields

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GetProjectsActionModel" /> class.
        /// </summary>
        /// <param name="data">The data to be serialize.</param>
        public GetProjectsActionModel(IImmutableList<string> data)
        {
            this.Data = data;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the payload intended to be serialize and send to the requesting client.
        /// </summary>
        public IImmutableList<string> Data { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Serialize the specified Data.
        /// </summary>
        /// <returns>An array of byte representation of the Data.</returns>
        public IImmutableList<byte> Serialize()
        {
            // The project list is sent as a UTF-8 JSON array of strings. A null Data serializes as
            // the JSON literal null.
            return ImmutableList<byte>.Create(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Data)));
        }

        /// <summary>
        /// Typed implementation of Equals.
        /// </summary>
        /// <param name="other">The item to compare.</param>
        /// <returns>True if equals, False otherwise.</returns>
        public bool Equals(GetProjectsActionModel other)
        {
            // Comparing hash codes first is a quick way to reject unequal models. The final check
            // uses Data.Equals, so equality depends on how the list type defines Equals, which may
            // be reference equality rather than element-by-element comparison.
            return other != null &&
                GetHashCode().Equals(other.GetHashCode()) &&
                object.Equals(Data, other.Data);
        }

        /// <summary>
        /// Checks if two objects are equal.
        /// </summary>
        /// <param name="obj">The other object.</param>
        /// <returns>True if objects are equal, False otherwise.</returns>
        public override bool Equals(object obj)
        {
            return obj is GetProjectsActionModel message && Equals(message);
        }

        /// <summary>
        /// HashSet implementation.
        /// </summary>
        /// <returns>The hashset code.</returns>
        private int? _hashCode;
        public override int GetHashCode()
        {
            // The hash is computed once and cached. That is only valid because Data has a private
            // setter and is set only in the constructor.
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(Data)).Value;
        }

        /// <summary>
        /// Operator == overload.
        /// </summary>
        /// <param name="leftSide">The left side object.</param>
        /// <param name="rightSide">The right side object.</param>
        /// <returns>True if objects are equal, False otherwise.</returns>
        public static bool operator ==(GetProjectsActionModel leftSide, GetProjectsActionModel rightSide)
        {
            return leftSide is null ? rightSide is null : leftSide.Equals(rightSide);
        }

        /// <summary>
        /// Operator != overload.
        /// </summary>
        /// <param name="leftSide">The left side object.</param>
        /// <param name="rightSide">The right side object.</param>
        /// <returns>True if objects are not equal, False otherwise.</returns>
        public static bool operator !=(GetProjectsActionModel leftSide, GetProjectsActionModel rightSide)
        {
            return !(leftSide == rightSide);
        }

        #endregion
    }
}
