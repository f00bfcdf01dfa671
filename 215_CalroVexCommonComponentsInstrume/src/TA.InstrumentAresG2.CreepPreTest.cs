/*
 * Computes creep-mode motor loop gains (KiTau, KoTau) from an oscillation frequency-sweep results
 * zone, then stores, reloads and sends them to an instrument. The ResultsFile constructor picks
 * the first usable zone. loadData reads the measured columns and geometry stiffness and chooses a
 * frequency and phase goal, and Calc turns those into gains, with one retry at the minimum
 * reachable phase. Save and Load persist the whole object with BinaryFormatter, using a binder
 * that limits which types a file may contain. HandleFormLoad copies a loaded result into procedure
 * scalars, and Send writes it to the PID set of the temperature device. The state field records
 * the outcome of the last step, and the registry methods keep the frequency and phase goal per
 * instrument type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using Microsoft.Win32;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using Complex = CalroVex.CommonComponents.Analysis.Complex;

namespace CalroVex.CommonComponents.InstrumentAresG2 {
	/// <summary>
	/// Every field not marked NonSerialized goes into the file written by Save; after Load,
	/// aresGeom is null because deserialization leaves NonSerialized fields at their defaults.
	/// </summary>
	[Serializable]
	public class CreepPreTest : ICreepPreTest {
		[System.ComponentModel.Localizable(false)]
		private readonly string[] regStrings = new string[] { "AresG2Instrument", "CreepPreTest", "LoopGainFreq", "PhaseLag" };
		private double loopGainFreq = 100.0; // Hz
		private TempDeviceID tempDeviceId;

		/// <summary>
		/// Stored into versionId only by the ResultsFile constructor; Load marks any file whose
		/// stored versionId differs as ErrorVersion, including objects built with the parameterless
		/// constructor, whose versionId stays 0.
		/// </summary>
		private const int currVersionID = 5;

		private const double degPerRad = (double)180.0 / Math.PI;
		private readonly InstrumentGeneral.InstrumentType instrType;
		[NonSerialized]
		private readonly ITartGeometry aresGeom;

		/// <summary>
		/// kiTau is read off the phase curve and koTau off the inverse-magnitude curve; both are
		/// NaN when Calc finds no bracketing interval.
		/// </summary>
		private double kiTau;
		private double koTau;

		/// <summary>
		/// Filled by Calc in degrees; phaseMinDeg doubles as the fallback phase goal in the
		/// constructor.
		/// </summary>
		private double phaseMaxDeg;
		private double phaseMinDeg;

		private double phaseGoalDeg;
		private CreepPreTestState state = CreepPreTestState.ErrorUnknown;
		private int motorPID;
		private bool validFlag;
		private string sourceFileName;

		private Guid zoneID;
		private double geomStiffness; // microns/Newton, goes with kiTau, to get kiForce

		private bool bDirty;

		/// <summary>
		/// Only the Ares branch of loadData fills these from viscosity data; the RSA branch sets
		/// useVisc to double.MaxValue.
		/// </summary>
		private double maxVisc;
		private double useVisc;

		private int tqFilter;

		private readonly int versionId;
		private CreepSourceMode sourceMode;

		/// <summary>
		/// Parallel arrays, all of the zone's point count in length, indexed by the same point
		/// number.
		/// </summary>
		private double[] freqData;
		private double[] tqMagData;
		private double[] tqPhaseData;
		private double[] dispMagData;
		private double[] dispPhaseData;
		/// <summary>
		/// Results of a successful Calc, one entry per measured point; SaveData writes gainOut and
		/// phaseOut into the zone.
		/// </summary>
		private double[] freqOut;
		private double[] gainOut;
		private double[] phaseOut;
		private double[] viscData;

		public CreepPreTest() {
			this.sourceMode = CreepSourceMode.Unknown;
		}

		// this is needed to look in the value we need for saving the pretest profile.
		public CreepPreTest(AresG2Instrument ares, ResultsFile rf, string fileName) : this() {
			this.sourceMode = CreepSourceMode.TriosFile;
			this.state = CreepPreTestState.ErrorUnknown;
			this.tempDeviceId = TempDeviceID.Invalid;
			this.instrType = ares.InstrumentType;
			versionId = currVersionID;
			// Stays -1 unless the ResultsFile carries a recognised temperature device.
			MotorPID = -1;

			if (rf != null) {
				// GetMotorPID also sets tempDeviceId, which GetGoalsAres (called from loadData)
				// and Send depend on, so it must run before the zone loop.
				MotorPID = GetMotorPID(rf);
				Trace.WriteLine(" ============================  PID set: " + MotorPID);
				if (rf.Geometry is ITartGeometry) this.aresGeom = rf.Geometry as ITartGeometry;
				// Only the first zone that passes CanUseZone is processed; the break stops the
				// loop whether or not its data loaded.
				foreach (ResultsZone rz in rf) {
					if (CreepPreTest.CanUseZone(rz)) {
						this.validFlag = loadData(rz, ares.InstrumentType);
						if (!this.validFlag) {
							this.state = CreepPreTestState.ErrorData;
						}
						else {
							this.state = CreepPreTestState.ErrorInit;

							// Calc leaves state at OkCalc on success or ErrorRange when the goal
							// phase was not reached.
							this.Calc();
							
							// If the values were no good try the backup values
							if (this.state == CreepPreTestState.ErrorRange) {
								// phaseMinDeg is one of the sampled phases, so it lies inside the
								// range the retry searches.
								this.phaseGoalDeg = this.phaseMinDeg;
								this.Calc();
							}
						}
                        SourceFileName = fileName;
                        break;
					}
				}
			}
		}

		/// <summary>
		/// Reads the temperature device from the stress-control-mode scalar of the file options and
		/// maps it to a motor PID set number; returns -1 when options or the scalar are missing, or
		/// for EHP and unlisted devices.
		/// </summary>
		private int GetMotorPID(ResultsFile rf) {
			Guid g = TartScalar.toGuid(TocDef.TOC_STRESS_CONTROL_MODE);
			if (rf.Options == null) return -1;
			if (!rf.Options.ScalarPool.MainBucket.Contains(g)) return -1;

			tempDeviceId = (TempDeviceID)rf.Options.ScalarPool.MainBucket[g].GetInt();

			switch (tempDeviceId) {
				case TempDeviceID.Oven:
					return 1;
				case TempDeviceID.Peltier:
					return 17;
				case TempDeviceID.EHP:
					return -1;
				case TempDeviceID.Bath:
					return 9;
				case TempDeviceID.PeltierCou:
					return 25;
				case TempDeviceID.FCOEVF:
					return 33;
				default:
					return -1;
			}
		}

		#region Serialization and object info

		/// <summary>
		/// Overwrites fileName with the serialized object; an IOException sets ErrorFileSave and
		/// returns false, while other exceptions propagate.
		/// </summary>
		public bool Save(string fileName)
		{
			bool bRet = true;

			try {
				using (FileStream fs = new FileStream(fileName, FileMode.Create)) {
					BinaryFormatter converter = new BinaryFormatter();
					converter.Serialize(fs, this);
				}
			}
			catch (IOException ioe) {
				this.state = CreepPreTestState.ErrorFileSave;
				bRet = false;
			}
			return bRet;
		}

		/// <summary>
		/// Returns null when the file is missing or a SerializationException occurs, which includes
		/// types rejected by CreepPreTestBinder. On an IOException it returns whatever was read,
		/// possibly null. A loaded object is always marked dirty and CreepFile-sourced, and its
		/// validity is recomputed from the version only.
		/// </summary>
		public static CreepPreTest Load(string fileName)
		{
			// If the file doesn't exist, there's no reason to attempt to load anything.
			if (!File.Exists(fileName))
				return null;

			CreepPreTest cpt = null;

			try {
				using (FileStream fs = new FileStream(fileName, FileMode.Open)) {
					BinaryFormatter deserializer = new BinaryFormatter();
					deserializer.Binder = new CreepPreTestBinder();
					cpt = (CreepPreTest)deserializer.Deserialize(fs);
					fs.Close();

					cpt.IsDirty = true;

					cpt.IsValid = (cpt.VersionId == currVersionID);
					if (!cpt.IsValid) {
						cpt.State = CreepPreTestState.ErrorVersion;
					}
					cpt.SourceMode = CreepSourceMode.CreepFile;
				}
			}
			catch (IOException ioe) {
				// If we got a creep preTest back but still have and io exception, we should mark it as invalid
				if (cpt != null) {
					cpt.State = CreepPreTestState.ErrorFileLoad;
				}
			}
			catch (SerializationException sre) {
				// This means that the data in the file is corrupt, or we are trying to open the wrong
				// kind of file (e.g. the former format).
				return (null);
			}
			return cpt;
		}

		/// <summary>
		/// Admits only CreepPreTest, enums, primitives, string and Guid, or arrays of these; any
		/// other type throws, and Load turns that into a null result.
		/// </summary>
		private sealed class CreepPreTestBinder : SerializationBinder {
			public override Type BindToType(string assemblyName, string typeName) {
				// The assembly name is cut to its simple name, so version and culture parts in the
				// file do not affect the lookup.
				Type t = Type.GetType(typeName + ", " + new AssemblyName(assemblyName).Name, false);
				// Arrays are judged by their element type, which lets double[] and string[] fields
				// through.
				Type e = (t != null && t.IsArray) ? t.GetElementType() : t;
				if (e != null && (e == typeof(CreepPreTest) || e.IsEnum || e.IsPrimitive || e == typeof(string) || e == typeof(Guid)))
					return t;
				throw new SerializationException("Unexpected type in creep pre-test file: " + typeName);
			}
		}
		#endregion

		// Aid in debugging

		public void Dump() {
			Trace.WriteLine("CreepPreTest.Dump()");
			Trace.WriteLine("        State: " + State.ToString());
			Trace.WriteLine("Environmental: " + MotorPID.ToString());
			Trace.WriteLine("     TqFilter: " + TqFilter.ToString());
			Trace.WriteLine("        KiTau: " + KiTau.ToString() + " MotPid1in");
			Trace.WriteLine("        KoTau: " + KoTau.ToString() + " MotPid1kn");
			Trace.WriteLine("        Stiff: " + GeomStiffness.ToString());
		}

		#region HandleFormLoad
		/// <summary>
		/// Loads the file named by the procedure's creep path scalar and copies gains into the
		/// procedure scalars when the pre-test is in OkCalc or OkSend state. Any other outcome,
		/// including a missing file, a version mismatch or an instrument type mismatch, zeroes all
		/// four scalars and returns false.
		/// </summary>
		public static bool HandleFormLoad(Guid scalarId, ScalarBucket scalars) {
			string path = scalars[TartScalarIds.ProcedureCreepFilePath].GetString();

			CreepPreTest cpt = CreepPreTest.Load(path);
			if (cpt != null) {
				// check instrument type
				if ((MainApp.App as IHasInstrument).Instrument.InstrumentType != cpt.InstrType) {
					cpt.State = CreepPreTestState.ErrorInstrType;
					cpt.IsValid = false;
				}

				// calculate the value to place in ForceConstant from KoTau and the geometry's stiffness
				double creepForce = cpt.KoTau * cpt.GeomStiffness; // microns/Newton * microns = Newtons

				if (cpt.State == CreepPreTestState.OkCalc || cpt.State == CreepPreTestState.OkSend) {
					// These scalars are now passed on with the Procedure
					if (scalars.Contains(TartScalarIds.ProcedureMotPid1in)) scalars[TartScalarIds.ProcedureMotPid1in].SetNumericValue(cpt.KiTau);
					if (scalars.Contains(TartScalarIds.ProcedureMotPid1kn)) scalars[TartScalarIds.ProcedureMotPid1kn].SetNumericValue(creepForce);
					if (scalars.Contains(TartScalarIds.ProcedureCreepTqFilter)) scalars[TartScalarIds.ProcedureCreepTqFilter].SetValue(cpt.TqFilter);
					if (scalars.Contains(TartScalarIds.ProcedureMotorPIDSet)) scalars[TartScalarIds.ProcedureMotorPIDSet].SetValue(cpt.MotorPID);
					return true;
				}
			}

			if (scalars.Contains(TartScalarIds.ProcedureMotPid1in)) scalars[TartScalarIds.ProcedureMotPid1in].SetNumericValue(0);
			if (scalars.Contains(TartScalarIds.ProcedureMotPid1kn)) scalars[TartScalarIds.ProcedureMotPid1kn].SetNumericValue(0);
			if (scalars.Contains(TartScalarIds.ProcedureCreepTqFilter)) scalars[TartScalarIds.ProcedureCreepTqFilter].SetValue(0);
			if (scalars.Contains(TartScalarIds.ProcedureMotorPIDSet)) scalars[TartScalarIds.ProcedureMotorPIDSet].SetValue(0);
			return false;
		}
		#endregion HandleFormLoad

		#region Send
		/// <summary>
		/// Sends the calculated loop gains to the motor PID set of the temperature device the
		/// pre-test was made with, and the torque filter to the motor.
		/// </summary>
		public bool Send(AresG2Instrument ares) {
			// ErrorInit is set first so every early return leaves a specific error state; the type
			// check and the temperature device check both run before anything is written.
			State = CreepPreTestState.ErrorInit;
			double kn = KoTau * GeomStiffness;
			if (ares.InstrumentType != instrType) {
				State = CreepPreTestState.ErrorInstrType;
				return false;
			}
			AresG2TemperatureControl tc = ares.TempControl as AresG2TemperatureControl;
			if (tc == null || tc.TempDeviceBase != tempDeviceId) {
				State = CreepPreTestState.ErrorConfig;
				return false;
			}
			try {
				// The torque filter is written before the PID branch is chosen, so it has already
				// been sent when the ErrorConfig branch returns.
				pushRegInt(ares, MotorRegs.iMEthetaTqAvFilter1DispCmdVertical, TqFilter);

				// Each branch writes KiTau to both the in and the in auto-tune entries, KoTau to
				// the kn control entry and the stiffness-scaled kn to the kn auto-tune entry.
				if (MotorPID == MotorPidDef.iPidOven) {
					pushTart(ares, TocDef.toc_motControlPID1in, KiTau);
					pushTart(ares, TocDef.toc_motFilteredErrorAmpInAutoTune, KiTau);
					pushTart(ares, TocDef.toc_motControlPID1kn, KoTau);
					pushTart(ares, TocDef.toc_motFilteredErrorAmpKnAutoTune, kn);
				}
				else if (MotorPID == MotorPidDef.iPidBath) {
					pushTart(ares, TocDef.toc_motControlBathPID1in, KiTau);
					pushTart(ares, TocDef.toc_motFilteredErrorAmpInBathAutoTune, KiTau);
					pushTart(ares, TocDef.toc_motControlBathPID1kn, KoTau);
					pushTart(ares, TocDef.toc_motFilteredErrorAmpKnBathAutoTune, kn);
				}
				else if (MotorPID == MotorPidDef.iPidPeltier) {
					pushTart(ares, TocDef.toc_motControlPeltierPID1in, KiTau);
					pushTart(ares, TocDef.toc_motFilteredErrorAmpInPeltierAutoTune, KiTau);
					pushTart(ares, TocDef.toc_motControlPeltierPID1kn, KoTau);
					pushTart(ares, TocDef.toc_motFilteredErrorAmpKnPeltierAutoTune, kn);
				}
				else if (MotorPID == MotorPidDef.iPidPeltierCoupled) {
					pushTart(ares, TocDef.toc_motControlPeltierCouPID1in, KiTau);
					pushTart(ares, TocDef.toc_motFilteredErrorAmpInPeltierCouAutoTune, KiTau);
					pushTart(ares, TocDef.toc_motControlPeltierCouPID1kn, KoTau);
					pushTart(ares, TocDef.toc_motFilteredErrorAmpKnPeltierCouAutoTune, kn);
				}
				else if (MotorPID == MotorPidDef.iPidFCO) {
					pushTart(ares, TocDef.toc_motControlFCOPID1in, KiTau);
					pushTart(ares, TocDef.toc_motFilteredErrorAmpInFCOAutoTune, KiTau);
					pushTart(ares, TocDef.toc_motControlFCOPID1kn, KoTau);
					pushTart(ares, TocDef.toc_motFilteredErrorAmpKnFCOAutoTune, kn);
				}
				else {
					// No PID set for this device: nothing is sent.
					State = CreepPreTestState.ErrorConfig;
					return false;
				}
			}
			catch (TartDBExeception) {
				State = CreepPreTestState.ErrorSend;
				return false;
			}
			State = CreepPreTestState.OkSend;
			return true;
		}
		#endregion Send

		#region push Tart
		/// <summary>
		/// Writes one value as float and waits for the transmit; a failed wait throws
		/// TartDBExeception, which Send maps to ErrorSend. When the instrument is not an AresG2 or
		/// is offline, it returns without writing, and Send still reports OkSend.
		/// </summary>
		private void pushTart(InstrumentGeneral.IInstrument instr, TocDef td, double d) {
			AresG2Instrument ag2 = instr as AresG2Instrument;
			if (ag2 != null) {
				if (ag2.IsOnline) {
					ISuperTartDB st = ag2.SuperTart;
					st.SetObject(td, ((float)d)); // cvt to float
					st.PushObjectToServer(td);
					if (!st.WaitTx(td))
						throw new TartDBExeception(TartDBResult.TimeOut);
				}
			}
		}

		/// <summary>
		/// Writes an INT64 register without waiting for acknowledgement, unlike pushTart.
		/// </summary>
		private void pushRegInt(InstrumentGeneral.IInstrument instr, int iReg, int iValue) {
			AresG2Instrument ag2 = instr as AresG2Instrument;
			if (ag2 != null) {
				if (ag2.IsOnline) {
					ISuperTartDB st = ag2.SuperTart;
					RegValue r = new RegValue(iReg, st, TartCast.INT64);
					r.SetValue(iValue);
					r.PushToServer();
				}
			}
		}
		#endregion

		#region loadData geom stiffness and all the goals
		/// <summary>
		/// Divides the geometry's stress constant by the mean strain constant over all points, with
		/// per-instrument scale factors applied as named. For example, on AresG2 a stress constant
		/// of 1000 and a mean strain constant of 2 give 1000 × 9.80665E-04 / 2 ≈ 0.49. aresGeom
		/// must have been set from the file's geometry.
		/// </summary>
		private double getStiffness(ResultsZone rz, InstrumentGeneral.InstrumentType instr) {
			ResultsMatrix rm = rz.Matrix;
			int n = rm.PointCount;
			double kg = (instr == InstrumentGeneral.InstrumentType.AresG2 ? aresGeom.StressConstant : aresGeom.LinearStressConstant);
			Guid dk = (instr == InstrumentGeneral.InstrumentType.AresG2 ? RheologyVariableConstants.StrainConstant : RheologyVariableConstants.LinearStrainConstant);
			double newtonsPerGram = (instr == InstrumentGeneral.InstrumentType.AresG2 ? 9.80665E-04 : 9.80665E-02);
			double micronsPerMeter = (instr == InstrumentGeneral.InstrumentType.AresG2 ? 1.0 : 1.0E-03);

			double[] vdk = rm.GetDoubles(rm.GetVariableIndex(dk), 0, n, true);

			double s = kg * newtonsPerGram / (vdk.Average() * micronsPerMeter);

			return s;
		}

		/// <summary>
		/// Sets ZoneID even when the zone is rejected. Instrument types other than AresG2 and RSAG2
		/// return false, which the constructor records as ErrorData.
		/// </summary>
		private bool loadData(ResultsZone rz, InstrumentGeneral.InstrumentType instr) {
			// Set the zone id we're getting our data from
			this.ZoneID = rz.Id;
			if (!CanUseZone(rz))
				return false;
			ResultsMatrix rm = rz.Matrix;

			int n = rm.PointCount;

			// Need the geom stiffness from the original one
			GeomStiffness = getStiffness(rz, instr);
			Trace.WriteLine("newway: geomStiffness = " + GeomStiffness.ToString());

			if (instr == InstrumentGeneral.InstrumentType.AresG2) {
				this.freqData = rm.GetDoubles(rm.GetVariableIndex(Variables.VariableConstants.AngularFrequency), 0, n, true);
				this.tqMagData = rm.GetDoubles(rm.GetVariableIndex(Variables.VariableConstants.OscillatoryTorque), 0, n, true);
				this.tqPhaseData = rm.GetDoubles(rm.GetVariableIndex(RheologyVariableConstants.RawPhaseTorque), 0, n, true);
				this.dispMagData = rm.GetDoubles(rm.GetVariableIndex(Variables.VariableConstants.OscillatoryDisplacementCommanded), 0, n, true);
				this.dispPhaseData = rm.GetDoubles(rm.GetVariableIndex(RheologyVariableConstants.RawPhaseDisplacement), 0, n, true);
				this.viscData = rm.GetDoubles(rm.GetVariableIndex(Variables.VariableConstants.EtaStar), 0, n, true);

				this.maxVisc = double.MinValue;
				this.useVisc = double.MinValue;

				for (int i = 0; i < n; i++) {
					// Magnitudes are rescaled in place, so loadData must run only once per array
					// read.
					tqMagData[i] *= 1.0E07 / 980.665;
					if (viscData[i] > maxVisc) maxVisc = viscData[i];
					// The last point with a frequency strictly between 99.5 and 100.5 supplies
					// useVisc; if no point qualifies, the maximum viscosity is used instead.
					if (freqData[i] > 99.5 && freqData[i] < 100.5) useVisc = viscData[i];
				}
				if (useVisc == double.MinValue) useVisc = maxVisc;
				GetGoalsAres();
			}
			else if (instr == InstrumentGeneral.InstrumentType.RSAG2) {
				this.freqData = rm.GetDoubles(rm.GetVariableIndex(Variables.VariableConstants.AngularFrequency), 0, n, true);
				this.tqMagData = rm.GetDoubles(rm.GetVariableIndex(RheologyVariableConstants.OscForce), 0, n, true);
				this.tqPhaseData = rm.GetDoubles(rm.GetVariableIndex(RheologyVariableConstants.RawPhaseOscForce), 0, n, true);
				this.dispMagData = rm.GetDoubles(rm.GetVariableIndex(RheologyVariableConstants.DynDispStrainCmdData), 0, n, true);
				this.dispPhaseData = rm.GetDoubles(rm.GetVariableIndex(RheologyVariableConstants.RawPhaseAxialDisp), 0, n, true);
				this.viscData = null;
				this.useVisc = double.MaxValue;

				for (int i = 0; i < n; i++) {
					tqMagData[i] *= 101.9716213;
					dispMagData[i] *= 1000;
				}
				GetGoalsRSA();
			}
			else
				return false;

			// Both instrument branches end with the same filter setting, and Send pushes it to the
			// motor.
			this.TqFilter = 2;

			return true;
		}
		#endregion loadData

		#region The Goals
		/// <summary>
		/// RSA goals do not depend on viscosity or temperature device.
		/// </summary>
		public void GetGoalsRSA() {
			this.LoopGainFreq = 100; //use v100 for all
			this.phaseGoalDeg = -110; //use v100 for all
		}
		/// <summary>
		/// Bath and the two Peltier devices use 80 Hz instead of 100 Hz and a milder phase for high
		/// viscosity. For example, a Peltier device with useVisc 0.5 gets 80 and -80, while an oven
		/// with useVisc 2 gets 100 and -110. Below 0.05 both groups use 50 and -90.
		/// </summary>
		public void GetGoalsAres() {
			if (tempDeviceId == TempDeviceID.Bath || tempDeviceId == TempDeviceID.Peltier || tempDeviceId == TempDeviceID.PeltierCou) {
				if (useVisc > 1.0) {
					LoopGainFreq = 80;
					phaseGoalDeg = -90;
				}
				else if (useVisc > 0.05) {
					LoopGainFreq = 80;
					phaseGoalDeg = -80;
				}
				else {
					LoopGainFreq = 50;
					phaseGoalDeg = -90;
				}
			}
			else {
				if (useVisc > 1.0) {
					LoopGainFreq = 100;
					phaseGoalDeg = -110;
				}
				else if (useVisc > 0.05) {
					LoopGainFreq = 100;
					phaseGoalDeg = -80;
				}
				else {
					LoopGainFreq = 50;
					phaseGoalDeg = -90;
				}
			}
		}
		#endregion

		#region SaveData calc
		/// <summary>
		/// Requires a successful Calc, since gainOut and phaseOut are null before it; the variables
		/// are added if absent, and the writes run inside one matrix transaction.
		/// </summary>
		public bool SaveData(ResultsZone rz) {
			ResultsMatrix rm = rz.Matrix;

			using (Transaction.On(rm)) {
				if (!rm.ContainsVariable(TartScalarIds.ProcedureCreepPreTestGain))
					rm.AddVariable(TartScalarIds.ProcedureCreepPreTestGain);
				if (!rm.ContainsVariable(TartScalarIds.ProcedureCreepPreTestPhase))
					rm.AddVariable(TartScalarIds.ProcedureCreepPreTestPhase);

				for (int i = 0; i < gainOut.Length; ++i)
					rm.SetValue(TartScalarIds.ProcedureCreepPreTestGain, i, gainOut[i]);
				for (int i = 0; i < phaseOut.Length; ++i)
					rm.SetValue(TartScalarIds.ProcedureCreepPreTestPhase, i, phaseOut[i]);
			}
			return true;
		}

		/// <summary>
		/// Builds the measured transfer g = (torque/displacement)·e^{iφ} at s = iω for each point.
		/// Ti is g/s at the loop-gain frequency for Ares, or g itself for RSA. It sweeps a zero
		/// location tt to find the value where the phase of Ti(s+tt)/s equals the goal (kiTau). The
		/// inverse magnitude there gives koTau, which brings that gain to 1 at the loop frequency.
		/// </summary>
		public bool Calc() {
			// eqn(131) from math section
			int n = freqData.Length;

			List<Complex> g = new List<Complex>(n);
			List<Complex> s = new List<Complex>(n);

			for (int i = 0; i < n; i++) {
				double phi = tqPhaseData[i];
				double absTau = tqMagData[i] / dispMagData[i];

				s.Add(new Complex(0.0, freqData[i]));
				g.Add(new Complex(absTau * Math.Cos(phi), absTau * Math.Sin(phi)));
			}

			Complex one = new Complex(1.0);

			// calculate Ti <flatCreep.doc.142>
			int iFreq = getLoopGainInd(loopGainFreq);

			Complex Ti = (instrType == InstrumentGeneral.InstrumentType.RSAG2 ? g[iFreq] : (g[iFreq] / s[iFreq]));

			// calculate s values <flatCreep.doc 136>
			int nPts = 61;

			double factorS = (instrType == InstrumentGeneral.InstrumentType.RSAG2 ? 5 : 1);

			// calculate fi(s)=H3(s) <flatCreep.doc 128>
			double[] x = new double[nPts];
			double[] arg = new double[nPts];
			double[] fi = new double[nPts];
			for (int i = 0; i <= nPts - 1; i++) {
				double iFromIndex = i;

				// tt = factorS·10^(i/20), so i = 0, 20 and 60 give 1, 10 and 1000 times factorS,
				// spread evenly on a log scale.
				Complex tt = factorS * new Complex(Math.Pow(10, iFromIndex / 20.0));
				Complex H3 = Ti * (s[iFreq] + tt) / s[iFreq];

				x[i] = tt.Real;
				arg[i] = H3.Argument;
				fi[i] = 1.0 / H3.Modulus;
			}

			// Taken in radians and then converted, because the phase goal is compared in radians
			// below.
			getRange(arg, out phaseMinDeg, out phaseMaxDeg);
			phaseMaxDeg *= degPerRad;
			phaseMinDeg *= degPerRad;

			double phiGoal = phaseGoalDeg * Math.PI / 180.0;
			kiTau = 0.0;
			koTau = 0.0;
			// The first search uses phase as the abscissa and interpolates tt; the second
			// interpolates the inverse magnitude at tt = kiTau.
			creepRootFinder(arg, x, phiGoal, out kiTau);
			creepRootFinder(x, fi, kiTau, out koTau);

			// NaN signals that no bracketing interval exists; the bool results of creepRootFinder
			// are not used.
			if (!double.IsNaN(kiTau) && !double.IsNaN(koTau)) {
				Complex a = new Complex(kiTau) / one;
				Complex ko = new Complex(koTau);

				freqOut = new double[s.Count];
				gainOut = new double[s.Count];
				phaseOut = new double[s.Count];
				for (int i = 0; i < s.Count; ++i) {
					// Controller ko·(s+a)/s times plant g/s; freqOut holds |s|, the angular
					// frequency of each point.
					Complex sc = ko * (one * (s[i] + a)) / s[i];
					Complex G = sc * g[i] / s[i];

					freqOut[i] = s[i].Modulus;
					gainOut[i] = G.Modulus;
					phaseOut[i] = G.Argument;
				}

				IsDirty = true;
				state = CreepPreTestState.OkCalc;
				return true;
			}

			// kiTau or koTau is left as NaN here, which the constructor handles by retrying at
			// phaseMinDeg.
			state = CreepPreTestState.ErrorRange;
			return false;
		}

		/// <summary>
		/// Scans neighbouring pairs for one whose x values straddle xGoal, in either direction, and
		/// interpolates y there. With fewer than two points the loop never runs, and yRoot stays
		/// NaN.
		/// </summary>
		private bool creepRootFinder(double[] x, double[] y, double xGoal, out double yRoot) {
			// The scan starts at i = 0, so every interval between adjacent points is tested.
			// The first bracketing interval found is the one used.
			int n = x.Length - 1;

			yRoot = double.NaN;

			for (int i = 0; i < n; i++) {
				if (((x[i] <= xGoal) && (x[i + 1] >= xGoal)) ||
					((x[i] >= xGoal) && (x[i + 1] <= xGoal))) {
					if (linInter(x[i], xGoal, x[i + 1], y[i], out yRoot, y[i + 1]))
						return true;
				}
			}

			return false;
		}

		private void getRange(double[] xx, out double xmin, out double xmax) {
			xmin = double.PositiveInfinity;
			xmax = double.NegativeInfinity;

			foreach (double t in xx) {
				if (t < xmin) xmin = t;
				if (t > xmax) xmax = t;
			}
		}

		/// <summary>
		/// Straight line through (x1,y1) and (x3,y3) evaluated at x2; for example (0,10), (2,20)
		/// and x2 = 1 give 15.
		/// </summary>
		private bool linInter(double x1, double x2, double x3, double y1, out double y2, double y3) {
			y2 = (((x2 - x1) * (y3 - y1)) / (x3 - x1)) + y1;
			return true;
		}
		/// <summary>
		/// The strict comparison keeps the earlier index when two frequencies are equally close.
		/// </summary>
		private int getLoopGainInd(double freqGoal) {
			double df = double.MaxValue;
			int iFreq = -1;

			for (int i = 0; i < freqData.Length; i++) {
				double d = Math.Abs(freqData[i] - freqGoal);
				if (d < df) {
					iFreq = i;
					df = d;
				}
			}

			return iFreq;
		}
		#endregion SaveData and calc

		#region Static Methods
		/// <summary>
		/// Zones that are not Rheology are always rejected, and ramp types 1 and 10 are accepted
		/// regardless of their point count.
		/// </summary>
		public static bool CanUseZone(ResultsZone z) {
			if (z.ProcedureType != InstrumentGeneral.ProcedureType.Rheology) return false; // need a Rheology Zone
			if ((z.RampType == 1) || (z.RampType == 10)) return true; // either Oscillation or Structure Decay/Buildup
			return z.Matrix.PointCount > 10; // go ahead and take a chance with other zones.
		}
		#endregion

		#region Registry
		/// <summary>
		/// CreateSubKey opens or creates each level. The caller owns and disposes the returned key,
		/// and non-AresG2 instruments get null.
		/// </summary>
		private RegistryKey creepRegKey(InstrumentGeneral.IInstrument instr) {
			AresG2Instrument ag2 = instr as AresG2Instrument;
			if (ag2 != null) {
				RegistryKey user = ag2.Prefs.GetUserKey(regStrings[0]);
				using (RegistryKey creep = user.CreateSubKey(regStrings[1])) {
					if (creep != null)
						return creep.CreateSubKey(ag2.InstrType.ToString());
				}
			}
			return null;
		}

		/// <summary>
		/// A null key from creepRegKey makes SetValue throw, and the catch turns that into false.
		/// RegistryKey.SetValue stores these doubles as strings.
		/// </summary>
		public bool SaveSettings(InstrumentGeneral.IInstrument instr) {
			try {
				using (RegistryKey rk = creepRegKey(instr)) {
					rk.SetValue(regStrings[2], loopGainFreq);
					rk.SetValue(regStrings[3], PhaseGoalDeg);
				}
			}
			catch {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Values are read back as strings and parsed; a missing or unparsable value leaves the
		/// current property unchanged. Non-AresG2 instruments return true without reading anything.
		/// </summary>
		public bool LoadSettings(InstrumentGeneral.IInstrument instr) {
			AresG2Instrument ag2 = instr as AresG2Instrument;
			if (ag2 != null) {
				try {
					double temp;
					using (RegistryKey rk = creepRegKey(instr)) {
						string val = (string)rk.GetValue(regStrings[2], string.Empty);
						if (val.Length > 0)
							if (double.TryParse(val, out temp))
								LoopGainFreq = temp;
						val = (string)rk.GetValue(regStrings[3], string.Empty);
						if (val.Length > 0)
							if (double.TryParse(val, out temp))
								PhaseGoalDeg = temp;
					}
				}
				catch {
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Deletes the whole per-instrument-type subtree; DeleteSubKeyTree throws when that subtree
		/// does not exist, so the method then returns false.
		/// </summary>
		public bool ClearSettings(InstrumentGeneral.IInstrument instr) {
			AresG2Instrument ag2 = instr as AresG2Instrument;
			if (ag2 != null) {
				try {
					RegistryKey hku = ag2.Prefs.GetUserKey(regStrings[0]);
					using (RegistryKey creep = hku.CreateSubKey(regStrings[1])) {
						if (creep != null) // we get null when there is no "Ares" key
							creep.DeleteSubKeyTree(ag2.InstrType.ToString());
					}
				}
				catch {
					return false;
				}
			}
			return true;
		}
		#endregion

		#region Properties

		/// <summary>
		/// NaN after a Calc that found no bracket.
		/// </summary>
		public double KiTau {
			get { return kiTau; }
		}

		public double KoTau {
			get { return koTau; }
		}

		public double PhaseMaxDeg {
			get { return phaseMaxDeg; }
		}

		public double PhaseMinDeg {
			get { return phaseMinDeg; }
		}

		/// <summary>
		/// In degrees; changing it has no effect on the gains until Calc runs again.
		/// </summary>
		public double PhaseGoalDeg {
			get { return phaseGoalDeg; }
			set { phaseGoalDeg = value; }
		}

		/// <summary>
		/// Compared directly with freqData values, so it must be in the same units.
		/// </summary>
		public double LoopGainFreq {
			get { return loopGainFreq; }
			set { loopGainFreq = value; }
		}

		public CreepPreTestState State {
			get { return state; }
			set { state = value; }
		}

		public int MotorPID {
			get { return motorPID; }
			set { motorPID = value; }
		}

		public bool IsValid {
			get { return validFlag; }
			set { validFlag = value; }
		}

		public string SourceFileName {
			get { return sourceFileName; }
			set { sourceFileName = value; }
		}

		public Guid ZoneID {
			get { return zoneID; }
			set { zoneID = value; }
		}

		public double GeomStiffness {
			get { return geomStiffness; }
			set { geomStiffness = value; }
		}
		/// <summary>
		/// This class only ever sets it to true, in Calc and Load.
		/// </summary>
		public bool IsDirty {
			get { return bDirty; }
			set { bDirty = value; }
		}

		/// <summary>
		/// Only meaningful for AresG2 data; it stays at its default for RSAG2.
		/// </summary>
		public double MaxVisc {
			get { return maxVisc; }
		}

		public double UseVisc {
			get { return useVisc; }
		}

		public int TqFilter {
			get { return tqFilter; }
			set { tqFilter = value; }
		}

		/// <summary>
		/// currVersionID for newly built objects, or the value stored in the file after Load.
		/// </summary>
		public int VersionId {
			get { return versionId; }
		}

		public CreepSourceMode SourceMode {
			get { return sourceMode; }
			set { sourceMode = value; }
		}

		/// <summary>
		/// Fixed at construction; HandleFormLoad and Send compare it with the connected instrument.
		/// </summary>
		public InstrumentGeneral.InstrumentType InstrType {
			get { return instrType; }
		}
		#endregion Properties
	}
}
