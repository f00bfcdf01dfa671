namespace CalroVex.Common.Response
{
    using CalroVex.CommonComponents.General;

    using static CalroVex.CommonComponents.General.FormatHelper;

    /// <summary>
    ///     Defines the <see cref="DataResponse{Tdata,Terror}" />
    /// </summary>
    /// <typeparam name="Tdata">The type of return data.</typeparam>
    /// <typeparam name="Terror">
    ///     The type that describes the error, if any. This could be simply a string, a detailed struct,
    ///     or an Error class that contains code and detail.
    /// </typeparam>
    /// <remarks>
    ///     <para>
    ///         Note that using a detailed Error Information type is easier to correlate Error responses into
    ///         "messages" or "exceptions" that can be more readily and consistently logged. It is recommended that if your
    ///         reponse-error type is a string that you are not storing multi-lingual support in there or details on how to
    ///         fix the problem. Include error code; include types involved; include returned type if that type could include
    ///         multiple Error reponses or ways of signalling errors.
    ///     </para>
    /// </remarks>
    public abstract partial class DataResponse<Tdata, Terror> : System.IEquatable<DataResponse<Tdata, Terror>>
    {
        /// <summary>
        ///     The cached hash-code field.
        /// </summary>
        protected int? _hashCode;

        /// <summary>
        ///     Initializes a new instance of the <see cref="DataResponse{Tdata, Terror}" /> class.
        /// </summary>
        /// <param name="data">The data.</param>
        protected DataResponse(Tdata data)
            : this(true, data, default) { }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DataResponse{Tdata, Terror}" /> class.
        /// </summary>
        /// <param name="error">The error.</param>
        protected DataResponse(Terror error)
            : this(false, default, error) { }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DataResponse{Tdata, Terror}" /> class.
        /// </summary>
        /// <param name="ok">If True then Data is valid, else Error. </param>
        /// <param name="data">The return-data.</param>
        /// <param name="error">The returned error, if any.</param>
        protected DataResponse(bool ok, Tdata data, Terror error)
            : this(ok, data, error, false) { }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DataResponse{Tdata, Terror}" /> class.
        /// </summary>
        /// <param name="ok">If True then Data is valid, else Error. </param>
        /// <param name="data">The return-data.</param>
        /// <param name="error">The returned error, if any.</param>
        /// <param name="allowBoth">Normally, Data or Error is valid so the other is null. If this is True then both can be specified.</param>
        protected DataResponse(bool ok, Tdata data, Terror error, bool allowBoth)
        {
            // Ok is assigned first and alone decides which of the two values is kept. With
            // allowBoth false, a success always keeps Data and clears Error to default, and a
            // failure always keeps Error and clears Data, so a caller can't hand in both by
            // mistake.
            this.Ok = ok;
            //These can be null if just a  'status' response with no body or error detail.
            //But they cannot both be set unless the allowBoth option is True.
            this.Data = ok || allowBoth ? data : default;
            // The stored Error is never set from anywhere else, so the cached hash code computed
            // later stays valid. For a success with allowBoth false, an error passed in is dropped
            // and Error becomes default, which is null for reference types.
            this.Error = ! ok || allowBoth ? error : default;
        }

        /// <summary>
        ///     Gets a value indicating whether "ok" or a failure occurred, in which case the <see cref="Error" /> property is
        ///     valid and the <see cref="Data" /> property is NOT VALID.
        /// </summary>
        public bool Ok { get; }

        /// <summary>
        ///     Gets the result data if the commands' results were successfully returned.
        ///     Note that this could be null if the successfulness of the message is all
        ///     that is needed or wanted.
        /// </summary>
        public Tdata Data { get; }

        /// <summary>
        ///     Gets the expected type of error return value, which contains a code and optional details of the error, if any.
        /// </summary>
        public Terror Error { get; private set; }

        /// <inheritdoc />
        public bool Equals(DataResponse<Tdata, Terror> other)
            => other is not null
               && this.Ok == other.Ok
               && System.Collections.Generic.EqualityComparer<Tdata>.Default.Equals(this.Data, other.Data)
               && System.Collections.Generic.EqualityComparer<Terror>.Default.Equals(this.Error, other.Error);

        /// <inheritdoc />
        public override bool Equals(object obj) => obj is DataResponse<Tdata, Terror> r && this.Equals(r);

        /// <inheritdoc />
        public override int GetHashCode() => this._hashCode ?? (int)(this._hashCode = HashCodeHelper.Combine(this.Ok, this.Data, this.Error));

        /// <inheritdoc />
        public static bool operator ==(DataResponse<Tdata, Terror> leftSide, DataResponse<Tdata, Terror> rightSide) => leftSide?.Equals(rightSide) ?? rightSide is null;

        /// <inheritdoc />
        public static bool operator !=(DataResponse<Tdata, Terror> leftSide, DataResponse<Tdata, Terror> rightSide) => !(leftSide == rightSide);

        /// <inheritdoc />
        public override string ToString()
        {
            // The doubled braces print literal braces in string.Format. Hex output applies only
            // when Tdata is exactly Immutable2.IImmutableList<byte>, because typeof compares the
            // declared type and not the runtime object. The cast goes through object because the
            // compiler won't convert a generic Tdata directly to that list type. The limit of 100
            // is passed to ToHex. Any other Data, and a null Error, prints as "<null>" rather than
            // throwing.
            return string.Format("{{ {0}: {1}, {2}: {3}, {4}: {5} }}",
                                 nameof(this.Ok),
                                 this.Ok,
                                 nameof(this.Data),
                                 typeof(Tdata) == typeof(Immutable2.IImmutableList<byte>)
                                     ? ToHex((Immutable2.IImmutableList<byte>)(object)this.Data, 100)
                                     : this.Data?.ToString() ?? "<null>",
                                 nameof(this.Error),
                                 this.Error?.ToString() ?? "<null>");
        }
    }
}
