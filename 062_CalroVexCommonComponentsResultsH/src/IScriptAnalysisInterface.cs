/*
 * Declares what scripts use to work with analysis models. IScriptAnalysisInterface checks, looks
 * up, applies and creates models by name, optionally against a zone and named x and y variables.
 * IScriptModelInterface is the handle for one model. Its parameters fall into model, limit, input,
 * output and calculated groups, each listed by name and read by name or by int index. Only the
 * model, limit and input groups have setters, and the start, wait and accept steps each report a
 * bool.
 */
using System.Collections.Generic;
using CalroVex.Common.RenmeDor.PyThunk;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// Models are named by strings throughout: GetModelId maps a name to a Guid, and
    /// ValidModelNames takes a list of variable Guids and returns names.
    /// </summary>
    public interface IScriptAnalysisInterface : IAnalysisHandler
    {
        bool                        CanUseModel                         ( string modelName );
        List<string>                ValidModelNames                     ( List<System.Guid> variable_list );
        System.Guid                 GetModelId                          ( string modelName );
        IScriptModelInterface       ApplyAnalysisModel                  ( string modelName );
        /// <summary>
        /// CreateModel has a zone-only form and a form with x and y variable names;
        /// CreateModelNoView instead offers a form with zone and both names, and one taking only
        /// the model name, with no zone-only form.
        /// </summary>
        IScriptModelInterface       CreateModel                         ( string modelName, IResultsZone zone);
        IScriptModelInterface       CreateModel                         ( string modelName, IResultsZone zone, string xVariableName, string yVariableName);
        IScriptModelInterface       CreateModelNoView                   ( string modelName, IResultsZone zone, string xVariableName, string yVariableName);
        IScriptModelInterface       CreateModelNoView                   ( string modelName);
        /// <summary>
        /// Takes variable names rather than Guids and reports the outcome as a bool.
        /// </summary>
        bool                        SetModelVariables                   ( string xVarName, string yVarName);
        List<string>                GetModelList                        ( AnalysisSet set);
        IScriptModelInterface       ApplyIntelligentAnalysisModel       ( string modelName );
    }

    public interface IScriptModelInterface
    {
        string                      ModelName               { get; }
        bool                        IsValid                 { get; }

        /// <summary>
        /// WaitDone, StartModel and AcceptModel take no arguments and each return bool.
        /// </summary>
        bool                        WaitDone                ( );
        bool                        StartModel              ( );
        bool                        AcceptModel             ( );

        List<string>                OutputLabels            { get; }
        string                      GetLabel                ( string labelName );

        List<string>                ModelParameters         { get; }
        /// <summary>
        /// Values pass as object in both directions, so callers convert the result themselves and
        /// the setters cannot check the value's type at compile time.
        /// </summary>
        object                      GetModelParameter       (string paramName);
        object                      GetModelParameter       (int index);
        bool                        SetModelParameter       (string paramName, object probVal);
        bool                        SetModelParameter       (int index, object probVal);

        List<string>                LimitParameters         { get; }
        object                      GetLimitParameter       (string paramName);
        object                      GetLimitParameter       (int index);
        bool                        SetLimitParameter       (string paramName, object probVal);
        bool                        SetLimitParameter       (int index, object probVal);

        List<string>                InputParameters         { get; }
        object                      GetInputParameter       (string paramName);
        object                      GetInputParameter       (int index);
        bool                        SetInputParameter       (string paramName, object probVal);
        bool                        SetInputParameter       (int index, object probVal);

        /// <summary>
        /// The output and calculated groups have getters only on this interface.
        /// </summary>
        List<string>                OutputParameters        { get; }
        object                      GetOutputParameter      (string paramName);
        object                      GetOutputParameter      (int index);

        List<string>                CalculatedParameters    { get; }
        /// <summary>
        /// Calculated parameters are the one group returned as double rather than object.
        /// </summary>
        double                      GetCalculatedParameter  (string paramName);
        double                      GetCalculatedParameter  (int index);

        List<string>                LabelVisibility         { get; }
        /// <summary>
        /// Label values are read by name only; unlike the parameter groups there is no index
        /// overload.
        /// </summary>
        object                      GetLabelValue           (string paramName);

        List<string>                GetPassFailLabels       ( );
    }
}
