namespace CalroVex.Common.Response
{
    using CalroVex.CommonComponents.General;

    /// <summary>
    ///     Defines the <see cref="ErrorResponse{Terror}" />
    /// </summary>
    /// <typeparam name="Terror">
    ///     The Type that describes the error, if any. This could be simply a string, a detailed struct,
    ///     or an Error class that contains code and detail.
    /// </typeparam>
    /// <remarks>
    ///     <para>
    ///         Note that using a detailed Error Information type is easier to correlate Error responses into
    ///         "messages" or "exceptions" that can be more readily and consistently logged. It is recommended that if your
    ///         reponse-error type is a string that you are not storing multi-lingual support in there or details on how to
    ///         fix the problem. Use a detailed type with Code or add Code as part of the string. Include types involved. FOr
    ///         example, using a string, a type mismatch axlent might be reported as "CaptureLib: unexpected X, got Y".
    ///         A detailed error might have code = TypeMiscast or ArgumentInvalidOrUnexpected, and a Detail that could be a
    ///         TypeMiscastErrorException or ArgumentException of some type, and a ToString/GeErrorMessage method could return
    ///         "CaptureLib: unexpected X, got Y".
    ///  </para>
    /// </remarks>
    public abstract partial class ErrorResponse<Terror> : System.IEquatable<ErrorResponse<Terror>>
    {
        /// <summary>
        ///     The cached hash-code field.
        /// </summary>
        protected int? _hashCode;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ErrorResponse{Terror}" /> class.
        /// </summary>
        protected ErrorResponse()
            : this(true, default) { }

        /// <summary>Initializes a new instance of the <see cref = "ErrorResponse{Terror}" /> class.</summary>
        /// <param name = "error">The error.</param>
        protected ErrorResponse(Terror error)
            : this(false, error) { }

        /// <summary>Initializes a new instance of the <see cref = "ErrorResponse{Terror}" /> class.</summary>
        /// <param name = "ok">If true then sucess (actually "not error"). If false then there is an error. </param>
        /// <param name = "error">The returned error, if any.</param>
        private ErrorResponse(bool ok, Terror error)
        {
            // The parameterless constructor passes ok as true, and the single-argument constructor
            // passes false, so every instance is either a plain success or a failure carrying an
            // error. A success always stores a default Error, even if the caller had one. A
            // failure may still hold a null Error when only the status matters. Because Ok and
            // Error are fixed here, the cached hash code stays correct.
            this.Ok = ok;
            //This can be null if just a 'status' response with no body or error detail.
            this.Error = !ok ? error : default;
        }

        /// <summary>
        ///     Gets a value indicating whether "ok" or a failure occurred, in which case the <see cref="Error" /> property is
        ///     valid.
        /// </summary>
        public bool Ok { get; private set; }

        /// <summary>
        ///     Gets the expected type of error return value, which contains a code and optional details of the error, if any.
        /// </summary>
        public Terror Error { get; private set; }

        /// <inheritdoc />
        public bool Equals(ErrorResponse<Terror> other)
            => other is not null
               && this.Ok == other.Ok
               && System.Collections.Generic.EqualityComparer<Terror>.Default.Equals(this.Error, other.Error);

        /// <inheritdoc />
        public override bool Equals(object obj) => obj is ErrorResponse<Terror> r && this.Equals(r);

        /// <inheritdoc />
        public override int GetHashCode() => this._hashCode ?? (int)(this._hashCode = HashCodeHelper.Combine(this.Ok, this.Error));

        /// <inheritdoc />
        public static bool operator ==(ErrorResponse<Terror> leftSide, ErrorResponse<Terror> rightSide) => leftSide?.Equals(rightSide) ?? rightSide is null;

        /// <inheritdoc />
        public static bool operator !=(ErrorResponse<Terror> leftSide, ErrorResponse<Terror> rightSide) => !(leftSide == rightSide);

        /// <inheritdoc />
        public override string ToString()
        {
            // Unlike DataResponse, a null Error is not replaced with "<null>". string.Format turns
            // a null argument into an empty string, so a success prints as "{ Ok: True, Error:  }"
            // with nothing after the colon.
            return "{ "
                 + string.Format("{0}: {1}, ", nameof(this.Ok), this.Ok)
                 + string.Format("{0}: {1} ", nameof(this.Error), this.Error)
                 + "}";
        }
    }
}
