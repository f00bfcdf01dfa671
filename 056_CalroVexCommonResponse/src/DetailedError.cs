namespace CalroVex.Common.Response
{
    using System;

    using CalroVex.CommonComponents.General;

    /// <summary>
    /// Defines the <see cref="DetailedError{Tcode,Tdetail}" />
    /// </summary>
    /// <typeparam name="Tcode">The type of the enumerated codes.</typeparam>
    /// <typeparam name="Tdetail">The type of the Error detail, or <see cref="bool"/> if the Code is sufficient.</typeparam>
    public partial class DetailedError<Tcode, Tdetail> : IEquatable<DetailedError<Tcode, Tdetail>>
        where Tcode : Enum
    {
        /// <summary>
        /// The hash is computed once, on the first GetHashCode call, and then reused. This holds
        /// only while Code and Detail don't change after construction; their setters are private
        /// and are used only in the constructor.
        /// </summary>
        private int? _hashCode;

        /// <summary>Initializes a new instance of the <see cref="DetailedError{Tcode, Tdetail}" /> class.</summary>
        /// <param name="code">The enumerated code.</param>
        /// <param name="detail">(Optional) The detail string.</param>
        public DetailedError(Tcode code, Tdetail detail = default)
        {
            // Code is required, but Detail defaults to default(Tdetail). That is null for
            // reference types and false when Tdetail is bool, which the type docs suggest when the
            // code alone is enough.
            this.Code = code;
            this.Detail = detail;
        }

        /// <summary>Gets the code.</summary>
        public Tcode Code { get; private set; }

        /// <summary>Gets the detail.</summary>
        public Tdetail Detail { get; private set; }

        /// <inheritdoc />
        public bool Equals(DetailedError<Tcode, Tdetail> other)
            => other is not null
               && System.Collections.Generic.EqualityComparer<Tcode>.Default.Equals(this.Code, other.Code)
               && System.Collections.Generic.EqualityComparer<Tdetail>.Default.Equals(this.Detail, other.Detail);

        /// <inheritdoc />
        public override bool Equals(object obj) => obj is DetailedError<Tcode, Tdetail> r && this.Equals(r);

        /// <inheritdoc />
        public override int GetHashCode() => this._hashCode ?? (int)(this._hashCode = HashCodeHelper.Combine(this.Code, this.Detail));

        /// <inheritdoc />
        public static bool operator ==(DetailedError<Tcode, Tdetail> leftSide, DetailedError<Tcode, Tdetail> rightSide) => leftSide?.Equals(rightSide) ?? rightSide is null;

        /// <inheritdoc />
        public static bool operator !=(DetailedError<Tcode, Tdetail> leftSide, DetailedError<Tcode, Tdetail> rightSide) => !(leftSide == rightSide);

        /// <inheritdoc />
        public override string ToString()
        {
            // Code and Detail are wrapped in single quotes, so an empty Detail string shows as ''
            // and can be told apart from a null Detail, which shows as '<null>'. An enum Code
            // prints its name, or the number when the value has no name.
            return "{ "
                 + string.Format("{0}: '{1}', ", nameof(this.Code), this.Code) + "Detail: '"
                 + (this.Detail?.ToString() ?? "<null>") + "' }";
        }
    }
}
