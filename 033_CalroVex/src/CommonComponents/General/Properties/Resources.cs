/*
 * Holds the message and label texts of the general components as fixed English literals in two
 * internal static classes: one for general messages and labels, one for the messages read by fast
 * serialization. Each property is expression-bodied, so every read returns the same literal, and
 * nothing here changes with culture or comes from a resource file. Texts with numbered
 * placeholders are composite format strings. Formatting one needs at least as many arguments as
 * its highest placeholder number plus one.
 */
namespace CalroVex.CommonComponents.General.Properties
{
    /// <summary>
    /// The strings of the general components that callers show to the user or put in messages.
    /// </summary>
    internal static class Resources
    {
        internal static string ArbitraryWaveEquationCompileError_Generic => "The equation could not be compiled.";
        internal static string ArbitraryWaveEquationCompileError_UnexpectedEnd => "Unexpected end of equation.";
        internal static string ArbitraryWaveEquationPreview_NumericInvalid => "The equation does not give a valid number.";
        internal static string FileToken_Geometry => "Geometry";
        internal static string InvalidChangeTransactionManagerOperationException_InvalidChangeTransactionManagerOperationException_Invalid_attempt_to_change_transaction_manager_while_transaction_active_ => "Invalid attempt to change transaction manager while transaction active.";
        internal static string No => "No";
        internal static string PostTestTemplateFilePathsAreInvalidContinueExperiment => "One or more post-test template file paths are invalid. Continue the experiment?";
        internal static string ProcedureStepId => "Procedure Step Id";
        internal static string ResultsStepId => "Results Step Id";
        internal static string Yes => "Yes";
        internal static string Warning => "Warning";
        /// <summary>
        /// The five scalar load texts each take the scalar in {0}, so formatting this one with Flow
        /// gives "Bad Editable in scalar Flow.".
        /// </summary>
        internal static string ScalarDefinition_LoadEditable_Bad_Editable_in_scalar__0_ => "Bad Editable in scalar {0}.";
        internal static string ScalarDefinition_LoadIsFixedType_Bad_IsFixedType_in_scalar__0_ => "Bad IsFixedType in scalar {0}.";
        internal static string ScalarDefinition_LoadIsFixedVariable_Bad_IsFixedVariable_in_scalar__0_ => "Bad IsFixedVariable in scalar {0}.";
        internal static string ScalarDefinition_LoadIsList_Bad_IsList_in_scalar__0_ => "Bad IsList in scalar {0}.";
        internal static string ScalarDefinition_LoadVisible_Bad_Visible_in_scalar__0_ => "Bad Visible in scalar {0}.";
        internal static string ScalarManager2_FindOrAppendDisplayable_Can_t_add_scalar__duplicate_with_different_storage_type_exists_ => "Can't add scalar, duplicate with different storage type exists.";
        /// <summary>
        /// Needs two arguments: formatting with 3 and 10 gives "Signals (3 of 10)". Signals, below,
        /// is the same label without counts.
        /// </summary>
        internal static string SignalCounts => "Signals ({0} of {1})";
        internal static string Signals => "Signals";
        internal static string SuperValue_CheckNotSingleValue_Expecting_list_in_SuperValue_ => "Expecting list in SuperValue.";
        /// <summary>
        /// The Token_ texts are title-cased labels with no placeholders, so they are used as they
        /// stand.
        /// </summary>
        internal static string Token_holder => "Holder";
        internal static string Token_instrumentname => "Instrument Name";
        internal static string Token_instrumentserialnumber => "Instrument Serial Number";
        internal static string Token_instrumenttype => "Instrument Type";
        internal static string Token_methodname => "Method Name";
        internal static string Token_operator => "Operator";
        internal static string Token_procedurename => "Procedure Name";
        internal static string Token_project => "Project";
        internal static string Token_rundate => "Run Date";
        internal static string Token_runnumber => "Run Number";
        internal static string Token_runtime => "Run Time";
        internal static string Token_samplename => "Sample Name";
        /// <summary>
        /// {0} is the number of seconds and {1} is set in brackets; formatting with 5 and "key A"
        /// gives "Failed to start transaction - key locked for 5 seconds (key A).".
        /// </summary>
        internal static string TransactionManager_StartTransaction_Failed_to_start_transaction___key_locked_for__0__seconds__1_ => "Failed to start transaction - key locked for {0} seconds ({1}).";
        /// <summary>
        /// Joins two arguments around the word File: formatting with "Read failed." and "a.dat"
        /// gives "Read failed. File: a.dat".
        /// </summary>
        internal static string TriosFileException_Message_ => "{0} File: {1}";
        internal static string TriosFileException_Message__null => "(null)";
        /// <summary>
        /// Unlike most texts here, this one has no closing full stop after its {0}.
        /// </summary>
        internal static string VSuperValue_GetString_Not_Implemented___0_ => "Not Implemented: {0}";
    }

    /// <summary>
    /// The messages fast serialization adds to its log while reading.
    /// </summary>
    internal static class FastSerializationResources
    {
        /// <summary>
        /// None of these messages has a placeholder, so a log line cannot name the object, version
        /// or position involved.
        /// </summary>
        internal static string BadCheckNumber => "Bad check number: the object does not start where expected.";
        internal static string BadVersion => "Bad version number.";
        internal static string ContentSkipped => "Unread content was skipped.";
        /// <summary>
        /// Says the data may be only partly read, where BadVersion reports a wrong version number.
        /// </summary>
        internal static string NewVersion => "The data was written by a newer version; some of it may not be read.";
        internal static string NoEndOfObject => "No end of object marker.";
    }
}
