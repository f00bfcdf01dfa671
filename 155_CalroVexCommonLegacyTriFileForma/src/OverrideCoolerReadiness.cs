    /*
     * Declares three Keyword values, one for each override choice, each built by passing Namespace
     * and the choice's name string to Keyword.Intern.
     */
    using Immutable2;
    
    namespace CalroVex.Common.LegacyTriFileFormat {
        public static class OverrideCoolerReadiness {
            public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.OverrideCoolerReadiness";
            /// <summary>
            /// These are Keyword values rather than bools, so callers compare against these fields
            /// instead of testing for true or false.
            /// </summary>
            public static readonly Keyword DontOverrideGlobalOption = Keyword.Intern(Namespace, "DontOverrideGlobalOption");
            public static readonly Keyword OverrideWithFalse = Keyword.Intern(Namespace, "OverrideWithFalse");
            public static readonly Keyword OverrideWithTrue = Keyword.Intern(Namespace, "OverrideWithTrue");
        }
    }
