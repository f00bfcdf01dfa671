using CalroVex.CommonComponents.General;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Provides easier access to IVariablesApp.
    /// Provides parameter checking.
    /// </summary>
    public static class AppVariablesHelper
    {
        /// <summary>
        /// Gets the app as an <see cref="IVariablesApp"/>.
        /// </summary>
        /// <returns>
        /// App.
        /// </returns>
        public static IVariablesApp VariablesApp
        {
            get
            {
                // Each access resolves through MainApp.App again and fails through CheckParameter
                // when the app does not implement IVariablesApp.
                IVariablesApp variablesApp = MainApp.App as IVariablesApp;
                CheckParameter.ForAsFailure(variablesApp, nameof(variablesApp));
                return variablesApp;
            }
        }

        /// <summary>
        /// Gets the <see cref="IVariablesHandler"/> from the app.
        /// </summary>
        /// <returns>
        /// <see cref="IVariablesHandler"/>.
        /// </returns>
        public static IVariablesHandler VariablesHandler
        {
            get
            {
                // Each access walks app to handler to preferences, with a null check at every
                // step.
                IVariablesHandler variablesHandler = VariablesApp.VariablesHandler;
                CheckParameter.ForNull(variablesHandler);
                return variablesHandler;
            }
        }

        /// <summary>
        /// Gets the <see cref="IVariablePreferences"/> from the app.
        /// </summary>
        /// <returns>
        /// <see cref="IVariablePreferences"/>.
        /// </returns>
        public static IVariablePreferences VariablePreferences
        {
            get
            {
                IVariablePreferences variablesPreferences = VariablesHandler.VariablePreferences;
                CheckParameter.ForNull(variablesPreferences);
                return variablesPreferences;
            }
        }
    }
}
