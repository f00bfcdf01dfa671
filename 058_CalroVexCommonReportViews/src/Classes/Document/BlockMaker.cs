/*
 * Builds block definitions that record where report content sits in a TX Text Control document:
 * tables, table lists, text fields and images. Every collaborator is resolved from the Unity
 * container in the constructor, some through the named registrations "Front", "Tables" and
 * "Images". Table definitions come from walking the shared report context dictionary, which maps
 * table id to block, under a lock. Each block's adapter is turned into a definition by
 * BlockFactoryMethod and given its subtext range. Table-list definitions then collect their member
 * tables' ids through FindBlockForAdapter. Field and image definitions are read from the "Front"
 * text rather than from a text passed in.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.ReportViews.Interfaces;
using Unity;
using TXTextControl;

namespace CalroVex.Common.ReportViews.Classes.Document
{
    /// <summary>
    /// TEnum types the produced definitions; S appears only in the report context type resolved
    /// from the container.
    /// </summary>
    internal class BlockMaker<TEnum, S> : IBlockMaker<TEnum>
        where TEnum : struct, IComparable, IFormattable, IConvertible
        where S : struct, IComparable, IFormattable, IConvertible
    {
        private IUnityContainer Container { get; }
        private IReportContext<TEnum, S> ReportContext { get; }
        private ISubTextManipulator SubTextManipulator { get; }
        private ICommonText Front { get; }
        private ITextControlFieldsHelper TextControlFieldsHelper { get; }
        private ITextControlIdHelper TextControlTablesHelper { get; }
        private ITextControlIdHelper TextControlImagesHelper { get; }

        public BlockMaker(IUnityContainer container)
        {
            // A null container throws here, before any resolution is attempted.
            Container = container ?? throw new ArgumentNullException();
            ReportContext = Container.Resolve<IReportContext<TEnum, S>>();
            SubTextManipulator = Container.Resolve<ISubTextManipulator>();
            // Field and image definitions are always read from this named text, not from the text
            // given to GetTableBlockDefinitions.
            Front = Container.Resolve<ICommonText>("Front");
            TextControlFieldsHelper = Container.Resolve<ITextControlFieldsHelper>();
            // Two registrations of the same helper interface are told apart by name; here both are
            // used only for their DumpIds calls.
            TextControlTablesHelper = Container.Resolve<ITextControlIdHelper>("Tables");
            TextControlImagesHelper = Container.Resolve<ITextControlIdHelper>("Images");
        }

        /// <summary>
        /// Returns an empty collection when the text is not IFormattedText. Otherwise a dictionary
        /// key yields a definition only if the text holds a table with that id and the block's
        /// adapter is one of the four kinds BlockFactoryMethod handles.
        /// </summary>
        public virtual IBlockDefinitions<TEnum> GetTableBlockDefinitions(ICommonText txCommon)
        {
            var retVal = Container.Resolve<IBlockDefinitions<TEnum>>();
            var formatted = txCommon as IFormattedText;

            if (formatted == null)
            {
                return retVal;
            }

            TextControlTablesHelper.DumpIds(formatted, "GetTableBlockDefinitions");

            // Locks the dictionary object itself, the same object FindBlockForAdapter locks, so
            // the two walks never run at the same time.
            lock (ReportContext.Dictionary)
            {
                foreach (var key in ReportContext.Dictionary.Keys)
                {
                    var block = ReportContext.Dictionary[key];

                    // The dictionary key doubles as the table id looked up in the text.
                    var table = formatted.Tables.GetItem(key);

                    if (table != null)
                    {
                        var definition = BlockFactoryMethod(block.Source);

                        if (definition != null)
                        {
                            var subTextPart = SubTextManipulator.FindSubTextPart(txCommon, table.ID);

                            // With no subtext part found, SubTextStart and SubTextLength keep
                            // whatever values the resolved definition started with.
                            if (subTextPart != null)
                            {
                                definition.SubTextStart = subTextPart.Start;
                                definition.SubTextLength = subTextPart.Length;
                            }

                            definition.Id = table.ID;
                            retVal.Add(definition);
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Table lists with no tables are skipped. A member adapter is added only if it is found in
        /// the context dictionary, so a list with CountTables 3 whose second adapter has no block
        /// gets two ids.
        /// </summary>
        public virtual IBlockDefinitions<TEnum> GetTableListBlockDefinitions(IBlockDefinitions<TEnum> tableBlockDefinitions, ICommonText txCommon)
        {
            var retVal = Container.Resolve<IBlockDefinitions<TEnum>>();

            foreach (var tableList in ReportContext.TableLists)
            {
                if (tableList.Source.CountTables > 0)
                {
                    // The CreateBlock overload is picked by the compile-time type of Source.
                    var tableListDefinition = CreateBlock(tableList.Source);

                    if (tableListDefinition != null)
                    {
                        foreach (var adapter in tableList.Source)
                        {
                            // tableId receives the dictionary key of the matching block, or 0 when
                            // none matches.
                            var block = FindBlockForAdapter(adapter, out var tableId);

                            if (block != null)
                            {
                                tableListDefinition.Add(tableId);
                            }
                        }

                        var range = SubTextManipulator.FindSubTextPartTableList(txCommon, tableList.Id);

                        if (range != null)
                        {
                            tableListDefinition.SubTextStart = range.Start;
                            tableListDefinition.SubTextLength = range.Length;
                        }

                        tableListDefinition.Id = tableList.Id;
                        retVal.Add(tableListDefinition);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// For each dictionary id, scans Front's text parts in order and records the position of
        /// the first part holding a field with that id. For example, a field found only in the
        /// third part gets TextPartIndex 2. Ids found in no part produce no definition.
        /// </summary>
        public virtual IBlockDefinitions<T> GetTextFieldBlockDefinitions<T>(IDictionary<int, IFieldBlock<T>> dictionary) where T : struct, IComparable, IFormattable, IConvertible
        {
            var blockFront = Front;
            var front = blockFront as IFormattedText;
            TextControlFieldsHelper.DumpIds(front, "GetTextFieldBlockDefinitions");
            var retVal = Container.Resolve<IBlockDefinitions<T>>();

            foreach (var id in dictionary.Keys)
            {
                var index = 0;

                // The foreach casts every part to IFormattedText and throws InvalidCastException
                // on a part that is not one.
                foreach (IFormattedText part in blockFront.TextParts)
                {
                    var field = part.TextFields.GetItem(id);

                    if (field == null)
                    {
                        // Counts only the parts skipped, so index equals the zero-based position
                        // of the part where the field is found.
                        ++index;
                        continue;
                    }

                    var resolvedBlock = dictionary[id];
                    var definition = Container.Resolve<IFieldBlock<T>>();
                    // Only Source is copied from the dictionary entry; the ids below are read back
                    // from that source, while ElementType comes from the entry.
                    definition.Source = resolvedBlock.Source;

                    if (definition == null)
                    {
                        break;
                    }

                    definition.ViewId = definition.Source.ViewId;
                    definition.ElementType = resolvedBlock.ElementType;
                    definition.Id = field.ID;
                    definition.TextPartIndex = index;
                    definition.AdditionalId = definition.Source.AdditionalId;
                    definition.ValueIndex = definition.Source.ValueIndex;
                    definition.ValueId = definition.Source.ValueId;
                    retVal.Add(definition);
                    // Stops at the first matching part, so each id yields at most one definition
                    // even if the field id recurs in later parts.
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// One image block per image in the "Front" text, holding the image's id and scaling so the
        /// scaling can be restored when the report is loaded.
        /// </summary>
        public virtual IBlockDefinitions<TEnum> GetImageDefinitions()
        {
            // Returns an empty collection when Front is not IFormattedText.
            var retVal = Container.Resolve<IBlockDefinitions<TEnum>>();
            var front = Front as IFormattedText;

            if (front == null)
            {
                return retVal;
            }

            TextControlImagesHelper.DumpIds(front, "GetImageDefinitions");

            foreach (Image image in front.Images)
            {
                // Resolves a fresh definition per image through a named registration; if the
                // result is not an image definition, that image is skipped without error.
                if (Container.Resolve<IBlockDefinition<TEnum>>("ReportBlockImageDefinition") is IImageBlockDefinition<TEnum> definition)
                {
                    definition.Id = image.ID;
                    definition.HorizontalScaling = image.HorizontalScaling;
                    definition.VerticalScaling = image.VerticalScaling;
                    retVal.Add(definition);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Linear search comparing adapters by reference, since interface operands use reference
        /// equality. Returns the first match in dictionary enumeration order, or null with tableId
        /// 0 when none matches.
        /// </summary>
        public IBlock<TEnum> FindBlockForAdapter(ITableAdapter<TEnum> adapter, out int tableId)
        {
            IBlock<TEnum> retVal = null;
            tableId = 0;

            lock (ReportContext.Dictionary)
            {
                foreach (var key in ReportContext.Dictionary.Keys)
                {
                    var block = ReportContext.Dictionary[key];

                    if (block.Source == adapter)
                    {
                        tableId = key;
                        retVal = block;
                        break;
                    }
                }
            }

            return retVal;
        }

        #region Definition Factory Methods

        private IBlockDefinition<TEnum> CreateBlock(IGraphAdapter<TEnum> adapter)
        {
            // A graph definition carries only the view id and element type; its position comes
            // from the Id set by the caller.
            IBlockDefinition<TEnum> retVal = Container.Resolve<IBlockDefinition<TEnum>>("ReportBlockGraphDefinition");
            retVal.ViewId = adapter.ViewId;
            retVal.ElementType = adapter.ElementType;
            return retVal;
        }

        private IBlockDefinition<TEnum> CreateBlock(IFieldAdapter<TEnum> adapter)
        {
            var retVal = Container.Resolve<IFieldBlock<TEnum>>();
            retVal.ViewId = adapter.ViewId;
            retVal.ValueIndex = adapter.ValueIndex;
            retVal.ValueId = adapter.ValueId;
            retVal.AdditionalId = adapter.AdditionalId;
            retVal.ElementType = adapter.ElementType;
            return retVal;
        }

        private IBlockDefinition<TEnum> CreateBlock(ITableAdapter<TEnum> adapter)
        {
            // A table block also carries the adapter's column names, header flag, row range and
            // view settings, so the table's content selection is kept with its position.
            var retVal = Container.Resolve<IBlock<TEnum>>();

            retVal.ViewId = adapter.ViewId;
            retVal.Columns = adapter.ColumnNames;
            retVal.IncludeTableHeader = adapter.IncludeTableHeader;
            retVal.StartRow = adapter.StartRow;
            retVal.EndRow = adapter.EndRow;
            retVal.ElementType = adapter.ElementType;
            retVal.ParentElementType = adapter.ParentElementType;
            retVal.AdditionalId = adapter.AdditionalId;
            retVal.OptionalIndex = adapter.OptionalIndex;
            retVal.ViewSettings = adapter.ViewSettings;
            return retVal;
        }

        private ITableListBlock<TEnum> CreateBlock(ITableCollectionAdapter<TEnum> adapter)
        {
            var retVal = Container.Resolve<ITableListBlock<TEnum>>();
            retVal.ViewId = adapter.ViewId;
            retVal.ElementType = adapter.ElementType;
            return retVal;
        }
        #endregion

        /// <summary>
        /// The checks run graph, field, table, collection in that order, so an adapter implementing
        /// several interfaces gets the first matching kind. Null or any other adapter returns null.
        /// </summary>
        public IBlockDefinition<TEnum> BlockFactoryMethod(IReportAdapter adapter)
        {
            if (adapter is IGraphAdapter<TEnum>)
            {
                return CreateBlock(adapter as IGraphAdapter<TEnum>);
            }
            else if (adapter is IFieldAdapter<TEnum>)
            {
                return CreateBlock(adapter as IFieldAdapter<TEnum>);
            }
            else if (adapter is ITableAdapter<TEnum>)
            {
                return CreateBlock(adapter as ITableAdapter<TEnum>);
            }
            else if(adapter is ITableCollectionAdapter<TEnum>)
            {
	            return CreateBlock(adapter as ITableCollectionAdapter<TEnum>);
            }

            return null;
        }
    }
}
