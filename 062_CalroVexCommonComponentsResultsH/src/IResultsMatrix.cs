/*
 * Declares the contract for a results matrix. It is a table whose columns are variables and whose
 * rows are numbered points. Each variable is known both by a Guid and by a column index, and each
 * cell holds a typed value with hidden state, while points and columns also carry flags.
 * IResultsMatrix gathers read, write and extended typed access together with comments,
 * attachments, bookmarks, transactions, serialization and plotting, while the narrower interfaces
 * let a caller depend on only the part it uses. Most members come as a Guid overload and an index
 * overload side by side, and GetVariable and GetVariableIndex convert between the two forms.
 * IResultsMatrixCalculator is a companion bound to one ResultsMatrix, with members for calculated
 * values and a ValueChanged overload per value type, and IResultsMatrixCalculatorFactory creates
 * one for a given matrix.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// Lists every narrower matrix interface so that one object satisfies all of them; the read and
    /// write interfaces arrive again through IResultsMatrixDataReadWriteEx, and C# merges repeated
    /// base interfaces into a single set of members.
    /// </summary>
    public interface IResultsMatrix : IResultsMatrixDataRead, IResultsMatrixDataWrite, IResultsMatrixDataReadWrite,
        IResultsMatrixComments, IResultsMatrixAttachments, IResultsMatrixBookmarks, IResultsMatrixDataReadWriteEx, IResultsMatrixToDo,
        ICloneable, IDeepCopyableFrom, IWritable, ILegacyFormatReadable, ITransactionable, IDisposable,
        IGraphLegendAndTextItems, IEnumerable<IResultsColumn>, IPlottingDataSource
    {
        /// <summary>
        /// Id, Zone and File are get-only, so a matrix cannot be moved to another zone or file
        /// through this interface; IResultsZoneMain hands the matrix out both as the concrete
        /// ResultsMatrix (Matrix) and as this interface (MatrixView).
        /// </summary>
        Guid                    Id                                                                              { get; }
        IResultsZone            Zone                                                                            { get; }
        IResultsFile            File                                                                            { get; }
    }

    /// <summary>
    /// Read side of the matrix: the Guid overloads and the index overloads run in parallel, so a
    /// caller reading many points can resolve a Guid once with GetVariableIndex and then use the
    /// index forms in its loop.
    /// </summary>
    public interface IResultsMatrixDataRead
    {
        /// <summary>
        /// PointCount is declared with a setter here rather than in IResultsMatrixDataWrite, so it
        /// can be reached through the read interface; VariableCount has no setter and changes only
        /// through the add and remove methods.
        /// </summary>
        int                     PointCount                                                                      { get; set; }
        int                     VariableCount                                                                   { get; }

        Guid                    GetVariable                                                                     ( int index                                         );
        List<Guid>              GetVariables                                                                    ( );
        /// <summary>
        /// flags is a plain int rather than one of the flag enums, so the compiler does not check
        /// which bits are passed; dontSuppressEngineering defaults to false.
        /// </summary>
        List<Guid>              GetVariables                                                                    ( int flags, bool dontSuppressEngineering = false    );
        int                     GetVariableIndex                                                                ( Guid variable                                     );
        bool                    ContainsVariable(Guid variable);
        bool                    ContainsVariables(List<Guid> toFind);
        /// <summary>
        /// Gives the same answer as ContainsVariable but also returns foundIndex in the same call,
        /// so on a hit the caller can go straight to the index overloads without calling
        /// GetVariableIndex.
        /// </summary>
        bool                    ContainsVariable                                                                ( Guid variable, out int foundIndex                 );
        double                  GetDouble                                                                       ( Guid variable, int pointNumber                    );
        double                  GetDouble                                                                       ( int variableIndex, int pointNumber                );
        /// <summary>
        /// Reads count consecutive points starting at pointNumber, so pointNumber 10 with count 5
        /// covers points 10 to 14; checkForUndefined defaults to true and must be passed as false
        /// to turn that check off.
        /// </summary>
        double[]                GetDoubles                                                                      ( Guid variable, int pointNumber, int count, bool checkForUndefined = true);
        double[]                GetDoubles                                                                      ( int variableIndex, int pointNumber, int count, bool checkForUndefined = true);
        bool                    IsColumnNumeric(int variableIndex);
        bool                    IsColumnNumeric(Guid variableId);
        /// <summary>
        /// Index-only, like the indexer below, so a caller holding a Guid resolves it with
        /// GetVariableIndex first; IsColumnNumeric above answers the numeric question for either
        /// key.
        /// </summary>
        IEnumerable<T>          GetNullableColumnValuesAsEnumerable<T>                                                                (int variableIndex, IVariableDisplay variableDisplay, IVariablePreferences variablePreferences);
        /// <summary>
        /// Returns the concrete ResultsColumn, whereas enumerating an IResultsMatrix yields
        /// IResultsColumn items.
        /// </summary>
        ResultsColumn           this[ int variableIndex ]                                                       { get; }
    }

    /// <summary>
    /// Read and write sides of the matrix together.
    /// </summary>
    public interface IResultsMatrixDataReadWrite : IResultsMatrixDataRead, IResultsMatrixDataWrite
    {
    }

    /// <summary>
    /// Write side of the matrix: every SetValue and SetValues overload ends with fromExperiment
    /// defaulting to FromExperiment.No, so code that writes acquired data must pass the other value
    /// explicitly or it is written as No.
    /// </summary>
    public interface IResultsMatrixDataWrite
    {
        /// <summary>
        /// Capacity is kept apart from PointCount, which is declared on the read interface.
        /// </summary>
        int                     Capacity { get; set; }

        void                    SetValue                                                                        ( int variableIndex, int pointNumber, double newValue, FromExperiment fromExperiment = FromExperiment.No );
        /// <summary>
        /// Writes pointCount values from newValues starting at startPointNumber, so start 3 with
        /// count 4 targets points 3, 4, 5 and 6.
        /// </summary>
        void                    SetValues                                                                       ( int variableIndex, int startPointNumber, int pointCount, double[] newValues, FromExperiment fromExperiment = FromExperiment.No );
        /// <summary>
        /// The AddVariable overloads add options from left to right: storage type, IsCalculated,
        /// default value, then forceStored (default false); only the five-argument overload accepts
        /// all of them, and the shorter forms leave the rest to the implementation.
        /// </summary>
        int                     AddVariable                                                                     ( Guid variable );
        int                     AddVariable                                                                     ( Guid variable, ResultsColumn.DefaultValueType defaultValue        );
        int                     AddVariable                                                                     ( Guid variable, ValueStorageType storageType       );
        int                     AddVariable                                                                     ( Guid variable, ValueStorageType storageType, ResultsColumn.IsCalculated isCalculated );
        int                     AddVariable                                                                     ( Guid variable, ValueStorageType storageType, ResultsColumn.IsCalculated isCalculated, ResultsColumn.DefaultValueType defaultValue, bool forceStored = false );

        void                    RemoveVariable                                                                  ( int index                                         );
        void                    RemoveVariable                                                                  ( Guid variable                                     );
        /// <summary>
        /// Takes Guids, so a batch of columns can be removed without resolving each one to an index
        /// first.
        /// </summary>
        void                    RemoveVariables                                                                 ( List<Guid> variables                              );
        void                    RemoveAllVariables                                                              ( );
        void                    RemoveAllPoints                                                                 ( );
        void                    RemovePoint                                                                     ( int pointNumber                                   );
        /// <summary>
        /// Removes numberToDelete points beginning at pointNumber, so (5, 3) names points 5, 6 and
        /// 7.
        /// </summary>
        void                    RemovePoint                                                                     ( int pointNumber, int numberToDelete               );
        /// <summary>
        /// The insert and add methods return bool, unlike the void removal methods, so callers can
        /// check the result.
        /// </summary>
        bool                    InsertPoint                                                                     ( int pointNumber                                   );
        bool                    AddPoint                                                                        ( );
        bool                    AddPoint                                                                        ( int numberToInsert                                );
        /// <summary>
        /// forceNaN defaults to false and appears only on this overload, so none of the other
        /// insert or add forms can ask for it.
        /// </summary>
        bool                    InsertPoint                                                                     ( int pointNumber, int numberToInsert, bool forceNaN = false            );
        void                    SetPointInvalid                                                                 ( int pointNumber, bool invalid                           );
        void                    SetPointValid                                                                   ( int pointNumber, bool valid                             );
        /// <summary>
        /// Hiding works at three levels: a single value (by index or Guid), a run of count values
        /// in one column, and a whole point; this SetValuesHidden applies one bool to the whole
        /// run, while the IResultsMatrixDataReadWriteEx overloads take a bool[] instead.
        /// </summary>
        void                    SetValueHidden(int variableIndex, int pointNumber, bool hidden);
        void                    SetValuesHidden(int variableIndex, int startPointNumber, int count, bool hidden);
        void                    SetValueHidden(Guid variable, int pointNumber, bool hidden);
        void                    SetPointHidden(int pointNumber, bool hidden);
    }

    /// <summary>
    /// Extended access: typed getters and setters, column and point flags, defaults and
    /// calculated-variable helpers. It names IResultsMatrixDataRead and IResultsMatrixDataWrite
    /// again after IResultsMatrixDataReadWrite, and because C# merges repeated bases no member is
    /// declared twice.
    /// </summary>
    public interface IResultsMatrixDataReadWriteEx : IResultsMatrixDataReadWrite, IResultsMatrixDataRead, IResultsMatrixDataWrite
    {
        /// <summary>
        /// The typed getters come in index and Guid forms; double is not among them because
        /// GetDouble is on IResultsMatrixDataRead, and with it the set covers double, float, long,
        /// bool, DateTime, string, Guid, short and int.
        /// </summary>
        float                   GetFloat                                                                        ( int variableIndex, int pointNumber                );
        long                    GetLong                                                                         ( int variableIndex, int pointNumber                );
        bool                    GetBool                                                                         ( int variableIndex, int pointNumber                );
        DateTime                GetDateTime                                                                     ( int variableIndex, int pointNumber                );
        string                  GetString                                                                       ( int variableIndex, int pointNumber                );
        Guid                    GetGuid                                                                         ( int variableIndex, int pointNumber                );
        short                   GetShort                                                                        ( int variableIndex, int pointNumber                );
        int                     GetInt                                                                          ( int variableIndex, int pointNumber                );

        float                   GetFloat                                                                        ( Guid variable, int pointNumber                    );
        long                    GetLong                                                                         ( Guid variable, int pointNumber                    );
        bool                    GetBool                                                                         ( Guid variable, int pointNumber                    );
        DateTime                GetDateTime                                                                     ( Guid variable, int pointNumber                    );
        string                  GetString                                                                       ( Guid variable, int pointNumber                    );
        Guid                    GetGuid                                                                         ( Guid variable, int pointNumber                    );
        int                     GetInt                                                                          ( Guid variable, int pointNumber                    );
        short                   GetShort                                                                        ( Guid variable, int pointNumber                    );

        /// <summary>
        /// Returns the same ValueStorageType enum that the AddVariable overloads accept.
        /// </summary>
        ValueStorageType        GetColumnStorageType                                                            ( Guid variable                                     );
        ValueStorageType        GetColumnStorageType                                                            ( int index                                         );
        /// <summary>
        /// Takes a Guid, whereas SetColumnHidden further down takes an index;
        /// ResultsColumnStoredFlags has a separate HiddenFromUser bit.
        /// </summary>
        void                    SetColumnHiddenFromUser                                                         ( Guid variable, bool hidden                        );

        ResultsColumnFlags      GetColumnFlags                                                                  ( int index                                         );

        /// <summary>
        /// GetColumnFlag is overloaded on the flag enum type, so the argument's type decides at
        /// compile time whether the stored or the unstored set is queried; SetColumnFlag has only
        /// index forms and no on/off argument, so a Guid must first be resolved with
        /// GetVariableIndex.
        /// </summary>
        bool                    GetColumnFlag                                                                   ( Guid variable, ResultsColumnStoredFlags flag      );
        bool                    GetColumnFlag                                                                   ( int index, ResultsColumnStoredFlags flag          );
        void                    SetColumnFlag                                                                   ( int index, ResultsColumnStoredFlags flag          );

        bool                    GetColumnFlag                                                                   ( Guid variable, ResultsColumnUnstoredFlags flag    );
        bool                    GetColumnFlag                                                                   ( int index, ResultsColumnUnstoredFlags flag        );
        void                    SetColumnFlag                                                                   ( int index, ResultsColumnUnstoredFlags flag        );

        /// <summary>
        /// These default, Add and IsVariable members mirror by name the members of
        /// IResultsMatrixCalculator: DefaultGraphVariables, DefaultSpreadsheetVariables,
        /// GetDefaultAxisScaleType, the four Add methods and IsVariableUserEditable; on the
        /// calculator, IsVariableStandard appears as IsStandardVariable.
        /// </summary>
        GraphAxisDefaultsCollection GetDefaultGraphVariables();
        List<Guid> GetDefaultSpreadsheetVariables();
        AxisScaleTypes GetDefaultAxisScaleType(Guid variableId, bool isDerivedVariable);
        void AddDefaultVariables();
        void AddAvailableCalculatedVariables();
        void AddStandardFundamentalVariables();
        void AddExtendedFundamentalVariables();
        bool IsVariableUserEditable( Guid variable );
        bool IsVariableUserEditable(int variableIndex );
        bool IsVariableStandard(Guid variable );
        /// <summary>
        /// Follows the same pattern as ContainsVariable with its out index: a bool result, plus the
        /// found Guid returned through equivalentVariable.
        /// </summary>
        bool ContainsEquivalentDerivativeVariable(Guid yVariable, Guid xVariable, DerivativeType type, out Guid equivalentVariable);
        bool IsColumnDateTime(int variableIndex);
        bool IsColumnStored(int variableIndex);

        ResultsPointFlags       GetPointFlags                                                                   ( int pointNumber                                   );
        /// <summary>
        /// The range form pairs with SetPointFlags(pointNumber, count, flags), so a block of point
        /// flags can be read, changed and written back with matching arguments.
        /// </summary>
        ResultsPointFlags[]     GetPointFlags                                                                   ( int pointNumber, int count                        );

        bool[]                  GetValuesHidden                                                                 ( int variableIndex, int pointNumber, int count     );

        /// <summary>
        /// Overloaded on the flag enum type, like GetColumnFlag; ResultsPointUnstoredFlags defines
        /// only None.
        /// </summary>
        bool                    GetPointFlag                                                                    ( int pointNumber, ResultsPointStoredFlags flag     );
        bool                    GetPointFlag                                                                    ( int pointNumber, ResultsPointUnstoredFlags flag   );

        bool GetCanUserDeletePoints();
        bool GetCanUserInsertPoints();

        /// <summary>
        /// The source matrix is a parameter separate from the matrix the method is called on, and
        /// the result comes back as an int.
        /// </summary>
        int FindNearestPreviousPointTo(ResultsMatrix source, int pointNumber, Guid variableId);
        int FindNearestSubsequentPointTo(ResultsMatrix source, int pointNumber, Guid variableId);
        void GetAnalysisModelOrder(List<Guid> modelIds, List<string> modelNames);
        void AddRowNumbers();
        /// <summary>
        /// The source comes first: otherPointNumber names a row in otherMatrix and thisPointNumber
        /// a row in this matrix, limited to the Guids in variablesToCopy, so (m, 7, 2, ids) copies
        /// row 7 of m into row 2 here.
        /// </summary>
        void CopyPointFrom(ResultsMatrix otherMatrix, int otherPointNumber, int thisPointNumber, IReadOnlyList<Guid> variablesToCopy);
        void CopyColumnToColumn(Guid fromVariable, List<Guid> toVariables);
        /// <summary>
        /// Takes a bool[] rather than the single bool of the IResultsMatrixDataWrite overload, so
        /// hidden state can differ from point to point within the run.
        /// </summary>
        void SetValuesHidden(int variableIndex, int pointNumber, int count, bool[] hidden);
        void SetValuesHidden(Guid variable, int pointNumber, int count, bool[] hidden);
        void SetPointFlags(int pointNumber, int count, ResultsPointFlags[] flags);

        /// <summary>
        /// These one-argument forms sit beside the bool-taking SetPointInvalid and SetPointValid on
        /// IResultsMatrixDataWrite, so an implementing class must provide both sets.
        /// </summary>
        void SetPointInvalid( int pointNumber );
        void SetPointValid( int pointNumber );

        /// <summary>
        /// Overload resolution picks the setter from the argument's static type: SetValue(i, p, 1)
        /// calls the int overload, 1L the long one, 1f the float one, and only 1.0 reaches the
        /// double setter on IResultsMatrixDataWrite.
        /// </summary>
        void SetValue( int variableIndex, int pointNumber, float newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue( int variableIndex, int pointNumber, long newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue( int variableIndex, int pointNumber, int newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue( int variableIndex, int pointNumber, DateTime newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue( int variableIndex, int pointNumber, string newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue( int variableIndex, int pointNumber, Guid newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue( int variableIndex, int pointNumber, short newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue( int variableIndex, int pointNumber, bool newValue, FromExperiment fromExperiment = FromExperiment.No);

        /// <summary>
        /// The Guid-keyed double setter is declared here, so code that holds only
        /// IResultsMatrixDataWrite must write doubles by column index.
        /// </summary>
        void SetValue( Guid variable, int pointNumber, double newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue( Guid variable, int pointNumber, float newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue( Guid variable, int pointNumber, long newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue( Guid variable, int pointNumber, bool newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue( Guid variable, int pointNumber, DateTime newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue( Guid variable, int pointNumber, string newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue( Guid variable, int pointNumber, Guid newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue( Guid variable, int pointNumber, short newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue( Guid variable, int pointNumber, int newValue, FromExperiment fromExperiment = FromExperiment.No);

        /// <summary>
        /// SetColumnHidden and SetColumnModified take only an index; ClearAllModifiedFlags acts
        /// matrix-wide, and its includeModifiedSinceCreation argument is named after a bit found in
        /// the stored column, point and value flag enums.
        /// </summary>
        void SetColumnHidden(int variableIndex, bool hidden);
        void SetColumnModified(int variableIndex, bool modified);
        void ClearAllModifiedFlags(bool includeModifiedSinceCreation);

        /// <summary>
        /// Takes object, so nothing at compile time limits what is passed; the implementation alone
        /// decides which types it accepts.
        /// </summary>
        void CopyFromNoData(object o);
        bool CanCalculateNormalizedVariables { get; }
        bool SupportsDualXAxis { get; }
        int GetFirstValidDefinedAndNotHiddenIndex(Guid variable);
        int GetLastValidDefinedAndNotHiddenIndex(Guid variable);
        /// <summary>
        /// Comes in one-column, two-column and list-of-columns forms, each taking suppressInvalid
        /// and a startIndex/count window and returning a bool[].
        /// </summary>
        bool[] GetApplicableIndices(int variableIndex, bool suppressInvalid, int startIndex, int count);
        bool[] GetApplicableIndices(int variableIndex1, int variableIndex2, bool suppressInvalid, int startIndex, int count);
        bool[] GetApplicableIndices(List<int> variableIndicies, bool suppressInvalid, int startIndex, int count);
    }

    /// <summary>
    /// Companion bound to one ResultsMatrix, which it returns through Matrix. It offers
    /// InitializeCalculations, defaults, the Add methods and CalculateValue, which returns a
    /// ValueBase for one cell. ValueChanged has one overload for each of the nine types the matrix
    /// SetValue methods accept: double, float, long, int, short, bool, DateTime, string and Guid.
    /// </summary>
    public interface IResultsMatrixCalculator
    {
        ResultsMatrix               Matrix                                                                                      { get; }

        void                       InitializeCalculations                                                                      ( );
        /// <summary>
        /// Settable here, whereas the matrix exposes these defaults only through
        /// GetDefaultGraphVariables and GetDefaultSpreadsheetVariables.
        /// </summary>
        GraphAxisDefaultsCollection DefaultGraphVariables { get; set; }
        List<Guid>                  DefaultSpreadsheetVariables                                                                 { get; set; }
        AxisScaleTypes              GetDefaultAxisScaleType                                                                     ( Guid variableId, bool isDerivedVariable);
        ValueBase                   CalculateValue                                                                              ( int variableIndex, int pointNumber                );
        /// <summary>
        /// fromExperiment has no default on ValueChanged, unlike SetValue where it defaults to
        /// FromExperiment.No, so every caller states it explicitly.
        /// </summary>
        void                        ValueChanged                                                                                ( int variableIndex, int pointNumber, double newValue, FromExperiment fromExperiment );
        void                        ValueChanged                                                                                ( int variableIndex, int pointNumber, float newValue, FromExperiment fromExperiment );
        void                        ValueChanged                                                                                ( int variableIndex, int pointNumber, long newValue, FromExperiment fromExperiment );
        void                        ValueChanged                                                                                ( int variableIndex, int pointNumber, DateTime newValue, FromExperiment fromExperiment );
        void                        ValueChanged                                                                                ( int variableIndex, int pointNumber, string newValue, FromExperiment fromExperiment );
        void                        ValueChanged                                                                                ( int variableIndex, int pointNumber, Guid newValue, FromExperiment fromExperiment );
        void                        ValueChanged                                                                                ( int variableIndex, int pointNumber, bool newValue, FromExperiment fromExperiment );
        void                        ValueChanged                                                                                ( int variableIndex, int pointNumber, short newValue, FromExperiment fromExperiment );
        void                        ValueChanged                                                                                ( int variableIndex, int pointNumber, int newValue, FromExperiment fromExperiment );

        void                        AddStandardFundamentalVariables();
        void                        AddExtendedFundamentalVariables();
        void                        AddAvailableCalculatedVariables();
        void                        AddDefaultVariables();
        /// <summary>
        /// Named IsStandardVariable here but IsVariableStandard on IResultsMatrixDataReadWriteEx,
        /// so search for both names when renaming or tracing either one.
        /// </summary>
        bool                        IsStandardVariable                                                                          ( Guid variable                                                     );
        bool                        IsVariableUserEditable(Guid variable );
        bool                        IsSuppressedEngineeringVariable                                                             ( Guid variable                                                     );
        void                        VariableAdded(Guid variable);
        bool                        CanUserDeletePoints                                                                         { get; }
        bool                        CanUserInsertPoints                                                                         { get; }
        double                      GetCalculatedScalarValue                                                                    ( Guid scalarIds                                                );
        void                        GetAnalysisModelOrder                                                                       ( List<Guid> modelIds, List<string> modelNames );
        bool                        CanCalculateNormalizedVariables                                                             { get; }
        Guid                        PreferredEquivalentVariable                                                                 ( Guid variable, Guid hintVariable);
    }

    
    /// <summary>
    /// IResultsZoneEx both inherits this interface and exposes a CalculatorFactory property of the
    /// same type, so a zone can create calculators itself and also hand out a factory;
    /// UseGenericCalculator on the zone is a separate setting.
    /// </summary>
    public interface IResultsMatrixCalculatorFactory
    {
        /// <summary>
        /// Takes and returns concrete classes, so an implementation must produce a
        /// ResultsMatrixCalculator, not just any IResultsMatrixCalculator.
        /// </summary>
        ResultsMatrixCalculator                                             CreateCalculator                ( ResultsMatrix matrix                 );
    }
}
