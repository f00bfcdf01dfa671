    /*
     * Defines three Keyword values for oscillatory map test types, each built by Keyword.Intern
     * from the shared Namespace string plus its own name.
     */
    using Immutable2;
    
    namespace CalroVex.Common.LegacyTriFileFormat {
        public static class OscillatoryMapTestType {
            /// <summary>
            /// The doubled CalroVex and the Contracts segment are part of this value and are not
            /// taken from the C# namespace above.
            /// </summary>
            public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.OscillatoryMapTestType";
            public static readonly Keyword Undefined = Keyword.Intern(Namespace, "Undefined");
            public static readonly Keyword ConstantFrequency = Keyword.Intern(Namespace, "ConstantFrequency");
            public static readonly Keyword ConstantAmplitude = Keyword.Intern(Namespace, "ConstantAmplitude");
        }
    }
