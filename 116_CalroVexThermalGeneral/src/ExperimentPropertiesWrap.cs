/*
 * Exposes the experiment tab's bar appearance (sample and procedure bar colors, bar font and bar
 * font color) as property-grid properties and persists them. Setters never write the fields
 * directly. Each one builds an undo command over experimentTab, subscribes OnValueChanged to it
 * and passes it to doc.Do. When the command raises ValueChanged, OnValueChanged reads the tab's
 * colors and font back into the cached fields, so those fields mirror the tab after each change.
 * Write and Read persist the four values through FastWriteContent and FastReadContent, which must
 * keep the same field order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

using CalroVex.Common.General.EAVDataFormat;
using FontStyle = System.Drawing.FontStyle;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.Utils.PropertyHandling;

namespace CalroVex.ThermalGeneral
{
    [TypeConverter(typeof(ThermalPropertiesTypeConverter))]
    public class ExperimentPropertiesWrap 
        : IPropertiesEdit, 
        IVersionable,
        IWritable,
        ILegacyFormatReadable
    {
        /// <summary>
        /// Null until the BarFont getter, OnValueChanged, ResetToDefaults or FastReadContent
        /// assigns it; other members read it through BarFont so the dialog-font default is filled
        /// in lazily.
        /// </summary>
        private FontProperty barFont;
        /// <summary>
        /// These initial colors are the same ones ResetToDefaults restores.
        /// </summary>
        private TAColor sampleBarColor = new TAColor(Color.Lavender);
        private TAColor procedureBarColor = new TAColor(Color.SteelBlue);
        private TAColor barFontColor = new TAColor(Color.Black);

        /// <summary>
        /// Both stay null when the parameterless constructor is used; the setters, OnValueChanged
        /// and ResetToDefaults dereference them.
        /// </summary>
        private readonly ThermalRunTab experimentTab;
        private readonly IUndoableDoc doc;

        /// <summary>
        /// Exposed as Version for Write and passed straight to the read helper in Read.
        /// </summary>
        private const int version = 1;

        [Browsable(false)]
        public string ObjectName
        {
            get { return Resources.ExperimentWrap_ObjectName; }
        }

        [PropertyOrder(0)]
        [LocalizedCategory("Experiment_Category", CategoryOrder = 0)]
        public TAColorProperty SampleBarColor
        {
            // A new TAColorProperty is returned on each call, so editing the returned object
            // leaves the cached field untouched; changes must go through the setter.
            get
            {
                return new TAColorProperty(sampleBarColor.Color);
            }
            set
            {
                TAColor newColor = new TAColor(value.Color);
                // The current field is the command's before value; the field itself is replaced
                // only when the command raises ValueChanged and OnValueChanged reads the tab back.
                var cmd = new ThermalBarColorUndoRedoCommand(Resources.ExperimentPropertiesWrap_SampleBarColor_Sample_Bar_Color, experimentTab,
                                              sampleBarColor, newColor, ThermalRunTab.Bars.Sample);
                // Subscribed before doc.Do so that any ValueChanged raised while the command runs
                // reaches OnValueChanged.
                cmd.ValueChanged += OnValueChanged;
                doc.Do(cmd);
            }
        }

        [PropertyOrder(2)]
        [LocalizedCategory("Experiment_Category", CategoryOrder = 0)]
        public TAColorProperty ProcedureBarColor
        {
            get
            {
                return new TAColorProperty(procedureBarColor.Color);
            }
            set
            {
                TAColor newColor = new TAColor(value.Color);
                var cmd = new ThermalBarColorUndoRedoCommand(Resources.ExperimentPropertiesWrap_ProcedureBarColor_Procedure_Bar_Color, experimentTab,
                                              procedureBarColor, newColor, ThermalRunTab.Bars.Procedure);
                cmd.ValueChanged += OnValueChanged;
                doc.Do(cmd);
            }
        }

        [PropertyOrder(3)]
        [LocalizedCategory("Experiment_Category", CategoryOrder = 0)]
        public TAColorProperty BarFontColor
        {
            get
            {
                return new TAColorProperty(barFontColor.Color);
            }
            set
            {
                // Only the color changes: the current BarFont name and size are passed as both the
                // after and the before font, and the before color is the cached barFontColor.
                var cmd = new ThermalFontUndoRedoCommand(Resources.ExperimentPropertiesWrap_BarFontColor_Bar_Font_Color, experimentTab, 
                                              BarFont.FontName, BarFont.Size, value.Color, BarFont.FontName, BarFont.Size, barFontColor.Color);
                cmd.ValueChanged += OnValueChanged;
                doc.Do(cmd);
            }
        }

        /// <summary>
        /// Refreshes all four cached values from experimentTab rather than only the one that
        /// changed, so one handler serves both command types, then notifies the tab with
        /// OnPropertiesChanged(null).
        /// </summary>
        void OnValueChanged(object sender, EventArgs e)
        {
            Color c; Color p;
            experimentTab.GetBarColors(out c, out p);
            sampleBarColor = new TAColor(c);
            procedureBarColor = new TAColor(p);

            string font; double size; Color color;
            experimentTab.GetBarFont(out font, out size, out color);
            // The tab reports the size as a double and FontProperty takes a float, so the cast
            // narrows it.
            barFont = new FontProperty(font, (float) size);
            barFontColor = new TAColor(color);

            experimentTab.OnPropertiesChanged(null);

        }

        [PropertyOrder(4)]
        [LocalizedCategory("Experiment_Category", CategoryOrder = 0)]
        public FontProperty BarFont
        {
            get
            {
                // Defaults to the system dialog font's family and size in regular style, and
                // stores that value so later reads return the same instance.
                return barFont ?? (barFont = new FontProperty(SystemFonts.DialogFont.FontFamily.Name,
                                                              SystemFonts.DialogFont.Size,
                                                              FontStyle.Regular));
            }
            set
            {
                // value is checked before its FontName and Size are read for the command.
                CheckParameter.ForNull(value, null);
                // The new name and size come from value while the color stays the current
                // BarFontColor; the before arguments are the current BarFont and color.
                var cmd = new ThermalFontUndoRedoCommand(Resources.ExperimentPropertiesWrap_BarFont_Bar_Font_Change, experimentTab,
                                              value.FontName, value.Size, BarFontColor.Color, BarFont.FontName, BarFont.Size,
                                              BarFontColor.Color);
                cmd.ValueChanged += OnValueChanged;
                doc.Do(cmd);
            }
        }

        /// <summary>
        /// Restores the default colors and dialog font by writing the fields and the tab directly,
        /// without building an undo command or calling doc.Do.
        /// </summary>
        public void ResetToDefaults()
        {

            sampleBarColor = new TAColor(Color.Lavender);
            procedureBarColor = new TAColor(Color.SteelBlue);
            barFontColor = new TAColor(Color.Black);

            experimentTab.SetBarColor(ThermalRunTab.Bars.Sample, sampleBarColor.Color, true);
            experimentTab.SetBarColor(ThermalRunTab.Bars.Procedure, procedureBarColor.Color, true);

            barFont = new FontProperty(SystemFonts.DialogFont.FontFamily.Name,
                                       SystemFonts.DialogFont.Size,
                                       FontStyle.Regular);
            // BarFontColor here reads the barFontColor that was just reset to black.
            experimentTab.SetBarFont(barFont.FontName, barFont.Size, BarFontColor.Color, true);
        
        }

        public ExperimentPropertiesWrap(IUndoableDoc docIn, ThermalRunTab tabIn)
        {
            this.doc = docIn;
            // ObjectCount is static and shared by all instances; both constructors increment it
            // and nothing here decrements it.
            ObjectCount++;
            this.experimentTab = tabIn;
        }


        /// <summary>
        /// Leaves doc and experimentTab null, so only the getters and the serialization members can
        /// be used on such an instance.
        /// </summary>
        public ExperimentPropertiesWrap()
        {
            ObjectCount++;

        }

        #region IVersionable Implementation

        [Browsable(false)]
        public byte Version
        {
            get
            {
                return version;
            }
        }
        #endregion

        #region IWritable Members
        [Browsable(false)]
        public virtual short ObjectTypeId
        {
            get
            {
                // The type identifier is handed to Functions.WriteObject in Write and to the read
                // helper in Read.
                return 11776;
            }
        }

        public static int ObjectCount { get; set; }

        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {

            // Functions.WriteObject receives the type id, the version and FastWriteContent as the
            // callback that writes the fields; its result is returned unchanged.
            return Functions.WriteObject(writer, context, entityIdToUse,
                ObjectTypeId, Version,
                FastWriteContent);
        }
        #endregion

        #region ILegacyFormatReadable Members

        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The helper gets the same type id and version that Write uses, plus FastReadContent
            // to read the fields, and this is passed as the target.
            FastSerializationReadHelper readHelper = new FastSerializationReadHelper(ObjectTypeId, version, FastReadContent);
            bool ok = readHelper.Read(reader, log, this);

            return ok;
        }
        #endregion

        #region Private Routines

        public void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            EntityId? id;
            // Each value is written as its own entity and its id is stored in a field of this
            // entity; the order here must match FastReadContent.
            id = sampleBarColor.Write(writer, context);
            writer.WriteField(entityId, Fields.SampleBarColor, id);
            id = procedureBarColor.Write(writer, context);
            writer.WriteField(entityId, Fields.ProcedureBarColor, id);
            id = barFontColor.Write(writer, context);
            writer.WriteField(entityId, Fields.BarFontColor, id);
            // Goes through BarFont so that an unset font is written as the dialog-font default.
            id = BarFont.Write(writer, context);
            writer.WriteField(entityId, Fields.BarFont, id);

        }

 

        public bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            // Reads in write order and stops at the first failure, returning false without reading
            // the rest; values read before the failure have already been overwritten.
            bool ok = sampleBarColor.Read(reader, log, o);
            if (ok)
                ok = procedureBarColor.Read(reader, log, o);
            if (ok)
                ok = barFontColor.Read(reader, log, o);
            if (ok)
            {
                // barFont is replaced with a new FontProperty before reading so Read fills a fresh
                // instance, seeded with the dialog font family at its size plus 4.
                barFont = new FontProperty(SystemFonts.DialogFont.FontFamily.Name,
                                              SystemFonts.DialogFont.Size+4,
                                              FontStyle.Regular);
                ok = barFont.Read(reader, log, o);

            }
            return ok;
        }
        #endregion
    }
}
