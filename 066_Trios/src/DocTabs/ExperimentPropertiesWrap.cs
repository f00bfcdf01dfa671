/*
 * Holds an experiment tab's three bar colors, its bar font color and its bar font for a property
 * grid, passes each edit straight to the tab, and saves and loads the same five values in the
 * binary file format. Each displayed setter stores the new value in a field and then calls
 * SetBarColor or SetBarFont on the tab given to the two-argument constructor. Write hands
 * FastWriteContent to a shared object writer, and Read hands FastReadContent to a read helper.
 * Both are keyed by ObjectTypeId and Version. FastReadContent reads the five values in the order
 * FastWriteContent writes them.
 */
using System;
using System.ComponentModel;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Utils;
using CalroVex.Utils.PropertyHandling;
using Color = System.Drawing.Color;
using FontFamily = System.Windows.Media.FontFamily;
using Trios.PropertyConverters;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace Trios.DocTabs
{
    /// <summary>
    /// Wrapper to handle the display of Experiment Properties
    /// </summary>
    [TypeConverterAttribute(typeof(EuphylliaPropertiesTypeConverter))]   
    internal class ExperimentPropertiesWrap : IPropertiesEdit, IVersionable, IWritable, ILegacyFormatReadable
    {
        /// <summary>
        /// Null until the BarFont getter builds the default font. ResetToDefaults and
        /// FastReadContent also replace it with a fresh default.
        /// </summary>
        private CalroVex.Utils.PropertyHandling.FontProperty _barFont = null;
        /// <summary>
        /// Receives every bar color and font change. It is set only by the two-argument
        /// constructor.
        /// </summary>
        private readonly ExperimentTab _experimentTab;

        #region Properties not displayed but required for persisting the settings into a *.TRI file
        [BrowsableAttribute(false)]
        public string ObjectName { get { return Trios.Properties.Resources.ExperimentWrap_ObjectName; } }
        /// <summary>
        /// Version 1 is passed to both the object writer and the read helper, so the two sides see
        /// the same version number.
        /// </summary>
        [BrowsableAttribute(false)]
        public byte Version { get { return 1; } }
        #endregion

        #region Displayed properties
        /// <summary>
        /// These four starting colors are repeated in ResetToDefaults, and the two places need to
        /// stay in step for a reset to restore the initial look.
        /// </summary>
        private CalroVex.CommonComponents.General.TAColor _sampleBarColor = new CalroVex.CommonComponents.General.TAColor(Color.Lavender);
        private CalroVex.CommonComponents.General.TAColor _geometryBarColor = new CalroVex.CommonComponents.General.TAColor(Color.LightSteelBlue);
        private CalroVex.CommonComponents.General.TAColor _procedureBarColor = new CalroVex.CommonComponents.General.TAColor(Color.SteelBlue);
        private CalroVex.CommonComponents.General.TAColor _barFontColor = new CalroVex.CommonComponents.General.TAColor(Color.Black);
        

        /// <summary>
        /// Constructor used to create a properties wrapper out of a document.
        /// </summary>
        /// <param name="docIn">Associated document</param>
        /// <param name="tabIn">The tab associated with the doc</param>
        public ExperimentPropertiesWrap(IUndoableDoc docIn, ExperimentTab tabIn)            
        {
            // Only the tab is kept; docIn is not stored.
            _experimentTab = tabIn;
        }

        public ExperimentPropertiesWrap()
        {
           
        }

        /// <summary>
        /// All five displayed properties share category order 0, and PropertyOrder ranks them 0 to
        /// 4 in the order they are listed here.
        /// </summary>
        [LocalizedCategoryAttribute("Experiment_Category", CategoryOrder = 0)]
        [PropertyOrderAttribute(0)]
        public TAColorProperty SampleBarColor
        {
            get
            {
                // Each call wraps the stored TAColor in a new TAColorProperty.
                return new TAColorProperty(_sampleBarColor);
            }
            set
            {
                // Keeps a new TAColor built from the incoming color, then passes the same color to
                // the tab for the sample bar.
                _sampleBarColor = new CalroVex.CommonComponents.General.TAColor(value.Color);
                _experimentTab.SetBarColor(ExperimentTab.Bars.Sample, value.Color);
            }
        }

        [LocalizedCategoryAttribute("Experiment_Category", CategoryOrder = 0)]
        [PropertyOrderAttribute(1)]
        public TAColorProperty GeometryBarColor
        {
            get
            {
                return new TAColorProperty(_geometryBarColor);
            }
            set
            {
                _geometryBarColor = new CalroVex.CommonComponents.General.TAColor(value.Color);
                _experimentTab.SetBarColor(ExperimentTab.Bars.Geometry, value.Color);
            }
        }

        [LocalizedCategoryAttribute("Experiment_Category", CategoryOrder = 0)]
        [PropertyOrderAttribute(2)]
        public TAColorProperty ProcedureBarColor
        {
            get
            {
                return new TAColorProperty(_procedureBarColor);
            }
            set 
            { 
                _procedureBarColor = new CalroVex.CommonComponents.General.TAColor(value.Color);
                _experimentTab.SetBarColor(ExperimentTab.Bars.Procedure, value.Color);
            }
        }

        [LocalizedCategoryAttribute("Experiment_Category", CategoryOrder = 0)]
        [PropertyOrderAttribute(3)]
        public TAColorProperty BarFontColor
        {
            get
            {
                return new TAColorProperty(_barFontColor);
            }
            set
            {
                _barFontColor = new CalroVex.CommonComponents.General.TAColor(value.Color);
                // Reading BarFont here builds the default font if none exists yet. That way the
                // tab receives the current font name and size together with the new color in one
                // call.
                _experimentTab.SetBarFont(new FontFamily(BarFont.FontName), BarFont.Size, value.Color);
            }
        }

        [LocalizedCategoryAttribute("Experiment_Category", CategoryOrder = 0)]
        [PropertyOrderAttribute(4)]
        public CalroVex.Utils.PropertyHandling.FontProperty BarFont
        {
            get
            {
                if (_barFont == null)
                {
                    // Default font: the system dialog font family at its size plus 4, in regular
                    // style. For example, a dialog font size of 9 gives 13.
                    _barFont = new CalroVex.Utils.PropertyHandling.FontProperty(System.Drawing.SystemFonts.DialogFont.FontFamily.Name, System.Drawing.SystemFonts.DialogFont.Size + 4, 
                            System.Drawing.FontStyle.Regular);
                }
                return _barFont;
            }
            set
            {
                // Null is checked before the field changes, so the getter's lazy default only ever
                // covers the never-set case.
                CheckParameter.ForNull(value);
                _barFont = value;
                // The current font color is read back so the tab gets font family, size and color
                // together.
                _experimentTab.SetBarFont(new FontFamily(_barFont.FontName), _barFont.Size, this.BarFontColor.Color);
            }
        }
        #endregion

        #region IPropertiesEdit (used by model tab to support the Reset Defaults sorcery button

        /// <summary>
        /// Reset the properties to their default values.
        /// </summary>
        public void ResetToDefaults()
        {
            // The fields are reset first, so the tab calls below and the BarFontColor read all use
            // the default values (black for the font).
            _sampleBarColor = new CalroVex.CommonComponents.General.TAColor(Color.Lavender);
            _geometryBarColor = new CalroVex.CommonComponents.General.TAColor(Color.LightSteelBlue);
            _procedureBarColor = new CalroVex.CommonComponents.General.TAColor(Color.SteelBlue);
            _barFontColor = new CalroVex.CommonComponents.General.TAColor(Color.Black);

            _experimentTab.SetBarColor(ExperimentTab.Bars.Sample, _sampleBarColor.Color);
            _experimentTab.SetBarColor(ExperimentTab.Bars.Procedure, _procedureBarColor.Color);
            _experimentTab.SetBarColor(ExperimentTab.Bars.Geometry, _geometryBarColor.Color);

            // Assigned here rather than left null, so the SetBarFont call below can read its name
            // and size.
            _barFont = new CalroVex.Utils.PropertyHandling.FontProperty(System.Drawing.SystemFonts.DialogFont.FontFamily.Name, System.Drawing.SystemFonts.DialogFont.Size + 4,
                    System.Drawing.FontStyle.Regular);
            _experimentTab.SetBarFont(new FontFamily(_barFont.FontName), _barFont.Size, this.BarFontColor.Color);
        }

        #endregion

        #region IWritable Members

        /// <summary>
        /// binary object identification
        /// </summary>
        /// <value>The object type id.</value>
        [BrowsableAttribute(false)]
        public virtual Int16 ObjectTypeId { get { return 11776; } }

        /// <summary>
        /// The Write method to write this fast serializable object into the file the writer encapsulates
        /// </summary>
        /// <param name="writer">Writer to write this object to, allocated by the file</param>
        /// <param name="context">App context from the caller which may be necessary for deciding how to write the file</param>
        /// <param name="entityIdToUse">if not null, then uses this ID if possible to write the top level fast serialization object (not always possible)</param>
        /// <param name="elementKeyword"></param>
        /// <returns>id of the written entity.</returns>
        public virtual EntityId? Write(IWriter writer, Object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // Passes the type id, the version and FastWriteContent as the callback that writes the
            // fields. It returns the id of the written entity.
            return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }

        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, Object o)
        {
            bool success = true;

            // The helper is given the expected type id and version, with FastReadContent as the
            // callback for the body. Its result is returned as is.
            FastSerializationReadHelper helper = new FastSerializationReadHelper(ObjectTypeId, Version, FastReadContent);
            success = helper.Read(reader, log, this);
            return success;
        }

        /// <summary>
        /// Writes our data content to a Layer File.
        /// </summary>
        /// <param name="writer">IWriter interface</param>
        /// <param name="entityId">The entityId relevant to this object.</param>
        /// <param name="context">Context object</param>
        public void FastWriteContent(IWriter writer, EntityId entityId, Object context)
        {
            // Each value below is written as its own entity, and the returned id is stored in the
            // matching legacy field on this object's entity. The order is sample, geometry,
            // procedure, font color, then font.
            EntityId? id;

            // SampleBarColor
            id = _sampleBarColor.Write(writer, context);
            writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.SampleBarColor, id);

            // GeometryBarColor
            id = _geometryBarColor.Write(writer, context);
            writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.GeometryBarColor, id);

            // ProcedureBarColor
            id = _procedureBarColor.Write(writer, context);
            writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.ProcedureBarColor, id);

            // BarFontColor
            id = _barFontColor.Write(writer, context);
            writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.BarFontColor, id);

            //BarFont
            id = BarFont.Write(writer, context);
            writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.BarFont, id);
        }

        public bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            // Each read runs only if every earlier one succeeded. The first failure stops reading
            // and leaves the later fields at their previous values. The first check always passes.
            bool success = true;
            if (success)
            {               
                success = _sampleBarColor.Read(reader, log, o);
            }
            if (success)
            {
                success = _geometryBarColor.Read(reader, log, o);
            }
            if (success)
            {
                success = _procedureBarColor.Read(reader, log, o);
            }
            if (success)
            {
                success = _barFontColor.Read(reader, log, o);
            }
            if (success)
            {
                // The font field is replaced with a new default before reading, so BarFont.Read
                // works on that new object rather than on an earlier font instance.
                _barFont = new CalroVex.Utils.PropertyHandling.FontProperty(System.Drawing.SystemFonts.DialogFont.FontFamily.Name,
                        System.Drawing.SystemFonts.DialogFont.Size + 4, System.Drawing.FontStyle.Regular);
                success = BarFont.Read(reader, log, o);
            }

            // Values read here update only the fields; this method makes no SetBarColor or
            // SetBarFont call on the tab.
            return success;
        }
        #endregion
    }
}
