/*
 * Holds an ordered list of report block definitions and serializes it as one record under its own
 * type id and version. Write hands FastWriteContent to the writer, which writes each block as its
 * own entity and links it to the list's entity. Read checks the record header, then
 * FastReadContent clears the list and rebuilds it, choosing each block's concrete type through
 * FactoryMethod from the type id at the head of that block's record. Reading uses services
 * resolved from the Unity container, so only an instance built with the container constructor can
 * read.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Unity;
using CalroVex.Common.ReportViews.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using System.Collections;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.ReportViews.Properties;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.CommonComponents.General.FastSerialization;


namespace CalroVex.Common.ReportViews.Classes.Blocks
{
    public class BlockDefinitions<TEnum> : List<IBlockDefinition<TEnum>>, IBlockDefinitions<TEnum>
        where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        #region Public Constructors

        /// <summary>
        /// A null container throws ArgumentNullException; otherwise the three services are resolved
        /// once here and reused by every later read.
        /// </summary>
        public BlockDefinitions(IUnityContainer container)
        {
            Container = container ?? throw new ArgumentNullException();
            Notifier = Container.Resolve<INotifyable2>();
            ReportNotificationIds = Container.Resolve<IReportNotificationIds>();
            FastSerializationHelperFactory = Container.Resolve<IFastSerializationHelperFactory>();
        }

        /// <summary>
        /// Resolves no services, so Read and FactoryMethod cannot run on an instance built this
        /// way, or with the next constructor; writing does not need them.
        /// </summary>
        public BlockDefinitions()
        {
        }

        public BlockDefinitions(IEnumerable<IBlockDefinition<TEnum>> blocks) : base(blocks) { }

        #endregion Public Constructors

        #region Public Properties

        public bool DoRemoveFromReport
        {
            get;
            set;
        }

        #endregion Public Properties

        #region Public Methods

        public bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            // A null helper makes Read return false and leaves the list unchanged.
            IFastSerializationReadHelper2 readHelper = FastSerializationHelperFactory.CreateFastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            if (readHelper == null)
                return false;

            byte formatVersion;
            int contentPosition;
            // Only PreRead's success is used; the format version and content position it returns
            // are ignored here.
            bool readSuccessful = readHelper.PreRead(out formatVersion, out contentPosition);

            if (readSuccessful)
            {
                readSuccessful = FastReadContent(reader, log, o);
                // PostRead runs whenever PreRead succeeded, even if reading the content failed.
                readHelper.PostRead();
            }

            return readSuccessful;
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // Read checks this same type id and version when loading.
            return writer.WriteObject(context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }
        #endregion Public Methods

            #region Private Fields

        private IUnityContainer Container
        {
            get;
        }
        private INotifyable2 Notifier
        {
            get;
        }
        private IReportNotificationIds ReportNotificationIds
        {
            get;
        }

            #endregion Private Fields

        #region Protected Properties

        protected IFastSerializationHelperFactory FastSerializationHelperFactory
        {
            get;
        }

        #endregion Protected Properties

            #region Private Properties

        private short ObjectTypeId => 9233;

        private byte Version => 1;        

            #endregion Private Properties

        #region Private Methods

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The count exists only in the legacy layout, where FastReadContent reads it with
            // ReadInt32 before the blocks.
            int count = Count;

            writer.WriteLegacyFormatOnly(count);

            for (int i = 0; i < count; i++)
            {
                // Each block must implement IWritable or the cast throws InvalidCastException.
                var blockEntityId = ((IWritable)this[i]).Write(writer, context);

                // The position is stored only for the entity/attribute/value format, so the list order is kept,
                // for example 0, 1, 2 for three blocks.
                writer.WriteField(blockEntityId.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                writer.WriteField(entityId, Fields.BlockDefinition, blockEntityId);
            }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            bool success = true;
            // Clearing first makes a read replace earlier contents; blocks read before a later
            // failure stay in the list.
            Clear();

            // A count of zero or below reads nothing and returns true with an empty list.
            int count = reader.ReadInt32();

            if (count > 0)
            {
                for (int j = 0; j < count; j++)
                {
                    var helper = FastSerializationHelperFactory.CreateFastSerializationHelper();
                    if (helper == null)
                    {
                        return false;
                    }

                    short objectTypeId = helper.PeekObjectTypeId(reader);

                    IBlockDefinition<TEnum> blockDefinition = FactoryMethod(objectTypeId);
                    if (blockDefinition != null)
                    {
                        // Only blocks whose Read returns true are added.
                        success = blockDefinition.Read(reader, log, o);
                        if (success)
                        {
                            Add(blockDefinition);
                        }
                    }
                    else
                    {
                        // An unmapped id, such as the list's own 9233, is reported as an error
                        // notification naming the id, and reading stops with false.
                        string message = string.Format(Resources.NotifyReportCreateBlockDefinitionFailed, objectTypeId);
                        Notifier.NotifyNoDialog(NotificationLevel.Error, ReportNotificationIds.NotifyReportCreateBlockDefinitionFailed, message, null, false);
                        success = false;
                        break;
                    }
                }
            }

            return success;
        }
        /// <summary>
        /// Maps each block type id to a named Unity registration, for example 9232 to
        /// "ReportBlockFieldDefinition"; any other id returns null.
        /// </summary>
        protected IBlockDefinition<TEnum> FactoryMethod(short objectTypeId)
        {
            if (objectTypeId == 9230) return Container.Resolve<IBlockDefinition<TEnum>>("ReportGraphBlock");
            if (objectTypeId == 9231) return Container.Resolve<IBlockDefinition<TEnum>>("ReportBlockTableDefinition");
            if (objectTypeId == 9232) return Container.Resolve<IBlockDefinition<TEnum>>("ReportBlockFieldDefinition");
            if (objectTypeId == 9234) return Container.Resolve<IBlockDefinition<TEnum>>("ReportBlockTableListDefinition");
            if (objectTypeId == 9235) return Container.Resolve<IBlockDefinition<TEnum>>("ReportBlockImageDefinition");
            return null;
        }

        #endregion Private Methods
    }
}
