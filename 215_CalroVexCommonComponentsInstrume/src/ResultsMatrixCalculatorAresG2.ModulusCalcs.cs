/*
 * Turns per-point measurements held in Matrix into derived rheology results, one method per
 * result. Each method takes a result variable index and a data point number, reads its inputs from
 * Matrix with GetDouble or GetInt, and passes one number to RegisterResult. The groups cover
 * extensional storage and loss moduli for harmonics two through nine, harmonic force ratios,
 * stiffness and other plain ratios, UV settings, interfacial shear moduli, compliances and
 * viscosities, and a set of Osp results. Several methods read matrix values whose names match
 * results computed here, such as OspGStar, OspDelta, GPrimeInterfacial and GStarInterfacial, so
 * those values must already be present for the same point. Divisions follow double rules: a zero
 * denominator registers infinity or NaN instead of throwing.
 */
using System;

using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// ResultsMatrixCalculator: calculates values of results variables.
    /// </summary>
    public partial class ResultsMatrixCalculatorAresG2 : ResultsMatrixCalculatorRheologyGeneral
    {
        /// <summary>
        /// Storage part of the second-harmonic extensional modulus. The harmonic force becomes a
        /// stress through geometry.StressConstant, is divided by ExtensionalOscillatoryStrain, is
        /// made positive, and is then multiplied by the cosine of a phase difference. Example:
        /// OscForce2 0.5, StressConstant 2000 and strain 0.01 give 100000. Force phase 1.0 and
        /// displacement phase 0.3 give 1.0 - 2 * 0.3 = 0.4 rad, so the result is 100000 * cos 0.4 ≈
        /// 92106.
        /// </summary>
        void CalcEPrime2(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(RheologyVariableConstants.OscForce2, pointNumber) * geometry.StressConstant;
            double strain = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);
            // The displacement phase is scaled by the harmonic number so that it is comparable
            // with the harmonic force phase. Both phases must be in radians because Math.Cos and
            // Math.Sin take radians.
            double phaseAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce2, pointNumber) - (2 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber));
            // Only the magnitude ratio goes through Math.Abs, so the sign of the result comes from
            // the cosine alone.
            RegisterResult(variableIndex, pointNumber, Math.Abs(value / strain) * Math.Cos(phaseAngle));
        }

        /// <summary>
        /// Loss counterpart of CalcEPrime2, with the same steps but Math.Sin. With the numbers
        /// above it gives 100000 * sin 0.4 ≈ 38942.
        /// </summary>
        void CalcEDoublePrime2(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(RheologyVariableConstants.OscForce2, pointNumber) * geometry.StressConstant;
            double strain = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);
            double phaseAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce2, pointNumber) - (2 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber));
            RegisterResult(variableIndex, pointNumber, Math.Abs(value / strain) * Math.Sin(phaseAngle));
        }

        /// <summary>
        /// Third-harmonic storage modulus, built like CalcEPrime2 from OscForce3 and
        /// RawPhaseOscForce3 with the displacement phase tripled. Every pair down to
        /// CalcEDoublePrime9 repeats this shape, with the multiplier equal to its harmonic number.
        /// </summary>
        void CalcEPrime3(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(RheologyVariableConstants.OscForce3, pointNumber) * geometry.StressConstant;
            double strain = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);
            // Example: a force phase of 2.0 and a displacement phase of 0.5 give 2.0 - 3 * 0.5 =
            // 0.5 rad.
            double phaseAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce3, pointNumber) - (3 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber));
            RegisterResult(variableIndex, pointNumber, Math.Abs(value / strain) * Math.Cos(phaseAngle));
        }
        /// <summary>
        /// Loss part for the third harmonic, taking the sine of the same phase difference.
        /// </summary>
        void CalcEDoublePrime3(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(RheologyVariableConstants.OscForce3, pointNumber) * geometry.StressConstant;
            double strain = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);
            double phaseAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce3, pointNumber) - (3 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber));
            RegisterResult(variableIndex, pointNumber, Math.Abs(value / strain) * Math.Sin(phaseAngle));
        }

        /// <summary>
        /// Fourth harmonic. Each method hard-codes its own multiplier, so an edit must keep 4
        /// matched with OscForce4 and RawPhaseOscForce4 in both this method and CalcEDoublePrime4.
        /// </summary>
        void CalcEPrime4(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(RheologyVariableConstants.OscForce4, pointNumber) * geometry.StressConstant;
            double strain = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);
            double phaseAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce4, pointNumber) - (4 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber));
            RegisterResult(variableIndex, pointNumber, Math.Abs(value / strain) * Math.Cos(phaseAngle));
        }
        /// <summary>
        /// Sine counterpart of CalcEPrime4 with the same magnitude and phase inputs.
        /// </summary>
        void CalcEDoublePrime4(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(RheologyVariableConstants.OscForce4, pointNumber) * geometry.StressConstant;
            double strain = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);
            double phaseAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce4, pointNumber) - (4 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber));
            RegisterResult(variableIndex, pointNumber, Math.Abs(value / strain) * Math.Sin(phaseAngle));
        }

        /// <summary>
        /// Fifth harmonic, using OscForce5 with five times the displacement phase.
        /// </summary>
        void CalcEPrime5(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(RheologyVariableConstants.OscForce5, pointNumber) * geometry.StressConstant;
            double strain = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);
            double phaseAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce5, pointNumber) - (5 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber));
            RegisterResult(variableIndex, pointNumber, Math.Abs(value / strain) * Math.Cos(phaseAngle));
        }

        void CalcEDoublePrime5(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(RheologyVariableConstants.OscForce5, pointNumber) * geometry.StressConstant;
            double strain = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);
            double phaseAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce5, pointNumber) - (5 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber));
            RegisterResult(variableIndex, pointNumber, Math.Abs(value / strain) * Math.Sin(phaseAngle));
        }

        /// <summary>
        /// Sixth harmonic, using OscForce6 with six times the displacement phase.
        /// </summary>
        void CalcEPrime6(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(RheologyVariableConstants.OscForce6, pointNumber) * geometry.StressConstant;
            double strain = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);
            double phaseAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce6, pointNumber) - (6 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber));
            RegisterResult(variableIndex, pointNumber, Math.Abs(value / strain) * Math.Cos(phaseAngle));
        }

        void CalcEDoublePrime6(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(RheologyVariableConstants.OscForce6, pointNumber) * geometry.StressConstant;
            double strain = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);
            double phaseAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce6, pointNumber) - (6 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber));
            RegisterResult(variableIndex, pointNumber, Math.Abs(value / strain) * Math.Sin(phaseAngle));
        }

        /// <summary>
        /// Seventh harmonic, using OscForce7 with seven times the displacement phase.
        /// </summary>
        void CalcEPrime7(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(RheologyVariableConstants.OscForce7, pointNumber) * geometry.StressConstant;
            double strain = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);
            double phaseAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce7, pointNumber) - (7 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber));
            RegisterResult(variableIndex, pointNumber, Math.Abs(value / strain) * Math.Cos(phaseAngle));
        }
        void CalcEDoublePrime7(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(RheologyVariableConstants.OscForce7, pointNumber) * geometry.StressConstant;
            double strain = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);
            double phaseAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce7, pointNumber) - (7 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber));
            RegisterResult(variableIndex, pointNumber, Math.Abs(value / strain) * Math.Sin(phaseAngle));
        }

        /// <summary>
        /// Eighth harmonic, using OscForce8 with eight times the displacement phase.
        /// </summary>
        void CalcEPrime8(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(RheologyVariableConstants.OscForce8, pointNumber) * geometry.StressConstant;
            double strain = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);
            double phaseAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce8, pointNumber) - (8 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber));
            RegisterResult(variableIndex, pointNumber, Math.Abs(value / strain) * Math.Cos(phaseAngle));
        }

        void CalcEDoublePrime8(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(RheologyVariableConstants.OscForce8, pointNumber) * geometry.StressConstant;
            double strain = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);
            double phaseAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce8, pointNumber) - (8 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber));
            RegisterResult(variableIndex, pointNumber, Math.Abs(value / strain) * Math.Sin(phaseAngle));
        }

        /// <summary>
        /// Ninth and highest harmonic handled here. The phase difference subtracts nine times
        /// RawPhaseAxialDisp, so any offset in the displacement phase is magnified ninefold in the
        /// angle.
        /// </summary>
        void CalcEPrime9(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(RheologyVariableConstants.OscForce9, pointNumber) * geometry.StressConstant;
            double strain = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);
            double phaseAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce9, pointNumber) - (9 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber));
            RegisterResult(variableIndex, pointNumber, Math.Abs(value / strain) * Math.Cos(phaseAngle));
        }

        void CalcEDoublePrime9(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(RheologyVariableConstants.OscForce9, pointNumber) * geometry.StressConstant;
            double strain = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);
            double phaseAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce9, pointNumber) - (9 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber));
            RegisterResult(variableIndex, pointNumber, Math.Abs(value / strain) * Math.Sin(phaseAngle));
        }

        /// <summary>
        /// Ratio of a harmonic force amplitude to the fundamental OscForce. No geometry constant is
        /// applied, because a common factor would cancel in the ratio. Example: OscForce2 0.2 and
        /// OscForce 4.0 give 0.05. The same shape repeats through CalcOscForce9Ratio.
        /// </summary>
        void CalcOscForce2Ratio(int variableIndex, int pointNumber)
        {
            double oscForce = Matrix.GetDouble(RheologyVariableConstants.OscForce, pointNumber);
            double oscForce2 = Matrix.GetDouble(RheologyVariableConstants.OscForce2, pointNumber);
            // A zero fundamental force registers infinity, or NaN if the harmonic force is also
            // zero.
            RegisterResult(variableIndex, pointNumber, oscForce2 / oscForce);
        }

        void CalcOscForce3Ratio(int variableIndex, int pointNumber)
        {
            double oscForce = Matrix.GetDouble(RheologyVariableConstants.OscForce, pointNumber);
            double oscForce3 = Matrix.GetDouble(RheologyVariableConstants.OscForce3, pointNumber);
            RegisterResult(variableIndex, pointNumber, oscForce3 / oscForce);
        }

        void CalcOscForce4Ratio(int variableIndex, int pointNumber)
        {
            double oscForce = Matrix.GetDouble(RheologyVariableConstants.OscForce, pointNumber);
            double oscForce4 = Matrix.GetDouble(RheologyVariableConstants.OscForce4, pointNumber);
            RegisterResult(variableIndex, pointNumber, oscForce4 / oscForce);
        }

        void CalcOscForce5Ratio(int variableIndex, int pointNumber)
        {
            double oscForce = Matrix.GetDouble(RheologyVariableConstants.OscForce, pointNumber);
            double oscForce5 = Matrix.GetDouble(RheologyVariableConstants.OscForce5, pointNumber);
            RegisterResult(variableIndex, pointNumber, oscForce5 / oscForce);
        }

        void CalcOscForce6Ratio(int variableIndex, int pointNumber)
        {
            double oscForce = Matrix.GetDouble(RheologyVariableConstants.OscForce, pointNumber);
            double oscForce6 = Matrix.GetDouble(RheologyVariableConstants.OscForce6, pointNumber);
            RegisterResult(variableIndex, pointNumber, oscForce6 / oscForce);
        }

        void CalcOscForce7Ratio(int variableIndex, int pointNumber)
        {
            double oscForce = Matrix.GetDouble(RheologyVariableConstants.OscForce, pointNumber);
            double oscForce7 = Matrix.GetDouble(RheologyVariableConstants.OscForce7, pointNumber);
            RegisterResult(variableIndex, pointNumber, oscForce7 / oscForce);
        }

        void CalcOscForce8Ratio(int variableIndex, int pointNumber)
        {
            double oscForce = Matrix.GetDouble(RheologyVariableConstants.OscForce, pointNumber);
            double oscForce8 = Matrix.GetDouble(RheologyVariableConstants.OscForce8, pointNumber);
            RegisterResult(variableIndex, pointNumber, oscForce8 / oscForce);
        }

        /// <summary>
        /// Last of the ratio methods: OscForce9 over the same fundamental OscForce.
        /// </summary>
        void CalcOscForce9Ratio(int variableIndex, int pointNumber)
        {
            double oscForce = Matrix.GetDouble(RheologyVariableConstants.OscForce, pointNumber);
            double oscForce9 = Matrix.GetDouble(RheologyVariableConstants.OscForce9, pointNumber);
            RegisterResult(variableIndex, pointNumber, oscForce9 / oscForce);
        }

        /// <summary>
        /// Oscillatory force amplitude per unit axial displacement amplitude, using the raw matrix
        /// units. Example: 2.0 over 0.004 gives 500.
        /// </summary>
        void CalcExtensionalStiffness(int variableIndex, int pointNumber)
        {
            double force = Matrix.GetDouble(RheologyVariableConstants.OscForce, pointNumber);
            double disp = Matrix.GetDouble(RheologyVariableConstants.OscAxialDisp, pointNumber);
            RegisterResult(variableIndex, pointNumber, force / disp);
        }

        /// <summary>
        /// Measured axial displacement divided by the commanded dynamic displacement, so 1.0 means
        /// the measurement matched the command. Example: 0.0009 / 0.001 = 0.9.
        /// </summary>
        void CalcStrainRatio(int variableIndex, int pointNumber)
        {
            double disp = Matrix.GetDouble(RheologyVariableConstants.OscAxialDisp, pointNumber); //Axial Displacement
            double cmd = Matrix.GetDouble(RheologyVariableConstants.DynDispStrainCmdData, pointNumber);
            RegisterResult(variableIndex, pointNumber, disp / cmd);
        }

        /// <summary>
        /// Static NormalForce divided by the oscillatory force amplitude. Example: 3.0 / 1.5 = 2.0.
        /// </summary>
        void CalcPretensionRatio(int variableIndex, int pointNumber)
        {
            double normalForce = Matrix.GetDouble(VariableConstants.NormalForce, pointNumber);
            double oscForce = Matrix.GetDouble(RheologyVariableConstants.OscForce, pointNumber);
            RegisterResult(variableIndex, pointNumber, normalForce / oscForce);
        }

        /// <summary>
        /// Divides OscillatoryTorque by XducerCompliance for the same point.
        /// </summary>
        void CalcXducerStiffness(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);
            double compl = Matrix.GetDouble(TartVariableConstants.XducerCompliance, pointNumber);
            RegisterResult(variableIndex, pointNumber, value / compl);
        }

        /// <summary>
        /// Same shape as CalcXducerStiffness, but divides OscForce by NXducerCompliance.
        /// </summary>
        void CalcNXducerStiffness(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(RheologyVariableConstants.OscForce, pointNumber);
            double compl = Matrix.GetDouble(TartVariableConstants.NXducerCompliance, pointNumber);
            RegisterResult(variableIndex, pointNumber, value / compl);
        }

        /// <summary>
        /// Bit 0 of UVOptBits decides on or off, and any other bits are ignored. When the bit is
        /// clear the result is 0.0 and the offset is not added. When it is set, the command
        /// percentage becomes a fraction, is multiplied by the UVScaleFactor scalar times 40, and
        /// has the UVScaleOffset scalar added. Example: command 50, factor 2 and offset 1 give 0.5
        /// * 80 + 1 = 81.
        /// </summary>
        void CalcUVIntensity(int variableIndex, int pointNumber)
        {
            double percentPower = (Matrix.GetDouble(TartVariableConstants.UVPowerCmd, pointNumber) / 100);
            bool isOn = (Matrix.GetInt(TartVariableConstants.UVOptBits, pointNumber) & 0x01) == 0x01;
            // Both scalars are read from the zone's ScalarPool and cast to SuperValue even when
            // the bit is clear. An entry of another type therefore throws InvalidCastException
            // here, whatever isOn holds.
            double scaleFactor = ((SuperValue)Matrix.Zone.ScalarPool[RheologyScalarIds.UVScaleFactor]).GetDouble() * 40;
            double scaleOffset = ((SuperValue)Matrix.Zone.ScalarPool[RheologyScalarIds.UVScaleOffset]).GetDouble();
            RegisterResult(variableIndex, pointNumber, isOn == true ? ((percentPower * scaleFactor) + scaleOffset) : 0.0);
        }


        /// <summary>
        /// Reports the command as a fraction of full power, for example 75 becomes 0.75. The result
        /// is 0.0 when bit 0 of UVOptBits is clear, and no scale factor or offset is applied.
        /// </summary>
        void CalcUVPower(int variableIndex, int pointNumber)
        {
            double percentPower = (Matrix.GetDouble(TartVariableConstants.UVPowerCmd, pointNumber) / 100);
            bool isOn = (Matrix.GetInt(TartVariableConstants.UVOptBits, pointNumber) & 0x01) == 0x01;
            RegisterResult(variableIndex, pointNumber, isOn == true ? percentPower : 0.0);
        }


        /// <summary>
        /// Interfacial shear stress over Strain. A zero strain registers infinity or NaN.
        /// </summary>
        void CalcModulus(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(RheologyVariableConstants.ShearStressInterfacial, pointNumber);
            double strain = Matrix.GetDouble(VariableConstants.Strain, pointNumber);
            RegisterResult(variableIndex, pointNumber, value / strain);
        }
        /// <summary>
        /// Magnitude of the complex modulus from its interfacial storage and loss parts. Example: 3
        /// and 4 give 5. It needs GPrimeInterfacial and GDoublePrimeInterfacial for this point,
        /// which are the kinds of value CalcGPrime and CalcGDoublePrime compute.
        /// </summary>
        void CalcGStar(int variableIndex, int pointNumber)
        {
            double gprime = Matrix.GetDouble(RheologyVariableConstants.GPrimeInterfacial, pointNumber);
            double gDoublePrime = Matrix.GetDouble(RheologyVariableConstants.GDoublePrimeInterfacial, pointNumber);
            RegisterResult(variableIndex, pointNumber, Math.Sqrt(Math.Pow(gprime, 2) + Math.Pow(gDoublePrime, 2)));
        }

        /// <summary>
        /// Storage compliance: the complex compliance magnitude times the cosine of Delta, in
        /// radians. It reads JStarInterfacial, the reciprocal value that CalcJStar forms from
        /// GStarInterfacial.
        /// </summary>
        void CalcJPrime(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(RheologyVariableConstants.JStarInterfacial, pointNumber);
            double delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            RegisterResult(variableIndex, pointNumber, value * Math.Cos(delta));
        }
        /// <summary>
        /// Sine counterpart of CalcJPrime. Example: JStar 0.2 and Delta 0.5236 (30 degrees) give
        /// 0.2 * 0.5 = 0.1.
        /// </summary>
        void CalcJDoublePrime(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(RheologyVariableConstants.JStarInterfacial, pointNumber);
            double delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            RegisterResult(variableIndex, pointNumber, value * Math.Sin(delta));
        }
        /// <summary>
        /// Reciprocal of the complex modulus magnitude. Example: 5 gives 0.2, and zero gives
        /// positive infinity.
        /// </summary>
        void CalcJStar(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(RheologyVariableConstants.GStarInterfacial, pointNumber);
            RegisterResult(variableIndex, pointNumber, 1.0 / value);
        }
        /// <summary>
        /// Steady viscosity as shear stress over shear rate. Example: 10 over 100 gives 0.1.
        /// </summary>
        void CalcViscosity(int variableIndex, int pointNumber)
        {
            double shearRate = Matrix.GetDouble(VariableConstants.ShearRate, pointNumber);
            double shearStress = Matrix.GetDouble(RheologyVariableConstants.ShearStressInterfacial, pointNumber);
            RegisterResult(variableIndex, pointNumber, shearStress / shearRate);
        }
        /// <summary>
        /// The loss modulus divided by angular frequency, so this method reads
        /// GDoublePrimeInterfacial rather than the storage modulus. Example: 50 at 10 rad/s gives
        /// 5.
        /// </summary>
        void CalcEtaPrime(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(RheologyVariableConstants.GDoublePrimeInterfacial, pointNumber);
            double omega = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
            RegisterResult(variableIndex, pointNumber, value / omega);
        }
        /// <summary>
        /// The opposite pairing: the storage modulus divided by angular frequency. Example: 30 at
        /// 10 rad/s gives 3.
        /// </summary>
        void CalcEtaDoublePrime(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(RheologyVariableConstants.GPrimeInterfacial, pointNumber);
            double omega = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
            RegisterResult(variableIndex, pointNumber, value / omega);
        }
        /// <summary>
        /// Strain over stress, the inverse of CalcModulus, which uses the same two inputs. A zero
        /// stress registers infinity or NaN.
        /// </summary>
        void CalcCompliance(int variableIndex, int pointNumber)
        {
            double stress = Matrix.GetDouble(RheologyVariableConstants.ShearStressInterfacial, pointNumber);
            double strain = Matrix.GetDouble(VariableConstants.Strain, pointNumber);
            RegisterResult(variableIndex, pointNumber, strain / stress);
        }
        /// <summary>
        /// Storage modulus rebuilt from complex viscosity: etaStar times omega gives the complex
        /// modulus magnitude, and cos Delta takes its in-phase part. Example: etaStar 2, omega 10
        /// and Delta 0.5236 give 20 * 0.866 ≈ 17.3.
        /// </summary>
        void CalcGPrime(int variableIndex, int pointNumber)
        {
            double etaStar = Matrix.GetDouble(RheologyVariableConstants.EtaStarInterfacial, pointNumber);
            double delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            double omega = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
            RegisterResult(variableIndex, pointNumber, etaStar * omega * Math.Cos(delta));
        }
        /// <summary>
        /// Out-of-phase part of the same product. With the inputs above it gives 20 * 0.5 = 10.
        /// </summary>
        void CalcGDoublePrime(int variableIndex, int pointNumber)
        {
            double etaStar = Matrix.GetDouble(RheologyVariableConstants.EtaStarInterfacial, pointNumber);
            double delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            double omega = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
            RegisterResult(variableIndex, pointNumber, etaStar * omega * Math.Sin(delta));
        }
        /// <summary>
        /// Scales OspDynDispMagData by the factor that GetLinearRateFactor returns for this point.
        /// </summary>
        void CalcOspOscillatoryStrain(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(TartVariableConstants.OspDynDispMagData, pointNumber);
            double rateFactor = GetLinearRateFactor(pointNumber);
            RegisterResult(variableIndex, pointNumber, value * rateFactor);
        }
        /// <summary>
        /// Turns the force magnitude into stress with geometry.LinearStressConstant, not the
        /// StressConstant used by the harmonic moduli.
        /// </summary>
        void CalcOspOscillatoryStress(int variableIndex, int pointNumber)
        {
            double value = Matrix.GetDouble(TartVariableConstants.OspDynForceMagData, pointNumber);
            double stressConstant = geometry.LinearStressConstant;
            RegisterResult(variableIndex, pointNumber, value * stressConstant);
        }

        /// <summary>
        /// Phase of force relative to displacement, folded into the range from -pi/2 up to but not
        /// including 3pi/2.
        /// </summary>
        void CalcOspDelta(int variableIndex, int pointNumber)
        {
            double stressPhase = Matrix.GetDouble(TartVariableConstants.OspDynForcePhaseData, pointNumber);
            double dispPhase = Matrix.GetDouble(TartVariableConstants.OspDynDispPhaseData, pointNumber);
            double result = stressPhase - dispPhase;
            // Example: 0.5 - (-4.5) = 5.0 is at least 1.5pi (about 4.712), so 2pi is subtracted,
            // giving about -1.283, which then stays. A difference of -2.0 is below -pi/2 (about
            // -1.571) and becomes about 4.283. A result of 100 or more skips this downward loop.
            if (result < 100.0)
            {
                while (result >= (Math.PI * 1.5)) result -= (Math.PI * 2.0);
            }
            // The upward loop runs after the downward one. Adding 2pi to anything below -pi/2
            // lands below 3pi/2, so the two loops never undo each other. A result of -100 or less
            // skips this loop and is registered unwrapped.
            if (result > -100.0)
            {
                while (result < -Math.PI / 2.0) result += (Math.PI * 2.0);
            }
            RegisterResult(variableIndex, pointNumber, result);
        }

        /// <summary>
        /// Tangent of the wrapped OspDelta, so CalcOspDelta's value must be present for this point.
        /// Near pi/2 and 3pi/2 the tangent grows without bound.
        /// </summary>
        void CalcOspTanDelta(int variableIndex, int pointNumber)
        {
            double delta = Matrix.GetDouble(TartVariableConstants.OspDelta, pointNumber);
            RegisterResult(variableIndex, pointNumber, Math.Tan(delta));
        }

        /// <summary>
        /// Complex modulus magnitude as OspOscillatoryStress over OspOscillatoryStrain, the names
        /// of the two Osp results computed above. Example: 500 over 0.01 gives 50000.
        /// </summary>
        void CalcOspGStar(int variableIndex, int pointNumber)
        {
            double stress = Matrix.GetDouble(TartVariableConstants.OspOscillatoryStress, pointNumber);
            double strain = Matrix.GetDouble(TartVariableConstants.OspOscillatoryStrain, pointNumber);
            RegisterResult(variableIndex, pointNumber, stress / strain);
        }

        /// <summary>
        /// Divides OspGStar by AngularFrequency. Example: 50000 at 10 rad/s gives 5000.
        /// </summary>
        void CalcOspEtaStar(int variableIndex, int pointNumber)
        {
            double gmod = Matrix.GetDouble(TartVariableConstants.OspGStar, pointNumber);
            double omega = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
            RegisterResult(variableIndex, pointNumber, gmod / omega);
        }

        /// <summary>
        /// In-phase part of OspGStar using the wrapped OspDelta. Because that delta can lie
        /// anywhere from -pi/2 to just under 3pi/2, the cosine and therefore the result can be
        /// negative.
        /// </summary>
        void CalcOspGPrime(int variableIndex, int pointNumber)
        {
            double gmod = Matrix.GetDouble(TartVariableConstants.OspGStar, pointNumber);
            double delta = Matrix.GetDouble(TartVariableConstants.OspDelta, pointNumber);
            RegisterResult(variableIndex, pointNumber, gmod * Math.Cos(delta));
        }

        /// <summary>
        /// Sine counterpart of CalcOspGPrime, with the same inputs and the same wrapped delta.
        /// </summary>
        void CalcOspGDoublePrime(int variableIndex, int pointNumber)
        {
            double gmod = Matrix.GetDouble(TartVariableConstants.OspGStar, pointNumber);
            double delta = Matrix.GetDouble(TartVariableConstants.OspDelta, pointNumber);
            RegisterResult(variableIndex, pointNumber, gmod * Math.Sin(delta));
        }
        /// <summary>
        /// Extensional version of CalcOspGStar: the Osp extensional stress over the Osp extensional
        /// strain.
        /// </summary>
        void CalcOspEStar(int variableIndex, int pointNumber)
        {
            double stress = Matrix.GetDouble(TartVariableConstants.OspExtensionalOscillatoryStress, pointNumber);
            double strain = Matrix.GetDouble(TartVariableConstants.OspExtensionalOscillatoryStrain, pointNumber);
            RegisterResult(variableIndex, pointNumber, stress / strain);
        }

        /// <summary>
        /// Divides OspEStar by AngularFrequency, in the same way that CalcOspEtaStar divides
        /// OspGStar.
        /// </summary>
        void CalcOspExtensionalEtaStar(int variableIndex, int pointNumber)
        {
            double emod = Matrix.GetDouble(TartVariableConstants.OspEStar, pointNumber);
            double omega = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
            RegisterResult(variableIndex, pointNumber, emod / omega);
        }

        /// <summary>
        /// In-phase part of OspEStar. It reuses the shear OspDelta, because no separate extensional
        /// phase is read.
        /// </summary>
        void CalcOspEPrime(int variableIndex, int pointNumber)
        {
            double emod = Matrix.GetDouble(TartVariableConstants.OspEStar, pointNumber);
            double delta = Matrix.GetDouble(TartVariableConstants.OspDelta, pointNumber);
            RegisterResult(variableIndex, pointNumber, emod * Math.Cos(delta));
        }

        /// <summary>
        /// Sine counterpart of CalcOspEPrime.
        /// </summary>
        void CalcOspEDoublePrime(int variableIndex, int pointNumber)
        {
            double emod = Matrix.GetDouble(TartVariableConstants.OspEStar, pointNumber);
            double delta = Matrix.GetDouble(TartVariableConstants.OspDelta, pointNumber);
            RegisterResult(variableIndex, pointNumber, emod * Math.Sin(delta));
        }

        /// <summary>
        /// Treats the Osp strain and the ordinary OscillatoryStrain as perpendicular components and
        /// takes the square root of the sum of their squares. Example: 0.03 and 0.04 give 0.05.
        /// </summary>
        void CalcOspOscillatoryStrain2D(int variableIndex, int pointNumber)
        {
            double strain1 = Matrix.GetDouble(TartVariableConstants.OspOscillatoryStrain, pointNumber);
            double strain2 = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            RegisterResult(variableIndex, pointNumber, Math.Sqrt((strain1 * strain1) + (strain2 * strain2)));
        }
        /// <summary>
        /// The same vector magnitude for stress. Example: 300 and 400 give 500.
        /// </summary>
        void CalcOspOscillatoryStress2D(int variableIndex, int pointNumber)
        {
            double stress1 = Matrix.GetDouble(TartVariableConstants.OspOscillatoryStress, pointNumber); ;
            double stress2 = Matrix.GetDouble(VariableConstants.OscillatoryStress, pointNumber);
            RegisterResult(variableIndex, pointNumber, Math.Sqrt((stress1 * stress1) + (stress2 * stress2)));
        }

        /// <summary>
        /// Angle of the strain pair measured from the Osp component: atan of the ordinary strain
        /// over the Osp strain, in radians between -pi/2 and pi/2. Example: 0.02 and 0.02 give atan
        /// 1 ≈ 0.785. A zero Osp strain makes the ratio infinite and the angle ±pi/2, and two zeros
        /// give NaN.
        /// </summary>
        void CalcOspOrientationAngle(int variableIndex, int pointNumber)
        {
            double osp_a = Matrix.GetDouble(TartVariableConstants.OspOscillatoryStrain, pointNumber);
            double osp_n = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            RegisterResult(variableIndex, pointNumber, Math.Atan(osp_n / osp_a));
        }
    }
}
