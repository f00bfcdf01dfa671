/*
 * Static layout and validation helpers for panels. The centring methods place controls
 * horizontally in their parent, using a gap measured once from the designer layout through a
 * caller-held int.MaxValue sentinel. InitializePanelHelper builds a scalar form helper bound to
 * application and instrument limits. The error checks walk a control tree for ErrorProvider
 * messages.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.Asphalt.Panels
{
    public static class PanelHelper
    {
        /// <summary>
        /// With both buttons visible, Cancel goes one gap right of the action button and the pair
        /// is centred. With only Cancel visible, Cancel is centred alone. A hidden Cancel leaves
        /// both buttons in place.
        /// </summary>
        public static void CenterActionAndCancelButtons(Button actionButton, Button cancelButton, Panel panel, ref int spaceBetweenButtons)
        {
            CheckSpaceBetweenButtons(actionButton, cancelButton, ref spaceBetweenButtons);

            if(cancelButton.Visible)
            {
                if(actionButton.Visible)
                {
                    cancelButton.Left = actionButton.Right + spaceBetweenButtons;

                    CenterControlsInX(actionButton, cancelButton, panel, spaceBetweenButtons);
                }
                else
                {
                    CenterControlInX(cancelButton, panel);
                }    
            }
        }

        /// <summary>
        /// The gap is measured between No and Cancel and used between all three buttons, which are
        /// centred in Left order.
        /// </summary>
        public static void CenterYesNoAndCancelButtons(Button yesButton, Button noButton, Button cancelButton, Panel panel, ref int spaceBetweenButtons)
        {
            CheckSpaceBetweenButtons(noButton, cancelButton, ref spaceBetweenButtons);

            if (cancelButton.Visible)
            {
                if (noButton.Visible)
                {
                    cancelButton.Left = noButton.Right + spaceBetweenButtons;

                    CenterControlsInX(new Control[] {yesButton, noButton, cancelButton}, panel, spaceBetweenButtons);
                }
                else
                {
                    CenterControlInX(cancelButton, panel);
                }
            }
        }

        /// <summary>
        /// Example: a right button at Left 200 and a left button ending at Right 170 give 30. That
        /// value is kept for later calls even if the buttons move.
        /// </summary>
        public static void CheckSpaceBetweenButtons(Button leftButton, Button rightButton, ref int spaceBetweenButtons)
        {
            if(spaceBetweenButtons == int.MaxValue)
            {
                spaceBetweenButtons = (rightButton.Left - leftButton.Right);
            }
        }

        /// <summary>
        /// Orders the pair by current Left; on a tie control2 goes first. Example: parent 400,
        /// widths 100 and 80, gap 30 gives (400-180-30)/2 = 95, so the Lefts are 95 and 225. Odd
        /// remainders round toward zero, and controls wider than the parent get a negative Left.
        /// </summary>
        public static void CenterControlsInX(Control control1, Control control2, Control parent, int spaceBetween)
        {
            if(parent != null)
            {
                int space = (parent.Width - control1.Width - control2.Width);
            
                Control primaryControl;
                Control secondaryControl;
                if(control2.Left > control1.Left)
                {
                    primaryControl = control1;
                    secondaryControl = control2;
                }
                else
                {
                    primaryControl = control2;
                    secondaryControl = control1;
                }

                space -= spaceBetween;
                space /= 2;
                // Left is parent-relative, as in CenterControlInX, so the two results agree
                // wherever the parent sits.
                primaryControl.Left = space;
                secondaryControl.Left = primaryControl.Right + spaceBetween;
            }

        }

        /// <summary>
        /// Subtracts all widths and (n-1) gaps from the parent width, halves the rest and lays the
        /// controls out in current Left order. Example: three 80-wide controls, parent 400, gap 20
        /// gives (400-240-40)/2 = 60, so the Lefts are 60, 160 and 260.
        /// </summary>
        public static void CenterControlsInX(Control[] controls, Control parent, int spaceBetween)
        {
            if(parent != null && controls != null && controls.Length > 0)
            {
                if (controls.Length > 1)
                {
                    int space = parent.Width;

                    foreach (Control control in controls)
                    {
                        space -= control.Width;
                    }

                    IEnumerable<Control> orderedControls = OrderControls(controls);

                    space -= (spaceBetween*(controls.Length - 1));
                    space /= 2;
                    int left = space;

                    foreach (Control control in orderedControls)
                    {
                        control.Left = left;
                        left = control.Right + spaceBetween;
                    }
                }
                else
                {
                    CenterControlInX(controls[0], parent);
                }
            }
        }

        /// <summary>
        /// Example: parent 400, control 80 gives Left 160.
        /// </summary>
        public static void CenterControlInX(Control control, Control parent)
        {
            if(parent != null)
            {
                int left = (parent.Width - control.Width)/2;
                control.Left = left;
            }
        }

        /// <summary>
        /// Returns null when there is no instrument or variables handler. The application's limits
        /// come first, followed by the instrument's when it implements IInstrumentDataSupport.
        /// </summary>
        public static WinFormScalarFormControlHelper InitializePanelHelper(Panel mainPanel, ScalarPool scalarPool, Control parent, ErrorProvider errorProvider, bool keepTrailingZeroes = false, bool useSystemOverrides = true)
        {
            WinFormScalarFormControlHelper panelHelper = null;
            IInstrument instrument = ApplicationHelper.Instrument;
            if (instrument != null)
            {
                List<ILimitsPool> limits = new List<ILimitsPool> { AsphaltApp.Instance.Limits };
                IInstrumentDataSupport providesLimits = instrument as IInstrumentDataSupport;
                if (providesLimits != null)
                {
                    limits.Add(providesLimits.Limits);
                }

                IVariablesHandler variablesHandler = ApplicationHelper.VariablesHandler;
                if (variablesHandler != null)
                {
                    panelHelper = new WinFormScalarFormControlHelper(scalarPool, variablesHandler,
                        variablesHandler.VariablePreferences, limits, null, 0, parent)
                    {
                        ErrorProvider = errorProvider,
                        KeepTrailingZeroes = keepTrailingZeroes,
                        UseSystemOverrides = useSystemOverrides
                    };
                    panelHelper.InitializeForm(mainPanel);
                }
            }
            return panelHelper;
        }
        public static bool CheckForErrors(WinFormScalarFormControlHelper panelHelper, Control parent)
        {
            return CheckContainerForErrors(panelHelper, parent);
        }

        /// <summary>
        /// Recurses into Panel and GroupBox children, including derived types, without checking the
        /// containers' own error text. It stops at the first error; an empty container yields
        /// false.
        /// </summary>
        public static bool CheckContainerForErrors(WinFormScalarFormControlHelper panelHelper, Control container)
        {
            bool haveErrors = false;
            foreach(Control control in container.Controls)
            {
                if(control is Panel)
                {
                    haveErrors = CheckContainerForErrors(panelHelper, control as Panel);
                }
                else if(control is GroupBox)
                {
                    haveErrors = CheckContainerForErrors(panelHelper, control as GroupBox);
                }
                else
                {
                    haveErrors = CheckControlForErrors(panelHelper, control);
                }
                
                if(haveErrors)
                {
                    break;
                }
            }

            return haveErrors;
        }

        public static bool CheckControlForErrors(WinFormScalarFormControlHelper panelHelper, Control control)
        {
            return (!String.IsNullOrEmpty(panelHelper.ErrorProvider.GetError(control)));
        }


        /// <summary>
        /// Selection sort by Left. Because the comparison is strict, equal Lefts keep their input
        /// order.
        /// </summary>
        private static IEnumerable<Control> OrderControls(IEnumerable<Control> controls)
        {
            List<Control> controlsList = new List<Control>(controls);
            List<Control> orderedControls = new List<Control>();

            while(controlsList.Count > 0)
            {
                // find smallest left
                Control smallest = null;
                foreach (Control control in controlsList)
                {
                    if (smallest == null)
                    {
                        smallest = control;
                    }
                    else
                    {
                        if (control.Left < smallest.Left)
                        {
                            smallest = control;
                        }
                    }
                }

                // remove it from the remaining list and add it to the ordered list
                controlsList.Remove(smallest);
                orderedControls.Add(smallest);
            }

            return orderedControls;
        }
    }
}
