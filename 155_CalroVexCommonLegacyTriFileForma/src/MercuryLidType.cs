/*
 * Lists the lid type keywords, each produced by Keyword.Intern from the Namespace constant and a
 * name literal equal to the field name.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{

	public static class MercuryLidType
	{
		public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.MercuryLidType";
		public static readonly Keyword InvalidLidType = Keyword.Intern(Namespace,"InvalidLidType");
		public static readonly Keyword StandardLid = Keyword.Intern(Namespace,"StandardLid");
		public static readonly Keyword HighTempLid = Keyword.Intern(Namespace,"HighTempLid");
		public static readonly Keyword CoinCellLid = Keyword.Intern(Namespace,"CoinCellLid");
		public static readonly Keyword CoinCellECALid = Keyword.Intern(Namespace,"CoinCellECALid");
		public static readonly Keyword LastLidType = Keyword.Intern(Namespace,"LastLidType");
		/// <summary>
		/// Unknown and UnSet are two separate fields with different name strings, and this class
		/// defines no link between them.
		/// </summary>
		public static readonly Keyword Unknown = Keyword.Intern(Namespace,"Unknown");
		public static readonly Keyword UnSet = Keyword.Intern(Namespace,"UnSet");
	}

}
