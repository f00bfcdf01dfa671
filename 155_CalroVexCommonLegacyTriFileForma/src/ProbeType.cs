    /*
     * Lists probe types as nine public Keyword fields. Each field is set once, during static
     * initialization, by passing the shared Namespace string and a literal name to Keyword.Intern.
     */
    using Immutable2;
    
    namespace CalroVex.Common.LegacyTriFileFormat {
        public static class ProbeType {
            public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.ProbeType";
            /// <summary>
            /// None here and the None in the procedure classes are built from different Namespace
            /// strings, so nothing here makes them the same value.
            /// </summary>
            public static readonly Keyword None = Keyword.Intern(Namespace, "None");
            public static readonly Keyword Expansion = Keyword.Intern(Namespace, "Expansion");
            public static readonly Keyword Penetration = Keyword.Intern(Namespace, "Penetration");
            public static readonly Keyword Macroexpansion = Keyword.Intern(Namespace, "Macroexpansion");
            public static readonly Keyword Hemispherical = Keyword.Intern(Namespace, "Hemispherical");
            public static readonly Keyword Flexural = Keyword.Intern(Namespace, "Flexural");
            public static readonly Keyword Volumetric = Keyword.Intern(Namespace, "Volumetric");
            public static readonly Keyword ParallelPlateRheometer = Keyword.Intern(Namespace, "ParallelPlateRheometer");
            /// <summary>
            /// The keyword is built from the literal string, so its mixed capitals stay exactly as
            /// written; renaming the field alone leaves the value unchanged.
            /// </summary>
            public static readonly Keyword FilmORFiber = Keyword.Intern(Namespace, "FilmORFiber");
        }
    }
