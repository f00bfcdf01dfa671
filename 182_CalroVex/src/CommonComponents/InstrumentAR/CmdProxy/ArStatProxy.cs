using System;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR.CmdProxy
{
	/// <summary>
	/// Handles calls pertaining to geometry and instrument status.
	/// </summary>
	class ArStatProxy : IInstrStatusProxy
	{
		/// <summary>
		/// Gets or sets instrument to read state properties from
		/// </summary>
		ArInstrument Instrument { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ArStatProxy"/> class.
		/// </summary>
		/// <param name="instr">The instr.</param>
		public ArStatProxy(ArInstrument instr)
		{
			Instrument = instr;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is online.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is online; otherwise, <c>false</c>.
		/// </value>
		public bool IsOnline
		{
			get { return Instrument.IsOnline; }
		}



		/// <summary>
		/// Shows the touch screen message box.
		/// </summary>
		/// <param name="state">The state.</param>
		/// <param name="titleStr">The title STR.</param>
		/// <param name="prompt">The prompt.</param>
		/// <param name="buttons">The buttons.</param>
		/// <param name="icon">The icon.</param>
		/// <returns></returns>
		/// <exception cref="System.NotSupportedException"></exception>
		public DialogResult ShowTouchScreenMessageBox(int state, String titleStr, String prompt, MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.Asterisk)
		{
			// Touch-screen dialogs are not offered by this proxy; callers must not rely on it for
			// user prompts.
			throw new NotSupportedException();
		}



		/// <summary>
		/// Gets the instrument numeric value. If value is not available, NaN is returned.
		/// 
		/// Possible values for non-LL instruments are listed in
		/// FileResultsHandler::GetPartialFileData().
		/// </summary>
		/// <param name="scalarName">Name of the value.</param>
		/// <param name="bDisplayUnits">if set to <c>true</c> scalar will be returned in current display units. Default returns
		/// scalar in base units
		/// </param>
		/// <returns>
		/// Value of the input scalar
		/// </returns>
		/// <exception cref="System.InvalidOperationException"></exception>
		public double GetInstrumentNumericValue(String scalarName, bool bDisplayUnits = false)
		{
			// Unknown names resolve to Guid.Empty and short-circuit to NaN before the instrument
			// is queried, so callers must test the result with double.IsNaN rather than compare it
			// to a sentinel.
			Guid scalarId = ScalarManager2.Instance.Lookup(scalarName);
			double scalarValue = double.NaN;
			// The instrument is asked only for a known scalar id; if it has no current reading the
			// out value is ignored and NaN is returned below.
			if (scalarId != Guid.Empty && Instrument.TryGetInstrumentNumericValue(scalarId, out scalarValue))
			{
				// Conversion happens only after a value was read, so NaN is never passed to
				// ConvertToDisplay.
				if (bDisplayUnits)
				{
					ScalarDefinition scalarDef = ScalarManager2.Instance.GetScalarDefinition(scalarId);
					// A scalar whose variable is not registered falls through to the base-unit
					// value instead of failing.
					IVariableDisplay variable = VariablesManager.Instance.FindVariable(scalarDef.VariableId);
					// The main application is assumed to implement IVariablesApp; if it does not,
					// the cast yields null and the next line throws.
					IVariablesApp app = MainApp.App as IVariablesApp;
					IVariablePreferences preferences = app.VariablesHandler.VariablePreferences;

					// The null third argument is passed as-is to the variable's conversion;
					// display units come only from the current preferences.
					return variable is null ?scalarValue : variable.ConvertToDisplay(scalarValue, preferences, null);
				}
				return scalarValue;
			}
			return double.NaN;
		}

		/// <summary>
		/// Gets the instrument numeric value names.
		/// </summary>
		/// <returns></returns>
		public string[] GetInstrumentNumericValueNames()
		{
			// A fresh array is returned each call, so callers may keep or change it without
			// touching the instrument's list.
			return Instrument.GetInstrumentNumericValueNames().ToArray();
		}


		/// <summary>
		/// Displays a keyboard on the LL screen for user to enter information. The value
		/// entered is displayed in the message box and is returned by this method when a button is clicked.
		/// This method is available only on LL instruments.
		/// </summary>
		/// <param name="title">The title.</param>
		/// <param name="message">The message.</param>
		/// <param name="existingText">The existing text.</param>
		/// <param name="sampleName">Name of the sample.</param>
		/// <param name="opt">The opt.</param>
		/// <param name="project">The project.</param>
		/// <param name="notes">The notes.</param>
		/// <param name="buttons">The buttons.</param>
		/// <param name="state">The state.</param>
		/// <param name="mode">The mode.</param>
		/// <param name="alertType">Type of the alert.</param>
		/// <param name="inputType">Type of the input.</param>
		/// <returns></returns>
		/// <exception cref="System.NotSupportedException"></exception>
		public DialogResult ShowTouchScreenPrompt(string title, string message, string existingText, string sampleName, string opt, string project, string notes,
													MessageBoxButtons buttons, int state, MessageBoxIcon mode, AlertType alertType, InputMode inputType)
		{
			// As with the message box, touch-screen prompts always throw here.
			throw new NotSupportedException();
		}
	}
}
