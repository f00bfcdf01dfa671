using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG3.Geometries;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;
using TartVariables = CalroVex.CommonComponents.InstrumentAres.TartScalarIds;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using Complex = CalroVex.CommonComponents.Analysis.Complex;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// This implementation adds the request center's PreTest results.
    /// </summary>
    /// <seealso cref="CalroVex.CommonComponents.InstrumentAresG3.ICreepPreTest" />
    [Serializable]
    public class CreepPreTest : ICreepPreTest
    {
        /// <summary>
        /// Load compares files against this value, and the constructor writes 5 into VersionId.
        /// Both must change together.
        /// </summary>
        private const int currVersionID = 5;
        private TempDeviceID tempDeviceId;
        private const double degPerRad = 180 / Math.PI;
        private readonly InstrumentGeneral.InstrumentType instrType;
        /// <summary>
        /// The geometry is not saved. A loaded instance has no geometry, so anything it needs from
        /// it must already be held in GeomStiffness.
        /// </summary>
        [NonSerialized]
        private readonly ITartGeometry aresGeom;
        private double kiTau;
        private double koTau;
        private double phaseMaxDeg;
        private double phaseMinDeg;
        private double useVisc;
        // Variables 
        private double[] freqData;
        private double[] tqMagData;
        private double[] tqPhaseData;
        private double[] dispMagData;
        private double[] dispPhaseData;
        private double[] freqOut;
        private double[] gainOut;
        private double[] phaseOut;
        private double[] viscData;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreepPreTest"/> class. Use when not loading from a file, 
        /// since only the fields required for loading and checking file compatibility are set.
        /// </summary>
        public CreepPreTest()
        {
            // BinaryFormatter does not run constructors, so a loaded instance gets SourceMode from
            // Load and not from here.
            this.SourceMode = CreepSourceMode.Unknown;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreepPreTest"/> class.
        /// </summary>
        /// <param name="ares">The instrument.</param>
        /// <param name="rf">The results file to get data from.</param>
        /// <param name="fileName">Name of the source file.</param>
        public CreepPreTest(AresG3Instrument ares, IResultsFile rf, string fileName)
            : this()
        {
            this.LoopGainFreq = 100;
            this.SourceMode = CreepSourceMode.TriosFile;
            State = CreepPreTestState.ErrorUnknown;
            tempDeviceId = TempDeviceID.Invalid;
            instrType = ares.InstrumentType;
            // Must match currVersionID or the saved file will be refused by Load.
            VersionId = 5;
            MotorPID = -1;
            if (null != rf)
            {
                MotorPID = GetMotorPID(rf);
                System.Diagnostics.Trace.WriteLine(" ============================  PID set: " + MotorPID);
                if (rf.Geometry is ITartGeometry)
                    aresGeom = rf.Geometry as ITartGeometry;
                foreach (IResultsZone iRz in rf)
                {
                    if (CanUseZone(iRz))
                    {
                        IsValid = loadData(iRz, ares.InstrumentType);
                        if (!IsValid)
                            State = CreepPreTestState.ErrorData;
                        else
                        {
                            // ErrorInit is set before Calc so that a Calc that throws leaves a
                            // non-OK state.
                            State = CreepPreTestState.ErrorInit;
                            Calc();
                            // If the phase goal is never crossed, retry once with the goal at the
                            // lowest phase reached in the first pass's test sweep. If that also
                            // fails, the state stays ErrorRange.
                            if (State == CreepPreTestState.ErrorRange)
                            {
                                PhaseGoalDeg = phaseMinDeg;
                                Calc();
                            }
                        }
                        SourceFileName = fileName;
                        // Only the first usable zone in the file is used.
                        break;
                    }
                }
            }
        }

        private int GetMotorPID(IResultsFile rf)
        {
            Guid tocID = TartScalar.toGuid(TocDef.toc_main_tempDeviceId);
            if (null == rf.Options)
                return -1;
            if (!rf.Options.ScalarPool.MainBucket.Contains(tocID))
                return -1;

            // The device id is kept as well as the PID set. Send rejects the pre test if the
            // instrument's current device differs.
            tempDeviceId = (TempDeviceID)(rf.Options.ScalarPool.MainBucket[tocID].GetInt());
            switch (tempDeviceId)
            {
                case TempDeviceID.Oven:      return MotorPidDef.iPidOven;
                case TempDeviceID.Peltier:   return MotorPidDef.iPidPeltier;
                // EHP and unlisted devices give -1, which matches no PID set in Send.
                case TempDeviceID.EHP:       return -1;
                case TempDeviceID.Bath:      return MotorPidDef.iPidBath;
                case TempDeviceID.PeltierCou:return MotorPidDef.iPidPeltierCoupled;
                case TempDeviceID.FCOEVF:    return MotorPidDef.iPidFCO;
            }
            return -1;
        }

        /// <summary>
        /// Saves the current properties to a file.
        /// </summary>
        /// <returns>True if the save is succesfull.</returns>
        public bool Save(string fileName)
        {
            bool result = true;
            try
            {
                using (FileStream fileSave = new FileStream(fileName, FileMode.Create))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Serialize(fileSave, this);
                }
            }
            catch (IOException)
            {
                State = CreepPreTestState.ErrorFileSave;
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Loads the specified file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        public static CreepPreTest Load(string fileName)
        {
            if (!File.Exists(fileName))
                return null;
            CreepPreTest newPT = null;
            try
            {
                using (FileStream fileOpen = new FileStream(fileName, FileMode.Open))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    // The binder limits what the file may contain. Any other type makes
                    // Deserialize throw, and Load then returns null.
                    formatter.Binder = new CreepPreTestBinder();
                    newPT = (CreepPreTest)formatter.Deserialize(fileOpen);
                    fileOpen.Close();
                    // A loaded pre test counts as not yet on the instrument, so it must go through
                    // Send before it takes effect.
                    newPT.IsDirty = true; // We are gonna use the same loaded PT, so it must be sent to the box.
                    // A file written with a different version id still loads, but comes back
                    // marked invalid with ErrorVersion so its gains are not used.
                    newPT.IsValid = (newPT.VersionId == currVersionID);
                    if (!newPT.IsValid)
                        newPT.State = CreepPreTestState.ErrorVersion;
                    newPT.SourceMode = CreepSourceMode.CreepFile;
                }
            }
            catch (IOException)
            {
                // When Deserialize itself fails, newPT is still null here and null is returned.
                if (newPT != null)
                    newPT.State = CreepPreTestState.ErrorFileLoad;
            }
            catch (SerializationException)
            {
                // A corrupt file or one with a rejected type gives null, the same result as a
                // missing file, so callers cannot tell these cases apart.
                return null;
            }
            return newPT;
        }

        /// <summary>
        /// Restricts the types read from a pre test file to the ones it is made of.
        /// </summary>
        private sealed class CreepPreTestBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = null;
                try
                {
                    type = Type.GetType(typeName + ", " + assemblyName, false);
                }
                catch (Exception)
                {
                    type = null;
                }
                // Only this class, enums, Guid, string and double[] are accepted. Adding a field
                // of any other type breaks loading of files that contain it.
                if (type != null && (type == typeof(CreepPreTest) || type.IsEnum || type == typeof(Guid) || type == typeof(string) || type == typeof(double[])))
                    return type;
                throw new SerializationException("Unexpected type in creep pre test file: " + typeName);
            }
        }

        /// <summary>
        /// Prints the properties of the Client through the Debugger window. 
        /// Example of use:
        /// pt.Dump();
        /// </summary>
        public void Dump()
        {
            Trace.WriteLine("CreepPreTest.Dump() G3");
            Trace.WriteLine("        State: " + State);
            Trace.WriteLine("Environmental: " + MotorPID);
            Trace.WriteLine("     TqFilter: " + TqFilter);
            Trace.WriteLine("        KiTau: " + KiTau + " MotPid1in");
            Trace.WriteLine("        KoTau: " + KoTau + " MotPid1kn");
            Trace.WriteLine("        Stiff: " + GeomStiffness);
        }

        /// <summary>
        /// Handles the binding of the file name and the loading of the pre test.
        /// </summary>
        /// <param name="scalarId">The scalar id.</param>
        /// <param name="scalars">The scalars.</param>
        /// <returns></returns>
        public static bool HandleFormLoad(Guid scalarId, ScalarBucket scalars)
        {
            string fn = scalars[TartVariables.ProcedureCreepFilePath].GetString();
            CreepPreTest loadedPreTest = CreepPreTest.Load(fn);
            if (loadedPreTest != null)
            {
                if ((CalroVex.Utils.MainApp.App as IHasInstrument).Instrument.InstrumentType != loadedPreTest.InstrType)
                {
                    loadedPreTest.State = CreepPreTestState.ErrorInstrType;
                    loadedPreTest.IsValid = false;
                }
                // The procedure's kn field takes KoTau scaled by the geometry stiffness, while the
                // in field takes KiTau unscaled.
                double kn = loadedPreTest.KoTau * loadedPreTest.GeomStiffness;
                // Only a pre test whose calculation succeeded fills the fields. Any other state,
                // including a rejected instrument type, falls through and the fields are zeroed.
                if (loadedPreTest.State == CreepPreTestState.OkCalc || loadedPreTest.State == CreepPreTestState.OkSend)
                {
                    if (scalars.Contains(TartVariables.ProcedureMotPid1in))
                        scalars[TartVariables.ProcedureMotPid1in].SetNumericValue(loadedPreTest.KiTau);
                    if (scalars.Contains(TartVariables.ProcedureMotPid1kn))
                        scalars[TartVariables.ProcedureMotPid1kn].SetNumericValue(kn);
                    if (scalars.Contains(TartVariables.ProcedureCreepTqFilter))
                        scalars[TartVariables.ProcedureCreepTqFilter].SetValue(loadedPreTest.TqFilter);
                    if (scalars.Contains(TartVariables.ProcedureMotorPIDSet))
                        scalars[TartVariables.ProcedureMotorPIDSet].SetValue(loadedPreTest.MotorPID);
                    return true;
                }
            }
            // Reaching here means no usable pre test, so the gains and the filter are reset to 0
            // rather than left over from before.
            if (scalars.Contains(TartVariables.ProcedureMotPid1in))
                scalars[TartVariables.ProcedureMotPid1in].SetNumericValue(0);
            if (scalars.Contains(TartVariables.ProcedureMotPid1kn))
                scalars[TartVariables.ProcedureMotPid1kn].SetNumericValue(0);
            if (scalars.Contains(TartVariables.ProcedureCreepTqFilter))
                scalars[TartVariables.ProcedureCreepTqFilter].SetValue(0);
            if (scalars.Contains(TartVariables.ProcedureMotorPIDSet))
                scalars[TartVariables.ProcedureMotorPIDSet].SetValue(0);
            return false;
        }

        /// <summary>
        /// Sends this instance.
        /// </summary>
        public bool Send(AresG3Instrument ares)
        {
            // Start from a non-OK state so every early return and caught failure leaves State
            // reporting an error.
            State = CreepPreTestState.ErrorInit;
            double kn = KoTau * GeomStiffness;
            //Handle sending of the instrument type...
            if (ares.InstrumentType != instrType)
            {
                State = CreepPreTestState.ErrorInstrType;
                return false; // No recovery, file is wrong
            }
            //Handle the sending of the temperature device...
            TempDeviceID ti = ((ares.TempControl as AresG3TemperatureControl).TempDeviceBase);
            // The gains are tuned for the temperature device found at pre-test time, so a
            // different device now is refused.
            if (ti != tempDeviceId)
            {
                State = CreepPreTestState.ErrorConfig;
                return false; // No recovery, instrument is at the wrong config
            }
            try
            {
                // The oven set already writes the generic registers. Every other device gets its
                // own set and then the generic set with the same values.
                bool EnvironmentAnome=true;
                // lets hard code the vertical filter for now
                pushRegInt(ares, MotorRegs.iMEthetaTqAvFilter1DispCmdVertical, TqFilter);
                
                if (MotorPID == MotorPidDef.iPidOven)
                {
                    pushTart(ares, TocDef.toc_motControlPID1in, KiTau); // pid only used for downsampled data
                    pushTart(ares, TocDef.toc_motFilteredErrorAmpInAutoTune, KiTau);
                    // The PID1kn register takes the raw KoTau, while the autotune register takes
                    // it scaled by stiffness.
                    pushTart(ares, TocDef.toc_motControlPID1kn, KoTau); // pid only used for downsampled data
                    pushTart(ares, TocDef.toc_motFilteredErrorAmpKnAutoTune, kn);
                    State = CreepPreTestState.OkSend;
                    EnvironmentAnome = false;
                }
                else if (MotorPID == MotorPidDef.iPidBath)
                {
                    pushTart(ares, TocDef.toc_motControlBathPID1in, KiTau); // pid only used for downsampled data
                    pushTart(ares, TocDef.toc_motFilteredErrorAmpInBathAutoTune, KiTau);
                    pushTart(ares, TocDef.toc_motControlBathPID1kn, KoTau); // pid only used for downsampled data
                    pushTart(ares, TocDef.toc_motFilteredErrorAmpKnBathAutoTune, kn);
                    State = CreepPreTestState.OkSend;
                }
                else if (MotorPID == MotorPidDef.iPidPeltier)
                {
                    pushTart(ares, TocDef.toc_motControlPeltierPID1in, KiTau); // pid only used for downsampled data
                    pushTart(ares, TocDef.toc_motFilteredErrorAmpInPeltierAutoTune, KiTau);
                    pushTart(ares, TocDef.toc_motControlPeltierPID1kn, KoTau); // pid only used for downsampled data
                    pushTart(ares, TocDef.toc_motFilteredErrorAmpKnPeltierAutoTune, kn);
                    State = CreepPreTestState.OkSend;
                }
                else if (MotorPID == MotorPidDef.iPidPeltierCoupled)
                {
                    pushTart(ares, TocDef.toc_motControlPeltierCouPID1in, KiTau); // pid only used for downsampled data
                    pushTart(ares, TocDef.toc_motFilteredErrorAmpInPeltierCouAutoTune, KiTau);
                    pushTart(ares, TocDef.toc_motControlPeltierCouPID1kn, KoTau); // pid only used for downsampled data
                    pushTart(ares, TocDef.toc_motFilteredErrorAmpKnPeltierCouAutoTune, kn);
                    State = CreepPreTestState.OkSend;
                }
                else if (MotorPID == MotorPidDef.iPidFCO)
                {
                    pushTart(ares, TocDef.toc_motControlFCOPID1in, KiTau); // pid only used for downsampled data
                    pushTart(ares, TocDef.toc_motFilteredErrorAmpInFCOAutoTune, KiTau);
                    pushTart(ares, TocDef.toc_motControlFCOPID1kn, KoTau); // pid only used for downsampled data
                    pushTart(ares, TocDef.toc_motFilteredErrorAmpKnFCOAutoTune, kn);
                    State = CreepPreTestState.OkSend;
                }
                else
                {
                    State = CreepPreTestState.ErrorConfig; // No recovery, instrument is at the wrong config
                    return false;
                }

                if (EnvironmentAnome)
                {
                    pushTart(ares, TocDef.toc_motControlPID1in, KiTau); // pid only used for downsampled data
                    pushTart(ares, TocDef.toc_motFilteredErrorAmpInAutoTune, KiTau);
                    pushTart(ares, TocDef.toc_motControlPID1kn, KoTau); // pid only used for downsampled data
                    pushTart(ares, TocDef.toc_motFilteredErrorAmpKnAutoTune, kn);
                    State = CreepPreTestState.OkSend;
                }
            }
            catch (TartDBExeception)
            {
                State = CreepPreTestState.ErrorSend;
                return false;
            }
            return true;
        }

        private void pushTart(IInstrument instr, TocDef td, double d)
        {
            // The value is logged even when the instrument is offline and nothing is sent.
            string s = "Creep PID " + td.ToString() + " = " + d.ToString("G5");
            MainAppNotify.NotifyNoDialogDebug(s, null);
            AresG3Instrument ares = instr as AresG3Instrument;
            if (ares != null)
            {
                // When offline this does nothing and raises no error, so Send can still report
                // OkSend.
                if (ares.IsOnline)
                {
                    ISuperTartDB TDB = ares.SuperTart;
                    // The register holds a float, so the double loses precision here.
                    TDB.SetObject(td, (float)d);
                    TDB.PushObjectToServer(td);
                    // This is important since if this stuff goes too quick, it does not work and crash
                    if (!TDB.WaitTx(td))
                        throw new TartDBExeception(TartDBResult.TartDB_Err_TransmissionFailed);
                }
            }
        }



        /// <summary>
        /// Unlike pushTart, this neither logs nor waits for the push to complete.
        /// </summary>
        private void pushRegInt(IInstrument instr, int iReg, int iValue)
        {
            AresG3Instrument ares = instr as AresG3Instrument;
            if (ares != null)
            {
                if (ares.IsOnline)
                {
                    ISuperTartDB TDB = ares.SuperTart;
                    RegValue rv = new RegValue(iReg, TDB, TartCast.INT32);
                    rv.SetValue(iValue);
                    rv.PushToServer();
                }
            }
        }

        /// <summary>
        /// Gets the geometry stiffness.
        /// </summary>
        /// <param name="rz">The rz.</param>
        /// <param name="instr">The instr.</param>
        /// <returns></returns>
        private double getStiffness(IResultsZone rz, InstrumentGeneral.InstrumentType instr)
        {
            ResultsMatrix rm = rz.Matrix;
            int count = rm.PointCount;
            // Needs the geometry read from the results file. It is null if that geometry is not an
            // ITartGeometry.
            double sc = aresGeom.StressConstant;
            var sci = RheologyVariableConstants.StrainConstant;
            double gravity = 9.80665e-4;
            double mass = 1;
            // The strain constant is averaged over every point. An empty zone makes Average throw.
            double[] st = rm.GetDoubles(rm.GetVariableIndex(sci), 0, count, true);
            // Stiffness is the stress constant times gravity over the mean strain constant, with
            // mass fixed at 1. For example, sc = 2 and a mean of 0.5 give 2 × 9.80665e-4 / 0.5 ≈
            // 3.92e-3.
            double stiffness = sc * gravity / (st.Average() * mass);
            return stiffness;
        }

        /// <summary>
        /// Loads the data/
        /// </summary>
        /// <param name="rz">The rz.</param>
        private bool loadData(IResultsZone rz, InstrumentGeneral.InstrumentType instr)
        {
            // ZoneID is recorded even if the zone is then rejected.
            ZoneID = rz.Id;
            if (!CanUseZone(rz))
                return false;
            ResultsMatrix rm = rz.Matrix;
            int count = rm.PointCount;
            var ag = VariableConstants.AngularFrequency;
            var tq = VariableConstants.OscillatoryTorque;
            var tqPh = RheologyVariableConstants.RawPhaseTorque;
            var disp = VariableConstants.OscillatoryDisplacementCommanded;
            var dispPh = RheologyVariableConstants.RawPhaseDisplacement;
            var vis = VariableConstants.EtaStar;
            GeomStiffness = getStiffness(rz, instr);
            freqData = rm.GetDoubles(rm.GetVariableIndex(ag), 0, count, true);
            tqMagData = rm.GetDoubles(rm.GetVariableIndex(tq), 0, count, true);
            tqPhaseData = rm.GetDoubles(rm.GetVariableIndex(tqPh), 0, count, true);
            dispMagData = rm.GetDoubles(rm.GetVariableIndex(disp), 0, count, true);
            dispPhaseData = rm.GetDoubles(rm.GetVariableIndex(dispPh), 0, count, true);
            viscData = rm.GetDoubles(rm.GetVariableIndex(vis), 0, count, true);
            double maxEta = double.MinValue;
            useVisc = double.MinValue;
            for (int iPoint = 0; iPoint < count; iPoint++)
            {
                // Only torque magnitudes are rescaled, and this happens before Calc divides them
                // by displacement.
                tqMagData[iPoint] *= 10197.162129779283;
                if (viscData[iPoint] > maxEta)
                    maxEta = viscData[iPoint];
                // Angular frequencies strictly between 99.5 and 100.5 count as 100. If several
                // points fall in that band, the last one wins.
                if (freqData[iPoint] > 99.5 && freqData[iPoint] < 100.5)
                    useVisc = viscData[iPoint];
            }
            // With no point near 100, the highest viscosity in the sweep is used instead.
            if (useVisc == double.MinValue)
                useVisc = maxEta;

            GetGoalsAres();
            // The filter is always reset to 2 when data is loaded. It is later written to the
            // vertical filter register.
            TqFilter = 2;
            return true;
        }

        /// <summary>
        /// Picks the loop gain frequency and phase goal from the viscosity and the device group.
        /// For example, Peltier with useVisc 0.2 gives 80 and -80°, and an oven with useVisc 2
        /// gives 100 and -110°.
        /// </summary>
        public void GetGoalsAres()
        {
            if (tempDeviceId == TempDeviceID.Bath || 
                tempDeviceId ==TempDeviceID.Peltier ||
                tempDeviceId ==TempDeviceID.PeltierCou )
            {
                // The boundaries are strict. A viscosity of exactly 1 falls into the middle band,
                // and exactly 0.05 into the low band.
                if (useVisc > 1e0)
                    { LoopGainFreq = 80; PhaseGoalDeg = -90; }
                else if(useVisc > 50e-3)
                    { LoopGainFreq = 80; PhaseGoalDeg = -80; }
                else
                    { LoopGainFreq = 50; PhaseGoalDeg = -90; }
            }
            else // Oven, EHP and FCO
            {
                if (useVisc > 1e0)
                    { LoopGainFreq = 100; PhaseGoalDeg = -110; }
                else if (useVisc > 50e-3)
                    { LoopGainFreq =100; PhaseGoalDeg = -80; }
                else
                    { LoopGainFreq = 50; PhaseGoalDeg = -90; }
            }
        }

        /// <summary>
        /// Needs a successful Calc first, since gainOut and phaseOut are only created there. One
        /// row is written per data point, by index.
        /// </summary>
        public bool SaveData(IResultsZone rz)
        {
            ResultsMatrix rm = rz.Matrix;
            using (Transaction t = Transaction.On(rm))
            {
                if (!rm.ContainsVariable(TartVariables.ProcedureCreepPreTestGain))
                    rm.AddVariable(TartVariables.ProcedureCreepPreTestGain);
                if (!rm.ContainsVariable(TartVariables.ProcedureCreepPreTestPhase))
                    rm.AddVariable(TartVariables.ProcedureCreepPreTestPhase);
                for (int i = 0; i < gainOut.Length; i++ )
                    rm.SetValue(TartVariables.ProcedureCreepPreTestGain, i, gainOut[i], FromExperiment.Calculated);
                for (int i = 0; i < phaseOut.Length; i++ )
                    rm.SetValue(TartVariables.ProcedureCreepPreTestPhase, i, phaseOut[i], FromExperiment.Calculated);
            }
            return true;
        }

        /// <summary>
        /// Calculates the Kp (kiTau) and Kd (koTau).
        /// </summary>
        public bool Calc()
        {

            // Assumes all data arrays have the same length as freqData.
            int n = freqData.Length;

            List<Complex> tqList = new List<Complex>(n);
            List<Complex> jwList = new List<Complex>(n);

            for (int i = 0; i < n; i++)
            {
                double phase = tqPhaseData[i];
                // This is the torque-to-displacement ratio at each point. A zero displacement
                // gives infinity here.
                double meas = tqMagData[i] / dispMagData[i];
                jwList.Add(new Complex(0, freqData[i]));
                tqList.Add(new Complex(meas * Math.Cos(phase), meas * Math.Sin(phase)));
            }
            Complex cone = new Complex(1);
            // The plant is taken at the measured point nearest LoopGainFreq. With no points the
            // index is -1 and the list access throws.
            int indCalc = getLoopGainInd(LoopGainFreq);
            // Except on DMAG3, the plant is also divided by jω, where ω is the frequency at that
            // point.
            Complex pt = (instrType == InstrumentGeneral.InstrumentType.DMAG3) ? tqList[indCalc] : tqList[indCalc] / jwList[indCalc];
            double mult = instrType == InstrumentGeneral.InstrumentType.DMAG3 ? 5 : 1; // Becasue of the torque filter in DMA, the addition of kd need to be different.
            // Build some test data...
            double[] freqTestData = new double[61];
            double[] phaseTestData = new double[61];
            double[] invModTestData = new double[61];

            // The test sweep tries Kd = mult × 10^(i/20) for i from 0 to 60, which is three
            // decades. For mult = 1 it runs from 1 to 1000 (i = 20 gives 10), and on DMAG3 from 5
            // to 5000.
            for (int i = 0; i < 61; i++)
            {
                Complex tKd = mult * new Complex(Math.Pow(10, i / 20.0));
                // cone is 1, so this is (jω + Kd)/jω at the chosen point.
                Complex tKis = cone * (jwList[indCalc] + tKd / cone) / jwList[indCalc];
                Complex per = tKis * pt;

                freqTestData[i] = tKd.Real;
                // Phase and inverse gain of the loop at each trial Kd, which the two root searches
                // below use.
                phaseTestData[i] = (per).Argument;
                invModTestData[i] = 1.0 / per.Modulus;
            }

            double phMin, phMax;
            getRange(phaseTestData, out phMin, out phMax);

            // The extremes of the sweep's phase bound the goals that can be crossed. phaseMinDeg
            // is reused as the fallback goal.
            phaseMaxDeg = phMax * degPerRad; // Stare Horizontal asimptota
            phaseMinDeg = phMin * degPerRad; // Bottom Horizontal asimptota

            // Get the local value of PhaseGraph degrees
            double phGoalRad = PhaseGoalDeg * Math.PI / 180;

            kiTau = 0; koTau = 0;
            // Find where the Phase line crosses PhaseDeg(use interpolation to get subdegree data):
            creepRootFinder(phaseTestData, freqTestData, phGoalRad, out kiTau);

            // Now use the same method to calm down the gain

            creepRootFinder(freqTestData, invModTestData, kiTau, out koTau);

            // NaN from either search means no crossing was found, and this is reported as
            // ErrorRange.
            if (!double.IsNaN(kiTau) && !double.IsNaN(koTau))
            {
                Complex kis = new Complex(kiTau) / cone;
                Complex kd = new Complex(koTau);

                freqOut = new double[jwList.Count];
                gainOut = new double[jwList.Count];
                phaseOut = new double[jwList.Count];
                for (int i = 0; i < jwList.Count; i++)
                {
                    // Rebuilds the loop response at every measured frequency with the chosen
                    // gains, for display and for SaveData.
                    Complex per = kd * (cone * (jwList[i] + kis)) / jwList[i];
                    Complex tmp = per * tqList[i] / jwList[i];
                    freqOut[i] = jwList[i].Modulus;
                    gainOut[i] = tmp.Modulus;
                    phaseOut[i] = tmp.Argument;
                }

                IsDirty = true;
                State = CreepPreTestState.OkCalc;
                MainAppNotify.NotifyNoDialogDebug("CreepPreTest status: " + State, null);
                return true;
            }
            State = CreepPreTestState.ErrorRange;
            return false;
        }

        /// <summary>
        /// Returns at the first segment, scanning from index 0, whose ends bracket xGoal. yRoot
        /// stays NaN if no segment does.
        /// </summary>
        private bool creepRootFinder(double[] x, double[] y, double xGoal, out double yRoot)
        {
            int ptc = x.Length - 1;
            yRoot = double.NaN;
            for (int iPt = 0; iPt < ptc; iPt++)
                if ((x[iPt] <= xGoal && x[iPt + 1] >= xGoal) || (x[iPt] >= xGoal && x[iPt + 1] <= xGoal))
                    if (linInter(x[iPt], xGoal, x[iPt + 1], y[iPt], out yRoot, y[iPt + 1]))
                        return true;
            return false;
        }

        private void getRange(double[] xx, out double xmin, out double xmax)
        {
            xmin = Double.PositiveInfinity;
            xmax = Double.NegativeInfinity;

            foreach (double x in xx)
            {
                if (x < xmin)
                    xmin = x;
                if (x > xmax)
                    xmax = x;
            }
        }

        private bool linInter(double x1, double x2, double x3, double y1, out double y2, double y3)
        {
            // Straight-line interpolation. Equal x1 and x3 divide by zero.
            y2 = (x2 - x1) * (y3 - y1) / (x3 - x1) + y1;
            return true;
        }

        /// <summary>
        /// The nearest frequency wins, with the first one kept on ties. An empty array gives -1.
        /// </summary>
        private int getLoopGainInd(double freqGoal)
        {
            double minDiff = double.MaxValue;
            int indFreqGoal = -1;
            for (int i = 0; i < freqData.Length; i++)
            {
                double currDiff = Math.Abs(freqData[i] - freqGoal);
                if (currDiff < minDiff)
                {
                    indFreqGoal = i;
                    minDiff = currDiff;
                }
            }
            return indFreqGoal;
        }

        /// <summary>
        /// Determines whether the specified zone can be used for the pre test.
        /// </summary>
        /// <param name="z">The zone.</param>
        /// <returns></returns>
        public static bool CanUseZone(IResultsZone z)
        {
            if (z.ProcedureType != ProcedureType.FrequencySweep)
                return false;
            // Force-controlled frequency sweeps are accepted at any point count. Other sweeps need
            // more than 10 points.
            if (z.RampType == StandardRampTypes.StressOscFrequency || z.RampType == StandardRampTypes.StrainOscFrequency) // Force test
                return true;
            return z.Matrix.PointCount > 10;
        }

        /// <summary>
        /// Gets the ki tau.
        /// </summary>
        public double KiTau
        {
            get { return kiTau; }
        }

        /// <summary>
        /// Gets the ko tau.
        /// </summary>
        public double KoTau
        {
            get { return koTau; }
        }

        /// <summary>
        /// Gets the Degrees required to show on the Phase mesh.
        /// </summary>
        public double PhaseMaxDeg
        {
            get { return phaseMaxDeg; }
        }

        /// <summary>
        /// Gets the Lower degrees required to assure the phase line is crossed.
        /// </summary>
        public double PhaseMinDeg
        {
            get { return phaseMinDeg; }
        }

        /// <summary>
        /// Gets or sets the PhaseGaol Degrees property. PhaseGraphic shows PhaseGoalDeg on the Y axis.
        /// </summary>
        public double PhaseGoalDeg
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the loop gain frequency, OLGainFreq. The gain is flatline after this point.
        /// </summary>
        public double LoopGainFreq
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the state of the pre test.
        /// </summary>
        public CreepPreTestState State
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the environmentAnome
        /// </summary>
        public int MotorPID
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is valid.
        /// </summary>
        public bool IsValid
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the source file.
        /// </summary>
        public string SourceFileName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the zone ID.
        /// </summary>
        public Guid ZoneID
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the geom stiffness.
        /// </summary>
        public double GeomStiffness
        {
            get;private set;
        }

        /// <summary>
        /// Set by a successful Calc and by Load, to mark values not yet sent.
        /// </summary>
        public bool IsDirty
        {
            get;private set;
        }

        public int TqFilter
        {
            get; set;
        }
        /// <summary>
        /// Gets the id of the implementation
        /// </summary>
        /// <value>
        /// The version id.
        /// </value>
        public int VersionId
        {
            get;private set;
        }

        /// <summary>
        /// Gets or sets the source mode.
        /// </summary>
        /// <value>
        /// The source mode.
        /// </value>
        public CreepSourceMode SourceMode
        {
            get;set;
        }

        /// <summary>
        /// Gets the type of the instr.
        /// </summary>
        /// <value>
        /// The type of the instr.
        /// </value>
        public InstrumentGeneral.InstrumentType InstrType
        {
            get { return instrType; }
        }
    }
}
