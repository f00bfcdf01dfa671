using CalroVex.CommonComponents.General;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Classe contendo métodos de auxílio variadas relacionadas com as variavéis
    /// </summary>
    public static class AppVariablesHelper
    {
        /// <summary>
        /// variableApp ou raise e excepção caso inexistente
        /// </summary>
        public static IVariablesApp VariablesApp
        {
            get
            {
                // Returns the running application only if it implements IVariablesApp; otherwise
                // the check fails.
                IVariablesApp result = MainApp.App as IVariablesApp;
                CheckParameter.ForAsFailure(result, "variablesApp");
                return result;
            }
        }

        /// <summary>
        /// variableApp ou raise e excepção caso inexistente
        /// </summary>
        public static IVariablesHandler VariablesHandler
        {
            get
            {
                // Each property resolves through the one above it, so a missing application fails
                // before the handler or preferences are checked.
                IVariablesHandler result = VariablesApp.VariablesHandler;
                CheckParameter.ForNull(result);
                return result;
            }
        }

        /// <summary>
        /// Preferencias de variável com ou raise e excepção caso inexistente
        /// </summary>
        public static IVariablePreferences VariablePreferences
        {
            get
            {
                IVariablePreferences result = VariablesHandler.VariablePreferences;
                CheckParameter.ForNull(result);
                return result;
            }
        }
    }
}
