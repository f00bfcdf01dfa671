/*
 * Holds the data part of a report's settings and serializes it as object type 9227, version 2. The
 * data is the block definitions, the views that belong to the report (ReportViewsOnly) and a wider
 * list of views (AllViews). Write passes FastWriteContent to Functions.WriteObject, which writes
 * ReportViewsOnly, then Blocks, then AllViews. Read checks the header with
 * FastSerializationReadHelper2 and reads the same three parts in the same order, so the two
 * methods must change together. AdjustZoneIds remaps the zone id of spreadsheet table blocks from
 * one id list to another by position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.ReportViews.Classes;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Other;
using CalroVex.Utils;
using Trios.Reports.Classes.Factory;
using Trios.Reports.Classes.ViewSupport;
using Trios.Reports.Enums;
using Trios.Spreadsheet;

namespace Trios.Reports.Classes.Settings
{
    public class ReportDataSettings : AppViewSettingsChunkBase, IViewSettingsProvider
    {
        private IBlockDefinitions<ElementType> _blocks;
        private ViewsAndTypes _reportViewsOnly = new ViewsAndTypes();
        private ViewsAndTypes _allViews = new ViewsAndTypes();

        public ReportDataSettings()
        {
            //create the blocks manually otherwise the default factory will need as parameter.
            var reportFactory = new PublicFactory<ElementType, ReportElementType, PreviewGraphControl, GraphPresentationLoadInformation>();
            var fastSerializationHelper = new FastSerializationHelperFactory();
            // Resolves the block definitions from a factory typed for report elements, passing
            // this object and a new serialization helper factory, so the blocks exist from
            // construction and Blocks is never null.
            _blocks = reportFactory.Resolve<IBlockDefinitions<ElementType>>(this, fastSerializationHelper);

            Blocks_DoRemoveFromReport = false;
        }

        public bool Blocks_DoRemoveFromReport { get; set; }

        public ViewsAndTypes ReportViewsOnly
        {
            get
            {
                return _reportViewsOnly;
            }
            set
            {
                // Both view lists start non-null and their setters reject null, so
                // FastWriteContent and FastReadContent can call Write and Read on them without
                // checks.
                CheckParameter.ForNull(value, "The Views cannot be set to a null.");
                _reportViewsOnly = value;
            }
        }

        public ViewsAndTypes AllViews
        {
            get
            {
                return _allViews;
            }
            set
            {
                CheckParameter.ForNull(value, "The Views cannot be set to a null.");
                _allViews = value;
            }
        }

        public IBlockDefinitions<ElementType> Blocks
        {
            get
            {
                return _blocks;
            }
            set
            {
                CheckParameter.ForNull(value, "The Blocks cannot be set to a null.");
                _blocks = value;
            }
        }

        // This is the id list stored when the template save.
        public List<Guid> OriginalModelIds { get; set; }

        //This is the list of new guids generated from the creation of a project from a template
        public List<Guid> NewModelIds { get; set; }

        /// <summary>
        /// Builds a new view-settings object for the given object type id through
        /// TriosAppViewFactory on every call; nothing is cached or stored here.
        /// </summary>
        public object RequestViewSettings(short objectTypeId)
        {
            var triosAppViewSettings = new TriosAppViewFactory().CreateViewSettings(objectTypeId);
            return triosAppViewSettings;
        }

        #region IWriteable
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Read and Write both lock Key, so a read and a write on the same instance cannot
            // interleave.
            lock (Key)
            {
                var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte version;
                int id;
                // PreRead reports whether the header matched and yields the version stored in the
                // stream; FastReadContent gets that stored version, not the class constant, and
                // PostRead runs only after a successful PreRead.
                var read = helper.PreRead(out version, out id);

                if (read)
                {
                    read = FastReadContent(reader, version, log, o);
                    helper.PostRead();
                }

                return read;
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            lock (Key)
            {
                var entityId = Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
                return entityId;
            }
        }
        #endregion IWriteable

        /// <summary>
        /// Write and Read both pass this id to the serialization helpers, so a stream written with
        /// one value can only be read back with the same value.
        /// </summary>
        private short ObjectTypeId
        {
            get
            {
                return 9227;
            }
        }

        /// <summary>
        /// Streams at version 2 carry AllViews after Blocks; version 1 streams end after Blocks,
        /// which FastReadContent handles by clearing AllViews.
        /// </summary>
        private byte Version
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// The write order ReportViewsOnly, Blocks, AllViews is the order FastReadContent reads
        /// back; changing one without the other shifts every later field.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            var reportViewsOnlyEntityId = ReportViewsOnly.Write(writer, context);
            writer.WriteField<Immutable2.Field<long>>(entityId, Fields.ReportViewsOnly, reportViewsOnlyEntityId);

            var blocksEntityId = Blocks.Write(writer, context);
            writer.WriteField<Immutable2.Field<long>>(entityId, Fields.Blocks, blocksEntityId);

            //write all views
            AllViews.Write(writer, context);
        }

        /// <summary>
        /// Each part is read only if the previous one succeeded, so the first failure stops the
        /// rest and is returned as false.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, byte thisVersion, IFastSerializationLog log, object o)
        {
            var succeeded = ReportViewsOnly.Read(reader, log, o);
            if(succeeded)
            {
                succeeded = Blocks.Read(reader, log, o);
            }

            if(succeeded)
            {
                if(thisVersion > 1)
                {
                    succeeded = AllViews.Read(reader, log, o);
                }
                else
                {
                    // Example: a version 1 stream reads ReportViewsOnly and Blocks, then empties
                    // AllViews so no views from an earlier state stay behind.
                    AllViews.Clear();
                }
            }

            return succeeded;
        }

        /// <summary>
        /// The two lists are parallel: the zone at oldZoneIds[i] becomes newZoneIds[i]. Only table
        /// blocks of element type Spreadsheet whose view settings are SpreadsheetViewSettings are
        /// touched. Example: old [A, B], new [C, D]; a block with zone B gets D, and a block with
        /// zone E keeps E.
        /// </summary>
        public void AdjustZoneIds(List<Guid> oldZoneIds, List<Guid> newZoneIds, bool refreshPhysicalView = true)
        {
            foreach(var block in Blocks)
            {
                var tableBlock = block as ITableBlockDefinition<ElementType>;

                if(tableBlock != null)
                {
                    if(tableBlock.ViewSettings != null && tableBlock.ElementType == ElementType.Spreadsheet)
                    {
                        if(tableBlock.ViewSettings is SpreadsheetViewSettings spreadsheetViewSettings)
                        {
                            // IndexOf returns the first match, so if an id appears twice in
                            // oldZoneIds, the earlier position decides; newZoneIds needs at least
                            // index + 1 entries.
                            var index = oldZoneIds.IndexOf(spreadsheetViewSettings.ZoneId);
                            if(!(index < 0))
                            {
                                spreadsheetViewSettings.ZoneId = newZoneIds[index];
                            }
                        }
                    }
                }
            }
        }
    }
}
