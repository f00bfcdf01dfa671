    /*
     * Declares three procedure-mode Keyword values, each interned from Namespace and its literal
     * name when the class is initialized.
     */
    using Immutable2;
    
    namespace CalroVex.Common.LegacyTriFileFormat {
        public static class ProcedureMode {
            public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.ProcedureMode";
            /// <summary>
            /// Changing any name string changes that keyword.
            /// </summary>
            public static readonly Keyword None = Keyword.Intern(Namespace, "None");
            public static readonly Keyword Creep = Keyword.Intern(Namespace, "Creep");
            public static readonly Keyword Relaxation = Keyword.Intern(Namespace, "Relaxation");
        }
    }
