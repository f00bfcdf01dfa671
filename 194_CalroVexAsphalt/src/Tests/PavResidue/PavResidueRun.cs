/*
 * A WinForms input panel whose text boxes and labels are bound to a scalar object through a
 * WinFormScalarFormControlHelper. InitializeForm must run first: it builds the helper over
 * mainPanel with the application limits and the error provider, and ValidateForm and
 * HasControlsInError only report through that helper. On load, three boolean scalars decide which
 * of the three table rows are shown. Dispose releases the designer components and then the helper.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using AsphaltAdd;

using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Asphalt.Tests.PavResidue
{
	public partial class PavResidueRun : UserControl, IAsphaltForm
	{
		#region Constructors

		public PavResidueRun()
			: base()
		{
			InitializeComponent();
		}

		#endregion
		#region Implementation of IAsphaltForm

		public bool HasControlsInError
		{
			get
			{
				// Reports false, not an exception, while InitializeForm has not yet created the
				// helper.
				return ((_helper != null) ? _helper.HasControlsInError : false);
			}
		}

		public string InitializeForm( IHasScalars scalarObject )
		{
			IVariablesHandler varH = ApplicationHelper.VariablesHandler;

			// The limits list holds one entry, the application's limits; the `as` cast passes null
			// if the scalar object does not implement IScalarsEditable.
			_helper = new WinFormScalarFormControlHelper( scalarObject.ScalarPool, varH, varH.VariablePreferences, new List<ILimitsPool>() { AsphaltApp.Instance.Limits }, scalarObject as IScalarsEditable, 1, this );
			_helper.IsEnabled = true;
			_helper.Form = mainPanel;
			_helper.ErrorProvider = errorProvider1;

			// Returns whatever string the helper's own InitializeForm produces for mainPanel.
			return _helper.InitializeForm( mainPanel );
		}
		
		public bool ValidateForm()
		{
			if ( _helper != null )
			{
				// The error flag is read only after validation, so it reflects the current
				// entries.
				_helper.ValidateForm( mainPanel );

				return _helper.HasControlsInError;
			}

			// With no helper there is nothing to validate, so no errors are reported.
			return false;
		}

		#endregion
		#region Events
		#region Parent

		public void SetGroupBoxForeColor( Color newColor )
		{
			AsphaltUtilities.SetGroupBoxForeColor( this, newColor );
		}

		#endregion
		#region Self

		private void PAVResidueRun_Load( object sender, EventArgs e )
		{
			// Row visibility changes only if InitializeForm ran before the control loaded;
			// otherwise the designer's visibility stays.
			if ( _helper != null )
			{
				// Each flag switches one row's description, entry box and unit label together, so
				// a row is never partly shown.
				if ( _helper.Scalars.MainBucket[ AsphaltScalarIds.AsphaltNumberOfTestsShow ].GetBool() )
				{
					Link_AsphaltNumberOfTests_D.Visible = true;
					Link_AsphaltNumberOfTests_E.Visible = true;
					Link_AsphaltNumberOfTests_U.Visible = true;
				}
				else
				{
					Link_AsphaltNumberOfTests_D.Visible = false;
					Link_AsphaltNumberOfTests_E.Visible = false;
					Link_AsphaltNumberOfTests_U.Visible = false;
				}

				if ( _helper.Scalars.MainBucket[ AsphaltScalarIds.AsphaltInitialTemperatureShow ].GetBool() )
				{
					Link_AsphaltInitialTemperature_D.Visible = true;
					Link_AsphaltInitialTemperature_E.Visible = true;
					Link_AsphaltInitialTemperature_U.Visible = true;
				}
				else
				{
					Link_AsphaltInitialTemperature_D.Visible = false;
					Link_AsphaltInitialTemperature_E.Visible = false;
					Link_AsphaltInitialTemperature_U.Visible = false;
				}

				if ( _helper.Scalars.MainBucket[ AsphaltScalarIds.AsphaltResetTemperatureShow ].GetBool() )
				{
					Link_AsphaltResetTemperature_D.Visible = true;
					Link_AsphaltResetTemperature_E.Visible = true;
					Link_AsphaltResetTemperature_U.Visible = true;
				}
				else
				{
					Link_AsphaltResetTemperature_D.Visible = false;
					Link_AsphaltResetTemperature_E.Visible = false;
					Link_AsphaltResetTemperature_U.Visible = false;
				}
			}
		}

		#endregion
		#endregion
		#region Dispose

		private void DisposeMain( bool disposing )
		{
			if ( disposing )
			{
				// Nulling the helper makes later HasControlsInError and ValidateForm calls fall
				// back to returning false.
				if ( _helper != null )
				{
					_helper.Dispose();
					_helper = null;
				}
			}
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}

			/* do not change Dispose to take care of the child code. Instead update the DisposeMain function */
			DisposeMain( disposing );

			base.Dispose( disposing );
		}

		#endregion
		#region Members

		private WinFormScalarFormControlHelper _helper = null;
		private IContainer components;

		#endregion
	}
}
