/*
 * Serves as the base for rheometer geometry factories. It keeps a registry of definitions, each
 * pairing an available-geometry descriptor with a constructor delegate and an object type id.
 * Creation, support checks, listing and report-parameter collection all search that one list,
 * which derived factories fill through AddDefinition. The rest turns a geometry into objects for
 * XML export. GetEquipmentSubItem uses the schema string to choose between the IUPAC RheoML layout
 * and the TA layout. It combines the per-type item from GetGeometryXmlExportItem with deformation
 * and modulus types, and converts metre lengths into units read from the application's variable
 * preferences.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.XmlExport;
using CalroVex.CommonComponents.RheologyGeneral.GeometryXml;
using CalroVex.CommonComponents.RheologyGeneral.Properties;
using CalroVex.CommonComponents.RheologyGeneral.XmlExport;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    public abstract class GeometryFactory : IGeometryFactory, IGeometryFactoryXml
    {
        #region Properties 

        public virtual bool CanShowSelectiveGeometryList => false;
        /// <summary>
        /// Returns the title of the dialog to be displayed to the user when user is expected to select any upper fixture.
        /// </summary>
        public virtual string TypeSelectionTitle => Resources.GeometryWizardUpperFixtureSelectTitle;

        /// <summary>
        /// Returns the description of the dialog to be displayed to the user when user is expected to select any upper fixture.
        /// </summary>
        public virtual string TypeSelectionDescription => Resources.GeometryWizardUpperFixtureSelectDescription;

        #endregion Properties 

        #region Fields 

        /// <summary>
        /// Registry shared by the lookup, creation, listing and report-id methods. Entries keep
        /// insertion order, which decides both the listing order and which entry wins when a type
        /// or id appears twice.
        /// </summary>
        private readonly List<GeometryDefinition> _definitions = new List<GeometryDefinition>();
        /// <summary>
        /// These descriptors are built for every factory instance but are never registered by this
        /// class; they only take effect when a derived factory passes them to AddDefinition.
        /// </summary>
        protected AvailableGeometry ConeAndPlateDefinition     = new AvailableGeometry(GeometryType.ConeAndPlate, Resources.ConeAndPlateType, Resources.ConeAndPlateDescription, ConeAndPlate.Icon, AvailableGeometry.ShowInNewGeometry.Yes);
        protected AvailableGeometry DoubleConcentricCylindersDefinition = new AvailableGeometry(GeometryType.DoubleWallCouette, Resources.DoubleWallCouetteType, Resources.DoubleWallCouetteDescription, DoubleConcentricCylinders.Icon, AvailableGeometry.ShowInNewGeometry.Yes);

        protected AvailableGeometry ExtensionalFixtureDefinition = new AvailableGeometry(GeometryType.ExtensionalFixture,
                                                                                         Resources.ExtensionalFixtureType,
                                                                                         Resources.ExtensionalFixtureDescription,
                                                                                         ExtensionalFixture.Icon,
                                                                                         AvailableGeometry.ShowInNewGeometry.Yes);

        protected AvailableGeometry ManualFactorsDefinition = new AvailableGeometry(GeometryType.ShearManual, Resources.ManualGeometryType, Resources.ManualGeometryDescription, ManualGeometry.Icon, AvailableGeometry.ShowInNewGeometry.Yes);
        protected AvailableGeometry ParallelPlateDefinition     = new AvailableGeometry(GeometryType.ParallelPlate, Resources.ParallelPlateType, Resources.ParallelPlateDescription, ParallelPlate.Icon, AvailableGeometry.ShowInNewGeometry.Yes);
        protected AvailableGeometry TribologyDefinition = new AvailableGeometry(GeometryType.Tribology, Resources.TribologyGeometryType, Resources.TribologyGeometryDescription, TribologyGeometry.Icon, AvailableGeometry.ShowInNewGeometry.Yes);

        #endregion Fields 

        #region Constructors (1) 

        protected GeometryFactory()
        {

        }

        #endregion Constructors 

        #region Properties (Protected + 1) 

        /// <summary>
        /// Returns the live registry list itself, so a derived class that adds to or removes from
        /// it changes what every lookup in this class sees.
        /// </summary>
        protected List<GeometryDefinition> GeometryDefinitions => _definitions;
        #endregion Properties 

        #region Methods (Mixed) 

        /// <summary>
        /// Gap in metres is rounded to whole micrometres with Math.Round's default midpoint-to-even
        /// rule. For example 0.0012345678 m becomes 1234.5678, then 1235, then 0.001235 m.
        /// </summary>
        public static double ConvertGapForExportM(double gap)
        {
            // Round the gap so that it is discrete and only goes to microns and not nano (lowest resolution on motor)
            return (Math.Round(gap * 1000000)) / 1000000; // truncate gap to micron resolution meters
        }

        /// <summary>
        /// Takes a gap in metres and returns it rounded to micrometres and expressed in the
        /// preferred gap unit. For example 0.0005 m gives 500 with um by default, or 0.5 with mm
        /// when the preference says so.
        /// </summary>
        public static GeometryGapValue GetExportGapValue(double gap)
        {
            var unit  = GetUnitForGap();
            var value = ConvertLengthFromM(ConvertGapForExportM(gap), unit);

            return new ResultsHandler.XmlExport.GeometryGapValue
            {
                Value = value,
                unit  = unit
            };
        }

        /// <summary>
        /// Scales a metre value into the requested unit. Any unit not listed in the switch,
        /// including metres, returns the input unchanged.
        /// </summary>
        public static double ConvertLengthFromM(double length, unitLength unit)
        {
            switch (unit)
            {
                case unitLength.mm:
                    length = length * 1000.0;
                    break;
                case unitLength.cm:
                    length = length * 100.0;
                    break;
                case unitLength.um:
                    length = length * 1000000.0;
                    break;
                case unitLength.nm:
                    length = length * 1000000000.0;
                    break;
            }

            return length;
        }
        /// <summary>
        /// Unlike the gap path, dimension values are not rounded before conversion. For example a
        /// 0.025 m diameter halved to 0.0125 m exports as 12.5 mm, or 1.25 when the preference
        /// selects cm.
        /// </summary>
        public static GeometryLengthValue GetExportLengthValue(double value)
        {
            var unit = GetUnitForDimension();

            value = ConvertLengthFromM(value, unit);

            return new GeometryLengthValue
            {
                Value = value,
                unit  = unit
            };
        }

        /// <summary>
        /// When both the variable and the variables application are found, the value is converted
        /// to the display units from the current preferences and tagged with those units. Otherwise
        /// the raw value goes out unchanged with an empty unit string.
        /// </summary>
        public static XmlExportValueWithUnits GetValueWithUnits(Guid variableId, double value)
        {
            var app      = MainApp.App as IVariablesApp;
            var variable = VariablesManager.Instance.FindVariable(variableId);

            if (variable != null && app != null)
            {
                var exportValueWithUnits = new XmlExportValueWithUnits
                {
                    Value = variable.ConvertToDisplay(value, app.VariablesHandler.VariablePreferences, null),
                    unit  = variable.GetCurrentUnits(app.VariablesHandler.VariablePreferences, null)
                };

                return exportValueWithUnits;
            }
            else
            {
                var valueWithUnits =  new XmlExportValueWithUnits
                                      {
                                          Value = value,
                                          unit = string.Empty
                                      };

                return valueWithUnits;
            }
        }

        /// <summary>
        /// Fixed-type cases come first. Every other geometry falls to the default branch, which
        /// checks in order: constant calculation type, then ramp procedures with ramp codes 1, 7 or
        /// 8, which give shear; everything else gives torsion.
        /// </summary>
        public virtual RheoML_DatasetEquipmentDMA_RVMDeformationType GetDeformationType(IGeometry geometry,
                                                          ProcedureType  procedureType,
                                                          int            rampType)
        {
            RheoML_DatasetEquipmentDMA_RVMDeformationType deformation;

            switch (geometry.Type)
            {
                case GeometryType.SolidSampleRectangular:
                case GeometryType.SolidSampleCylindrical:
                case GeometryType.ShearManual:
                case GeometryType.CompressionSphere_Geometry:
                    deformation = RheoML_DatasetEquipmentDMA_RVMDeformationType.torsion;
                    break;

                case GeometryType.ExtensionalFixture:
                    deformation = RheoML_DatasetEquipmentDMA_RVMDeformationType.shear;
                    break;

                default:
                    // Tested through the IRheologyGeometry interface. A geometry that does not
                    // implement it skips straight to the procedure-type checks.
                    if (geometry is IRheologyGeometry rheologyGeometry && rheologyGeometry.CalcType == GeometryCalcType.Constant)
                    {
                        deformation = RheoML_DatasetEquipmentDMA_RVMDeformationType.shear;
                    }
                    else if (procedureType == ProcedureType.Ramp)
                    {
                        // Example: a parallel plate that is not constant-type, in a Ramp procedure
                        // with rampType 7, exports as shear. The same geometry with rampType 2
                        // exports as torsion.
                        switch (rampType)
                        {
                            case 1:
                            case 7:
                            case 8:
                                deformation = RheoML_DatasetEquipmentDMA_RVMDeformationType.shear;
                                break;
                            default:
                                deformation = RheoML_DatasetEquipmentDMA_RVMDeformationType.torsion;
                                break;
                        }
                    }
                    else
                    {
                        deformation = RheoML_DatasetEquipmentDMA_RVMDeformationType.torsion;
                    }

                    break;
            }

            return deformation;
        }

        /// <summary>
        /// Gives a value only for DMA procedures; any other procedure type returns null, which
        /// GetEquipmentSubItem uses to leave the modulus element out.
        /// </summary>
        public virtual string GetDmaModulusType(IGeometry geometry, ProcedureType procedureType, int rampType)
        {
            if(procedureType == ProcedureType.Dma)
            {
                var dmaModulusType = RheoML_DatasetEquipmentDMA_RVMDMAModulusType.storageAndLoss;

                // This check uses the concrete RheologyGeometry class, so a geometry that only
                // implements IRheologyGeometry keeps storageAndLoss.
                if (geometry is RheologyGeometry rheologyGeometry)
                    if (rheologyGeometry.CalcType == GeometryCalcType.Constant)
                        dmaModulusType = RheoML_DatasetEquipmentDMA_RVMDMAModulusType.storage;

                // The enum name is returned, for example "storageAndLoss", or "storage"
                // for constant-factor geometries.
                return dmaModulusType.ToString();
            }
            return null;
        }

        /// <summary>
        /// Constructs through the first registered definition for the type. If none matches, it
        /// writes a trace line and returns null, so callers must handle a null geometry.
        /// </summary>
        public virtual IGeometry Create(GeometryType type)
        {
            var definition = FindDefinition(type);
            if (definition != null)
            {
                return definition.Constructor(type);
            }
            Trace.WriteLine("Fail create geometry " + type);
            return null;
        }

        /// <summary>
        /// Looks the definition up by its numeric object type id, then builds the geometry with the
        /// definition's own GeometryType. Unlike the type overload, a miss returns null without
        /// tracing.
        /// </summary>
        public virtual IGeometry Create(short objectTypeId)
        {
            var definition = FindDefinition(objectTypeId);
            if (definition != null)
            {
                return definition.Constructor(definition.AvailableGeometry.Type);
            }
            return null;
        }

        /// <summary>
        /// Returns every registered descriptor whose ShowInNew flag is set, in registration order,
        /// as a new array each call.
        /// </summary>
        public virtual AvailableGeometry[] GetAvailableGeometries(GeometryListType listType)
        {
            var localList = new List<AvailableGeometry>();

            foreach (var definition in _definitions)
            {
                if (definition.AvailableGeometry.ShowInNew)
                {
                    localList.Add(definition.AvailableGeometry);
                }
            }

            return localList.ToArray();
        }

        /// <summary>
        /// After this, Create, FindDefinition and SupportsType find nothing until AddDefinition
        /// registers entries again.
        /// </summary>
        protected void ClearDefinitions()
        {
            _definitions.Clear();
        }

        public virtual bool SupportsType(GeometryType type)
        {
            var definition = FindDefinition(type);
            return definition != null;
        }

        public virtual bool SupportsType(short objectTypeId)
        {
            var definition = FindDefinition(objectTypeId);
            return definition != null;
        }

        /// <summary>
        /// Used to query the geometry module for an item to include into the equipment item for XML export.
        /// </summary>
        public virtual object GetEquipmentSubItem(IGeometry geometry,
                                                  string    schema,
                                                  ProcedureType procedureType,
                                                  int rampType)
        {

            // IUPAC schemas get the RheoML DMA/RVM wrapper with typed enums. Any other schema
            // string falls through to the TA layout below.
            if (IsIUPACSchema(schema))
            {
                var assembly = new RheoML_DatasetEquipmentDMA_RVM
                {
                    Item           = GetGeometryXmlExportItem(geometry, schema),
                    DeformationType = GetDeformationType(geometry, procedureType, rampType),
                    DMAModulusType  = GetDmaModulusType(geometry, procedureType, rampType),
                };

                // Under the XmlSerializer Specified-property convention, this flag decides whether
                // DMAModulusType is written. It is therefore true only for DMA procedures, where
                // GetDmaModulusType returned a name.
                assembly.DMAModulusTypeSpecified = assembly.DMAModulusType != null;

                return assembly;
            }
            // The TA format carries the deformation as the enum's name string rather than the enum
            // itself, and has no modulus field.
            var taAssembly = new RheologyTaEquipmentDsr
            {
                Item             = GetGeometryXmlExportItem(geometry, schema),
                DeformationType = GetDeformationType(geometry, procedureType, rampType).ToString()
            };

            return taAssembly;
        }

        /// <summary>
        /// Used to query the geometry module for an item to include into the equipment/geometry node of an outbound XML document.
        /// </summary>
        /// <returns>XML Export Object</returns>
        public virtual object GetGeometryXmlExportItem(IGeometry geometry, string schema)
        {
            // The schema test is done once here and passed to every helper, so each helper's
            // choice of layout matches the wrapper chosen in GetEquipmentSubItem.
            var isIUPACSchema = IsIUPACSchema(schema);
            object item = null;

            // Each helper casts to its concrete class and returns null when the cast fails or the
            // layout has no element for that geometry. Types without a case, such as Tribology,
            // also leave item null.
            switch (geometry.Type)
            {
                case GeometryType.ParallelPlate:
                    item = GetParallelPlateXmlExport(geometry, isIUPACSchema, true);
                    break;
                case GeometryType.ConeAndPlate:
                    item = GetConeAndPlateXmlExport(geometry, isIUPACSchema);
                    break;
                case GeometryType.SolidSampleRectangular:
                    item = GetSolidSampleRectangularXmlExport(geometry, isIUPACSchema);
                    break;
                case GeometryType.SolidSampleCylindrical:
                    item = GetSolidSampleCylindricalXmlExport(geometry, isIUPACSchema);
                    break;

                case GeometryType.Couette:
                    item = GetConcentricCylindersXmlExport(geometry, isIUPACSchema);
                    break;
                case GeometryType.ShearManual:
                    item = GetShearManualXmlExport(geometry, isIUPACSchema);
                    break;
                case GeometryType.ExtensionalFixture:
                    item = GetExtensionalFixtureXmlExport(geometry, isIUPACSchema);
                    break;
                case GeometryType.DoubleWallCouette:
                    item = GetDoubleConcentricCylindersXmlExport(geometry, isIUPACSchema);
                    break;

            }

            // Any null from the switch falls back to a non-standard geometry entry, so this method
            // returns null only if that fallback does.
            return item ?? MakeNonStandardGeometry(geometry, isIUPACSchema);
        }

        /// <summary>Get the units used to specify geometry gap.</summary>
        protected static unitLength GetUnitForGap()
        {
            // Micrometres unless the "Gap" preference is exactly "mm"; any other stored text, or
            // no variables application, keeps micrometres.
            var unit = unitLength.um;

            if (MainApp.App is IVariablesApp app)
            {
                if (app.VariablesHandler.VariablePreferences.Contains("Gap"))
                {
                    var friendlyUnit = app.VariablesHandler.VariablePreferences["Gap"];
                    if (friendlyUnit == "mm") unit = unitLength.mm;
                }
            }

            return unit;
        }

        /// <summary>Get the unit used (explicitly or implied) with the dimension attributes exported with a geometry.</summary>
        protected static unitLength GetUnitForDimension()
        {
            // Millimetres unless the "GeometryDimension" preference is exactly "cm"; any other
            // value leaves millimetres.
            var unit = unitLength.mm;

            if (MainApp.App is IVariablesApp app)
            {
                if (app.VariablesHandler.VariablePreferences.Contains("GeometryDimension"))
                {
                    var friendlyUnit = app.VariablesHandler.VariablePreferences["GeometryDimension"];
                    if (friendlyUnit == "cm") unit = unitLength.cm;
                }
            }

            return unit;
        }

        protected static void CopyRectangularSampleSettings(RectangularGeometryExport export, SolidSample source)
        {
            // RheoML stipulates that the thickness and width are the values in the RectangularBarRheoML element.
            // They are independent of the axis of oscillation and the axis of deformation; geometry must be 'rotated' mentally by the user to match his mental axis orientation.
            // Along the same lines, since rotational input or output or contact forces cannot be reported along axes perpendicular to the axis of deformation, those axis definitions
            // are reported as empty strings.
            export.Thickness = GetExportLengthValue(source.Thickness);
            // Thickness and width go through the dimension unit, while length uses the gap path,
            // so it is rounded to micrometres and reported in the gap unit.
            export.Width     = GetExportLengthValue(source.Width);
            export.Length    = GetExportGapValue(source.Length);
        }

        protected static void CopyCylindricalSampleSettings(CylindricalGeometryExport export, SolidSample source)
        {
            // The model stores diameters, but both cylindrical layouts report a radius, so the
            // value is halved before conversion.
            export.Radius = GetExportLengthValue(source.Diameter / 2);
            export.Length = GetExportGapValue(source.Length);
        }

        protected static void CopyCylindricalSampleSettings(CylindricalRodRheoML export, SolidSample source)
        {
            // The RheoML rod uses EffectiveLength rather than Length for the same sample length.
            export.Radius          = GetExportLengthValue(source.Diameter / 2);
            export.EffectiveLength = GetExportGapValue(source.Length);
        }

        /// <summary>
        /// Returns null for anything that is not a ParallelPlate, which makes the caller fall back
        /// to a non-standard entry. The IUPAC layout carries only radius and gap.
        /// </summary>
        protected static object GetParallelPlateXmlExport(IGeometry geometry, bool isIupacSchema, bool doExportInertia)
        {
            ParallelPlate source = geometry as ParallelPlate;
            if (source == null)
                return null;

            if (isIupacSchema)
            {
                var export = new ParallelPlateRheoML
                {
                    Radius = GetExportLengthValue(source.Diameter / 2),
                    Gap = GetExportGapValue(source.Gap)
                };

                return export;
            }
            else
            {
                var export = new ParallelPlateExport
                {
                    Radius = GetExportLengthValue(source.Diameter / 2),
                    Gap    = GetExportGapValue(source.Gap),
                };
                // Only the TA layout receives material, compliance, gap temperature compensation,
                // notes and, when the flag is set, inertia.
                CopyStandardGeometryItems(export, source, doExportInertia);
                return export;
            }
        }

        /// <summary>
        /// Requires a RheologyGeometry source. Each numeric item goes through GetValueWithUnits, so
        /// it is converted to display units only when its variable is known.
        /// </summary>
        protected static void CopyStandardGeometryItems(GeometryExport export, RheologyGeometry source, bool doExportInertia)
        {
            // The stored compensation is multiplied by 1e-6 before conversion; a stored 2.0 is
            // passed on as 0.000002.
            export.GapTempComp = GetValueWithUnits(RheologyVariableConstants.GapTemperatureCompensation, source.GapTemperatureCompensation * 1e-6);
            export.Material = source.MaterialName;
            // Upper and lower compliance share one variable id, so both are converted and labelled
            // with the same display units.
            export.UpperCompliance = GetValueWithUnits(RheologyVariableConstants.InstrumentComplianceAres, source.Compliance);
            export.LowerCompliance = GetValueWithUnits(RheologyVariableConstants.InstrumentComplianceAres, source.LowerCompliance); 
            if (doExportInertia)
            {
                export.GeometryInertia = GetValueWithUnits(RheologyVariableConstants.Inertia, source.Inertia);
            }
            export.Note = source.Notes;
        }

        protected static bool IsIUPACSchema(string schema)
        {
            // Case-insensitive substring match, so "iupac" anywhere in the name counts. A null
            // schema throws NullReferenceException here.
            return schema.ToUpperInvariant().Contains("IUPAC");
        }

        /// <summary>
        /// Linear search that stops at the first match, so an earlier registration for a type
        /// shadows any later duplicate.
        /// </summary>
        protected GeometryDefinition FindDefinition(GeometryType geometryType)
        {
            GeometryDefinition found = null;

            foreach (var definition in _definitions)
            {
                if (geometryType == definition.AvailableGeometry.Type)
                {
                    found = definition;
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Same first-match linear search, keyed on the object type id stored with each definition
        /// rather than on the geometry type.
        /// </summary>
        protected GeometryDefinition FindDefinition(short objectTypeId)
        {
            GeometryDefinition found = null;

            foreach (var definition in _definitions)
            {
                if (objectTypeId == definition.ObjectTypeId)
                {
                    found = definition;
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Appends without checking for existing type or id, so a duplicate is stored but never
        /// reached by the lookups.
        /// </summary>
        protected void AddDefinition(AvailableGeometry availableGeometry, GeometryCreatorDelegate geometryConstructor, short objectTypeId)
        {
            _definitions.Add(new GeometryDefinition(availableGeometry, geometryConstructor, objectTypeId));
        }

        /// <summary>
        /// Returns null under IUPAC as well as for a failed cast. In both cases
        /// GetGeometryXmlExportItem falls back to MakeNonStandardGeometry, which emits the name,
        /// and the constants where available, instead.
        /// </summary>
        private static object GetExtensionalFixtureXmlExport(IGeometry geometry, bool isIupacSchema)
        {
            var item      = geometry as ExtensionalFixture;
            object export = null;

            // Thickness and width use the dimension unit without micrometre rounding.
            if (item != null && !isIupacSchema)
            {
                // IUPAC Schema does not support this type of geometry
                export = new EvfExport
                         {
                             Thickness = GetExportLengthValue(item.Thickness),
                             Width = GetExportLengthValue(item.Width),
                             Note = item.Notes
                         };
            }
            return export;
        }

        /// <summary>
        /// Under IUPAC the null result sends a manual geometry to MakeNonStandardGeometry, which
        /// still exports its strain and stress constants if it is a RheologyGeometry.
        /// </summary>
        private static object GetShearManualXmlExport(IGeometry geometry, bool isIupacSchema)
        {
            var item      = geometry as ManualGeometry;
            object export = null;

            // The five constants are copied as raw numbers with no unit conversion, unlike the
            // length values elsewhere in this class.
            if (item != null && !isIupacSchema)
            {
                // IUPAC Schema does not support this type of geometry
                export = new NonStandardGeometryExport
                         {
                             StressConstant = item.StressConstant,
                             StressConstant_Linear = item.LinearStressConstant,
                             StrainConstant = item.StrainConstant,
                             StrainConstant_Linear = item.LinearStrainConstant,
                             NormalStressConstant = item.NormalForceFactor,
                             Note = item.Notes
                         };
            }
            return export;
        }

        /// <summary>
        /// Both layouts export radii as given rather than halved, and send bob length through the
        /// gap path, so it is rounded to micrometres and uses the gap unit.
        /// </summary>
        private static object GetConcentricCylindersXmlExport(IGeometry geometry, bool isIupacSchema)
        {
            var source    = geometry as ConcentricCylinders;
            object export = null;

            if (source != null)
            {
                if (isIupacSchema)
                {
                    export = new CouetteRheoML
                             {
                                RadiusBob = GetExportLengthValue(source.BobRadius),
                                RadiusCup = GetExportLengthValue(source.CupRadius),
                                HeightBob = GetExportGapValue   (source.BobLength)
                             };
                }
                else
                {
                    // This geometry was updated for GM04-006. It contains new parameter names, and exports new items in ATA format.
                    // The ATA format geometry will continue to support Note and material; and will also export UpperCompliance and GapTempComp
                    var couetteExport = new CouetteExport
                                         {
                                          Type             = source.BobTypeForExport,
                                          RadiusBob = GetExportLengthValue(source.BobRadius),
                                          RadiusCup = GetExportLengthValue(source.CupRadius),
                                          HeightBob = GetExportGapValue   (source.BobLength)
                                         };
                    // Inertia is always included for concentric cylinders.
                    CopyStandardGeometryItems(couetteExport, source, true);
                    export = couetteExport;
                }
            }
            return export;
        }

        /// <summary>
        /// Radii are numbered from the outer cup wall inward: outside cup, outside bob, inside bob,
        /// inside cup. Each is half the stored diameter, so an outside cup diameter of 0.030 m
        /// exports as 15 mm by default.
        /// </summary>
        private static object GetDoubleConcentricCylindersXmlExport(IGeometry geometry, bool isIupacSchema)
        {
            var source = geometry as DoubleConcentricCylinders;
            object export = null;

            if(source != null)
            {
                if (isIupacSchema)
                {
                    export = new DoubleWallCouetteRheoML()
                    {
                        Radius1   = GetExportLengthValue(source.OutsideCupDiameter / 2.0),
                        Radius2   = GetExportLengthValue(source.OutsideBobDiameter / 2.0),
                        Radius3   = GetExportLengthValue(source.InsideBobDiameter / 2.0),
                        Radius4   = GetExportLengthValue(source.InsideCupDiameter / 2.0),
                        HeightBob = GetExportGapValue   (source.BobLength)
                    };
                }
                else
                {
                    var doubleWallCouetteExport = new DoubleWallCouetteExport()
                    {
                        Radius1   = GetExportLengthValue(source.OutsideCupDiameter / 2.0),
                        Radius2   = GetExportLengthValue(source.OutsideBobDiameter / 2.0),
                        Radius3   = GetExportLengthValue(source.InsideBobDiameter / 2.0),
                        Radius4   = GetExportLengthValue(source.InsideCupDiameter / 2.0),
                        HeightBob = GetExportGapValue   (source.BobLength)
                    };
                    // Only the TA layout adds the standard items, with inertia included.
                    CopyStandardGeometryItems(doubleWallCouetteExport, source, true);
                    export = doubleWallCouetteExport;
                }
            }

            return export;
        }

        /// <summary>
        /// Shares the SolidSample class with the rectangular export; only the GeometryType chosen
        /// in the switch decides which shape is written.
        /// </summary>
        private static object GetSolidSampleCylindricalXmlExport(IGeometry geometry, bool isIupacSchema)
        {
            var source    = geometry as SolidSample;
            object export = null;

            if (source != null)
            {
                if (isIupacSchema)
                {
                    var cylindricalExport = new CylindricalRodRheoML();
                    CopyCylindricalSampleSettings(cylindricalExport, source);

                    export = cylindricalExport;
                }
                else
                {
                    var cylindricalExport = new TorsionCylindricalExport();
                    // Resolves to the CylindricalGeometryExport overload, which writes Length
                    // rather than EffectiveLength.
                    CopyCylindricalSampleSettings(cylindricalExport, source);
                    CopyStandardGeometryItems(cylindricalExport, source, true);

                    export = cylindricalExport;
                }
            }

            return export;
        }

        /// <summary>
        /// The IUPAC branch takes EffectiveLength from the sample's Gap, while the TA branch,
        /// through CopyRectangularSampleSettings, uses the sample's Length.
        /// </summary>
        private static object GetSolidSampleRectangularXmlExport(IGeometry geometry, bool isIupacSchema)
        {
            var source    = geometry as SolidSample;
            object export = null;

            if (source != null)
            {
                if (isIupacSchema)
                {
                    var iupac_export = new RectangularBarRheoML()
                    {
                        Width = GetExportLengthValue(source.Width),
                        Thickness = GetExportLengthValue(source.Thickness),
                        EffectiveLength = GetExportGapValue(source.Gap)
                    };

                    export = iupac_export;
                }
                else
                {
                    var rectExport = new TorsionRectangularExport();
                    CopyRectangularSampleSettings(rectExport, source);
                    CopyStandardGeometryItems(rectExport, source, true);
                    export = rectExport;
                }
            }

            return export;
        }

        /// <summary>
        /// The stored angle is treated as seconds of arc. It is divided by 3600 for degrees, or by
        /// 3600 times 180 and then multiplied by pi for radians.
        /// </summary>
        private static object GetConeAndPlateXmlExport(IGeometry geometry, bool isIupacSchema)
        {
            var source    = geometry as ConeAndPlate;
            object export = null;

            if (source != null)
            {
                // Starts at the enum's zero value, and only an exact "radians" preference replaces
                // it with rad. Every other case takes the second branch below.
                unitAngle angleUnit = 0;

                if (MainApp.App is IVariablesApp app)
                {
                    if (app.VariablesHandler.VariablePreferences.Contains("Angle"))
                    {
                        var friendlyUnit = app.VariablesHandler.VariablePreferences["Angle"];
                        if (friendlyUnit == "radians") angleUnit = unitAngle.rad;
                    }
                }

                ConePlateConeAngle coneAngle;

                if (angleUnit == unitAngle.rad)
                {
                    // Convert to radians here
                    var radValue = (source.Angle * Math.PI) / (3600.0 * 180.0);
                    // Example: a stored angle of 7200 gives about 0.0349 rad here, or 2 in the
                    // other branch.
                    coneAngle = new ConePlateConeAngle
                    {
                        Value = radValue,
                        unit  = angleUnit
                    };
                }
                else
                {
                    // Degrees
                    coneAngle = new ConePlateConeAngle
                    {
                        Value = (source.Angle / 3600),
                        unit  = angleUnit
                    };
                }

                // IUPAC gets only radius and cone angle. The TA layout adds the truncation gap,
                // rounded to micrometres, and the standard items with inertia.
                if (isIupacSchema)
                {
                    export = new ConePlateRheoML
                    {
                        Radius    = GetExportLengthValue(source.Diameter / 2),
                        ConeAngle = coneAngle
                    };
                }
                else
                {
                    var coneExport = new ConeAndPlateExport
                    {
                        Radius         = GetExportLengthValue(source.Diameter / 2),
                        Angle          = coneAngle,
                        TruncationGap  = GetExportGapValue(source.Gap),
                    };
                    CopyStandardGeometryItems(coneExport, source, true);
                    export = coneExport;
                }
            }

            return export;
        }

        /// <summary>
        /// Only the IUPAC branch returns a structured element; for other schemas the result is just
        /// the geometry's name string, placed directly as the equipment item.
        /// </summary>
        private object MakeNonStandardGeometry(IGeometry geometry, bool isIupacSchema)
        {
            if (isIupacSchema)
            {
                var export = new RheoML_DatasetEquipmentDMA_RVMNonStandardGeometry
                {
                	Description = geometry.Name
                };

                // Strain and stress constants are added only for RheologyGeometry instances; other
                // geometries export a description alone.
                if (geometry is RheologyGeometry item)
                {
                    export.StrainConstant = item.StrainConstant;
                    export.StressConstant = item.StressConstant;
                }
                return export;
            }
            return geometry.Name;
        }
        
        /// <summary>
        /// Builds one throwaway geometry per registered definition, including ones hidden from
        /// new-geometry lists, to ask it for its parameter ids. The HashSet merges ids shared by
        /// several types. Geometries not implementing IGeometryParameters add nothing, and an empty
        /// registry yields an empty set.
        /// </summary>
        public HashSet<Guid> GetReportViewGeomParamScalarIds()
        {
            var hash = new HashSet<Guid>();
            foreach (var definition in _definitions)
            {
                var geometry = definition.Constructor(definition.AvailableGeometry.Type);

                if (geometry is IGeometryParameters geometryParams)
                    hash.UnionWith(geometryParams.GetAllGeometryParamScalarIds());

            }

            return hash;
        }
        #endregion Methods 
    }
}
