using System;
using System.Collections.Generic;
using CalroVex.Utils;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using System.Security.Permissions;
using CalroVex.BatchProcessing;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// A procedure made of steps; step indexes are checked through the Can methods before the
    /// matching changes are made.
    /// </summary>
    public interface IProcedure : IAnalysisAndReportingSelections
    {
        /// <summary>
        /// Identity used to find steps by id.
        /// </summary>
        Guid Id { get; }

        string Name { get; set; }

        string Notes { get; set; }

        /// <summary>
        /// Category used by downstream algorithms to choose actions.
        /// </summary>
        ProcedureType ProcedureType
        {
            get;
            set;
        }

        // InstrumentType defines the class of instruments to which the procedure properties are mapped. 
        InstrumentType InstrumentType
        {
            get;
            set;
        }

        /// <summary>
        /// Controls ramp type for the procedure.
        /// </summary>
        int RampType
        {
            get;
            set;
        }

        /// <summary>
        /// Number of steps; index methods expect 0 to StepCount - 1.
        /// </summary>
        int StepCount { get; }

        /// <summary>
        /// Appends a step.
        /// </summary>
        void AddStep(Procedure step);

        /// <summary>
        /// Check CanRemoveStep first.
        /// </summary>
        void RemoveStep(int index);

        /// <summary>
        /// Checks for a step by id without fetching it.
        /// </summary>
        bool ContainsStep(Guid stepId);

        /// <summary>
        /// Looks a step up by id.
        /// </summary>
        Procedure GetStep(Guid stepId);

        /// <summary>
        /// Looks a step up by index.
        /// </summary>
        Procedure GetStep(int index);

        /// <summary>
        /// Whether the step at index may be removed.
        /// </summary>
        bool CanRemoveStep(int index);

        /// <summary>
        /// Whether a step may be added at index.
        /// </summary>
        bool CanAddStep(int index);

        /// <summary>
        /// Whether the disabled state of that step may change.
        /// </summary>
        bool CanChangeStepDisabledState(int index);

        /// <summary>
        /// Switches the disabled state; check CanChangeStepDisabledState first.
        /// </summary>
        void ChangeStepDisabledState(int index);

        /// <summary>
        /// Whether the step at index is disabled.
        /// </summary>
        bool GetStepDisabledState(int index);

        /// <summary>
        /// Sets the disabled state directly.
        /// </summary>
        void SetStepDisabledState(int index, bool disabled);

        /// <summary>
        /// Check before moving a step up; the first step cannot go higher.
        /// </summary>
        bool CanMoveStepUp(int index);

        /// <summary>
        /// Check before moving a step down; the last step cannot go lower.
        /// </summary>
        bool CanMoveStepDown(int index);
    }

    /// <summary>
    /// Interface to optionally tell the instrument what the default procedure is.
    /// </summary>
    public interface IProcedureFactory
    {
        /// <summary>
        /// This event change occurs anytime that the ValidProcRecords  list has to be rebuilt. So 
        /// there may not always be a difference to the new list if a user just activates the same instrument.
        /// </summary>
        event EventHandler OnValidProcedureChanged;

        // Creates a procedure very much like toolbox would.  This calls
        //CreateProcedure and uses Mystic Defaults.
        Procedure CreateDefaultProcedure();

        //Creates a single step procedure with stepIndex = 0
        //This will use whatever defaults are defined.
        Procedure CreateDefaultStep();

        //Reference accessors...if you use them don't trash the contents.
        //Reference the entire record list.
        List<Procedure> GetProceduresRef();

        //Reference a list filtered to a particular instrument type.
        List<Procedure> GetProceduresRef(InstrumentType iType);

        //Referenced the filtered list of type plus procedure type.
        List<Procedure> GetProceduresRef(InstrumentType iType, ProcedureType pType);
        

        //Reference the top of the filtered list based on index.
        Procedure GetProcedureRef(InstrumentType iType, ProcedureType pType, object rampType);

        /// <summary>
        /// Looks up a procedure by type and ramp type given as strings.
        /// </summary>
        Procedure GetProcedureRef(string sType, string sRampType);

        /// <summary>
        /// Returns the stored reference that matches the given procedure.
        /// </summary>
        Procedure GetProcedureRef(Procedure p);

        // Clone an existing procedure - defaults to saveAsLast = false.
        // Use these to get memory copies for use.
        Procedure CreateProcedure(InstrumentType iType, ProcedureType pType, object rampType, bool saveAsLast = true);

        //One more for nothing special.
        Procedure CloneProcedure(Procedure p);

        //Sets the procedure passed in as default and saved to the Toolbox XML file.
        bool SetAsDefault(Procedure p);

        // Clears the user state so that this procedure appears to be the default.
        // It's called when you first login on a machine, but here as a matter of consistency across
        // factories...easier to remember.
        void SetToDefault(Procedure p);

        //Should we move this to license checking instead?
        bool IsAllowed(Procedure p);

        //May not be needed anymore.
        void SignalOptionChange(IInstrument instr);

        //Give us the sum total of possible procedure records.
        List<ProcRecord> ProcRecords { get; }

        //Only the one's that are allowed and valid
        List<ProcRecord> ValidProcRecords { get; }

        //convert propTypes into strings and strings into enums....
        List<ProcedureType> GetPermittedProcedureTypes();
        /// <summary>
        /// Every procedure type, unlike GetPermittedProcedureTypes which returns only those
        /// allowed.
        /// </summary>
        List<ProcedureType> GetAllProcedureTypes();

        /// <summary>
        /// Type to name; GetProcedureType turns a name back into a type.
        /// </summary>
        string GetProcedureTypeName(ProcedureType type);        
        /// <summary>
        /// List version of the type-to-name conversion.
        /// </summary>
        List<string> GetProcedureTypeNames(List<ProcedureType> list);
        
        /// <summary>
        /// Name to type.
        /// </summary>
        ProcedureType GetProcedureType(string name);
        /// <summary>
        /// List version of the name-to-type conversion.
        /// </summary>
        List<ProcedureType> GetProcedureTypes(List<string> names);

        /// <summary>
        /// includeAll widens the list beyond the permitted subtypes.
        /// </summary>
        List<int> GetPermittedSubTypes(ProcedureType type, bool includeAll = false);
        
        /// <summary>
        /// Subtype numbers are only meaningful together with their procedure type.
        /// </summary>
        string GetSubTypeName(ProcedureType type, int subType);
        /// <summary>
        /// List version of the subtype-to-name conversion.
        /// </summary>
        List<string> GetSubTypeNames(ProcedureType type, List<int> list);
       
        /// <summary>
        /// Name to subtype for the given procedure type.
        /// </summary>
        int GetSubType(ProcedureType type, string name);
        /// <summary>
        /// List version of the name-to-subtype conversion.
        /// </summary>
        List<int> GetSubTypes(ProcedureType type, List<string> names);
        
        /// <summary>
        /// Form used to edit the procedure.
        /// </summary>
        string GetFormName(Procedure procedure);
    }
}
