    /*
     * Declares four Keyword values for procedure parameter types, each built by Keyword.Intern
     * from Namespace and its literal name.
     */
    using Immutable2;
    
    namespace CalroVex.Common.LegacyTriFileFormat {
        public static class ProcedureParameterType {
            public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.ProcedureParameterType";
            /// <summary>
            /// The fields are static readonly, so they are set once and cannot be reassigned by
            /// callers.
            /// </summary>
            public static readonly Keyword None = Keyword.Intern(Namespace, "None");
            public static readonly Keyword Force = Keyword.Intern(Namespace, "Force");
            public static readonly Keyword Stress = Keyword.Intern(Namespace, "Stress");
            public static readonly Keyword Strain = Keyword.Intern(Namespace, "Strain");
        }
    }
