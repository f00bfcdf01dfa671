/*
 * Presents and serializes the variables shown on one axis. It holds either its own IAxisVariables
 * set or, when that is null, reads the axis's current DisplayedVariables, and ToString and
 * FastWrite both follow that same choice. Writing stores only the variable ids; reading resolves
 * them through the axis parent and builds a new AxisVariables held by the wrapper. Undo state and
 * change notification are forwarded to the axis parent.
 */
using System.Globalization;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Axis
{
	internal class AxisVariablesWrapper : IVersionable, IVeryFastSerializable, IGraphObjectUndo
	{
        #region Fields
        private readonly AxisDefinition _axis;
        /// <summary>
        /// Null means the wrapper reflects the axis's live displayed variables; a successful
        /// FastRead replaces it with a new set.
        /// </summary>
        private IAxisVariables _displayedVariables;
        private const int SerializationVersion = 1;
        #endregion

        #region Constructors
        public AxisVariablesWrapper(AxisDefinition axis, IAxisVariables displayedVariables = null)
        {
            CheckParameter.ForNull(axis, null);

            this._axis = axis;
            this._displayedVariables = displayedVariables;
        }
        #endregion

        #region Properties
        public AxisDefinition Axis
        {
            get { return this._axis; }
        }

        public IAxisVariables DisplayedVariables
        {
            get { return this._displayedVariables; }
        }
        #endregion       

        #region Object Overrides

        public override string ToString()
        {
            // Counts from whichever source is in use; a count of zero returns the Variables_None
            // resource text.
            int count = this._displayedVariables != null ? this._displayedVariables.Count : this._axis.DisplayedVariablesCount;
            if (count == 0)
            {
                return Properties.Resources.Variables_None;
            }

            StringBuilder sb = new StringBuilder();

            if (this._displayedVariables != null)
            {
                for (int i = 0; i < this._displayedVariables.Count; i++)
                {
                    IVariableDisplay variableDisplay = this._displayedVariables[i];
                    // Names are joined with the current culture's list separator, so names A and B
                    // give A,B when that separator is a comma.
                    if (i > 0)
                    {
                        sb.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                    }

                    // Each name comes from GetCurrentName with the axis preferences and the "{0}"
                    // format.
                    sb.Append(variableDisplay.GetCurrentName(this._axis.Preferences, "{0}"));
                }
            }
            else
            {
                for (int i = 0; i < this._axis.DisplayedVariablesCount; i++)
                {
                    IVariableDisplay variableDisplay = this._axis.DisplayedVariables[i];
                    if (i > 0)
                    {
                        sb.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                    }

                    sb.Append(variableDisplay.GetCurrentName(this._axis.Preferences, "{0}"));
                }
            }

            return sb.ToString();
        }
        #endregion

        #region IVeryFastSerializable Members

        public virtual bool FastRead(
            BinaryReader reader,
            IFastSerializationLog log,
            object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);
            byte readHowManyBytes;
            int readHowManyBytesCount;

            // When PreRead returns false the content is skipped, PostRead is not called and false
            // is returned.
            bool finishSerializing = helper.PreRead(out readHowManyBytes, out readHowManyBytesCount);
            if (finishSerializing)
            {
                finishSerializing = this.FastReadContent(reader, log, o);
                helper.PostRead();
            }

            return finishSerializing;
        }

        public virtual void FastWrite(
            BinaryWriter writer,
            object o)
        {
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(this.ObjectTypeId, this.Version, writer);
            helper.PreWrite();
            this.FastWriteContent(writer, o);
            helper.PostWrite();
        }

        public byte Version
        {
            get { return AxisVariablesWrapper.SerializationVersion; }
        }

        public short ObjectTypeId
        {
            get { return 8742; }
        }

        private bool FastReadContent(
            BinaryReader reader,
            IFastSerializationLog log,
            object o)
        {
            SuperList<TAGuid> displayedVariablesList = new SuperList<TAGuid>();

            // The ids are read as one SuperList<TAGuid>; if that read fails the current set is
            // left as it was.
            bool readOk = displayedVariablesList.FastRead(reader, log, o);
            if (readOk)            
            {
                VariableDisplayCollection displayedVariables = new VariableDisplayCollection();

                foreach (TAGuid item in displayedVariablesList)
                {
                    // Ids for which the parent returns no variable are dropped, so the restored
                    // set can be shorter than the one written.
                    IVariableDisplay variableDisplay = this._axis.Parent.GetVariable(item.Id);
                    if (variableDisplay != null)
                    {
                        displayedVariables.Add(variableDisplay);
                    }
                }

                // The new set replaces any earlier one, so after a successful read the wrapper no
                // longer follows the axis's live list.
                this._displayedVariables = new AxisVariables(this._axis);
                this._displayedVariables.Set(displayedVariables);
            }

            return readOk;
        }

        private void FastWriteContent(
            BinaryWriter writer,
            object o)
        {
            SuperList<TAGuid> variablesToWriteList = new SuperList<TAGuid>();
            // Same source choice as ToString; only each variable's id is written, not its display
            // data.
            if (this._displayedVariables != null)
            {
                foreach (IVariableDisplay item in this._displayedVariables)
                {
                    variablesToWriteList.Add(new TAGuid(item.Id));
                }
            }
            else
            {
                foreach (IVariableDisplay item in this._axis.DisplayedVariables)
                {
                    variablesToWriteList.Add(new TAGuid(item.Id));
                }
            }


            variablesToWriteList.FastWrite(writer, o);
        }
        #endregion

        #region IGraphObjectUndo Members

        public bool Undoing
        {
            get
            {
                // Undo state belongs to the axis parent; without an axis or parent it reads false
                // and setting it does nothing.
                return this._axis != null && this._axis.Parent != null && this._axis.Parent.Undoing;
            }
            set
            {
                if (this._axis != null && this._axis.Parent != null)
                {
                    this._axis.Parent.Undoing = value;
                }
            }
        }

        public void LoadMemento(Stream stream)
        {
            GraphCommand.LoadMemento(stream, this);
        }

        public void OnPropertiesChanged()
        {
            // The axis must not be null; a missing parent just skips the notification.
            CheckParameter.ForNull(this._axis, null);
            if (this._axis.Parent != null)
            {
                this._axis.Parent.OnPropertiesChanged();
            }
        }

        public bool CanUndo { get { return this._axis != null && this._axis.Parent != null && this._axis.Parent.CanUndo; } }

        #endregion
    }
}
