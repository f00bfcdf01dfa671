/*
 * Lists the cooler type keywords, one static readonly field per value, each interned under the
 * same Namespace string and its own name literal.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{

	public static class MercuryCoolerType
	{
		/// <summary>
		/// A const is copied into callers at compile time, so any change here needs those callers
		/// rebuilt.
		/// </summary>
		public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.MercuryCoolerType";
		public static readonly Keyword InvalidCooler = Keyword.Intern(Namespace,"InvalidCooler");
		public static readonly Keyword FinnedCooler = Keyword.Intern(Namespace,"FinnedCooler");
		public static readonly Keyword QuenchCooler = Keyword.Intern(Namespace,"QuenchCooler");
		public static readonly Keyword LNPCooler = Keyword.Intern(Namespace,"LNPCooler");
		public static readonly Keyword RCS_40 = Keyword.Intern(Namespace,"RCS_40");
		public static readonly Keyword RCS_90 = Keyword.Intern(Namespace,"RCS_90");
		public static readonly Keyword RCS_120 = Keyword.Intern(Namespace,"RCS_120");
		public static readonly Keyword RCS_80L = Keyword.Intern(Namespace,"RCS_80L");
		public static readonly Keyword CC_FAC = Keyword.Intern(Namespace,"CC_FAC");
		/// <summary>
		/// LastCooler and UnSet are ordinary keywords here, and this class attaches no ordering or
		/// numeric value to them.
		/// </summary>
		public static readonly Keyword LastCooler = Keyword.Intern(Namespace,"LastCooler");
		public static readonly Keyword UnSet = Keyword.Intern(Namespace,"UnSet");
	}

}
