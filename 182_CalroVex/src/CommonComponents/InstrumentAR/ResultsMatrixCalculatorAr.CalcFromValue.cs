/*
 * Computes derived rheology results for single data points and inverts hand-entered values back
 * into the raw variables they come from. The forward methods read raw values for one point from
 * Matrix (force, displacement, phase, moduli), combine them with geometry constants, and pass the
 * result to RegisterResult. CalcFromValue dispatches on the id of an entered value: each converter
 * reads InputValue, scales it by a geometry or per-point constant, and writes the source variable
 * back with Matrix.SetValue, marked FromExperiment. G', G'', G*, J', J'', J*, η', η'', η* and tan
 * δ inputs all go to CalcFromOscillatory, which turns a modulus pair into a raw phase and a
 * displacement amplitude. Ids not matched here go to the base class.
 */
using System;
using System.Globalization;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.InstrumentAR {
    public partial class ResultsMatrixCalculatorAr : ResultsMatrixCalculatorRheologyGeneral {
        /// <summary>
        /// Phase angle δ of the interfacial modulus, from G' and G''. The ratio is NaN when both
        /// are zero or either is NaN, and then NaN is registered. Otherwise atan of |G''/G'| gives
        /// a first-quadrant angle, and the sign tests move it. G'=-1, G''=1 gives π-π/4 = 3π/4.
        /// G'=-1, G''=-1 gives π+π/4 = 5π/4. G'=1, G''=-1 gives -π/4. When G' is zero the ratio is
        /// infinite, atan yields π/2, and no branch is taken.
        /// </summary>
        private void CalcDelta(int variableIndex, int pointNumber) {
            double gPrime = Matrix.GetDouble(RheologyVariableConstants.GPrimeInterfacial, pointNumber);
            double gDoublePrime = Matrix.GetDouble(RheologyVariableConstants.GDoublePrimeInterfacial, pointNumber);
            double ratio = gDoublePrime/gPrime;

            double delta = double.NaN;
            if (!double.IsNaN(ratio)) {
                delta = Math.Atan(Math.Abs(ratio));

                if (gDoublePrime > 0 && gPrime < 0) {
                    delta = Math.PI - delta;
                } else if (gDoublePrime < 0 && gPrime < 0) {
                    delta = Math.PI + delta;
                } else if (gDoublePrime < 0 && gPrime > 0) {
                    delta = -delta;
                }
            }

            RegisterResult(variableIndex, pointNumber, delta);
        }

        /// <summary>
        /// Stress is the oscillatory force times the geometry's linear stress constant.
        /// HasOldLinearOscillationVariables picks the legacy force variable instead of OscForce, so
        /// either set of recorded variables can be read.
        /// </summary>
        private void CalcExtensionalOscillatoryStress(int variableIndex, int pointNumber) {
            double normalForce = Matrix.GetDouble(HasOldLinearOscillationVariables ? VariableConstants.ExtensionalOscillatoryForce : RheologyVariableConstants.OscForce, pointNumber);
            double linearStressConstant = geometry.LinearStressConstant;
            RegisterResult(variableIndex, pointNumber, normalForce*linearStressConstant);
        }

        /// <summary>
        /// Strain is the oscillatory axial displacement times the per-point linear rate factor. The
        /// same old/new variable switch applies as for the stress.
        /// </summary>
        private void CalcExtensionalOscillatoryStrain(int variableIndex, int pointNumber) {
            double displacement = Matrix.GetDouble(HasOldLinearOscillationVariables ? VariableConstants.ExtensionalOscillatoryAmplitude : RheologyVariableConstants.OscAxialDisp, pointNumber);
            double displacementConstant = GetLinearRateFactor(pointNumber);
            RegisterResult(variableIndex, pointNumber, displacement*displacementConstant);
        }

        /// <summary>
        /// Axial compliance correction χ used by CalcEPrime and CalcEDoublePrime, computed on first
        /// read. NaN in the backing field means it is not yet computed. The first read stores 0 for
        /// non-bending geometries. For bending geometries it stores the
        /// Debug/AxialComplianceCorrection user setting, falling back to the built-in default text.
        /// Later reads return the cached value.
        /// </summary>
        private double LinearComplianceCorrection {
            get {
                if (double.IsNaN(_linearComplianceCorrection)) {
                    _linearComplianceCorrection = 0;
                    if (GeometryArHelper.IsBendingGeometry(geometry)) {
                        // Invariant culture keeps '.' as the decimal separator whatever the user's
                        // locale. double.Parse throws if the stored text is not a number.
                        _linearComplianceCorrection = double.Parse((string)App.Prefs.GetUserSetting("Debug", "AxialComplianceCorrection", "2.0e-7"), CultureInfo.InvariantCulture);
                    }
                }

                return _linearComplianceCorrection;
            }
        }

        /// <summary>
        /// Linear compliance of a geometry implementing IHasLinearCompliance, divided by 9.80665.
        /// Any other geometry yields null through the null-conditional operator, which ?? turns
        /// into 0.
        /// </summary>
        private double OspLinearComplianceCorrection {
            get {
                var lcGeometry = geometry as IHasLinearCompliance;
                return lcGeometry?.LinearCompliance/9.80665 ?? 0;
            }
        }

        /// <summary>
        /// E' from oscillatory force k, displacement d and raw phase φ. Take z = (k/d)·e^{iφ}, with
        /// left = Re z and right = Im z. The expression is the real part of z/(1 - χz), expanded
        /// over the conjugate of its denominator. It is then scaled by LinearStressConstant divided
        /// by the linear rate factor, turning force/displacement into stress/strain. With χ = 0 it
        /// reduces to k·cos φ/d times that constant. For k=2, d=1, φ=0 and χ=0.1, left=2 and E' =
        /// 2·0.8/0.64 = 2.5 times the constant.
        /// </summary>
        private void CalcEPrime(int variableIndex, int pointNumber) {
            double stressConstant = geometry.LinearStressConstant/GetLinearRateFactor(pointNumber);
            double d = Matrix.GetDouble(HasOldLinearOscillationVariables ? VariableConstants.ExtensionalOscillatoryAmplitude : RheologyVariableConstants.OscAxialDisp, pointNumber);
            double k = Matrix.GetDouble(HasOldLinearOscillationVariables ? VariableConstants.ExtensionalOscillatoryForce : RheologyVariableConstants.OscForce, pointNumber);
            double phase = Matrix.GetDouble(VariableConstants.RawPhase, pointNumber);
            double chi = LinearComplianceCorrection;

            double left = (k*Math.Cos(phase)/d);
            double right = (k*Math.Sin(phase)/d);
            double value = ((left*(1 - chi*left) - right*chi*right)/((1 - chi*left)*(1 - chi*left) + chi*right*(chi*right)))*stressConstant;
            RegisterResult(variableIndex, pointNumber, value);
        }

        /// <summary>
        /// E'' is the imaginary part of the same z/(1 - χz). After multiplying by the conjugate,
        /// the numerator's imaginary part simplifies to right alone, so only right is scaled. With
        /// χ = 0 it is k·sin φ/d times the stress constant. This must stay consistent with
        /// CalcEPrime, which shares left, right and the denominator.
        /// </summary>
        private void CalcEDoublePrime(int variableIndex, int pointNumber) {
            double stressConstant = geometry.LinearStressConstant/GetLinearRateFactor(pointNumber);
            double d = Matrix.GetDouble(HasOldLinearOscillationVariables ? VariableConstants.ExtensionalOscillatoryAmplitude : RheologyVariableConstants.OscAxialDisp, pointNumber);
            double k = Matrix.GetDouble(HasOldLinearOscillationVariables ? VariableConstants.ExtensionalOscillatoryForce : RheologyVariableConstants.OscForce, pointNumber);
            double phase = Matrix.GetDouble(VariableConstants.RawPhase, pointNumber);
            double chi = LinearComplianceCorrection;

            double left = (k*Math.Cos(phase)/d);
            double right = (k*Math.Sin(phase)/d);
            double value = (right*stressConstant)/((1 - chi*left)*(1 - chi*left) + chi*right*(chi*right));
            RegisterResult(variableIndex, pointNumber, value);
        }

        /// <summary>
        /// Same quadrant logic as CalcDelta, applied to E' and E''. Those are read from the matrix
        /// columns for this point rather than recomputed.
        /// </summary>
        private void CalcDeltaLinear(int variableIndex, int pointNumber) {
            double ePrime = Matrix.GetDouble(VariableConstants.EPrime, pointNumber);
            double eDoublePrime = Matrix.GetDouble(VariableConstants.EDoublePrime, pointNumber);
            double ratio = eDoublePrime/ePrime;

            double delta = double.NaN;
            if (!double.IsNaN(ratio)) {
                delta = Math.Atan(Math.Abs(ratio));

                if (eDoublePrime > 0 && ePrime < 0) {
                    delta = Math.PI - delta;
                } else if (eDoublePrime < 0 && ePrime < 0) {
                    delta = Math.PI + delta;
                } else if (eDoublePrime < 0 && ePrime > 0) {
                    delta = -delta;
                }
            }

            RegisterResult(variableIndex, pointNumber, delta);
        }

        /// <summary>
        /// Same quadrant logic for the OSP results. A double-concentric-cylinder geometry reads the
        /// shear moduli OspGPrime/OspGDoublePrime; any other geometry reads the extensional
        /// OspEPrime/OspEDoublePrime.
        /// </summary>
        protected override void CalcOspDelta(int variableIndex, int pointNumber) {
            bool isDcc = geometry is ArOspDoubleConcentricCylinders;
            double ePrime = Matrix.GetDouble(isDcc ? RheologyVariableConstants.OspGPrime : RheologyVariableConstants.OspEPrime, pointNumber);
            double eDoublePrime = Matrix.GetDouble(isDcc ? RheologyVariableConstants.OspGDoublePrime : RheologyVariableConstants.OspEDoublePrime, pointNumber);
            double ratio = eDoublePrime/ePrime;

            double delta = double.NaN;
            if (!double.IsNaN(ratio)) {
                delta = Math.Atan(Math.Abs(ratio));

                if (eDoublePrime > 0 && ePrime < 0) {
                    delta = Math.PI - delta;
                } else if (eDoublePrime < 0 && ePrime < 0) {
                    delta = Math.PI + delta;
                } else if (eDoublePrime < 0 && ePrime > 0) {
                    delta = -delta;
                }
            }

            RegisterResult(variableIndex, pointNumber, delta);
        }

        /// <summary>
        /// Converts this point's normal force into cell pressure with the geometry's own
        /// CalculatePressure. Requires the geometry to be an ArHighSensitivityPressureCell, since
        /// the as-cast yields null for any other geometry.
        /// </summary>
        private void CalcCellPressure(int variableIndex, int pointNumber) {
            double force = Matrix.GetDouble(VariableConstants.NormalForce, pointNumber);
            ArHighSensitivityPressureCell cell = geometry as ArHighSensitivityPressureCell;
            double pressure = cell.CalculatePressure(force);
            RegisterResult(variableIndex, pointNumber, pressure);
        }

        /// <summary>
        /// Dispatch for a hand-entered value: the id is tested against each known id in order, and
        /// the first match calls one converter that writes the underlying raw variable. Interfacial
        /// shear stress and interfacial shear stress zone reuse the bulk converters. Both
        /// interfacial viscosity ids share CalcFromViscosity. TanDelta and Delta are handled here
        /// only when _isInterfacial is set; otherwise, like any unmatched id, they go to the base
        /// class.
        /// </summary>
        protected override void CalcFromValue(Guid variableId, int pointNumber) {
            if (variableId == VariableConstants.ShearStress) {
                CalcFromShearStress(pointNumber);
            } else if (variableId == VariableConstants.ShearRate) {
                CalcFromShearRate(pointNumber);
            } else if (variableId == VariableConstants.ShearStressZone) {
                CalcFromShearStressZone(pointNumber);
            } else if (variableId == VariableConstants.AxialNormalStress) {
                CalcFromAxialNormalStress(pointNumber);
            } else if (variableId == VariableConstants.NormalStress) {
                CalcFromNormalStress(pointNumber);
            } else if (variableId == VariableConstants.Strain) {
                CalcFromStrain(pointNumber);
            } else if (variableId == VariableConstants.StrainZone) {
                CalcFromStrainZone(pointNumber);
            } else if (variableId == VariableConstants.RecoverableCompliance) {
                CalcFromRecoverableCompliance(pointNumber);
            } else if (variableId == VariableConstants.RecoverableStrain) {
                CalcFromRecoverableStrain(pointNumber);
            } else if (variableId == VariableConstants.TimeSeconds) {
                CalcFromRunTime(pointNumber);
            } else if (variableId == VariableConstants.ExperimentTimeSeconds) {
                CalcFromExperimentTime(pointNumber);
            } else if (variableId == VariableConstants.OscillatoryStrainCommanded) {
                CalcFromOscillatoryStrainCommanded(pointNumber);
            } else if (variableId == VariableConstants.OscillatoryStressCommanded) {
                CalcFromOscillatoryStressCommanded(pointNumber);
            } else if (variableId == VariableConstants.HenckyRate) {
                CalcFromHenckyRate(pointNumber);
            } else if (variableId == VariableConstants.HenckyStrain) {
                CalcFromHenckyStrain(pointNumber);
            } else if (variableId == VariableConstants.ExtensionalStress) {
                CalcFromExtensionalStress(pointNumber);
            } else if (variableId == VariableConstants.ExtensionalViscosity) {
                CalcFromExtensionalViscosity(pointNumber);
            } else if (variableId == VariableConstants.ExtensionalForce) {
                CalcFromExtensionalForce(pointNumber);
            } else if (variableId == VariableConstants.DeltaLength) {
                CalcFromDeltaLength(pointNumber);
            } else if (variableId == ARVariableConstants.ArProcedureOscillatoryAxialStrain) {
                CalcFromAxialStrain(pointNumber);
            } else if (variableId == ARVariableConstants.ArProcedureOscillatoryAxialStrainPercent) {
                CalcFromAxialStrainPercent(pointNumber);
            } else if (variableId == VariableConstants.ExtensionalStrain) {
                CalcFromExtensionalStrain(pointNumber);
            } else if (variableId == VariableConstants.ExtensionalStrainZone) {
                CalcFromExtensionalStrainZone(pointNumber);
            } else if (variableId == RheologyVariableConstants.ShearStressInterfacial) {
                CalcFromShearStress(pointNumber);
            } else if (variableId == RheologyVariableConstants.ShearStressZoneInterfacial) {
                CalcFromShearStressZone(pointNumber);
            } else if (variableId == RheologyVariableConstants.GPrimeInterfacial) {
                CalcFromGPrime(pointNumber);
            } else if (variableId == RheologyVariableConstants.GDoublePrimeInterfacial) {
                CalcFromGDoublePrime(pointNumber);
            } else if (variableId == RheologyVariableConstants.GStarInterfacial) {
                CalcFromGStar(pointNumber);
            } else if (variableId == RheologyVariableConstants.ModulusInterfacial) {
                CalcFromModulus(pointNumber);
            } else if (variableId == RheologyVariableConstants.JPrimeInterfacial) {
                CalcFromJPrime(pointNumber);
            } else if (variableId == RheologyVariableConstants.JDoublePrimeInterfacial) {
                CalcFromJDoublePrime(pointNumber);
            } else if (variableId == RheologyVariableConstants.JStarInterfacial) {
                CalcFromJStar(pointNumber);
            } else if (variableId == RheologyVariableConstants.ViscosityInterfacial) {
                CalcFromViscosity(pointNumber);
            } else if (variableId == RheologyVariableConstants.TransientViscosityInterfacial) {
                CalcFromViscosity(pointNumber);
            } else if (variableId == RheologyVariableConstants.EtaPrimeInterfacial) {
                CalcFromEtaPrime(pointNumber);
            } else if (variableId == RheologyVariableConstants.EtaDoublePrimeInterfacial) {
                CalcFromEtaDoublePrime(pointNumber);
            } else if (variableId == RheologyVariableConstants.EtaStarInterfacial) {
                CalcFromEtaStar(pointNumber);
            } else if (variableId == VariableConstants.TanDelta && _isInterfacial) {
                CalcFromTanDelta(pointNumber);
            } else if (variableId == VariableConstants.Delta && _isInterfacial) {
                CalcFromDelta(pointNumber);
            } else {
                base.CalcFromValue(variableId, pointNumber);
            }
        }

        /// <summary>
        /// Torque = stress / geometry StressConstant, inverting the torque-to-stress scaling. An
        /// input of 100 with a constant of 50000 stores 0.002 as torque.
        /// </summary>
        private void CalcFromShearStress(int pointNumber) {
            double stress = InputValue.GetDouble();
            double stressConstant = geometry.StressConstant;

            Matrix.SetValue(VariableConstants.Torque, pointNumber,
                            stress/stressConstant, FromExperiment);
        }

        /// <summary>
        /// Velocity = rate / StrainConstant. The strain constant is read per point from the matrix
        /// rather than from the geometry.
        /// </summary>
        private void CalcFromShearRate(int pointNumber) {
            double rate = InputValue.GetDouble();
            double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
            Matrix.SetValue(VariableConstants.Velocity, pointNumber,
                            rate/strainConstant, FromExperiment);
        }

        /// <summary>
        /// Displacement = strain / StrainConstant for this point.
        /// </summary>
        private void CalcFromStrain(int pointNumber) {
            double strain = InputValue.GetDouble();
            double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
            Matrix.SetValue(VariableConstants.Displacement, pointNumber,
                            strain/strainConstant, FromExperiment);
        }

        /// <summary>
        /// Zone strain is relative to the zone start, so the absolute displacement adds back the
        /// zone's DisplacementAtStart scalar, or 0 when the zone has none. Example: strain 0.02,
        /// constant 4 and start 0.1 give 0.02/4 + 0.1 = 0.105.
        /// </summary>
        private void CalcFromStrainZone(int pointNumber) {
            double strain = InputValue.GetDouble();

            double zoneStart = Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.DisplacementAtStart)
                                   ? Matrix.Zone.ScalarPool.MainBucket[ScalarIds.DisplacementAtStart].GetDouble()
                                   : 0;

            double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
            Matrix.SetValue(VariableConstants.Displacement, pointNumber,
                            strain/strainConstant + zoneStart, FromExperiment);
        }

        /// <summary>
        /// Zone shear stress maps to TorqueZone, using the same StressConstant division as
        /// CalcFromShearStress.
        /// </summary>
        private void CalcFromShearStressZone(int pointNumber) {
            double stress = InputValue.GetDouble();
            double stressConstant = geometry.StressConstant;

            Matrix.SetValue(VariableConstants.TorqueZone, pointNumber,
                            stress/stressConstant, FromExperiment);
        }

        /// <summary>
        /// Normal force = stress / NormalForceFactor. CalcFromNormalStress does the identical
        /// conversion for the other normal-stress id.
        /// </summary>
        private void CalcFromAxialNormalStress(int pointNumber) {
            double stress = InputValue.GetDouble();
            double normalForceFactor = geometry.NormalForceFactor;

            Matrix.SetValue(VariableConstants.NormalForce, pointNumber,
                            stress/normalForceFactor, FromExperiment);
        }

        private void CalcFromNormalStress(int pointNumber) {
            double stress = InputValue.GetDouble();
            double normalForceFactor = geometry.NormalForceFactor;

            Matrix.SetValue(VariableConstants.NormalForce, pointNumber,
                            stress/normalForceFactor, FromExperiment);
        }

        /// <summary>
        /// Recoverable strain is measured back from RecoveryStrain, so displacement =
        /// (RecoveryStrain - strain)/StrainConstant. With RecoveryStrain 0.5, input 0.2 and
        /// constant 2, this stores 0.15.
        /// </summary>
        private void CalcFromRecoverableStrain(int pointNumber) {
            double strain = InputValue.GetDouble();
            double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);

            Matrix.SetValue(VariableConstants.Displacement, pointNumber,
                            (RecoveryStrain - strain)/strainConstant, FromExperiment);
        }

        /// <summary>
        /// Compliance becomes recoverable strain (RecoveryStress × compliance), not displacement
        /// directly. It is written under the same variable id that CalcFromRecoverableStrain
        /// converts.
        /// </summary>
        private void CalcFromRecoverableCompliance(int pointNumber) {
            double compliance = InputValue.GetDouble();

            double stress = RecoveryStress;

            Matrix.SetValue(VariableConstants.RecoverableStrain, pointNumber,
                            stress*compliance, FromExperiment);
        }

        /// <summary>
        /// Commanded oscillatory stress becomes oscillatory torque through the geometry
        /// StressConstant.
        /// </summary>
        private void CalcFromOscillatoryStressCommanded(int pointNumber) {
            double stress = InputValue.GetDouble();
            double stressConstant = geometry.StressConstant;

            Matrix.SetValue(VariableConstants.OscillatoryTorque, pointNumber,
                            stress/stressConstant, FromExperiment);
        }

        /// <summary>
        /// Commanded oscillatory strain becomes oscillatory displacement through the per-point
        /// StrainConstant.
        /// </summary>
        private void CalcFromOscillatoryStrainCommanded(int pointNumber) {
            double strain = InputValue.GetDouble();
            double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
            Matrix.SetValue(VariableConstants.OscillatoryDisplacement, pointNumber,
                            strain/strainConstant, FromExperiment);
        }

        /// <summary>
        /// Hencky rate uses the same StrainConstant division as shear rate and writes Velocity.
        /// </summary>
        private void CalcFromHenckyRate(int pointNumber) {
            double value = InputValue.GetDouble();
            double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
            Matrix.SetValue(VariableConstants.Velocity, pointNumber,
                            value/strainConstant, FromExperiment);
        }

        /// <summary>
        /// Hencky strain is written as DisplacementZone, the zone-relative displacement, so no
        /// zone-start offset is added, unlike CalcFromStrainZone.
        /// </summary>
        private void CalcFromHenckyStrain(int pointNumber) {
            double value = InputValue.GetDouble();
            double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
            Matrix.SetValue(VariableConstants.DisplacementZone, pointNumber,
                            value/strainConstant, FromExperiment);
        }

        /// <summary>
        /// Extensional stress = extensional viscosity × the point's Hencky rate. A Hencky rate of 0
        /// gives a stress of 0 whatever the input.
        /// </summary>
        private void CalcFromExtensionalViscosity(int pointNumber) {
            double value = InputValue.GetDouble();
            double henckyRate = Matrix.GetDouble(VariableConstants.HenckyRate, pointNumber);
            Matrix.SetValue(VariableConstants.ExtensionalStress, pointNumber, value*henckyRate, FromExperiment);
        }

        private void CalcFromExtensionalStress(int pointNumber) {
            // In axial or TMA mode the value is a linear stress: normal force = stress /
            // LinearStressConstant, and the NormalForce column is activated.
            if (_isAxial || _isTmaMode) {
                double forceVal = InputValue.GetDouble();
                double normalForceFactor = geometry.LinearStressConstant;

                Matrix.SetValue(VariableConstants.NormalForce, pointNumber,
                                forceVal/normalForceFactor, ActivateColumn.Yes, FromExperiment);
            } else {
                // Otherwise the stress is derived from torque: torque = stress / StressConstant ×
                // ExtensionalDensityRatio^(2/3) × e^(-|Hencky strain|). With a density ratio of 1
                // and a Hencky strain of 1, stress/constant is scaled by e^-1 ≈ 0.368.
                double transientStress = InputValue.GetDouble();
                double transientStressConstant = geometry.StressConstant;
                double henckyStrain = Matrix.GetDouble(VariableConstants.HenckyStrain, pointNumber);

                Matrix.SetValue(VariableConstants.Torque, pointNumber,
                                transientStress/transientStressConstant*(Math.Pow(ExtensionalDensityRatio, 2.0/3)*Math.Exp(-Math.Abs(henckyStrain))), FromExperiment);
            }
        }

        /// <summary>
        /// Extensional force is divided by NormalForceFactor and stored as Torque.
        /// </summary>
        private void CalcFromExtensionalForce(int pointNumber) {
            double force = InputValue.GetDouble();
            double normalForceFactor = geometry.NormalForceFactor;

            Matrix.SetValue(VariableConstants.Torque, pointNumber,
                            force/normalForceFactor, FromExperiment);
        }

        /// <summary>
        /// Run time becomes zone time by subtracting the zone's RunTimeAtStart scalar, or 0 when
        /// absent. An input of 125 with a zone start of 100 stores 25.
        /// </summary>
        private void CalcFromRunTime(int pointNumber) {
            double timeValue = InputValue.GetDouble();
            double zoneStart = Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RunTimeAtStart)
                                   ? Matrix.Zone.ScalarPool.MainBucket[ScalarIds.RunTimeAtStart].GetDouble()
                                   : 0;

            Matrix.SetValue(VariableConstants.ZoneTimeSeconds, pointNumber,
                            timeValue - zoneStart, FromExperiment);
        }

        /// <summary>
        /// Experiment time is relative to the file, so adding the file's RunTimeAtStart (0 when
        /// absent) gives the run time stored in TimeSeconds.
        /// </summary>
        private void CalcFromExperimentTime(int pointNumber) {
            double timeValue = InputValue.GetDouble();

            double fileStart = Matrix.File.ScalarPool.MainBucket.Contains(ScalarIds.RunTimeAtStart)
                                   ? Matrix.File.ScalarPool.MainBucket[ScalarIds.RunTimeAtStart].GetDouble()
                                   : 0;

            Matrix.SetValue(VariableConstants.TimeSeconds, pointNumber,
                            timeValue + fileStart, FromExperiment);
        }

        /// <summary>
        /// Inverts a modulus pair into the raw phase and displacement amplitude the motor would
        /// show. NaN for either argument means the stored value is used instead, taken from the
        /// interfacial or bulk variable depending on _isInterfacial. This lets callers supply just
        /// one component.
        /// </summary>
        protected override void CalcFromOscillatory(int pointNumber,
                                                    double gDoublePrime,
                                                    double gPrime) {
            if (double.IsNaN(gDoublePrime)) {
                gDoublePrime = Matrix.GetDouble((!_isInterfacial
                                                     ? VariableConstants.GDoublePrime
                                                     : RheologyVariableConstants.GDoublePrimeInterfacial), pointNumber);
            }
            if (double.IsNaN(gPrime)) {
                gPrime = Matrix.GetDouble((!_isInterfacial
                                               ? VariableConstants.GPrime
                                               : RheologyVariableConstants.GPrimeInterfacial), pointNumber);
            }

            double factor;
            // GetRateFactor supplies the divisor for the stress constant. Through its out
            // parameter it also supplies the factor that weights sample density in the inertia
            // term.
            double stressConstant = geometry.StressConstant/GetRateFactor(pointNumber, out factor);
            double inertia = ((SuperValue)_options.ScalarPool[RheologyScalarIds.InstrumentInertia]).GetDouble() + geometry.Inertia;
            double sampleDensity = _sample.SampleDensity;

            double compliance = geometry.Compliance;
            // Compliance stiffness K is 1/compliance, or 1E20 when the compliance is near zero.
            // Such a large K makes the series step below pass the motor modulus through almost
            // unchanged.
            double complianceFactor = compliance.IsZeroish() ? 1E20 : 1/compliance;

            // m + i·n is the sample modulus as seen at the motor, after dividing by the combined
            // stress constant.
            double motorPartM = gPrime/stressConstant;
            double motorPartN = gDoublePrime/stressConstant;

            // beyondT1 + i·beyondT2 = K(m+in)/(K+m+in), the sample and the geometry compliance in
            // series, expanded over the conjugate of the denominator. As K grows very large, both
            // parts approach m and n.
            double beyondT1 = complianceFactor*(motorPartM*(motorPartM + complianceFactor) + motorPartN*motorPartN)/((motorPartM + complianceFactor)*(motorPartM + complianceFactor) + motorPartN*motorPartN);
            double beyondT2 = (complianceFactor*complianceFactor*motorPartN)/((motorPartM + complianceFactor)*(motorPartM + complianceFactor) + motorPartN*motorPartN);

            double angularFrequency = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
            double commandedStress = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);

            // The combined inertia (instrument, geometry and factor-weighted sample density) times
            // ω² is subtracted from the in-phase part only; the out-of-phase part passes through
            // unchanged.
            double DIAlpahFRIAlpha = beyondT1 - (inertia + factor*sampleDensity)*angularFrequency*angularFrequency;

            double DIAlphaFRR = beyondT2;

            // atan gives (-π/2, π/2); the checks move the angle into the half-plane set by the
            // sign of the imaginary part, and negative angles are then raised by 2π so the phase
            // ends in [0, 2π). Real -1, imag 1 gives -π/4 + π = 3π/4. Real -1, imag -1 gives π/4 -
            // π + 2π = 5π/4.
            double phase = Math.Atan(DIAlphaFRR/DIAlpahFRIAlpha);
            if (phase > 0 && DIAlphaFRR < 0) phase -= Math.PI;
            else if (phase < 0 && DIAlphaFRR > 0) phase += Math.PI;
            if (phase < 0) phase += 2*Math.PI;

            // sin(phase) equals imag/|Z|, so this equals commandedStress/|Z|, the displacement
            // amplitude for the commanded oscillatory torque.
            double displacementAmp = commandedStress*Math.Sin(phase)/DIAlphaFRR;

            Matrix.SetValue(VariableConstants.RawPhase, pointNumber, phase, FromExperiment);
            Matrix.SetValue(VariableConstants.OscillatoryDisplacement, pointNumber, displacementAmp, FromExperiment);
        }

        /// <summary>
        /// G' alone: G'' is passed as NaN, so CalcFromOscillatory reads the stored G''.
        /// </summary>
        private void CalcFromGPrime(int pointNumber) {
            double gPrime = InputValue.GetDouble();
            CalcFromOscillatory(pointNumber, double.NaN, gPrime);
        }

        /// <summary>
        /// G'' alone: G' is passed as NaN and read from the matrix instead.
        /// </summary>
        private void CalcFromGDoublePrime(int pointNumber) {
            double gDoublePrime = InputValue.GetDouble();
            CalcFromOscillatory(pointNumber, gDoublePrime, double.NaN);
        }

        /// <summary>
        /// G* is split by the stored phase angle δ: G'' = G*·sin δ and G' = G*·cos δ.
        /// </summary>
        private void CalcFromGStar(int pointNumber) {
            double modulusValue = InputValue.GetDouble();
            double delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);

            double imaginaryPart = modulusValue*Math.Sin(delta);
            double realPart = modulusValue*Math.Cos(delta);
            CalcFromOscillatory(pointNumber, imaginaryPart, realPart);
        }

        /// <summary>
        /// Interfacial modulus times the point's strain gives interfacial shear stress, written to
        /// that variable rather than to torque.
        /// </summary>
        private void CalcFromModulus(int pointNumber) {
            double modulusValue = InputValue.GetDouble();
            double strain = Matrix.GetDouble(VariableConstants.Strain, pointNumber);

            Matrix.SetValue(RheologyVariableConstants.ShearStressInterfacial, pointNumber,
                            strain*modulusValue, FromExperiment);
        }

        /// <summary>
        /// J' and the stored J'' give |J| and the angle atan(J''/J'); G takes magnitude 1/|J| at
        /// the same angle. For J'=3 and J''=4, |J|=5, G' = 0.2·0.6 = 0.12 and G'' = 0.2·0.8 = 0.16,
        /// matching J'/|J|² and J''/|J|².
        /// </summary>
        private void CalcFromJPrime(int pointNumber) {
            double value = InputValue.GetDouble();
            double jDoublePrime = Matrix.GetDouble(RheologyVariableConstants.JDoublePrimeInterfacial, pointNumber);

            double length = Math.Sqrt(value*value + jDoublePrime*jDoublePrime);
            double alpha = Math.Atan(jDoublePrime/value);

            double gDoublePrime = (1/length)*Math.Sin(alpha);
            double gPrime = (1/length)*Math.Cos(alpha);

            CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
        }

        /// <summary>
        /// Same inversion, with the input as J'' and the stored J'.
        /// </summary>
        private void CalcFromJDoublePrime(int pointNumber) {
            double value = InputValue.GetDouble();
            double jPrime = Matrix.GetDouble(RheologyVariableConstants.JPrimeInterfacial, pointNumber);

            double length = Math.Sqrt(jPrime*jPrime + value*value);
            double alpha = Math.Atan(value/jPrime);
            double gDoublePrime = (1/length)*Math.Sin(alpha);
            double gPrime = (1/length)*Math.Cos(alpha);

            CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
        }

        /// <summary>
        /// J* with the stored δ: the G magnitude is 1/J*, split by the sine and cosine of δ. A J*
        /// of 0 makes both G components infinite.
        /// </summary>
        private void CalcFromJStar(int pointNumber) {
            double magnitude = InputValue.GetDouble();
            double delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            double gDoublePrime = (1/magnitude)*Math.Sin(delta);
            double gPrime = (1/magnitude)*Math.Cos(delta);

            CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
        }

        /// <summary>
        /// Shear rate = stored interfacial shear stress / viscosity. Used for both the steady and
        /// the transient interfacial viscosity ids.
        /// </summary>
        private void CalcFromViscosity(int pointNumber) {
            double eta = InputValue.GetDouble();
            double stress = Matrix.GetDouble(RheologyVariableConstants.ShearStressInterfacial, pointNumber);
            Matrix.SetValue(VariableConstants.ShearRate, pointNumber, stress/eta, FromExperiment);
        }

        /// <summary>
        /// G'' = η'·ω, with ω the point's angular frequency. G' is left NaN so it is read from the
        /// matrix.
        /// </summary>
        private void CalcFromEtaPrime(int pointNumber) {
            double etaPrime = InputValue.GetDouble();
            double omega = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
            double gDoublePrime = etaPrime*omega;
            CalcFromOscillatory(pointNumber, gDoublePrime, double.NaN);
        }

        /// <summary>
        /// G' = η''·ω, with G'' read from the matrix.
        /// </summary>
        private void CalcFromEtaDoublePrime(int pointNumber) {
            double etaDoublePrime = InputValue.GetDouble();
            double omega = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
            double gPrime = etaDoublePrime*omega;
            CalcFromOscillatory(pointNumber, double.NaN, gPrime);
        }

        /// <summary>
        /// η* split by δ and scaled by ω gives G'' = η*·ω·sin δ and G' = η*·ω·cos δ.
        /// </summary>
        private void CalcFromEtaStar(int pointNumber) {
            double eta = InputValue.GetDouble();
            double delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            double omega = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
            double imaginaryPart = eta*Math.Sin(delta)*omega;
            double realPart = eta*Math.Cos(delta)*omega;
            CalcFromOscillatory(pointNumber, imaginaryPart, realPart);
        }

        /// <summary>
        /// δ = atan(tan δ), which lies in (-π/2, π/2), combined with the stored G* magnitude. tan δ
        /// = 1 gives δ = π/4, and both components become G*·0.707.
        /// </summary>
        private void CalcFromTanDelta(int pointNumber) {
            double delta = Math.Atan(InputValue.GetDouble());
            double gStar = Matrix.GetDouble(RheologyVariableConstants.GStarInterfacial, pointNumber);

            double imaginaryPart = gStar*Math.Sin(delta);
            double realPart = gStar*Math.Cos(delta);
            CalcFromOscillatory(pointNumber, imaginaryPart, realPart);
        }
    }
}
