/*
 * Picks which result variables appear by default on graph axes and in spreadsheet columns, and
 * which storage type certain variables get, branching first on ProcedureType and then on the
 * numeric RampType. Both default builders call CheckProcedureAndRampTypeInitialized before
 * anything else, so those two properties must be set before either runs. The graph builder fills a
 * GraphAxisDefaultsCollection and treats an active X1 axis as the sign that some branch matched;
 * the spreadsheet builder fills a list of variable Guids and treats a non-empty list the same way.
 * When nothing matched, each one defers to the ResultsMatrixCalculatorRheologyGeneral base
 * implementation, as does the storage-type override for every variable it does not name. Flags
 * such as IsLinear, isShearSandwich, isRSAOrDMA and RecoveryScalarsPresent refine some branches
 * and are read as they stand at call time.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAres;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public partial class ResultsMatrixCalculatorAresG3 : ResultsMatrixCalculatorRheologyGeneral
    {
        /// <summary>
        /// Gets the variables that will be displayed on the graph by default
        /// These variables will be displayed on the graph if they are available (based on procedure/ramp)
        /// </summary>
        protected override GraphAxisDefaultsCollection GetDefaultGraphVariables()
        {
            // Runs before ProcedureType and RampType are read, because every branch below depends
            // on both.
            CheckProcedureAndRampTypeInitialized();
            // Starts empty, and the result at the end depends on whether any branch put a variable
            // on X1; a branch that adds nothing leaves the base defaults in force.
            GraphAxisDefaultsCollection defaults = new GraphAxisDefaultsCollection();
            // Procedure types with no case here, such as Secondary or Harmonics, add nothing, so
            // the final check returns the base graph defaults for them.
            switch(this.ProcedureType)
            {
                case ProcedureType.Transient:
                    switch(this.RampType)
                    {
                        // Ramp types 4, 5 and 6 share one layout: zone time on X1, torque on Y1
                        // and velocity on Y2. Any other transient ramp falls to the base defaults.
                        case 4:
                        case 5:
                        case 6:
                            defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.ZoneTimeSeconds);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.Torque);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y2, VariableConstants.Velocity);
                            break;

                        default:
                            break;
                    }
                    break;

                // This inner switch has no default, so an unlisted extensional ramp type leaves X1
                // inactive and ends in the base defaults.
                case ProcedureType.Extensional:
                    switch(this.RampType)
                    {
                        case 7:
                        case 8:
                            defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.ZoneTimeSeconds);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, RheologyVariableConstants.OspStress);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y2, RheologyVariableConstants.OspStrain);
                            break;

                        // Ramp type 9 is the only extensional case here whose X1 is not time or
                        // temperature or strain; it sets only X1 and Y1 and leaves Y2 empty.
                        case 9:
                            defaults.AddVariable(GraphAxisDefaultsCollection.X1, RheologyVariableConstants.OspTransDispMagData);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.StdyNormalForce);
                            break;

                        // With IsLinear false this case adds nothing, so ramp type 4 then gets the
                        // base graph defaults. Ramp type 35 below gives the same three variables
                        // with no IsLinear test.
                        case 4:
                            if (IsLinear)
                            {
                                defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.ZoneTimeSeconds);
                                defaults.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.ExtensionalStress);
                                defaults.AddVariable(GraphAxisDefaultsCollection.Y2, VariableConstants.ExtensionalStrain);
                            }
                            break;

                        case 35:
                            defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.ZoneTimeSeconds);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.ExtensionalStress);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y2, VariableConstants.ExtensionalStrain);
                            break;

                        // As with ramp type 4, a false IsLinear leaves the collection empty and
                        // sends 20 and 30 to the base defaults; when it is true, only X1 and Y1
                        // are set.
                        case 20:
                        case 30:
                            if (IsLinear)
                            {
                                defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.ZoneTimeSeconds);
                                defaults.AddVariable(GraphAxisDefaultsCollection.Y1, TartVariableConstants.TransForceMagData);
                            }
                            break;

                        // Seven ramp types share the compliance layout. Only the X1 choice
                        // differs, and only for the four types tested just below.
                        case 13:
                        case 14:
                        case 16:
                        case 24:
                        case 25:
                        case 27:
                        case 33:
                            // Of the seven types in this group, only 13, 14, 24 and 25 get an X1
                            // that depends on recovery scalars; 16, 27 and 33 always take zone
                            // time through the else branch.
                            if (RampType == 13 ||
                                RampType == 24 ||
                                RampType == 14 ||
                                RampType == 25)
                            {
                                // Example: ramp type 13 with RecoveryScalarsPresent false puts
                                // ExperimentTimeSeconds on X1, while ramp type 27 gets
                                // ZoneTimeSeconds whatever the flag says.
                                if (this.RecoveryScalarsPresent)
                                {
                                    defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.ZoneTimeSeconds);
                                }
                                else
                                {
                                    defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.ExperimentTimeSeconds);
                                }
                            }
                            else
                            {
                                defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.ZoneTimeSeconds);
                            }
                            // Both compliance variables go on Y1. The extensional forms are chosen
                            // only when IsLinear is true and isShearSandwich is false; if either
                            // test fails, the shear forms are used.
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, ((IsLinear && !isShearSandwich) ? VariableConstants.ExtensionalCompliance : VariableConstants.Compliance));
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, ((IsLinear && !isShearSandwich) ? VariableConstants.RecoverableExtensionalCompliance : VariableConstants.RecoverableCompliance));
                            // The scale is set after both Y1 variables are added, once for the
                            // whole Y1 axis.
                            defaults.SetScaleType(GraphAxisDefaultsCollection.Y1, AxisScaleTypes.Logarithmic);
                            break;

                        case 19:
                        case 31:
                        case 32:
                            defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.ZoneTimeSeconds);
                            // Unlike the group above, this choice checks IsLinear alone and
                            // ignores isShearSandwich, and it plots only one compliance variable.
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, (IsLinear ? VariableConstants.ExtensionalCompliance : VariableConstants.Compliance));
                            defaults.SetScaleType(GraphAxisDefaultsCollection.Y1, AxisScaleTypes.Logarithmic);
                            break;

                        // Ramp types 12 and 23 plot modulus against zone time on a log Y1; 15 and
                        // 26 below use the same layout and add temperature on Y2.
                        case 12:
                        case 23:
                            defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.ZoneTimeSeconds);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.Modulus);
                            defaults.SetScaleType(GraphAxisDefaultsCollection.Y1, AxisScaleTypes.Logarithmic);
                            break;

                        case 15:
                        case 26:
                            defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.ZoneTimeSeconds);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.Modulus);
                            defaults.SetScaleType(GraphAxisDefaultsCollection.Y1, AxisScaleTypes.Logarithmic);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y2, VariableConstants.Temperature);
                            break;

                        // Temperature is the X axis here, with force magnitude on Y1 and strain on
                        // Y2.
                        case 17:
                        case 28:
                            defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.Temperature);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, TartVariableConstants.TransForceMagData);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y2, VariableConstants.Strain);
                            break;

                        // This uses the same three variables as 17 and 28, but strain is on Y1 and
                        // force magnitude on Y2.
                        case 18:
                        case 29:
                            defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.Temperature);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y2, TartVariableConstants.TransForceMagData);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.Strain);
                            break;

                        // Four ramp types plot extensional stress against strain, with no Y2 and
                        // no log scale.
                        case 10:
                        case 11:
                        case 21:
                        case 22:
                            defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.Strain);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.ExtensionalStress);
                            break;
                    }
                    break;

                // Oscillation is built in two passes. This first switch handles ramp types with
                // their own X1, then the X1 test further down either adds G′/G″ or runs a second
                // switch for the remaining ramp types.
                case ProcedureType.Oscillation:
                    switch(this.RampType)
                    {
                        // Only X1 is set here, as log-scaled angular frequency; Y1 gets G′ and G″
                        // later from the X1-active branch, because 10 is not in its exclusion
                        // list.
                        case 10:
                            defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.AngularFrequency);
                            defaults.SetScaleType(GraphAxisDefaultsCollection.X1, AxisScaleTypes.Logarithmic);
                            break;

                        // Like ramp type 10, this sets only X1 and relies on the later step to add
                        // G′ and G″ on a log Y1.
                        case 6:
                            defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.ZoneTimeSeconds);
                            break;

                        // Ramp type 14 sets its own Y1 and is in the later exclusion list, so G″
                        // is never added and Y1 keeps its default scale.
                        case 14:
                            defaults.AddVariable(GraphAxisDefaultsCollection.X1, TartVariableConstants.FatigueCycles);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.GPrime);
                            break;

                        case 9:
                        case 11:
                            defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.AngularFrequency);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.Delta);
                            // The Y2 variable depends on isRSAOrDMA: OscForce when it is true,
                            // OscillatoryTorque when it is false.
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y2, (this.isRSAOrDMA ? RheologyVariableConstants.OscForce : VariableConstants.OscillatoryTorque));
                            break;

                        // Ramp type 15 sets its own axes and is excluded from the later G′/G″
                        // step, so the variables listed here are all it gets.
                        case 15:
                            defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.ZoneTimeSeconds);
                            // ADGainIndex goes on Y2 first in both branches; when isRSAOrDMA is
                            // true, a second Y2 variable and two Y3 variables are added after it.
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y2, TartVariableConstants.ADGainIndex);
                            if(this.isRSAOrDMA)
                            {
                                defaults.AddVariable(GraphAxisDefaultsCollection.Y1, RheologyVariableConstants.DynDispStrainCmdData);
                                defaults.AddVariable(GraphAxisDefaultsCollection.Y2, TartVariableConstants.ADDispGainIndex);
                                defaults.AddVariable(GraphAxisDefaultsCollection.Y3, RheologyVariableConstants.RawPhaseOscForce);
                                defaults.AddVariable(GraphAxisDefaultsCollection.Y3, RheologyVariableConstants.RawPhaseAxialDisp);
                            }
                            else
                            {
                                defaults.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.OscillatoryDisplacementCommanded);
                                defaults.AddVariable(GraphAxisDefaultsCollection.Y3, VariableConstants.Delta);
                            }
                            // Y1 is log-scaled in both branches, whichever variable went on it.
                            defaults.SetScaleType(GraphAxisDefaultsCollection.Y1, AxisScaleTypes.Logarithmic);
                            break;

                        // The same as ramp types 9 and 11 but with OscForce fixed on Y2, with no
                        // isRSAOrDMA test.
                        case 24:
                            defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.AngularFrequency);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.Delta);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y2, RheologyVariableConstants.OscForce);
                            break;

                        // Ramp type 29 plots Delta against experiment time rather than zone time,
                        // and it is excluded from the G′/G″ step.
                        case 29:
                            defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.ExperimentTimeSeconds);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.Delta);
                            break;

                        // These four ramp types add nothing here. They are also missing from the
                        // second switch below, so X1 stays inactive and the method returns the
                        // base defaults.
                        case 7:
                        case 8:
                        case 12:
                        case 13:
                        break;
                    }

                    // Active on X1 splits the ramp types that the first switch handled from those
                    // that go on to the second switch.
                    if(defaults[GraphAxisDefaultsCollection.X1].Active)
                    {
                        // The six types listed here set their own Y axes above, so G′ and G″ are
                        // added only for ramp types 6 and 10.
                        if(this.RampType != 9 &&
                           this.RampType != 11 &&
                           this.RampType != 15 &&
                           this.RampType != 24 &&
                           this.RampType != 29 &&
                           this.RampType != 14)
                        {
                            // Each G′ and G″ addition is followed by setting Y1 to logarithmic, so
                            // Y1 ends up log-scaled.
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.GPrime);
                            defaults.SetScaleType(GraphAxisDefaultsCollection.Y1, AxisScaleTypes.Logarithmic);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.GDoublePrime);
                            defaults.SetScaleType(GraphAxisDefaultsCollection.Y1, AxisScaleTypes.Logarithmic);
                        }
                    }
                    else
                    {
                        // Set by frequency and temperature sweeps to request tan delta on a log
                        // Y2, in addition to G′ and G″ on Y1.
                        bool extraTanDeltaGraphVariableNeeded = false;
                        // Set only by the FatigueCycles case, so that G″ is not added and Y1 keeps
                        // the G′ that the case put there.
                        bool down = false;
                        switch(this.RampType)
                        {
                            // Example: ramp type 16 misses the first switch, gets log-scaled
                            // Frequency on X1 here, then G′ and G″ on a log Y1 and TanDelta on a
                            // log Y2.
                            case 16:
                            case 30:
                                defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.Frequency);
                                defaults.SetScaleType(GraphAxisDefaultsCollection.X1, AxisScaleTypes.Logarithmic);
                                extraTanDeltaGraphVariableNeeded = true;
                                break;

                            case 17:
                            case 31:
                                defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.Temperature);
                                extraTanDeltaGraphVariableNeeded = true;
                                break;

                            case 18:
                            case 32:
                                defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.Temperature);
                                extraTanDeltaGraphVariableNeeded = true;
                                break;

                            case 19:
                            case 33:
                                defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.Frequency);
                                defaults.SetScaleType(GraphAxisDefaultsCollection.X1, AxisScaleTypes.Logarithmic);
                                extraTanDeltaGraphVariableNeeded = true;
                                break;

                            case 38:
                            case 39:
                                defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.Temperature);
                                extraTanDeltaGraphVariableNeeded = true;
                                break;

                            // Strain and stress sweeps get a log X1 but leave the tan delta flag
                            // false, so only G′ and G″ are added, on Y1.
                            case 20:
                            case 34:
                                defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.OscillatoryStrain);
                                defaults.SetScaleType(GraphAxisDefaultsCollection.X1, AxisScaleTypes.Logarithmic);
                                break;

                            case 21:
                            case 35:
                                defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.OscillatoryStress);
                                defaults.SetScaleType(GraphAxisDefaultsCollection.X1, AxisScaleTypes.Logarithmic);
                                break;

                            case 22:
                            case 36:
                                defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.ZoneTimeSeconds);
                                break;

                            // X1 and Y1 are set here and down is raised, so the block below is
                            // skipped and G′ stays the only Y1 variable, with the default scale.
                            case 23:
                            case 37:
                                defaults.AddVariable(GraphAxisDefaultsCollection.X1, TartVariableConstants.FatigueCycles);
                                defaults.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.GPrime);
                                down = true;
                                break;

                            case 26:
                                defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.Temperature);
                                extraTanDeltaGraphVariableNeeded = true;
                                break;

                            // Ramp types 27 and 28 use temperature on X1 like 26 does, but they do
                            // not request tan delta.
                            case 27:
                                defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.Temperature);
                                break;

                            case 28:
                                defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.Temperature);
                                break;
                        }
                        // An unmatched ramp type leaves X1 inactive, so this block is skipped and
                        // the final return falls back to the base defaults.
                        if(defaults[GraphAxisDefaultsCollection.X1].Active && !down)
                        {
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.GPrime);
                            defaults.SetScaleType(GraphAxisDefaultsCollection.Y1, AxisScaleTypes.Logarithmic);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.GDoublePrime);
                            defaults.SetScaleType(GraphAxisDefaultsCollection.Y1, AxisScaleTypes.Logarithmic);
                            // The tan delta flag matters only inside this block, so it cannot add
                            // Y2 without X1 and the G′/G″ pair.
                            if(extraTanDeltaGraphVariableNeeded)
                            {
                                defaults.AddVariable(GraphAxisDefaultsCollection.Y2, VariableConstants.TanDelta);
                                defaults.SetScaleType(GraphAxisDefaultsCollection.Y2, AxisScaleTypes.Logarithmic);
                            }
                        }
                    }
                    break;

                // In the XYZ group, ramp types 5 and 6 and any unlisted type add nothing and end
                // in the base graph defaults.
                case ProcedureType.XYZ:
                    switch(this.RampType)
                    {
                        case 4:
                            defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.ZoneTimeSeconds);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.Torque);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y2, VariableConstants.Displacement);
                            break;

                        // These two types are listed but do nothing, so they get the same base
                        // defaults as unlisted ramp types.
                        case 5:
                        case 6:
                            break;

                        case 7:
                            defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.Temperature);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.ExtensionalStrain);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y2, VariableConstants.Gap);
                            break;

                        case 8:
                            defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.Temperature);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.NormalForce);
                            break;

                        // Ramp types 3, 13 and 14 use the same zone-time, strain and shear-stress
                        // layout that the spreadsheet builder uses for them.
                        case 3:
                        case 13:
                        case 14:
                            defaults.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.ZoneTimeSeconds);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.Strain);
                            defaults.AddVariable(GraphAxisDefaultsCollection.Y2, VariableConstants.ShearStress);
                            break;
                    }
                    break;
            }

            // An active X1 is the only test: a branch that set Y axes but left X1 inactive would
            // still get the base defaults.
            return (defaults[GraphAxisDefaultsCollection.X1].Active ? defaults : base.GetDefaultGraphVariables());
        }

        /// <summary>
        /// Gets the variables that will be displayed in the spreadsheet by default
        /// These variables will be displayed on the spreadsheet if they are available (based on procedure/ramp)
        /// </summary>
        protected override List<Guid> GetDefaultSpreadsheetVariables()
        {
            // Same precondition as the graph builder: ProcedureType and RampType are read right
            // after this call.
            CheckProcedureAndRampTypeInitialized();
            // Order in this list is the order the Guids are added; each branch appends in its own
            // sequence, with no dedupe.
            var defaults = new List<Guid>();
            switch(this.ProcedureType)
            {
                // Secondary adds nothing on purpose, so the empty list makes the method return the
                // base spreadsheet defaults.
                case ProcedureType.Secondary:
                    break;

                // Zone time and temperature are added before the ramp switch, so every transient
                // ramp type, even an unlisted one, gets a non-empty list and never reaches the
                // base defaults.
                case ProcedureType.Transient:
                    defaults.Add(VariableConstants.ZoneTimeSeconds);
                    defaults.Add(VariableConstants.Temperature);
                    // Ramp type 3 is ramp types 1, 2 and 9 plus NormalStressCoefficient.
                    switch(this.RampType)
                    {
                        case 1:
                        case 9:
                        case 2:
                            defaults.Add(VariableConstants.ShearStress);
                            defaults.Add(VariableConstants.ShearRate);
                            defaults.Add(VariableConstants.Viscosity);
                            break;
                        case 3:
                            defaults.Add(VariableConstants.ShearStress);
                            defaults.Add(VariableConstants.ShearRate);
                            defaults.Add(VariableConstants.Viscosity);
                            defaults.Add(VariableConstants.NormalStressCoefficient);
                            break;
                    }

                    break;

                // Every extensional ramp type gets at least zone time, stress, strain and
                // temperature, so this procedure never falls back to the base list.
                case ProcedureType.Extensional:
                    {
                        defaults.Add(VariableConstants.ZoneTimeSeconds);
                        // IsLinear picks the extensional or the shear form of stress and strain
                        // here, without the isShearSandwich test that the graph builder uses for
                        // compliance.
                        defaults.Add(IsLinear ? VariableConstants.ExtensionalStress : VariableConstants.ShearStress);
                        defaults.Add(IsLinear ? VariableConstants.ExtensionalStrain : VariableConstants.Strain);
                        // Ramp types not listed here keep only the common columns added around
                        // this switch.
                        switch(this.RampType)
                        {
                            case 1:
                            case 13:
                            case 14:
                            case 16:
                            case 24:
                            case 25:
                            case 27:
                            case 33:
                                {
                                    defaults.Add(VariableConstants.RecoverableStrain);
                                    defaults.Add(IsLinear ? VariableConstants.ExtensionalCompliance : VariableConstants.Compliance);
                                    defaults.Add(IsLinear ? VariableConstants.RecoverableExtensionalCompliance : VariableConstants.RecoverableCompliance);
                                }
                                break;
                            case 2:
                                defaults.Add(VariableConstants.Modulus);
                                break;
                            case 3:
                                defaults.Add(VariableConstants.ShearRate);
                                defaults.Add(VariableConstants.TransientViscosity);
                                defaults.Add(VariableConstants.NormalStressCoefficient);
                                break;
                            // Ramp type 4 always adds the shear Compliance variable, whatever
                            // IsLinear is.
                            case 4:
                                defaults.Add(VariableConstants.Compliance);
                                break;
                            // For ramp types 7 and 8 these OSP columns replace steady normal
                            // force, which the check below leaves out for exactly these two types.
                            case 7:
                            case 8:
                                defaults.Add(RheologyVariableConstants.OspStrain);
                                defaults.Add(RheologyVariableConstants.OspStress);
                                break;
                        }
                        // Example: ramp type 13 gets StdyNormalForce after its compliance columns;
                        // ramp type 7 goes straight from OspStress to Temperature.
                        if(RampType != 7 &&
                           this.RampType != 8)
                        {
                            defaults.Add(VariableConstants.StdyNormalForce);
                        }
                        // Temperature is always the last column for extensional procedures, after
                        // any normal force.
                        defaults.Add(VariableConstants.Temperature);
                    }
                    break;

                // Only ramp types 15, 24 and 29 have their own lists; all others, including ones
                // with no graph defaults, share the default list, so oscillation never falls back
                // to the base list.
                case ProcedureType.Oscillation:
                    switch(this.RampType)
                    {
                        case 15:
                            defaults.Add(VariableConstants.ZoneTimeSeconds);
                            defaults.Add(TartVariableConstants.ADGainIndex);
                            if(this.isRSAOrDMA)
                            {
                                defaults.Add(TartVariableConstants.ADDispGainIndex);
                                defaults.Add(RheologyVariableConstants.DynDispStrainCmdData);
                                defaults.Add(RheologyVariableConstants.RawPhaseOscForce);
                                defaults.Add(RheologyVariableConstants.RawPhaseAxialDisp);
                            }
                            else
                            {
                                defaults.Add(VariableConstants.OscillatoryDisplacementCommanded);
                                defaults.Add(VariableConstants.Delta);
                            }
                            break;

                        case 24:
                            defaults.Add(VariableConstants.AngularFrequency);
                            defaults.Add(VariableConstants.Delta);
                            defaults.Add(RheologyVariableConstants.OscForce);
                            break;

                        case 29:
                            defaults.Add(VariableConstants.ExperimentTimeSeconds);
                            defaults.Add(VariableConstants.Delta);
                            break;

                        // Nine columns that cover frequency, time, temperature, strain, stress and
                        // the dynamic moduli, used for every oscillation ramp type not matched
                        // above.
                        default:
                            defaults.Add(VariableConstants.AngularFrequency);
                            defaults.Add(VariableConstants.ZoneTimeSeconds);
                            defaults.Add(VariableConstants.Temperature);
                            defaults.Add(VariableConstants.OscillatoryStrain);
                            defaults.Add(VariableConstants.OscillatoryStress);
                            defaults.Add(VariableConstants.TanDelta);
                            defaults.Add(VariableConstants.GPrime);
                            defaults.Add(VariableConstants.GDoublePrime);
                            defaults.Add(VariableConstants.EtaStar);
                            break;
                    }
                    break;

                // Ramp types not listed here, such as 5 and 6, leave the list empty and get the
                // base spreadsheet defaults.
                case ProcedureType.XYZ:
                    switch(this.RampType)
                    {
                        // Ramp types 1, 7 and 8 share the extensional column set; only the final
                        // force column depends on the instrument flag below.
                        case 1:
                        case 7:
                        case 8:
                        {
                            defaults.Add(VariableConstants.ZoneTimeSeconds);
                            defaults.Add(VariableConstants.Temperature);
                            defaults.Add(VariableConstants.ExtensionalStrain);
                            defaults.Add(VariableConstants.ExtensionalStress);
                            defaults.Add(VariableConstants.ExtensionalModulus);
                            defaults.Add(VariableConstants.DeltaLength);
                            defaults.Add(VariableConstants.Gap);
                            // When isRSAOrDMA is true the force column is TransForceMagData; when
                            // it is false it is StdyNormalForce.
                            if(this.isRSAOrDMA)
                            {
                                defaults.Add(TartVariableConstants.TransForceMagData);
                            }
                            else
                            {
                                defaults.Add(VariableConstants.StdyNormalForce);
                            }
                            break;
                        }
                        case 2:
                        {
                            defaults.Add(VariableConstants.ZoneTimeSeconds);
                            defaults.Add(VariableConstants.Temperature);
                            defaults.Add(VariableConstants.HenckyStrain);
                            defaults.Add(VariableConstants.HenckyRate);
                            defaults.Add(VariableConstants.ExtensionalStress);
                            defaults.Add(VariableConstants.ExtensionalViscosity);
                            defaults.Add(VariableConstants.Torque);
                            defaults.Add(VariableConstants.Velocity);
                            defaults.Add(VariableConstants.Displacement);
                            break;
                        }
                        case 4:
                            defaults.Add(VariableConstants.ZoneTimeSeconds);
                            defaults.Add(VariableConstants.Temperature);
                            defaults.Add(VariableConstants.Torque);
                            defaults.Add(VariableConstants.Velocity);
                            defaults.Add(VariableConstants.Displacement);
                            break;
                        case 3:
                        case 13:
                        case 14:
                            defaults.Add(VariableConstants.ZoneTimeSeconds);
                            defaults.Add(VariableConstants.Strain);
                            defaults.Add(VariableConstants.ShearStress);
                            break;
                        case 10:
                            defaults.Add(VariableConstants.ZoneTimeSeconds);
                            defaults.Add(VariableConstants.Temperature);
                            defaults.Add(VariableConstants.Gap);
                            defaults.Add(VariableConstants.NormalForce);
                            break;
                    }
                    break;

                // Harmonics has no ramp switch, so every ramp type under it gets the same five
                // columns.
                case ProcedureType.Harmonics:
                    defaults.Add(VariableConstants.Harmonic);
                    defaults.Add(VariableConstants.OscillatoryStress);
                    defaults.Add(RheologyVariableConstants.RawPhaseTorque);
                    defaults.Add(VariableConstants.HarmonicIntensity);
                    defaults.Add(RheologyVariableConstants.HarmonicPhase);
                    break;
            }

            // A non-empty list wins even when it is short, so a branch that adds only one Guid
            // still replaces the base defaults completely.
            return (defaults.Count > 0 ? defaults : base.GetDefaultSpreadsheetVariables());
        }

        /// <summary>
        /// Gets the default variable storage type based on the passed variable id
        /// </summary>
        protected override ValueStorageType GetDefaultVariableStorageType(Guid variable)
        {
            // The four text variables listed here are stored as strings; the comparison is by Guid
            // equality.
            if(variable == TartVariableConstants.AresG2InstrumentStatusText
            || variable == TartVariableConstants.AresG2TorqueTransducerText
            || variable == TartVariableConstants.AresG2NormalTransducerText
            || variable == TartVariableConstants.Bitflags2DataText)
            {
                return ValueStorageType.String;
            }
            else if(variable == TartVariableConstants.AresG2TransducerRange
                 || variable == TartVariableConstants.AresG2GasType)
            {
                return ValueStorageType.Int;
            }
            // Any other variable, including every one not named in the two checks above, gets its
            // storage type from the base calculator.
            return base.GetDefaultVariableStorageType(variable);
        }
    }
}
