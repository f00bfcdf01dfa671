/*
 * Hands out a single procedure list. The constructor fills subList with six new Procedure objects,
 * and every GetProceduresRef overload returns that same list whatever instrument or procedure type
 * is asked for, so changes one caller makes are seen by later callers of the same factory
 * instance. The lookup, create and clone methods all return the list's first element, whereas the
 * default procedure and default step calls build a new Procedure each time. The type and subtype
 * queries answer with the single Noop type, subtype 0 and fixed names. Because
 * InstrumentHelen.ProcedureFactory builds a new factory on every read, the list is shared only
 * within one instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Instruments.Spartan
{
    class ProcedureFactory : IProcedureFactory
    {
        /// <summary>
        /// Filled once in the constructor and returned by reference, not copied.
        /// </summary>
        private List<IProcedure> subList = null;

        public ProcedureFactory()
        {
            subList = new List<IProcedure>();
            subList.Add(new Procedure());
            subList.Add(new Procedure());
            subList.Add(new Procedure());
            subList.Add(new Procedure());
            subList.Add(new Procedure());
            subList.Add(new Procedure());
        }

        public event EventHandler OnValidProcedureChanged { add { }  remove { } }

        public IProcedure CreateDefaultProcedure()
        {
            return new Procedure();
        }

        public IProcedure CreateDefaultStep()
        {
            return new Procedure();
        }

        public List<IProcedure> GetProceduresRef()
        {
            return subList;
        }

        public List<IProcedure> GetProceduresRef(InstrumentType iType)
        {
            return subList;
        }

        public List<IProcedure> GetProceduresRef(InstrumentType iType, ProcedureType pType)
        {
            return subList;
        }

        public IProcedure GetProcedureRef(InstrumentType iType, ProcedureType pType, object rampType)
        {
            // Index 0 exists because the constructor always adds six entries; the type arguments
            // do not affect which procedure comes back.
            return subList[0];
        }

        public IProcedure GetProcedureRef(string sType, string sRampType)
        {
            return subList[0];
        }

        public IProcedure GetProcedureRef(IProcedure p)
        {
            return subList[0];
        }

        /// <summary>
        /// saveAsLast and the type arguments are ignored, and nothing new is created, so two calls
        /// return the same object.
        /// </summary>
        public IProcedure CreateProcedure(InstrumentType iType, ProcedureType pType, object rampType, bool saveAsLast = true)
        {
            return subList[0];
        }

        /// <summary>
        /// Returns the shared first procedure rather than a copy of p, so edits to the "clone" also
        /// change the list's first entry.
        /// </summary>
        public IProcedure CloneProcedure(IProcedure p)
        {
            return subList[0];
        }

        public bool SetAsDefault(IProcedure p)
        {
            return true;
        }

        public void SetToDefault(IProcedure p)
        {

        }

        public bool IsAllowed(IProcedure p)
        {
            return true;
        }

        public void SignalOptionChange(IInstrument instr)
        {
            return;
        }

        /// <summary>
        /// Every procedure is accepted unchanged with an empty reason, whatever the value of
        /// forceLoad.
        /// </summary>
        public IProcedure TryGetLoadableProcedure(IProcedure procedure, out string reason, bool forceLoad = false)
        {
            reason = "";
            return procedure;
        }

        /// <summary>
        /// A new empty list on each read, so anything a caller adds to it is lost on the next read.
        /// </summary>
        public List<ProcRecord> ProcRecords { get { return new List<ProcRecord>(); } }

        public List<ProcRecord> ValidProcRecords { get { return new List<ProcRecord>(); } }

        public List<ProcedureType> GetPermittedProcedureTypes()
        {
            return new List<ProcedureType>() { ProcedureType.Noop };
        }

        public List<ProcedureType> GetAllProcedureTypes()
        {
            return new List<ProcedureType>() { ProcedureType.Noop };
        }

        [Localizable(false)]
        public string GetProcedureTypeName(ProcedureType type)
        {
            return "Procedure undefined";
        }

        public List<string> GetProcedureTypeNames(List<ProcedureType> list)
        {
            // The input list is ignored: passing three types still yields the one Noop name.
            return new List<string>() { ProcedureType.Noop.ToString() };
        }

        public ProcedureType GetProcedureType(string name)
        {
            return ProcedureType.Noop;
        }

        public List<ProcedureType> GetProcedureTypes(List<string> names)
        {
            return new List<ProcedureType>() { ProcedureType.Noop };
        }

        public List<int> GetPermittedSubTypes(ProcedureType type, bool includeAll = false)
        {
            return new List<int>() { 0 };
        }

        public string GetSubTypeName(ProcedureType type, int subType)
        {
            return "SubtypeName"; 
        }

        public List<string> GetSubTypeNames(ProcedureType type, List<int> list)
        {
            return new List<string>() { "SubTypeName" };
        }

        public int GetSubType(ProcedureType type, string name)
        {
            return 0;
        }

        public List<int> GetSubTypes(ProcedureType type, List<string> names)
        {
            return new List<int>() { 0 };
        }

        public string GetFormName(IProcedure procedure)
        {
            return "Sample.taf";
        }

        /// <summary>
        /// Virtual with an empty body, so a subclass can supply the loading.
        /// </summary>
        public virtual void LoadInstKeyProcedureReference()
        {

        }
    }
}
