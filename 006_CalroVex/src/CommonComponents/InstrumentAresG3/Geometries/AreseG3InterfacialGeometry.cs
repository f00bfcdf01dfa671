using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    /// <summary>
    /// Interfacial ring and double-wall geometry for the AresG2; the bob type and the geometry type
    /// are kept in step with each other.
    /// </summary>
    public class AreseG3InterfacialGeometry : InterfacialGeometry, IGeometryWizard, IGeometryChangeAfterRun, ITartGeometry
    {
        #region Class Constants
        //
        // SCALAR CONSTANTS
        //
        private const Double DwrGap = 0.0145;

        //
        // ID CONSTANTS
        //
        private const int innerCupDiaID = 0;
        /// <summary>
        /// Slot indices in the instrument dimension array used by FromArray and ToArray; both must
        /// agree on this order.
        /// </summary>
        private const int innerRingDia = 1;
        private const int gapID = 2;
        private const int outerRingDia = 3;
        private const int outerCupDiaID = 4;
        #endregion
        #region Constructors
        protected AreseG3InterfacialGeometry()
            :base()
        {
            // Add limits
            AddLimits(Dimensions);

            // Limits are added before the defaults so the default values are set against the
            // limits.
            SetDefaults();
        }

        private void SetDefaults()
        {
            GeometryAresG3Helper.SetTartDefaults(this);
            
            // defaults
            SetShowDefaults();
        }

        protected override void SetDefaults(InterfacialBobType bobType)
        {
            base.SetDefaults(bobType);
            // The base defaults are applied first and the double-wall gap then overrides the base
            // gap.
            if (IsDwr)
            {
                Gap = DwrGap;
            }
        }

        #region Show Defaults
        private void SetShowDefaults()
        {
        }
        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            SetShowDefaults();
        }
        public override bool IsValueEditable(Guid guid)
        {
            bool toReturn = base.IsValueEditable(guid);

            return toReturn;
        }
        public override bool IsValueEditableAfterRun(Guid guid)
        {
            return base.IsValueEditableAfterRun(guid);
        }

        protected override IGeometryPage GetDimensionsPage()
        {
            return new AresG3InterfacialDimensionsPage();
        }
        protected override IGeometryPage GetConstantsPage()
        {
            return new AresG3ConstantsPage();
        }

        #endregion
        #endregion

        public override object Clone()
        {
            lock (key)
            {
                // Built inside the lock so the copy sees a consistent set of values from this
                // instance.
                AreseG3InterfacialGeometry toReturn = new AreseG3InterfacialGeometry();
                toReturn.CopyFrom(this);
                return toReturn;
            }
        }

        public static IGeometry Create(GeometryType type)
        {
            AreseG3InterfacialGeometry toReturn = new AreseG3InterfacialGeometry();
            toReturn.Type = type;
            // The bob type is derived from the geometry type so a newly created geometry starts
            // with the two consistent.
            toReturn.BobType = toBobType(type);
            return toReturn;
        }
        #region IGeometryWizard
        public override string XAMLFileNameExperiment
        {
            get { return "AresG2Geometry-Interfacial"; }
        }

        public override string XAMLFileNameGeometry
        {
            get { return "AresG2Geometry-Interfacial"; }
        }
        #endregion
        #region IGeometry
        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                return GetDefaultName("{0} interfacial, {1}");
            }
        }
        #endregion

        #region Geometry - overridden
        protected override void OnDimensionChanged(MultipleEventArgs e)
        {
            // All changes made while handling the event are grouped in one transaction.
            using (Transaction.On(this))
            {
                foreach(SingleEventArgs arg in e)
                {
                    ScalarChangedInBucketEventArgs scalarEvent = arg as ScalarChangedInBucketEventArgs;
                    if (scalarEvent != null)
                    {
                        Guid id = scalarEvent.Id;
                        // A bob type change also changes the geometry type, keeping Type and
                        // BobType in step.
                        if (id == BobTypeDimension.ScalarId)
                        {
                            Type = fromBobType(BobType);
                        }

                    }
                }

                // The base handler runs after Type is updated, still inside the transaction.
                base.OnDimensionChanged(e);
            }
        }

        #endregion
        #region IGeometryScalars
        /// <summary>
        /// The instrument array holds millimetres and the properties hold metres; for example, 14.5
        /// in the gap slot gives a Gap of 0.0145. The array must have at least five elements.
        /// </summary>
        public void FromArray(float[] fg)
        {
            InsideCupDiameter = fg[innerCupDiaID] * 1e-3;
            InsideBobDiameter = fg[innerRingDia] * 1e-3;
            Gap = fg[gapID] * 1e-3;
            OutsideBobDiameter = fg[outerRingDia] * 1e-3;
            OutsideCupDiameter = fg[outerCupDiaID] * 1e-3;

        }

        /// <summary>
        /// Converts metres back to millimetres as single-precision values, so precision beyond a
        /// float is lost on the way out. The array must have at least five elements.
        /// </summary>
        public void ToArray(float[] fg)
        {
            fg[innerCupDiaID] = (Single)(InsideCupDiameter * 1000);
            fg[innerRingDia] = (Single)(InsideBobDiameter * 1000);
            fg[gapID] = (Single)(Gap * 1000);
            fg[outerRingDia] = (Single)(OutsideBobDiameter * 1000);
            fg[outerCupDiaID] = (Single)(OutsideCupDiameter * 1000);
        }
        #endregion
        #region IGeometryInst
        public bool UpdateFromInstrument(ITartInstrument instr)
        {
            return true;
        }
        #endregion
        #region IGeometry
        public void SetInstrument(InstrumentType instrType)
        {
            InstrumentType = instrType;
        }
        #endregion
        #region AptGeometry

        public GapStartModeDef GapStartMode
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Any bob type not listed maps to the narrow interfacial geometry.
        /// </summary>
        private static GeometryType fromBobType(InterfacialBobType bobType)
        {
            Trace.WriteLine("fromBobType(" + bobType.ToString() + " )");
            switch (bobType)
            {
                case InterfacialBobType.DoubleWall:
                    return GeometryType.AresG2_DoubleWall;

                case InterfacialBobType.Wide:
                    return GeometryType.AresG2_Interfacial_Wide;

                case InterfacialBobType.Narrow:
                    return GeometryType.AresG2_Interfacial_Narrow;
                default:
                    return GeometryType.AresG2_Interfacial_Narrow;
            }
        }
        /// <summary>
        /// Any geometry type not listed maps to the narrow bob, so a round trip through fromBobType
        /// yields AresG2_Interfacial_Narrow.
        /// </summary>
        private static InterfacialBobType toBobType(GeometryType geomType)
        {
            switch (geomType)
            {
                case GeometryType.AresG2_DoubleWall:
                    return InterfacialBobType.DoubleWall;

                case GeometryType.AresG2_Interfacial_Wide:
                    return InterfacialBobType.Wide;

                case GeometryType.AresG2_Interfacial_Narrow:
                    return InterfacialBobType.Narrow;
                default:
                    return InterfacialBobType.Narrow;
            }
        }

        #region IFastSerialize
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (key)
            {
                FastSerializationReadHelper2 fsReader = new FastSerializationReadHelper2(
                    ObjectTypeId, Version, reader, log, this);
                byte thisVersion;
                int thisByteCount;

                // The content is read only when the header check passes; otherwise false is
                // returned and nothing more is read.
                bool toReturn = fsReader.PreRead(out thisVersion, out thisByteCount);
                if (toReturn)
                {
                    toReturn = FastReadContent(reader, log, thisVersion, thisByteCount, o);
                    // PostRead runs after the content read, whatever its result.
                    fsReader.PostRead();
                }

                return toReturn;
            }
        }
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (key)
            {
                return writer.WriteObject(context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            return base.Read(reader, log, o);

        }
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
        }

        private short ObjectTypeId
        {
            // The type id and version are written into the stream header and checked on read, so
            // changing either affects loading of saved geometries.
            get { return 11056; }
        }
        private byte Version
        {
            get { return 1; }
        }

        #endregion
        #region GeometryPrintHelper

        public override List<Guid> ScalarsMustNotPrint
        {
            get
            {
                List<Guid> toReturn = base.ScalarsMustNotPrint;
                // The helper's list starts from its own base list, so entries may appear more than
                // once in the combined result.
                toReturn.AddRange(new AresG3GeometryPrintHelper().GetScalarsMustNotPrint(this, Type));
                return toReturn;
            }
        }

        public override List<ScalarNameReplacement> ScalarNameReplacements 
        {
            get
            {
                List<ScalarNameReplacement> toReturn = base.ScalarNameReplacements;
                toReturn.AddRange(new AresG3GeometryPrintHelper().ScalarNameReplacements);
                return toReturn;
            }
        }
        #endregion
    }
}
