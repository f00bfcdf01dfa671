using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Axis {
    /// <summary>
    /// This class provides an editor for the displayed variables on an 
    /// axis. It wraps the <see cref="AxisDefinition.DisplayedVariables"/> property,
    /// which is a complex type that can not be directly presented in a property 
    /// grid.
    /// </summary>
    public class AxisVariablesWrapper : IWritable, ILegacyFormatReadable, IVersionable, IGraphObjectUndo {
        #region Construction

        /// <summary>
        /// Creates an instance of the class with a reference to the given
        /// axis.
        /// </summary>
        public AxisVariablesWrapper(AxisDefinition axis, IAxisVariables displayedVariables = null) {
            CheckParameter.ForNull(axis, null);
            _axis = axis;
            // Null here means the wrapper follows the axis; see _displayedVariables.
            _displayedVariables = displayedVariables;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The axis whose displayed variables are being exposed in this class
        /// </summary>
        public AxisDefinition Axis {
            get { return _axis; }
        }

        /// <summary>
        /// Gives public access to these displayed variables, which may or may not be the same as the axis's displayed variables.
        /// </summary>
        public IAxisVariables DisplayedVariables {
            get { return _displayedVariables; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Implement an override to provide a string representation of the
        /// class instance for use in constructing the property grid string
        /// to display when the property is closed.
        /// </summary>
        /// <remarks>
        /// The names are joined with the current culture's list separator.
        /// </remarks>
        /// <returns>The string representation of this instance</returns>
        public override string ToString() {

            // The count must come from the same source that the loops below enumerate, or the
            // "none" text and the joined list could disagree.
            var count = _displayedVariables != null ? 
                _displayedVariables.Count : 
                _axis.DisplayedVariablesCount;
            
            if (count == 0) {
                return Properties.Resources.Variables_None;
            }

            var builder = new StringBuilder();

            if (_displayedVariables != null) {
                for (var index = 0; index < _displayedVariables.Count; index++) {
                    var variable = _displayedVariables[index];
                    if (index > 0) {
                        builder.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                    }
                    // Names are formatted with the axis preferences and no overrides, using the
                    // "{0}" pattern, so each name appears as is.
                    builder.Append(variable.GetCurrentName(_axis.Preferences, "{0}", (VariableOverrideCollection)null));
                }
            }
            else {
                for (var index = 0; index < _axis.DisplayedVariablesCount; index++) {
                    var variable = _axis.DisplayedVariables[index];
                    if (index > 0) {
                        builder.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                    }
                    builder.Append(variable.GetCurrentName(_axis.Preferences, "{0}", (VariableOverrideCollection)null));
                }
            }

            return builder.ToString();
        }

        #endregion

        #region IWritable Members

        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o) {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte version;
            int size;

            // PreRead checks the object type id and version header. PostRead is called only when
            // that check succeeded.
            var success = helper.PreRead(out version, out size);
            if (success) {
                success = FastReadContent(reader, log, o);
                helper.PostRead();
            }

            return success;
        }

        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null) {
            var entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        #endregion

        #region IFastSerializable Members

        public byte Version { get { return SerializationVersion; } }
        public short ObjectTypeId { get { return 8742; } }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o) {
            // Only variable ids are stored. On load they are resolved against the axis parent, and
            // ids with no matching variable are silently dropped.
            var (success, guidList) = SuperList.ReadGuids(reader, log, o, 8197);
            if (success) {
                var variables = new VariableDisplayCollection();

                foreach (var guid in guidList) {
                    var variable = _axis.Parent.GetVariable(guid);
                    if (variable != null) {
                        variables.Add(variable);
                    }
                }

                // After a successful read, the wrapper always holds its own variable set and no
                // longer follows the axis.
                _displayedVariables = new AxisVariables(_axis);
                _displayedVariables.Set(variables);
            }

            return success;
        }


        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            var guidList = new List<Guid>();

            if (_displayedVariables != null)
            {
                // Writes whichever set ToString would show, so a wrapper that follows the axis
                // saves the axis's current variables.
                guidList.AddRange(_displayedVariables.Select(variable => variable.Id));
            }
            else
            {
                guidList.AddRange(_axis.DisplayedVariables.Select(variable => variable.Id));
            }

            // 8197 must match the value passed to ReadGuids in FastReadContent.
            SuperList.WriteGuids(writer, entityId, context, Fields.DisplayedVariableIds, guidList, 8197);
        }

        #endregion
        
        /// <summary>
        /// This must be directly implemented to prevent commands from
        /// being created on a reqest to undo.
        /// </summary>
        public bool Undoing
        {
            // Undo state lives on the axis parent. Without a parent this reports false, and
            // setting it is ignored.
            get { return null != _axis && null != _axis.Parent && _axis.Parent.Undoing; }
            set
            {
                if (null != _axis && null != _axis.Parent)
                {
                    _axis.Parent.Undoing = value;
                }
            }
        }

        /// <summary>
        /// Loads the mementos found in the stream.
        /// </summary>
        /// <param name="stream">The stream containing the command.</param>
        public void LoadMemento(Stream stream)
        {
            GraphCommand.LoadMemento(stream, this);
        }

        /// <summary>
        /// This must be directly implemented to prevent Javascript errors
        /// caused by writing text directly to the document, bypassing the
        /// attempt to locate and update the graph image.
        /// </summary>
        public void OnPropertiesChanged()
        {
            // The axis is required, but a parent is optional; without one, the change notification
            // is dropped.
            CheckParameter.ForNull(_axis, null);
            if (_axis.Parent != null)
            {
                _axis.Parent.OnPropertiesChanged();
            }
        }

        /// <summary>
        /// Verify that an undo command may be executed.
        /// </summary>
        public bool CanUndo
        {
            // False when there is no axis parent to hold an undo history.
            get { return null != _axis && null != _axis.Parent && _axis.Parent.CanUndo; }
        }

        #region Member Data

        /// <summary>
        /// Contains a reference to the axis whose orientation is 
        /// wrapped by this information
        /// </summary>
        private readonly AxisDefinition _axis;

        /// <summary>
        /// When not null, stores the displayed variables on the associated axis. When null, references the displayed variables on the axis instead.
        /// </summary>
        private IAxisVariables _displayedVariables;

        #endregion

        #region Constants

        /// <summary>
        /// Version 1 - Initial Version
        /// </summary>
        private const int SerializationVersion = 1;

        #endregion
    }
}
