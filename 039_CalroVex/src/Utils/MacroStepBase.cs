using System;
using System.Diagnostics;
using System.Windows.Forms;
using utilResources = CalroVex.Utils.Properties.Resources;

namespace CalroVex.Utils
{
    public abstract class MacroStepBase : IMacroStep, ICloneable
    {
        /// <summary>
        /// The Command String to send to an instrument
        /// </summary>
        protected string cmdString;

        /// <summary>
        /// Abstract method for child class to implement the editing functionality
        /// </summary>
        /// <returns> True if edited successfully; false if not </returns>
        public abstract bool Edit();

        /// <summary>
        /// Abstract method for child class to implement the execution functionality
        /// </summary>
        /// <returns> True if executed successfully; false if not </returns>
        public abstract bool Execute();

        /// <summary>
        /// Abstract method for deep copy functionality
        /// </summary>
        /// <returns> A deep copy of this instance. </returns>
        public abstract object Clone();

        /// <summary>
        /// Constructor to build a macro step
        /// </summary>
        /// <param name="stepType"> Type of MacroStep that the step object will be </param>
        /// <param name="cmdStr">  Command string that will be sent to an instrument </param>
        protected MacroStepBase(MacroStepType stepType, string cmdStr)
            : this(stepType)
        {
            cmdString = cmdStr;
        }

        protected MacroStepBase(MacroStepType stepType)
        {
            StepType = stepType;
            ID = Guid.NewGuid();
        }

        /// <summary>
        /// Get the type of the MacroStep
        /// </summary>
        public MacroStepType StepType { get; protected set; }

        /// <summary>
        /// Get the display text of the step.
        /// </summary>
        public virtual string DisplayString
        {
            get
            {
                return this.ToString();
            }
        }

        /// <summary>
        /// Get the GUID assigned to this instance.
        /// </summary>
        public Guid ID { get; private set; }

        /// <summary>
        /// Gets if this instance can be edited by the user.
        /// </summary>
        public virtual bool CanEdit
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Displays the macro step type and the enclosing step object.
        /// </summary>
        /// <returns> The string (StepType: Command_Sent_To_Instrument) </returns>
        public override string ToString()
        {
            return ( this.StepType.ToString() + " : " + this.cmdString );
        }
    }

    /// <summary>
    /// Returned by the NullMacroFactory
    /// </summary>
    public class NullMacroStep : MacroStepBase
    {
        public NullMacroStep(string cmdString)
            : base(MacroStepType.Null, cmdString)
        {
        }

        public override object Clone()
        {
            return new NullMacroStep(cmdString);
        }

        public override bool CanEdit
        {
            get
            {
                return true;
            }
        }

        public override bool Edit()
        {
            DialogResult result = TAMessageBox.Show( MainApp.App.MainForm,
                                                             "NullMacroStep.Edit()",
                                                             utilResources.NullMacroStep_Edit_This_is_an_edit_form,
                                                             MessageBoxButtons.OKCancel,
                                                             MessageBoxIcon.Information,
                                                             utilResources.NullMacroStep_Edit_Messagebox_content,
                                                             () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                                                                       .Get<CalroVex.Common.RenmeDor.ICommon_TAUtils_ModalDialogDefaultResultProvider>()
                                                                       .Utils_MacroStepBase_NullMacroStepEditConfirmation()
                                                             );
            return (result == DialogResult.OK);
        }

        public override bool Execute()
        {
            Trace.WriteLine("NullMacroStep.Execute: " + this.DisplayString);
            return true;
        }
    }
}
