using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using System;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using CalroVex.CommonComponents.InstrumentAres;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    /// <summary>
    /// Tribology fixture for the ARES-G2 instrument that maps fixture-specific dimensions to and
    /// from the instrument parameter array.
    /// </summary>
    public class AresG3TribologyGeometry : TribologyGeometry
    {
        public AresG3TribologyGeometry()
        {
            InstrumentType = InstrumentType.AresG2;
        }

        /// <summary>
        /// Updates the geometry from the given instrument.
        /// </summary>
        /// <param name="instr"></param>
        /// <returns>always true</returns>
        public bool UpdateFromInstrument(ITartInstrument instr)///11021509
        {
            return true;
        }

        GapStartModeDef gapStartMode;
        public GapStartModeDef GapStartMode
        {
            get { return gapStartMode; }
            set { gapStartMode = value; }
        }

        public override string XAMLFileNameExperiment
        {
            get
            {
                lock (key)
                {
                    return "AresG2Geometry-Tribology";
                }
            }
        }

        public override string XAMLFileNameGeometry
        {
            get
            {
                lock (key)
                {
                    return "AresG2Geometry-Tribology";
                }
            }
        }

        /// <summary>
        /// Sets the instrument type that the geometry is to be used with. 
        /// </summary>
        /// <param name="instrType">Instrument type.</param>
        ///11007501
        public void SetInstrument(InstrumentType instrType)
        {
            InstrumentType = instrType;
        }

          /// <summary>
        /// Used to check whether a value is allowed be changed after geometry has been run
        /// </summary>
        /// <param name="guid">scalar identifier</param>
        /// <returns>true if editable</returns>
        public override bool IsValueEditableAfterRun(Guid guid)///11021401
        {
            return false;
        }

        /// <summary>
        /// Used to check if the given scalar id exists on edit page
        /// </summary>
        /// <param name="guid">Scalar identifier</param>
        /// <returns>true if the widget can be changed</returns>
        public override bool IsValueEditable(Guid guid)///11021402
        {
            // Ring fixtures leave out the stress constants, so only the strain and normal force
            // constants can be edited for them.
            if(Fixture == FixtureType.Ring)
                return editableRingOnPlate.Contains(guid) || base.IsValueEditable(guid);
            else
                return editable.Contains(guid) || base.IsValueEditable(guid);
        }

        static private List<Guid> editable = new List<Guid>()
		{
			RheologyScalarIds.StressConstant,
            RheologyScalarIds.StrainConstant,
            RheologyScalarIds.LinearStressConstant,
            RheologyScalarIds.LinearStrainConstant,
            RheologyScalarIds.NormalForceFactor
		};

        static private List<Guid> editableRingOnPlate = new List<Guid>()
        {
            RheologyScalarIds.StrainConstant,
            RheologyScalarIds.LinearStrainConstant,
            RheologyScalarIds.NormalForceFactor
        };
        /// <summary>
        /// Creates new Tribology given an instrument type.
        /// Used by the GeometryFactory to create the correct object.
        /// </summary>
        /// <param name="type">GeometryType to create. (NOT USED)</param>
        /// <returns>Geometry of the given type</returns>
        public static IGeometry Create(GeometryType type)///11021504
        {
            return new AresG3TribologyGeometry();
        }
		        /// <summary>
        /// Gets the Instrument specific constants page for the geometry. This method can be
        /// overridden to customize any instrument specific constants page actions
        /// </summary>
        /// <returns>Constants Page</returns>
        protected override IGeometryPage GetConstantsPage()///11021503
        {
            return new AresG3ConstantsPage();
        }
        /// <summary>
        /// Reads values from an instrument parameter array
        /// </summary>
        /// <param name="fg">Parameter array</param>
        public void FromArray(float[] fg)
        {
            lock (key)
            {
                StrainConstant = fg[1];
                // Converts the instrument unit to the model unit; ToArray applies the reciprocal
                // factor 9.80665e-05 and multiplies by 10 so that a round trip returns the same
                // value.
                StressConstant = fg[0] * 10197.162129779283 / 10.0;
                // Same gravity-based conversion at a scale of 100, reversed by dividing by
                // 101.9716213 and multiplying by 10 in ToArray.
                double linearConstant = (fg[2] * 101.9716213) / 10.0;
                double linearStrainConstant = (fg[3])* 1000.0;
                LinearStrainConstant = linearStrainConstant;
                LinearStressConstant =  linearConstant;
                // Fixture type is stored as a float; slots 5 and up are read according to it, and
                // an unknown type leaves them unread.
                Fixture = (TribologyGeometry.FixtureType)(int)fg[4];

                switch (Fixture)
                {
                    case TribologyGeometry.FixtureType.Ring:
                        {
                            // Diameters arrive in millimetres and are stored in metres.
                            InnerDiameter = fg[5]*0.001;
                            OuterDiameter = fg[6] * 0.001;
                            RingType = (int)fg[7];
                            // Viscosity is scaled by 10 here and by 0.1 in ToArray.
                            LubricantViscosity = fg[8] / 0.1;
                            break;
                        }
                    case TribologyGeometry.FixtureType.CupCone:
                        {
                            CupConeAngle = fg[5];
                            SphereDiameter = fg[6] * 0.001;
                            SurfacePlateCount = (int)fg[7];
                            break;
                        }
                    case TribologyGeometry.FixtureType.RingOnPlate:
                        {
                            SphereDiameter = fg[5] * 0.001;
                            DistanceFromCenter = fg[6] * 0.001;
                            ContactPointsCount = (int)fg[7];
                            break;
                        }
                    case TribologyGeometry.FixtureType.UpperAndLowerSphere:
                        {
                            ContactPointsCount = (int)fg[5];
                            AltSphereDiameter = fg[6] * 0.001;
                            break;
                        }
                }
                
            }
        }

        /// <summary>
        /// Writes values to an instrument parameter array
        /// </summary>
        /// <param name="fg">Parameter array</param>
        public void ToArray(float[] fg)
        {
            lock (key)
            {
                fg[1] = (float)StrainConstant;
                fg[0] = (float)(this.StressConstant * 9.80665e-05 * 10.0);
                fg[2] = (float)(LinearStressConstant / 101.9716213 * 10.0);
                fg[3] = (float)(this.LinearStrainConstant / 1000.0);
                // Fixture type is written before the switch; slots 5 to 8 carry different fields
                // depending on the fixture.
                fg[4] = (float)(int)this.Fixture;

                switch (Fixture)
                    {
                    case TribologyGeometry.FixtureType.Ring:
                        {
                            fg[5] = (float)(InnerDiameter*1000.0);
                            fg[6] = (float)(OuterDiameter*1000.0);
                            fg[7] = RingType;
                            fg[8] = (float)(LubricantViscosity*0.1);
                            break;
                        }
                    case TribologyGeometry.FixtureType.CupCone:
                        {
                            fg[5] = (float)(CupConeAngle);
                            fg[6] =(float)(SphereDiameter*1000.0);
                            fg[7] = SurfacePlateCount;
                            break;
                        }
                    case TribologyGeometry.FixtureType.RingOnPlate:
                        {
                            fg[5] =(float)( SphereDiameter*1000.0);
                            fg[6] =(float)( DistanceFromCenter*1000.0);
                            fg[7] = ContactPointsCount;
                            break;
                        }
                    case TribologyGeometry.FixtureType.UpperAndLowerSphere:
                        {
                            // The layout for this fixture differs from the others: the count comes
                            // first and the diameter goes in slot 6.
                            fg[5] = ContactPointsCount;
                            fg[6] = (float)(AltSphereDiameter * 1000.0);
                            break;
                        }
                }
                
            }
        }

        /// <summary>
        /// Creates a deep copy of this geometry
        /// </summary>
        /// <returns>New copy of geometry.</returns>
        public override object Clone() //(11007601) (11012201)
        {
            lock (key)
            {
               // The copy is made from a fresh instance so that CopyFrom sets every field.
               AresG3TribologyGeometry copy = new AresG3TribologyGeometry();

               copy.CopyFrom(this);
               return copy;
            }
        }

        /// <summary>
        /// Duplicates object values from a given source
        /// </summary>
        /// <param name="o">Object to copy from</param>
        public override void CopyFrom(object o) { ///11007601
            lock (key)
            {
                CheckParameter.ForNull(o, null);

                AresG3TribologyGeometry geometrySource = o as AresG3TribologyGeometry;
                CheckParameter.ForAsFailure(geometrySource, null);

                base.CopyFrom(geometrySource);
            }
        }

        #region Wizard Pages Definition and Creation methods

        /// <summary>
        /// Gets the wizard pages to be shown
        /// </summary>
        /// <returns>List of geometry pages used in wizard.</returns>
        public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            lock (key)
            {
                List<GeometryPageDefinition> pages = new List<GeometryPageDefinition>();

                // Wizard shows the dimensions page followed by the name and notes page.
                pages.Add(new GeometryPageDefinition(
                            new TribologyDimensionsPage(),
                            Resources.WizardTribologyConstantsTitle,
                            Resources.WizardTribologyConstantsDescription
                            ));
                pages.Add(GetNameAndNotesPage());

                return new ReadOnlyCollection<GeometryPageDefinition>(pages);
            }
        }
        #endregion

        #region FastSerialization members
        public override bool Read(BinaryReader reader, IFastSerializationLog log, Object o) {
            lock (key)
            {
                bool retVal = true;
                FastSerializationReadHelper2 fsrh = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

                byte thisVersion = 0;
                int thisByteCount = 0;
                retVal = fsrh.PreRead(out thisVersion, out thisByteCount);

                if (retVal)
                {
                    FastReadContent(reader, log, thisVersion, thisByteCount, o);
                    fsrh.PostRead();
                }

                fsrh = null;
                return retVal;
            }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            return base.Read(reader, log, o);
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (key)
            {
                return writer.WriteObject(context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
        }

        private const int ktID = 0;
        private const int ksID = 1;
        private const int knID = 2;
        private const int ksnID = 3;
        private const int typeID = 4;
        private const int paramId = 5;

        /// <summary>
        /// Type id and version tag this geometry in saved files; changing them breaks reading files
        /// already written.
        /// </summary>
        private short ObjectTypeId { get { return 11058; } }
        private byte Version { get { return 1; } }

        #endregion

        #region Not FastSerialized
        /// <summary>
        /// Names of variables that must not be printed as part of numeric data table
        /// </summary>
        public override List<Guid> ScalarsMustNotPrint
        {
            get
            {
                List<Guid> guids = base.ScalarsMustNotPrint;
                // Extends the base list with the instrument-specific entries; the list the base
                // returns is modified in place.
                guids.AddRange(new AresG3GeometryPrintHelper().GetScalarsMustNotPrint(this, this.Type));
                return guids;
            }
        }

        /// <summary>
        /// scalar name replacements
        /// </summary>
        public override List<ScalarNameReplacement> ScalarNameReplacements
        {
            get
            {
                List<ScalarNameReplacement> replacements = base.ScalarNameReplacements;
                replacements.AddRange(new AresG3GeometryPrintHelper().ScalarNameReplacements);
                return replacements;
            }
        }

        #endregion
    }
}
