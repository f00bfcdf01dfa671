/*
 * Supplies the Spartan instrument's geometry through IGeometry using fixed values: a constant
 * name, notes text, serial number, XAML file names and blue LED icon, and null for the wizard
 * pages, the dimension definitions and the active and calibrating icons. The Name and SerialNumber
 * setters discard what they are given, while Limits, Notes, ShowSerialNumber and
 * TransactionManager store values as plain auto-properties. Events is built on first read with
 * this geometry as its owner. Write, Read and UpdateDefaultConstants throw NotSupportedException,
 * so this geometry cannot pass through fast serialization.
 */
using System;
using System.IO;
using System.Collections.ObjectModel;
using System.Drawing;

using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;

namespace CalroVex.Instruments.Spartan
{
    class Geometry : IGeometry
    {
        #region IGeometry implementation

        public ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            return null;
        }

        public string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            return "DefaultName";
        }

        public string GetDefaultNotes(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            return "Default Notes";
        }

        public ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            return null;
        }

        #endregion

        #region IGeometry implementation

        public Icon TypeImage { get { return CalroVex.Instruments.Spartan.Properties.Resource.led_blue; } set { } }
        public Icon TypeImageActive { get { return null; } }
        public Icon TypeImageCalibrating { get { return null; } }
        public string XAMLFileNameExperiment { get { return "xamlFileNameExperiment"; } }
        public string XAMLFileNameGeometry { get { return "spartanGeometry"; } }

        public bool ValueEditableInView(Guid guid, int viewType)
        {
            return true;
        }

        public ILimitsPool Limits { get; set; }
        /// <summary>
        /// Assignments to Name are dropped, so reading it back always gives the constant.
        /// </summary>
        public string Name { get { return "Spartian Geo"; } set { return; } }
        public string Notes { get; set; }

        /// <summary>
        /// Each read builds a Scalar with a new Guid, so two reads never return the same scalar
        /// identity.
        /// </summary>
        public Scalar NameScalar
        {
            get
            {
                return new Scalar(Guid.NewGuid()) as Scalar;
            }
        }

        public InstrumentType InstrumentType
        {
            get { return InstrumentType.Spartan; }
        }

        public GeometryType Type
        {
            get { return GeometryType.Unknown; }
        }

        /// <summary>
        /// The setter ignores its value; reading it back always gives 123456.
        /// </summary>
        public double SerialNumber { get { return 123456; } set { return; } }
        public bool ShowSerialNumber { get; set; }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            return "Spartan geometry";
        }

        #endregion

        #region ICloneable Implementation

        /// <summary>
        /// The copy is a new default Geometry: Limits, Notes, ShowSerialNumber, TransactionManager
        /// and any events manager from the source are not carried over.
        /// </summary>
        public object Clone()
        {
            Geometry geo = new Geometry();
            return geo;
        }

        #endregion

        #region ITransactionable implementation

        public ITransactionManager TransactionManager { get; set; }
        
        #endregion

        #region ITransactedEvents Implementation

        private TransactedEventsManager events;
        /// <summary>
        /// The manager is created lazily and then kept, and an assigned value replaces it;
        /// assigning null makes the next read build a fresh one.
        /// </summary>
        public TransactedEventsManager Events { get { if (events == null) events = new TransactedEventsManager(this); return events; } set { events = value; } }

        #endregion

        #region IDisposable implementation

        public void Dispose()
        {
        }

        #endregion

        #region IFastSerializable implementation

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // not implemented
            throw new NotSupportedException();
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object context)
        {
            // not implemented
            throw new NotSupportedException();
        }

        #endregion

        public void UpdateDefaultConstants()
        {
            throw new NotSupportedException();
        }
    }
}
