using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio.Controls;
using CalroVex.Utils;
using Trios.Properties;
using Panel = System.Windows.Controls.Panel;
using UserControl = System.Windows.Controls.UserControl;

namespace Trios.DocTabs
{
    /// <summary>
    /// Contains the functionality common to all Experiment Tab Validators.
    /// </summary>
    internal abstract class ExperimentTabValidatorBase
    {
        #region Properties

        /// <summary>
        /// Gets or sets the sample node.
        /// </summary>
        /// <value>
        /// The sample node.
        /// </value>
        protected CDialogNode SampleNode { get; set; }
        /// <summary>
        /// Gets or sets the geometry node.
        /// </summary>
        /// <value>
        /// The geometry node.
        /// </value>
        protected CDialogNode GeometryNode { get; set; }
        /// <summary>
        /// Gets or sets the procedure master node.
        /// </summary>
        /// <value>
        /// The procedure master node.
        /// </value>
        protected CDialogNode ProcedureMasterNode { get; set; }
        /// <summary>
        /// Gets or sets the experiment tab.
        /// </summary>
        /// <value>
        /// The experiment tab.
        /// </value>
        protected IExperimentTab ExperimentTab { get; set; }
        /// <summary>
        /// Determines if the application is in the engineering mode
        /// True, if the user is in Engineering level and False otherwise.
        /// </summary>
        protected static bool IsEngineeringMode
        {
            get
            {
                // This returns true only for UserLevels.EngineeringMode.
                return EuphylliaAppWrap.Instance.UserLevel == UserLevels.EngineeringMode;
            }
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="ExperimentTabValidatorBase"/> class.
        /// </summary>
        /// <param name="sampleNode">The sample node.</param>
        /// <param name="geometryNode">The geometry node.</param>
        /// <param name="procedureMasterNode">The procedure master node.</param>
        /// <param name="experimentTab">The experiment tab.</param>
        protected ExperimentTabValidatorBase(CDialogNode sampleNode, CDialogNode geometryNode, CDialogNode procedureMasterNode, IExperimentTab experimentTab)
        {
            SampleNode = sampleNode;
            GeometryNode = geometryNode;
            ProcedureMasterNode = procedureMasterNode;
            ExperimentTab = experimentTab;
        }
        /// <summary>
        /// Validates the tab.
        /// </summary>
        /// <param name="doInformUser">if set to <c>true</c> inform user.</param>
        /// <param name="message">The message.</param>
        /// <param name="errorCode">The error code.</param>
        /// <returns>True, if the tab validation is successful and False otherwise.</returns>
        public virtual bool ValidateTab(bool doInformUser, out string message, out ushort errorCode)
        {
            bool allSamplesAreValid = false;
            bool allGeometryAreValid = false;
            bool allProcedureAreValid = false;

            //Check Samples
            allSamplesAreValid = ValidateSample(doInformUser, out message, out errorCode);
            // Geometry is checked when the sample passed, or when IsEngineeringMode is true.
            // Otherwise geometry and procedure stay unchecked and false.
            if (allSamplesAreValid || IsEngineeringMode)
            {
                //Check Geometry
                allGeometryAreValid = ValidateGeometry(doInformUser, out message, out errorCode);

                // Each check overwrites message and errorCode, so the reported text comes from the
                // last check that ran.
                if (allGeometryAreValid || IsEngineeringMode)
                {
                    //Check Procedure
                    allProcedureAreValid = ValidateProcedure(doInformUser, out message, out errorCode);
                }
            }

            // The procedure result is always required. Sample and geometry results only matter
            // when IsEngineeringMode is false.
            return (IsEngineeringMode || (allSamplesAreValid && allGeometryAreValid)) && allProcedureAreValid;
        }

        /// <summary>
        /// Validate the node that contains the geometry panel
        /// </summary>
        /// <param name="doInformUser"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        protected bool ValidateGeometry(bool doInformUser, out string message, out ushort errorCode)
        {
            // A missing geometry node counts as valid, with no message.
            errorCode = 0;

            if (GeometryNode != null)
            {
                var returnValue = ValidateNode(GeometryNode, doInformUser, out message);

                if (!returnValue)
                {
                    message = string.Format(Resources.NotifyInvalidGeometry, message);
                    // 10506 is the error code reported for an invalid geometry. ValidateSample
                    // uses 10505.
                    errorCode = 10506;
                }
                return returnValue;
            }

            errorCode = 0;
            message = string.Empty;
            return true;
        }
        /// <summary>
        /// Validate the node that contains the sample panel
        /// </summary>
        /// <param name="doInformUser"></param>
        /// <param name="message"></param>
        /// <returns>true if the user decided to ignore the out of the range otherwise returns false</returns>
        protected bool ValidateSample(bool doInformUser, out string message, out ushort errorCode)
        {
            errorCode = 0;

            if (SampleNode != null)
            {
                var returnValue = ValidateNode(SampleNode, doInformUser, out message);

                if (!returnValue)
                {
                    message = string.Format(Resources.NotifyInvalidSample, message);
                    errorCode = 10505;
                }

                return returnValue;
            }

            message = string.Empty;
            return true;
        }
        /// <summary>
        /// If subclass don't support ValidateProcedure on the present time, return true if the subclass don't have validation
        /// </summary>
        /// <param name="doInformUser"></param>
        /// <param name="message"></param>
        /// <param name="errorCode"></param>
        /// <returns></returns>
        public abstract bool ValidateProcedure(bool doInformUser, out string message, out ushort errorCode);
        /// <summary>
        /// Validates the node each of its panels using the WpfFormControlHelper.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doInformUser"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        protected bool ValidateNode(CDialogNode node, bool doInformUser, out string message)
        {
            // A node without a scalar helper is treated as valid.
            message = string.Empty;

            if (node != null)
            {
                // Only the controls on the node's panel are validated, using the helper that came
                // with that panel.
                var panel = ExperimentTab.GetPanelAndHelper(node, out var scalarControlHelper);

                if (scalarControlHelper != null)
                {

                    //Get out of range values from visible controls
                    var outOfRangeValues = scalarControlHelper.ValidateForm(panel);

                    //Out of range values are found, message them to the user
                    if (outOfRangeValues.Count > 0)
                    {
                        //Display the node that genertes the error
                        node.Show();

                        //Set the focus on the first error.
                        scalarControlHelper.SetFocusOnControl(outOfRangeValues[0].Element);

                        var sbErrorMessage = string.Empty;

                        //Generate error message
                        foreach (var outOfRange in outOfRangeValues)
                        {
                            // The culture's list separator is placed between names, but not before
                            // the first one.
                            if (sbErrorMessage.Length > 0)
                            {
                                sbErrorMessage += CultureInfo.CurrentCulture.TextInfo.ListSeparator;
                            }

                            sbErrorMessage += this.GetErrorName(outOfRange);
                        }

                        if (doInformUser)
                        {
                            // When IsEngineeringMode is true, the user may answer Yes to ignore
                            // the range errors and continue. Otherwise only an error box is shown.
                            if (IsEngineeringMode)
                            {
                                //Test Values out of range warning-- "Some test values are outside of the recommended range. Would you like to ignore?"
                                message = string.Format(Resources.TestValuesOutOfRangeWarning, sbErrorMessage);

                                //In Engineering mode we give the opportunity to ignore the error
                                if (TAMessageBox.Show(MainApp.App.MainForm, Resources.StartExperimentTitle, message, MessageBoxButtons.YesNo, MessageBoxIcon.Question, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_DocTabs_ExperimentTabValidator_PromptTestValuesOutOfRangeWarningOnValidateNode()) == DialogResult.Yes)
                                {
                                    //If the user wants to continue anyway do that
                                    return true;
                                }
                            }
                            else
                            {
                                //Test Values out of range error-- "Start requires in-range test value. Please set: \n {0}"
                                message = string.Format(Resources.TestValuesOutOfRangeError, sbErrorMessage);

                                //For order mode users error message only
                                TAMessageBox.Show(MainApp.App.MainForm, Resources.StartExperimentTitle, message, MessageBoxIcon.Exclamation);
                            }
                        }

                        //Test Values out of range information-- "Please set: {0}"
                        message = string.Format(Resources.TestValuesOutOfRangeInformation, sbErrorMessage);

                        //User doesn't want to continue
                        return false;
                    }
                }
            }

            //No out of range values were found, ok to continue.
            return true;
        }
        /// <summary>
        /// Validates the MVVM node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="doInformUser">if set to <c>true</c> [do inform user].</param>
        /// <param name="errorMessage">The message.</param>
        /// <returns></returns>
        public bool ValidateMVVMNode(CDialogNode node, bool doInformUser, out string errorMessage)
        {
            #region Local Variables

            // Only a DialogNodeElement that implements INotifyPropertyChanged is inspected. Any
            // other element yields no errors, so the node passes.
            UserControl userControl;
            List<IScalarTextBox> userControlMembers;
            var firstScalarFound = true; //Use for loop for concatenation

            #endregion //Private Variables

            errorMessage = string.Empty; //No message to display in case of error 

            #region Get Control Members

            //Show the control to set the focus on it
            node.Show();

            //Find that MVVM control is in the tab
            if (node.DialogNodeElement is INotifyPropertyChanged)
            {
                //Get user control from node element
                userControl = (UserControl)node.DialogNodeElement;

                //Obtain all textbox located in the MVVM control
                userControlMembers = GetAllScalarTextBoxes(userControl);

                //Accumulate the name(s) of the control(s) with errors
                foreach (IScalarTextBox scalarTextBox in userControlMembers)
                {
                    if (scalarTextBox.HasError)
                    {
                        //First annotation doesn't need the name separator
                        if (firstScalarFound)
                        {
                            // The error list is built from the text boxes' current text, not from
                            // the scalar names.
                            errorMessage = scalarTextBox.Text;
                            firstScalarFound = false;
                        }
                        else
                        {
                            //Next annotations has to be separated by the name separator and a space
                            errorMessage = errorMessage + CultureInfo.CurrentCulture.TextInfo.ListSeparator + " "; 
                            errorMessage = errorMessage + scalarTextBox.Text;
                        }
                    }
                }
            }

            #endregion // Get Control Members
            
            #region Show Validation Results

            //Inform the user about the context and values out of range
            if (errorMessage != string.Empty)
            {
                if (doInformUser)
                {
                    // Same rules as ValidateNode: answering Yes returns true. The error box, or no
                    // dialog at all when doInformUser is false, returns false.
                    if (IsEngineeringMode)
                    {
                        //Test Values out of range warning-- "Some test values are outside of the recommended range. Would you like to ignore?"
                        var message = string.Format(Resources.TestValuesOutOfRangeWarning, errorMessage);

                        //In Engineering mode we give the opportunity to ignore the error
                        if (TAMessageBox.Show(MainApp.App.MainForm, Resources.StartExperimentTitle, message, MessageBoxButtons.YesNo, MessageBoxIcon.Question, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_DocTabs_ExperimentTabValidator_PromptTestValuesOutOfRangeWarning()) == DialogResult.Yes)
                        {
                            //If the user wants to continue anyway do that
                            return true;
                        }
                    }
                    else
                    {
                        //Test Values out of range error-- "Start requires in-range test value. Please set: \n {0}"
                        var message = string.Format(Resources.TestValuesOutOfRangeError, errorMessage);

                        //For order mode users error message only
                        TAMessageBox.Show(MainApp.App.MainForm, Resources.StartExperimentTitle, message, MessageBoxIcon.Exclamation);
                    }
                }

                //User doesn't want to contine
                return false;
            }

            #endregion // Show Validation Results
            
            //User want to proceed
            return errorMessage == string.Empty;
        }

        /// <summary>
        /// Get the ScalarTextBoxes from a control.
        /// </summary>
        /// <param name="control"></param>
        /// <returns>List of ScalarTextBoxes</returns>
        private List<IScalarTextBox> GetAllScalarTextBoxes(UIElement control)
        {
            // Walks the visual content recursively. Recognized text boxes are collected without
            // looking inside them. A null child matches no branch and adds nothing.
            var returnValue = new List<IScalarTextBox>();

            if (control is IScalarTextBox scalarTextBox)
            {
                returnValue.Add(scalarTextBox);
            }
            else if (control is ContentControl contentControl)
            {
                returnValue.AddRange(GetAllScalarTextBoxes(contentControl.Content as UIElement));
            }
            else if (control is Panel panel)
            {
                foreach (UIElement element in panel.Children)
                {
                    returnValue.AddRange(GetAllScalarTextBoxes(element));
                }
            }
            else if (control is Decorator decorator)
            {
                returnValue.AddRange(GetAllScalarTextBoxes(decorator.Child));
            }

            //If control is not one of the above types, don't add anything to the list 
            return returnValue;
        }

        /// <summary>
        /// Gets the name of the error.
        /// </summary>
        /// <param name="errorData">The error data.</param>
        /// <returns></returns>
        protected virtual string GetErrorName(WPFScalarFormErrorData errorData)
        {
            // Derived validators can override this to supply a friendlier label for each
            // out-of-range value.
            return errorData.Name;
        }

        #endregion // Methods
    }
}
