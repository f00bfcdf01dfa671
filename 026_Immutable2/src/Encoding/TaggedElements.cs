/*
 * Defines the tag symbols that name CLR-specific tagged elements, created once at type
 * initialization and shared as static fields.
 */
namespace Immutable2.Encoding {
	public static class TaggedElements {
		/// <summary>
		/// Namespace for every tag here except Instant and Uuid, so e.g. Byte is the symbol with
		/// namespace "Type" and name "Byte"; the Type tag's namespace and name are therefore both
		/// "Type".
		/// </summary>
		public const string Namespace = "Type";

		/// <summary>
		/// Tags for homogeneous vectors of one element type each; they are separate symbols from
		/// the matching scalar tags below.
		/// </summary>
		public static readonly Symbol VectorOfByte = Symbol.Intern(Namespace, "VectorOfByte");
		public static readonly Symbol VectorOfSByte = Symbol.Intern(Namespace, "VectorOfSByte");
		public static readonly Symbol VectorOfInt16 = Symbol.Intern(Namespace, "VectorOfInt16");
		public static readonly Symbol VectorOfUInt16 = Symbol.Intern(Namespace, "VectorOfUInt16");
		public static readonly Symbol VectorOfInt32 = Symbol.Intern(Namespace, "VectorOfInt32");
		public static readonly Symbol VectorOfUInt32 = Symbol.Intern(Namespace, "VectorOfUInt32");
		public static readonly Symbol VectorOfInt64 = Symbol.Intern(Namespace, "VectorOfInt64");
		public static readonly Symbol VectorOfUInt64 = Symbol.Intern(Namespace, "VectorOfUInt64");
		public static readonly Symbol VectorOfBoolean = Symbol.Intern(Namespace, "VectorOfBoolean");
		public static readonly Symbol VectorOfUuid = Symbol.Intern(Namespace, "VectorOfUuid");
		public static readonly Symbol VectorOfInstant = Symbol.Intern(Namespace, "VectorOfInstant");
		public static readonly Symbol VectorOfChar = Symbol.Intern(Namespace, "VectorOfChar");
		public static readonly Symbol VectorOfSingle = Symbol.Intern(Namespace, "VectorOfSingle");
		public static readonly Symbol VectorOfDouble = Symbol.Intern(Namespace, "VectorOfDouble");
		public static readonly Symbol VectorOfBigInteger = Symbol.Intern(Namespace, "VectorOfBigInteger");
		/// <summary>
		/// Scalar tags; Byte through Single, Uri and Type are the keys of
		/// EDNClrRoundTripConversion's encoder and decoder tables.
		/// </summary>
		public static readonly Symbol Byte = Symbol.Intern(Namespace, "Byte");
		public static readonly Symbol UInt16 = Symbol.Intern(Namespace, "UInt16");
		public static readonly Symbol UInt32 = Symbol.Intern(Namespace, "UInt32");
		public static readonly Symbol UInt64 = Symbol.Intern(Namespace, "UInt64");
		public static readonly Symbol SByte = Symbol.Intern(Namespace, "SByte");
		public static readonly Symbol Int16 = Symbol.Intern(Namespace, "Int16");
		public static readonly Symbol Int32 = Symbol.Intern(Namespace, "Int32");
		public static readonly Symbol Single = Symbol.Intern(Namespace, "Single");
		public static readonly Symbol BigDecimal = Symbol.Intern(Namespace, "BigDecimal");
		public static readonly Symbol Uri = Symbol.Intern(Namespace, "Uri");
		public static readonly Symbol Type = Symbol.Intern(Namespace, "Type");
		/// <summary>
		/// Instant and Uuid use a null namespace, giving the unqualified inst and uuid tags that
		/// EDN defines as built-in.
		/// </summary>
		public static readonly Symbol Instant = Symbol.Intern(null, "inst");
		public static readonly Symbol Uuid = Symbol.Intern(null, "uuid");
	}
}
