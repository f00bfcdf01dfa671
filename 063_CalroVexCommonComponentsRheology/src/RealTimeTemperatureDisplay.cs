using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.RheologyGeneral
{
	/// <summary>
	/// Provides the real time temperature text for a physical sample.
	/// </summary>
	public class RealTimeTemperatureDisplay
	{
		private ScalarPool RealTimeScalars
		{
			get;
			set;
		}

        IVariableDisplay TemperatureVariable
		{
			get;
			set;
		}

		IMainApp InjectedMainApp
		{
			get;
			set;
		}

		System.Guid ScalarId
		{
			get;
			set;
		}

		IVariablePreferences VariablePreferences
		{
			get
			{
				// Read on every access rather than cached, so a unit change by the user shows up
				// on the next refresh.
				return InjectedMainApp.WrapAsT<IVariablesApp>().Value.VariablesHandler.VariablePreferences;
			}
		}

		/// <summary>
		/// Constructor.
		/// Create a pool so that scalars do not need to be refetched whenever a new data point arrives
		/// </summary>
		/// <param name="realTimeScalars"></param>
		/// <param name="scalarId"></param>
		/// <param name="mainApp"></param>
		public RealTimeTemperatureDisplay(ScalarPool realTimeScalars, System.Guid scalarId, IMainApp mainApp = null)
		{
			// The main app can be injected, which lets the variable lookup run without the global
			// app instance.
			mainApp = mainApp ?? MainApp.App;
			InjectedMainApp = mainApp;

			RealTimeScalars = realTimeScalars;
			ScalarId = scalarId;

			TemperatureVariable = mainApp.WrapAsT<IVariablesApp>().Value.VariablesHandler.GetVariable(scalarId);
		}


		/// <summary>
		/// Test for the temperature variable being available.
		/// If so then compute a text value with its current units
		/// </summary>
		public string Text
		{ 
			get 
			{
				// When the scalar id does not resolve to a variable, the display is empty instead
				// of throwing.
				if (TemperatureVariable != null)
				{
					// The value is read from the shared pool on each call, so the text always
					// reflects the latest data point.
					double value = RealTimeScalars[ScalarId].GetDouble();
					IVariablePreferences preferences = VariablePreferences;

					return TemperatureVariable.Format(value, preferences) + " " + TemperatureVariable.GetCurrentUnits(preferences);
				}

				return string.Empty;
			}
		}
		
	}
}
