namespace CalroVex.Rheology.ARES.TartDBWrapperG3

{
	/// <summary>

	/// Scoped collection of Trigger enums for the various classes, wrappaers and callbacks

	/// </summary>

	public class TartTrigEnum

	{

		public enum ChngTrig

		{

			/// <summary>
			/// Later members follow on from the last explicit value, for example TartValue is 10
			/// after Trace = 9.
			/// </summary>
			InstrNewPage = 3, ZoneQty, TraceTbl, Trace = 9, TartValue, TartReg, Code, ClientScan, JamTest, StepTerm,

			Scalars, TartDBDict, TartDBReg, ActionCmd, ActionConfig

		};

		public enum RxTrig

		{

			Dummy1 = 1, Dummy2, InstrNewPage, ZoneQty, TraceTbl,

			/// <summary>
			/// JamTest = 14 skips 13, so StepTerm is 15, Scalars 16 and TartDict 17, matching
			/// TxTrig.TartDict.
			/// </summary>
			Trace = 9, TartValue, TartReg, Code, JamTest = 14, StepTerm,

			Scalars, TartDict

		};

		public enum TxTrig { Dummy1 = 1, Dummy2, TartValue = 10, TartReg, TartDict = 17 };

	};

}
