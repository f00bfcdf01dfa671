using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.XmlExport;
using CalroVex.XmlRpc.BaseInterface;
#pragma warning disable 219, 612, 618

using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.ThermalGeneral.XmlExport
{
    /// <summary>
    /// Provides equipment specific properties
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class TaDatasetEquipmentCvm
    {
        private object[] itemsField;

        private string commentField;

        /// <summary>
        ///Specific parameters for determining pressures and stream rates
        ///through individual capillary and slit restrictors, etc...
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Capillary", typeof(TaDatasetEquipmentCvmCapillary))]
        [System.Xml.Serialization.XmlElementAttribute("Slit", typeof(TaDatasetEquipmentCvmSlit))]
        public object[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }

        /// <summary>
        ///User defined comment to identify dataset.
        /// </summary>
        public string CVMComment
        {
            get
            {
                return this.commentField;
            }
            set
            {
                this.commentField = value;
            }
        }
    }

    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class TaDatasetEquipmentCvmCapillary
    {
        private double r_barField;

        private double entrAngleField;

        private bool entrAngleFieldSpecified;

        private double lField;

        private double rField;

        /// <summary>
        ///Hydraulic resistance in atm-sec/mL unless overridden
        ///in this element with other pressure and stream rate units.
        /// </summary>
        public double R_bar
        {
            get
            {
                return this.r_barField;
            }
            set
            {
                this.r_barField = value;
            }
        }

        /// <summary>
        ///In radians.
        /// </summary>
        public double EntrAngle
        {
            get
            {
                return this.entrAngleField;
            }
            set
            {
                this.entrAngleField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EntrAngleSpecified
        {
            get
            {
                return this.entrAngleFieldSpecified;
            }
            set
            {
                this.entrAngleFieldSpecified = value;
            }
        }

        /// <summary>
        ///Length of the tube in mm
        /// </summary>
        public double L
        {
            get
            {
                return this.lField;
            }
            set
            {
                this.lField = value;
            }
        }

        /// <summary>
        ///Radius of the tube in mm
        /// </summary>
        public double R
        {
            get
            {
                return this.rField;
            }
            set
            {
                this.rField = value;
            }
        }
    }

    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class TaDatasetEquipmentCvmSlit
    {
        private double r_barField;

        private double entrAngleField;

        private bool entrAngleFieldSpecified;

        private double lField;

        private double hField;

        private double wField;

        /// <summary>
        ///Hydraulic resistance in atm-sec/mL unless overridden
        ///in this element with other pressure and stream rate units.
        /// </summary>
        public double R_bar
        {
            get
            {
                return this.r_barField;
            }
            set
            {
                this.r_barField = value;
            }
        }

        /// <summary>
        ///In radians.
        /// </summary>
        public double EntrAngle
        {
            get
            {
                return this.entrAngleField;
            }
            set
            {
                this.entrAngleField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EntrAngleSpecified
        {
            get
            {
                return this.entrAngleFieldSpecified;
            }
            set
            {
                this.entrAngleFieldSpecified = value;
            }
        }

        /// <summary>
        ///Length of the slit in mm
        /// </summary>
        public double L
        {
            get
            {
                return this.lField;
            }
            set
            {
                this.lField = value;
            }
        }

        /// <summary>
        /// Height of the slit in mm
        /// </summary>
        public double H
        {
            get
            {
                return this.hField;
            }
            set
            {
                this.hField = value;
            }
        }

        ///<summary>
        /// Width of the slit im um
        /// </summary>
        public double W
        {
            get
            {
                return this.wField;
            }
            set
            {
                this.wField = value;
            }
        }
    }

    /// <summary>
    /// This class contains the overrides common to all files using the Thermal specific XML.
    /// </summary>
    public abstract class ThermalXmlExporter : BaseXmlExporter
    {
        #region Overriden Properties

        /// <summary>Gets the IUPAC dataset's type</summary>
        protected abstract DatasetType IupacDatasetType { get; }

        /// <summary>Gets the TA dataset's type</summary>
        protected abstract TA_DatasetExperimentalDataDataType TaDatasetType { get; }

        /// <summary>Gets the IUPAC value type name used for the data</summary>
        protected abstract string IupacValueTypeName { get; }

        #endregion

        #region Overriden Methods

        /// <summary>Creates a dataset of the correct type</summary>
        /// <returns>A dataset object</returns>
        protected abstract object CreateTaDataset();

        /// <summary>Add factor values to the IupacData or TADataset variable</summary>
        /// <param name="data">The data to add the factors to</param>
        protected abstract void AddFactors(XmlExportDatasetDataFromResults data);

        #endregion

        #region Properties

        /// <summary>Gets the results as thermal results</summary>
        protected ResultsFileThermalNG ThermalResults
        {
            get
            {
                return this.Results as ResultsFileThermalNG;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates a dataset, either a TA dataset or an IUPAC dataset
        /// </summary>
        /// <param name="schema">The schema used for the creation of the dataset</param>
        /// <returns>Returns the created TADataset or IUPAC DSC dataset depending on the schema</returns>
        public override object CreateDataset(string schema)
        {
            // The schema is stored before building so later Create calls can see which schema is
            // in use.
            Schema = schema;

            // Each IUPAC part is built only when both results and zones are set; otherwise the
            // dataset is returned with those parts null. A non-IUPAC schema yields the TA dataset
            // instead.
            return IsIUPACSchema(schema)
                       ? new IUPAC_Dataset
                             {
                                 Type = this.IupacDatasetType,
                                 Source = (Results != null && ZonesToExport != null) ? CreateIupacSource() : null,
                                 Sample = (Results != null && ZonesToExport != null) ? CreateIupacSample() : null,
                                 Equipment = (Results != null && ZonesToExport != null) ? CreateIupacEquipment() : null,
                                 Data = (Results != null && ZonesToExport != null) ? CreateIupacData() : null
                             }
                       : (object)CreateTaDataset();
        }

        /// <summary>
        /// Determines if this analyzer supports the schema
        /// </summary>
        /// <param name="schema">The schema to use for export</param>
        /// <param name="procedureType">Type of instrument used for the export</param>
        /// <param name="rampType">The ramp type</param>
        /// <returns>Returns true if this analyzer supports the selected schema</returns>
        public override bool CanExport(string schema, InstrumentGeneral.ProcedureType procedureType, int rampType)
        {
            // Returns false for every schema; a derived exporter must override it to report
            // support.
            return false;
        }

        /// <summary>
        /// Gets the list of all IUPAC variables
        /// </summary>
        /// <param name="procedureType">The procedure type being exported</param>
        /// <returns>The list of all IUPAC variables</returns>
        public override List<VariableExportDefinition> GetIUPACVariables(InstrumentGeneral.ProcedureType procedureType)
        {
            return new List<VariableExportDefinition>();
        }

        /// <summary>Create the TA data variables</summary>
        /// <returns>The list of all the TA data variables</returns>
        protected virtual XmlExportDatasetDataFromResults[] CreateTaData()
        {
            return this.CreateTaData(this.TaDatasetType, this.IupacValueTypeName);
        }

        /// <summary>
        /// Creates the IUPAC equipment
        /// </summary>
        /// <returns>The IUPAC equipment to export</returns>
        protected virtual IUPAC_DatasetEquipment CreateIupacEquipment()
        {
            return null;
        }

        /// <summary>
        /// Creates the IUPAC data.
        /// </summary>
        /// <returns>The IUPAC data to export</returns>
        protected virtual XmlExportDatasetDataFromResults CreateIupacData()
        {
            XmlExportDatasetDataFromResults iupacData = null;
            if (Results != null)
            {
                iupacData = new XmlExportDatasetDataFromResults(Results, IupacValueTypeName)
                                {
                                    IncludeHiddenValues = IncludeHiddenValues,
                                    DataType = TaDatasetType,
                                };
                iupacData.AddValueNames(XmlExportDatasetDataFromResults.IUPACValueNames);
                AddFactors(iupacData);
                iupacData.ZonesToExport = ZonesToExport;
            }

            return iupacData;
        }

        /// <summary>
        /// Gets text for display
        /// </summary>
        /// <param name="text">The text you want to modify for export.</param>
        /// <returns>Return the modified text</returns>
        protected string GetTextForDisplay(string text)
        {
            var items = text.Split('.');
            // Keeps only the text after the last dot, e.g. "Common.GasType.Argon" gives "Argon".
            // Split never returns an empty array, so the fallback is not reached.
            return items.Length != 0 ? items[items.Length - 1] : text;
        }

        /// <summary>
        /// Gets selection as a string
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="source">The source.</param>
        /// <returns>Returns a string</returns>
        protected string GetSelection([Localizable(false)] string fieldName, object source)
        {
            string value = null;
            var selection = iiAccessor.GetObjectField(fieldName, source) as TAListSet<string>;
            // Only the first selected index is used; an empty selection or a field that is not a
            // string list gives null.
            if (selection != null && selection.selections.Length != 0)
            {
                value = selection.items[selection.selections[0]];
            }

            return value;
        }

        /// <summary>
        /// Gets selection as a string
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="source">The source.</param>
        /// <returns>Returns a array of strings</returns>
        protected string[] GetSelectionParts([Localizable(false)] string fieldName, object source)
        {
            string[] value = null;
            var selection = iiAccessor.GetObjectField(fieldName, source) as TAListSet<string>;
            if (selection != null && selection.selections.Length != 0)
            {
                // Returns the selected item split on dots, e.g. "A.B.Nitrogen" gives three parts.
                value = selection.items[selection.selections[0]].Split('.');
            }

            return value;
        }

        /// <summary>Create the TA data variables</summary>
        /// <param name="dataType">IUPAC dataset type</param>
        /// <param name="valueTypeName">TA dataset type</param>
        /// <returns>The list of all the TA data variables</returns>
        protected XmlExportDatasetDataFromResults[] CreateTaData(
            TA_DatasetExperimentalDataDataType dataType,
            string valueTypeName)
        {
            var data = new List<XmlExportDatasetDataFromResults>();
            if (Results != null)
            {
                // ZonesToExport must not be null here when results exist, or this loop throws.
                foreach (var zone in ZonesToExport.Keys)
                {
                    var tadata =
                        new XmlExportDatasetDataFromResults(Results, valueTypeName)
                            {
                                IncludeUnitsWithValues = true,
                                IncludeAttributes = true,
                                IncludeHiddenValues = IncludeHiddenValues,
                                DataType = dataType
                            };
                    // Factors are added before the zone is set, matching the order used for the
                    // IUPAC data.
                    AddFactors(tadata);
                    // Segment numbers are one based: zone 0 is written as segment 1. The cast to
                    // sbyte wraps for zones of 127 or more.
                    tadata.SegmentNumber = (sbyte)(zone + 1);
                    // Each dataset gets a dictionary holding only its own zone, so segments do not
                    // repeat each other's data.
                    tadata.ZonesToExport = new Dictionary<int, List<Guid>> { { zone, ZonesToExport[zone] } };
                    data.Add(tadata);
                }
            }

            // Null rather than an empty array when nothing was created.
            return data.Count > 0 ? data.ToArray() : null;
        }

        /// <summary>
        /// Provides the serial number for the connected analyzer
        /// </summary>
        /// <returns>A representative serial number, possibly unknown (&quot;unknown&quot;).</returns>
        protected override string GetSerialNumber()
        {
            if (
                (this.ThermalResults != null) &&
                (this.ThermalResults.DatafileInfo != null))
            {
                return this.ThermalResults.DatafileInfo.InstrumentSerialNo;
            }

            // Null is returned when there is no thermal results file or no datafile info.
            return null;
        }

        /// <summary>
        /// Provides the software version for the connected analyzer
        /// </summary>
        /// <returns>A representative software version, possibly unknown (&quot;unknown&quot;).</returns>
        protected override string GetSoftwareVersion()
        {
            return null;
        }

        /// <summary>
        /// Gets the atmosphere name and an atmosphere type.
        /// </summary>
        /// <param name="atmosphereType">The atmosphere type</param>
        /// <returns>The atmosphere name</returns>
        protected virtual string GetAtmosphere(out AtmosphereType atmosphereType)
        {
            var atmosphere = string.Empty;
            // Air is the fallback type whenever the gas cannot be found.
            atmosphereType = AtmosphereType.Air;

            if ((this.ThermalResults != null) && (this.ThermalResults.DatafileInfo != null))
            {
                var info = this.ThermalResults.DatafileInfo.Preferences;
                if (info != null)
                {
                    try
                    {
                        // The last part of the gas selector names a second field, e.g. selection
                        // "X.Gas1" makes the code read the field "Gas1Type".
                        var parts = this.GetSelectionParts("GasSelector", info);
                        if ((parts != null) && (parts.Length != 0))
                        {
                            var atmos = this.GetSelection(parts[parts.Length - 1] + "Type", info);
                            if (!string.IsNullOrEmpty(atmos))
                            {
                                atmosphereType = this.GetAtmosphereFromGasType(atmos);
                                atmosphere = this.GetTextForDisplay(atmos);
                            }
                        }
                    }
                    catch (MissingFieldException)
                    {
                    }
                }
            }

            return atmosphere;
        }

        /// <summary>
        /// Converts a gas type into an atmsphere type
        /// </summary>
        /// <param name="gasType">The gas type</param>
        /// <returns>The atmosphere type</returns>
        protected virtual AtmosphereType GetAtmosphereFromGasType(string gasType)
        {
            var type = AtmosphereType.Air;
            if (!string.IsNullOrEmpty(gasType))
            {
                // Unknown gas names fall back to Air; the match is exact and case sensitive.
                switch (gasType)
                {
                    case "Common.GasType.Argon":
                        type = AtmosphereType.Ar;
                        break;
                    case "Common.GasType.Air":
                        type = AtmosphereType.Air;
                        break;
                    case "Common.GasType.Helium":
                        type = AtmosphereType.He;
                        break;
                    case "Common.GasType.Nitrogen":
                        type = AtmosphereType.N2;
                        break;
                    case "Common.GasType.Oxygen":
                        type = AtmosphereType.O2;
                        break;
                }
            }

            return type;
        }
        #endregion
    }
}
