/*
 * Enumerates pan type keywords as static readonly fields, each set by calling Keyword.Intern with
 * the class's Namespace constant and a literal name. Static initializers run in textual order, but
 * no field reads another and Namespace is a compile-time constant. Reordering the fields therefore
 * changes no value produced here. Adding a pan type means adding one more field in the same
 * pattern.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{

	public static class MercuryPanType
	{
		/// <summary>
		/// Being const, this string is compiled into every caller that reads it, so editing it
		/// requires rebuilding those callers too.
		/// </summary>
		public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.MercuryPanType";
		/// <summary>
		/// None is an ordinary member like the rest, and this class gives it no special handling.
		/// </summary>
		public static readonly Keyword None = Keyword.Intern(Namespace,"None");
		/// <summary>
		/// Each field passes its name literal unchanged, so the exact spelling and case inside the
		/// string is the name given to Intern. Renaming the field alone leaves that name as it was.
		/// </summary>
		public static readonly Keyword TzeroAlum = Keyword.Intern(Namespace,"TzeroAlum");
		public static readonly Keyword TzeroAlumHermetic = Keyword.Intern(Namespace,"TzeroAlumHermetic");
		public static readonly Keyword TzeroAlumPinHoleHermetic = Keyword.Intern(Namespace,"TzeroAlumPinHoleHermetic");
		public static readonly Keyword TzeroAlodAlumHermetic = Keyword.Intern(Namespace,"TzeroAlodAlumHermetic");
		public static readonly Keyword Aluminum = Keyword.Intern(Namespace,"Aluminum");
		public static readonly Keyword AluminumHermetic = Keyword.Intern(Namespace,"AluminumHermetic");
		public static readonly Keyword AluminumPinHoleHermetic = Keyword.Intern(Namespace,"AluminumPinHoleHermetic");
		public static readonly Keyword AlodAluminumHermetic = Keyword.Intern(Namespace,"AlodAluminumHermetic");
		public static readonly Keyword HighVolume = Keyword.Intern(Namespace,"HighVolume");
		public static readonly Keyword PressureCapsule = Keyword.Intern(Namespace,"PressureCapsule");
		public static readonly Keyword Gold = Keyword.Intern(Namespace,"Gold");
		public static readonly Keyword GoldHermetic = Keyword.Intern(Namespace,"GoldHermetic");
		public static readonly Keyword Copper = Keyword.Intern(Namespace,"Copper");
		public static readonly Keyword Platinum = Keyword.Intern(Namespace,"Platinum");
		public static readonly Keyword Graphite = Keyword.Intern(Namespace,"Graphite");
		public static readonly Keyword GlassCapillary = Keyword.Intern(Namespace,"GlassCapillary");
		public static readonly Keyword SfiAluminum = Keyword.Intern(Namespace,"SfiAluminum");
		public static readonly Keyword Other = Keyword.Intern(Namespace,"Other");
		/// <summary>
		/// Suffixes such as 110ul are part of the name string and are passed exactly as written.
		/// </summary>
		public static readonly Keyword Platinum110ul = Keyword.Intern(Namespace,"Platinum110ul");
		public static readonly Keyword Alumina90ul = Keyword.Intern(Namespace,"Alumina90ul");
		public static readonly Keyword Platinum100ul = Keyword.Intern(Namespace,"Platinum100ul");
		public static readonly Keyword Alumina100ul = Keyword.Intern(Namespace,"Alumina100ul");
		public static readonly Keyword Alumina250ul = Keyword.Intern(Namespace,"Alumina250ul");
		public static readonly Keyword Platinum50ul = Keyword.Intern(Namespace,"Platinum50ul");
		public static readonly Keyword PlatinumHT = Keyword.Intern(Namespace,"PlatinumHT");
		public static readonly Keyword SealedAluminum = Keyword.Intern(Namespace,"SealedAluminum");
		public static readonly Keyword Glass = Keyword.Intern(Namespace,"Glass");
		public static readonly Keyword MetalizedQuartz = Keyword.Intern(Namespace,"MetalizedQuartz");
		public static readonly Keyword Alumina40ul = Keyword.Intern(Namespace,"Alumina40ul");
		public static readonly Keyword Platinum40ul = Keyword.Intern(Namespace,"Platinum40ul");
		public static readonly Keyword Hemispherical180ul = Keyword.Intern(Namespace,"Hemispherical180ul");
		/// <summary>
		/// This literal is spelled TZeroAluminumLowMass with a capital Z, unlike the Tzero members
		/// above. Keep it as written, because altering it changes the name handed to Intern.
		/// </summary>
		public static readonly Keyword TZeroAluminumLowMass = Keyword.Intern(Namespace,"TZeroAluminumLowMass");
		public static readonly Keyword Alumina80ul = Keyword.Intern(Namespace,"Alumina80ul");
		public static readonly Keyword HTPressureCapsule = Keyword.Intern(Namespace,"HTPressureCapsule");
		public static readonly Keyword Sapphire = Keyword.Intern(Namespace,"Sapphire");
		public static readonly Keyword Inert = Keyword.Intern(Namespace,"Inert");
		public static readonly Keyword SealedCopper = Keyword.Intern(Namespace,"SealedCopper");
		public static readonly Keyword ClassicAluminum20mm = Keyword.Intern(Namespace,"ClassicAluminum20mm");
		public static readonly Keyword CyclingCapsule = Keyword.Intern(Namespace,"CyclingCapsule");
		public static readonly Keyword StandardCapsule = Keyword.Intern(Namespace,"StandardCapsule");
		/// <summary>
		/// Unknown and UnSet close the list as two distinct fields with different name strings.
		/// </summary>
		public static readonly Keyword Unknown = Keyword.Intern(Namespace,"Unknown");
		public static readonly Keyword UnSet = Keyword.Intern(Namespace,"UnSet");
	}

}
