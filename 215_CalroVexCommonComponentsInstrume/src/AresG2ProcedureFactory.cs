/*
 * Builds, restores and checks procedure definitions for an AresG2 instrument. The constructor
 * creates a script linker from the user's script folder and a resource file, and turns each VMT
 * file the linker reports into a template procedure. It then checks the linker, builds the
 * permitted-type lists and calls init. init needs those lists, so that order matters. Two pairs of
 * default type and ramp are kept, a multi-step pair and a simple-step pair, and ares.IsSimpleStep
 * picks between them. CreateDefaultStep reads the chosen pair and saveDef writes it back to user
 * preferences.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.Vmb.ToolFactory;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Vmb;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;

namespace  CalroVex.CommonComponents.InstrumentAresG2
{
   
    public sealed class AresG2ProcedureFactory : ProcedureFactoryGeneral, IProcedureFactoryEx
    {
        /// <summary>
        /// The class name is the preference section under which every setting of this factory is
        /// read and written.
        /// </summary>
        private readonly string classPrefStr = typeof(AresG2ProcedureFactory).Name;
        private readonly IPreferences prefs;
        private readonly IScriptLinker aresLinker;
        private readonly AresG2Instrument ares;
        private readonly ProcFractoryLists procFactoryLists;

        #region preferanceStrings
        private const string procPrefStr = "ProcType";
        private const string rampPrefStr = "RampType";
        /// <summary>
        /// The SS keys keep the simple-step defaults apart from the multi-step ones, so each mode
        /// remembers its own choice.
        /// </summary>
        private const string procPrefSSStr = "ProcTypeSS";
        private const string rampPrefSSStr = "RampTypeSS";

        #endregion

        /// <summary>
        /// The simple-step defaults are loaded only when bIsDMA is true; otherwise they keep their
        /// field defaults.
        /// </summary>
        private ProcedureType lastProcTypeSS;
        private int lastRampTypeSS;
        

        public AresG2ProcedureFactory(AresG2Instrument instrument, IPreferences prefs, bool updateFlag)
            : base(instrument)
        {
            
            this.ares = instrument;
            this.prefs = prefs;
            // For example, with a type name of X, scripts are looked up in UserPath\X\Script.
            string scriptLocation = System.IO.Path.Combine(prefs.UserPath, instrument.InstrumentTypeName + "\\Script");
            string resPath = System.IO.Path.Combine(prefs.ExePath, "ISECode.res");

            aresLinker = new AresG2ScriptLinker2(instrument.InstrumentType,scriptLocation,resPath, updateFlag);
            // Every VMT file becomes a template procedure before CheckLinker runs and before init
            // reads the permitted lists.
            foreach(var f in aresLinker.VMTFiles)
                loadVMTFile(f);

            aresLinker.CheckLinker();

            // This must be created before init, because init calls GetPermittedProcedureTypes and
            // GetPermittedSubTypes, which read these lists.
            procFactoryLists = new ProcFractoryLists(ares);
             
            init();
        }

        /// <summary>
        /// Online and offline DMA instruments are both treated as DMA.
        /// </summary>
        private bool bIsDMA { get { return ares.InstrType == TartInstrType.NGDMA || ares.InstrType == TartInstrType.NGDMAOffline; } }
        private bool isSimpleStep { get { return ares.IsSimpleStep; } }

        #region overrides
        public override IProcedure CreateDefaultStep()
        {
            ProcedureType curProcType = isSimpleStep ? lastProcTypeSS : lastProcType;
            int curRampType = isSimpleStep ? lastRampTypeSS : lastRampType;
            List<int> permRampTypes = GetPermittedSubTypes(curProcType,false);

            

            // If a stored ramp is no longer permitted for the type, the first permitted subtype is
            // used instead of failing.
            if (!permRampTypes.Contains(curRampType))
                curRampType = permRampTypes[0];
            

            IProcedure newStep = CreateProcedure(instrumentContext.InstrumentType, curProcType, curRampType, true);
            return newStep;
        }

        public override IProcedure CloneProcedure(IProcedure p)
        {
           IProcedure res =  base.CloneProcedure(p);

           // The clone is cast to Procedure and adjusted for this instrument before it is
           // returned.
           ScalarFormTweaker.TweakProc((Procedure)res, ares);

           return res;
        }

        /// <summary>
        /// The name is built from the type name and the ramp name for that type. For example, type
        /// name A and ramp name B give "A-B.taf".
        /// </summary>
        public override string GetFormName(IProcedure procedure)
        {
            ProcedureType type = procedure.ProcedureType;
            int sub_type = procedure.RampType;
            StringBuilder sb = new StringBuilder();
            sb.Append(Procedure.TypeNames()[(int)type]);
            sb.Append("-");
            sb.Append(Procedure.RampTypeNames((int)type)[sub_type]);
            sb.Append(".taf");
            return sb.ToString();
        }

        /// <summary>
        /// Only the procedure and ramp types are set. Both come from the integer TEST_TYPE in the
        /// tart dictionary, and all other fields keep their defaults.
        /// </summary>
        public static Procedure Create(ISuperTartDB tart)
        {
            int testType = ((SuperValue)tart.TartDic.GetTV(TocDef.TEST_TYPE)).GetInt();

            var p = new Procedure();

            p.ProcedureType = (AresTartTest.GetAresProcType((AresTestID)testType));
            p.RampType = (AresTartTest.GetAresRampType((AresTestID)testType));

            
            return p;
        }

        /// <summary>
        /// Returns false for every procedure, whatever it contains.
        /// </summary>
        public override bool IsAllowed(IProcedure p)
        {
            
            return false;
        }

        public IScriptLinker Linker { get { return aresLinker; } }


        /// <summary>
        /// Procedure scalars are pushed to the linker only when the base class accepted the
        /// procedure as default.
        /// </summary>
        public override bool SetAsDefault(IProcedure p)
        {
            bool ret = base.SetAsDefault(p);
            if (ret)
                aresLinker.UpdateProcScalars((Procedure)p);

            return ret;
        }

        public override List<ProcedureType> GetPermittedProcedureTypes()
        {
            List<ProcedureType> types;
            // This branches on InstrumentType, not on bIsDMA, and it ignores simple-step mode.
            if (ares.InstrumentType == InstrumentType.DMA)
            {
                types = procFactoryLists.GetPermittedProcedureTypesDMAMultiStep();
            }
            else
            {
                types = procFactoryLists.GetPermittedProcedureTypesAresRSA();
            }

            return types;
        }

        /// <summary>
        /// Three sources are possible: DMA single-step, DMA multi-step, or the list used for all
        /// other instruments. includeAll is not used here.
        /// </summary>
        public override List<int> GetPermittedSubTypes(ProcedureType type, bool includeAll = false)
        {
            if(bIsDMA)
            {
                if (isSimpleStep)
                    return procFactoryLists.GetPermittedSubTypesDMASingleStep(type);
                else
                    return procFactoryLists.GetPermittedSubTypesDMAMultiStep(type);
            }
            else
                return procFactoryLists.GetPermittedSubTypesAresRSA(type);
        }
             

        public static bool isValidProc(Procedure p)
        {
            // Conditioning with ramp 1 is the only combination rejected.
            if(p.ProcedureType == ProcedureType.Conditioning &&  p.RampType == 1)
            {
                return false;
                
            }
          
            return true;
        }

        public static string GetProcFacExceptionString(ProcFacExceptionType pfeType)
        {
            switch (pfeType)
            {
                case ProcFacExceptionType.Unknown: return Properties.Resources.ProcFacExceptionType_Unknown;
                case ProcFacExceptionType.Script: return Properties.Resources.ProcFacExceptionType_Script;
                case ProcFacExceptionType.NoProg: return Properties.Resources.ProcFacExceptionType_NoProg;
                case ProcFacExceptionType.UnSupported: return Properties.Resources.ProcFacExceptionType_UnSupported;
                case ProcFacExceptionType.File: return Properties.Resources.ProcFacExceptionType_File;
                // Any value not listed maps to the Unknown message.
                default: return Properties.Resources.ProcFacExceptionType_Unknown;
                
            }

            
        }

        /// <summary>
        /// Built-in defaults are set first. A stored pair replaces them only if the type parses and
        /// both the type and ramp are still permitted. For example, a stored "Ramp" with ramp 0 is
        /// kept only when Ramp is permitted and 0 is among its subtypes.
        /// </summary>
        protected override void init()
        {
            

            base.init();
            lastProcType = ProcedureType.Oscillation;
            if(TartInstrumentBase.IsDMA(ares.InstrType))
                lastRampType = (int)DMARampSubType.Multi_Frequency_StrainFreeStrain;
            else
                lastRampType = (int)AresRampSubType.Temperature; 

            // When nothing is stored, the default is the string for Ramp together with ramp 0.
            string typeString = (string)prefs.GetUserSetting(classPrefStr, procPrefStr, ProcedureType.Ramp.ToString());

            ProcedureType type;
            if (Enum.TryParse<ProcedureType>(typeString, out type))
            {
                // The cast assumes the stored ramp setting is an int.
                int ramp = (int)prefs.GetUserSetting(classPrefStr, rampPrefStr, 0);
                if (GetPermittedProcedureTypes().Contains(type))
                {
                    if (GetPermittedSubTypes(type, false).Contains(ramp))
                    {
                        lastProcType = type;
                        lastRampType = ramp;
                    }
                }
            }

            // The simple-step pair exists only for DMA instruments.
            if(bIsDMA)
                initSimpleStep();

        }

        private void initSimpleStep()
        {
            lastProcTypeSS = ProcedureType.Oscillation;
            lastRampTypeSS = (int)DMARampSubType.Temperature;

            string typeString = (string)prefs.GetUserSetting(classPrefStr, procPrefSSStr, ProcedureType.Ramp.ToString());

            ProcedureType type;
            if (Enum.TryParse<ProcedureType>(typeString, out type))
            {
                int ramp = (int)prefs.GetUserSetting(classPrefStr, rampPrefSSStr, 0);
                // The simple-step lists are checked here, not the multi-step ones used in init.
                if (GetPermittedProcedureTypesSingleStep().Contains(type))
                {
                    if (GetPermittedSubTypesSingleStep(type).Contains(ramp))
                    {
                        lastProcTypeSS = type;
                        lastRampTypeSS = ramp;
                    }
                }
            }
        }

        protected override IProcedure CreateContainer()
        {
            // The container carries the instrument type of this factory.
            Procedure procedureContainer = new Procedure();
            procedureContainer.InstrumentType = ares.InstrumentType;
            return procedureContainer;
        }

        protected override List<IProcedure> CreateDefaultSteps()
        {
            List<IProcedure> procedureSteps = new List<IProcedure>();
            // Multi-step DMA procedures start with a temperature conditioning step, so they get
            // two steps; all others get one.
            if (!isSimpleStep && instrumentContext.InstrumentType == InstrumentType.DMA)
            {
                IProcedure soakTemp = CreateProcedure(instrumentContext.InstrumentType, ProcedureType.Conditioning, ConditioningCntrlType.Temperature, false);
                procedureSteps.Add(soakTemp);
            }

            IProcedure defaultStep = CreateDefaultStep();
            procedureSteps.Add(defaultStep);
            return procedureSteps;
        }

        /// <summary>
        /// Updates only the pair for the current mode, then saves it so init restores it next time.
        /// </summary>
        protected override void saveDef(ProcedureType procType, int rampType)
        {

            if(isSimpleStep)
            {
                lastProcTypeSS = procType;
                lastRampTypeSS = rampType;

                prefs.SetUserSetting(classPrefStr, procPrefSSStr, lastProcTypeSS.ToString());
                prefs.SetUserSetting(classPrefStr, rampPrefSSStr, lastRampTypeSS);
            }
            else
            {
                lastProcType = procType;
                lastRampType = rampType;

                prefs.SetUserSetting(classPrefStr, procPrefStr, lastProcType.ToString());
                prefs.SetUserSetting(classPrefStr, rampPrefStr, lastRampType);
            }

            
        }

        
        #endregion

        /// <summary>
        /// Copies the VMT metadata into a new procedure and merges its scalars into the main
        /// bucket. The procedure is added to the base lists both as-is and wrapped in a ProcRecord.
        /// </summary>
        private void loadVMTFile(IVMTFile vmt)
        {
            Procedure procedure = new Procedure();
            procedure.InstrumentType = vmt.InstrType;
            procedure.ProcedureType = vmt.ProcType;
            procedure.RampType = vmt.TestSubMode;
            procedure.Name = vmt.Description;
            procedure.Notes = vmt.Summary;
            procedure.ScalarPool.MainBucket.Merge(vmt.ProcScalars);
            procs.Add(procedure);
            procRecs.Add(new ProcRecord(procedure));

            
        }

        public bool IsSimpleStepProcedure(IProcedure p)
        {
            // A procedure counts as simple-step only if it has exactly one step and that step's
            // ramp is a permitted single-step subtype. On non-DMA instruments the list is empty,
            // so the result is false.
            if(p.StepCount==1)
            {
                IProcedure step = p.GetStep(0);

                List<int> subtypes = GetPermittedSubTypesSingleStep(step.ProcedureType);
                if (subtypes.Contains(step.RampType))
                    return true;
            }

            return false;
        }

        public bool IsSimpleStepProcedure(string procedureFileName)
        {
            // Loads the procedure through the application's document manager and waits for it to
            // finish, then applies the check above.
            IDocViewApp app = MainApp.App as IDocViewApp;
            IHasProcedure h = app.DocumentManager.FindOrLoadSynchronousProcedure(procedureFileName) as IHasProcedure;

            return IsSimpleStepProcedure(h.Procedure);
        }

        

        /// <summary>
        /// Non-DMA instruments have no single-step subtypes.
        /// </summary>
        public List<int> GetPermittedSubTypesSingleStep(ProcedureType type)
        {
            if (bIsDMA)
                return procFactoryLists.GetPermittedSubTypesDMASingleStep(type);
            else
                return new List<int>();
        }

        public List<ProcedureType> GetPermittedProcedureTypesSingleStep()
        {
            if(bIsDMA)
                return procFactoryLists.GetPermittedProcedureTypesDMASingleStep();
            else
                return new List<ProcedureType>();
        }

        public void InsureValidProcedureSteps(IProcedure p)
        {
            bool validationFailure = false;
            List<ProcedureType> permTypes = GetPermittedProcedureTypes();
            // Walking backwards means removing a step does not shift the indexes still to be
            // visited.
            for (int i = p.StepCount - 1; i >= 0; i--)
            {
                IProcedure step = p.GetStep(i);
                // A step is removed if its type is not permitted, or if its ramp is not permitted
                // for that type.
                if (permTypes.Contains(step.ProcedureType))
                {
                    List<int> permRampTypes = GetPermittedSubTypes(step.ProcedureType,false);
                    if(!permRampTypes.Contains(step.RampType))
                    {
                        p.RemoveStep(i);
                        validationFailure = true;
                    }
                        
                }
                else
                {
                    p.RemoveStep(i);
                    validationFailure = true;
                }
            }

            // Default steps are added only when validation removed every step. A procedure that
            // started with no steps stays empty.
            if(p.StepCount==0 & validationFailure)
            {
                    List<IProcedure> defaultProcs = CreateDefaultSteps();
                    foreach (var d in defaultProcs) 
                        p.AddStep(d);
            }

            // The variable list is refreshed whether or not any step changed.
            ares.UpdateVariableListSet();
        }
    }
}
