/*
 * Lists the heat flow type keywords, each created by Keyword.Intern from this class's Namespace
 * constant and a literal name.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{

	public static class MercuryHeatFlowType
	{
		public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.MercuryHeatFlowType";
		public static readonly Keyword Invalid = Keyword.Intern(Namespace,"Invalid");
		public static readonly Keyword HeatFlowT1 = Keyword.Intern(Namespace,"HeatFlowT1");
		public static readonly Keyword HeatFlowT4 = Keyword.Intern(Namespace,"HeatFlowT4");
		public static readonly Keyword HeatFlowT4P = Keyword.Intern(Namespace,"HeatFlowT4P");
		public static readonly Keyword HeatFlowT4PX = Keyword.Intern(Namespace,"HeatFlowT4PX");
		/// <summary>
		/// LastHeatFlowType carries no position or count in this class. Like Invalid, it is only a
		/// keyword named by its string.
		/// </summary>
		public static readonly Keyword LastHeatFlowType = Keyword.Intern(Namespace,"LastHeatFlowType");
	}

}
