using System;

namespace CalroVex.CommonComponents.InstrumentAR
{
	/// <summary>Central location for option pools and their bucket id's.</summary>
	public static class ArOptions
	{
		/// <summary>
		/// These ids name stored pools and buckets, so changing any of them orphans option values
		/// saved under the old id.
		/// </summary>
		private static readonly Guid LocalOptionsPoolId = new Guid("09F82197-D6B4-476a-ADC8-DCC4CEC00161");             // pool created to save and restore experimental options
		private static readonly Guid LocalInstrumentOptionsBucketId = new Guid("B5C9F0C0-F1E9-43ce-B433-3CE93D9586F6"); // instrument level data options
		private static readonly Guid LocalExperimentOptionsBucketId = new Guid("BFB21271-4CFA-44fa-8EC8-30A8AE685BA9"); // experimental option bucket
		private static readonly Guid LocalTemperatureOptionsBucketId = new Guid("7FA66F0E-5E4E-4adc-AE58-8B148547966B"); // temperature option bucket
		private static readonly Guid LocalInertiaOptionsBucketId = new Guid("4EA58F56-D610-4c6a-A37C-D127AE262BFE"); // inertia option bucket
		private static readonly Guid LocalGapOptionsBucketId = new Guid("6942CFA0-39B9-4dcc-8AA8-B591B4F57D23"); // gap option bucket
		private static readonly Guid LocalControlNormalForceOptionsBucketId = new Guid("0C5AA917-4EC9-4369-A61A-466D0BB6A046"); // control normal force option bucket
		/// <summary>
		/// Braces in the string are accepted by the Guid parser; the result is the same as without
		/// them.
		/// </summary>
		private static readonly Guid LocalAccessoryOptionsBucketId = new Guid("{78374DE7-6210-449D-9B51-AED0E0512A0D}");// accessory option bucket
		private static readonly Guid LocalFlowOptionsBucketId = new Guid("{69574749-044B-4d86-B4B4-01A2323CB518}");      // bucket for flow test options
		private static readonly Guid LocalOscillationOptionsBucketId = new Guid("{51C67BD7-F1D5-45f1-BD6E-32F048B5F06D}"); // bucket for oscillation test options
		private static readonly Guid LocalTemperatureExperimentOptionsBucketId = new Guid("{6BFA8C3D-737B-41d5-BD58-9403E9E656C4}"); // bucket for temperature test options
		private static readonly Guid LocalGapExperimentOptionsBucketId = new Guid("{47DA1022-6734-4a5d-87CC-20A9D0ECC510}"); // bucket for gap experiment options
		private static readonly Guid LocalConditioningOptionsBucketId = new Guid("{21C3D2E2-8756-46db-91A3-820D05611230}"); // bucket for options to do conditioning of the sample
		/// <summary>
		/// The sample options bucket, used by SampleOptions.
		/// </summary>
		private static readonly Guid LocalOptionsBucketGuid = new Guid("{9AE8FA09-77E6-4cdb-969A-4D77B0EFC077}"); // bucket for the options associated with the sample
		/// <summary>
		/// Like every id here, this one must differ from all the others, or two option groups would
		/// share one bucket.
		/// </summary>
		private static readonly Guid LocalExperimentAllStepsOptionsBucketId = new Guid("{6AC4EC61-67D1-4c76-8CB4-FD48F959888F}");// experiment all steps options bucket

		/// <summary>Id for the option pool.</summary>
		public static Guid OptionsPoolId { get { return LocalOptionsPoolId; } }

		/// <summary>Id for the option bucket storing instrument data.</summary>
		public static Guid InstrumentOptionsBucketId { get { return LocalInstrumentOptionsBucketId; } }

		/// <summary>Id for the option bucket storing experiment data.</summary>
		public static Guid ExperimentOptionsBucketId { get { return LocalExperimentOptionsBucketId; } }

		/// <summary>Id for the option bucket storing temperature data.</summary>
		public static Guid TemperatureOptionsBucketId { get { return LocalTemperatureOptionsBucketId; } }

		/// <summary>Id for the option bucket storing inertia data.</summary>
		public static Guid InertiaOptionsBucketId { get { return LocalInertiaOptionsBucketId; } }

		/// <summary>Id for the option bucket storing gap data.</summary>
		public static Guid GapOptionsBucketId { get { return LocalGapOptionsBucketId; } }

		/// <summary>Id for the option bucket storing control normal force data.</summary>
		public static Guid ControlNormalForceOptionsBucketId { get { return LocalControlNormalForceOptionsBucketId; } }

		/// <summary>Id for the option bucket storing accessory data.</summary>
		public static Guid AcessoryOptionsBucketId { get { return LocalAccessoryOptionsBucketId; } }

		/// <summary>Id for the option bucket storing flow test options.</summary>
		public static Guid FlowOptionsBucketId { get { return LocalFlowOptionsBucketId; } }

		/// <summary>Id for the option bucket storing oscillation test options.</summary>
		public static Guid OscillationOptionsBucketId { get { return LocalOscillationOptionsBucketId; } }

		/// <summary>Id for the option bucket storing temperature test options.</summary>
		public static Guid TemperatureExperimentOptionsBucketId { get { return LocalTemperatureExperimentOptionsBucketId; } }

		/// <summary>Id for the option bucket storing gap experiment options.</summary>
		public static Guid GapExperimentOptionsBucketId { get { return LocalGapExperimentOptionsBucketId; } }

		/// <summary>Id for the option bucket storing conditioning options.</summary>
		public static Guid ConditioningOptionsBucketId { get { return LocalConditioningOptionsBucketId; } }

		/// <summary>Id for the option bucket storing sample options.</summary>
		public static Guid OptionsBucketGuid { get { return LocalOptionsBucketGuid; } }

		/// <summary>Id for the option bucket storing the options of all experiment steps.</summary>
		public static Guid ExperimentAllStepsOptionsBucketId { get { return LocalExperimentAllStepsOptionsBucketId; } }
	}
}
