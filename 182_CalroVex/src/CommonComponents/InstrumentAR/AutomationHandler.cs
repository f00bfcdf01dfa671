/*
 * Applies an automation command to the active document, but only when that document is a results
 * document. Geometry, Procedure and Sample commands are routed to their own handlers through the
 * predicates on AutomationValidator. Each handler reads the command's Parameter and marks the
 * command Handled once it has acted on a non-empty value. The geometry and procedure paths add any
 * error text to one newline-separated string that HandleAutomation returns.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
	using System;
	using ApplicationSupport;
	using ResultsHandler.InstrumentGeneral;
	using RheologyGeneral.GeometrySupport;
	using Utils;


    class AutomationHandler
    {
        /// <summary>
        /// May be null, in which case SelectGeometry does nothing and reports no error.
        /// </summary>
        GeometryManager GeometryManager { get; set; }
        public AutomationHandler(GeometryManager geometryManager)
        {
            GeometryManager = geometryManager;
        }

        /// <summary>
        /// Returns an empty string when the document is not a results document, when the command
        /// matches none of the three kinds, or when every step succeeds.
        /// </summary>
        public String HandleAutomation(AutomationCommand commandToProcess, IAppDoc activeDoc)
        {
            String errorMessages = String.Empty;
            ResultsHandler.IResultsDoc resultsDoc = activeDoc as ResultsHandler.IResultsDoc;
            if (resultsDoc != null)
            {
                if (AutomationValidator.IsGeometryCommand(commandToProcess))
                {
                    errorMessages = HandleGeometryCommand(commandToProcess, errorMessages);
                }
                else if (AutomationValidator.IsProcedureCommand(commandToProcess))
                {
                    errorMessages = HandleProcedureCommand(commandToProcess, resultsDoc, errorMessages);
                }
                else if (AutomationValidator.IsSampleCommand(commandToProcess))
                {
                    // Sample commands produce no error text, so errorMessages is returned as it
                    // was.
                    HandleSampleCommand(commandToProcess, resultsDoc);
                }
            }

            return errorMessages;
        }

        static void HandleSampleCommand(AutomationCommand commandToProcess, ResultsHandler.IResultsDoc resultsDoc)
        {
            String sampleName = commandToProcess.Parameter;

            // A null or empty name leaves the sample unchanged and the command not Handled.
            if (!String.IsNullOrEmpty(sampleName))
            {
                ((IHasSample)resultsDoc).Sample.Name = sampleName;
                commandToProcess.Handled = true;
            }
        }

        static String HandleProcedureCommand(AutomationCommand commandToProcess, ResultsHandler.IResultsDoc resultsDoc, String errorMessages)
        {
            String procedureFileName = commandToProcess.Parameter;

            if (!String.IsNullOrEmpty(procedureFileName))
            {
                IAppAutomation appAutomation = MainApp.App as IAppAutomation;
                // If the application does not expose IAppAutomation, nothing is loaded, no error
                // is added and Handled stays false.
                if (appAutomation != null)
                {
                    String procedureErrorMessage = appAutomation.LoadProcedureDocument(procedureFileName, resultsDoc);
                    errorMessages = AppendErrorMessage(procedureErrorMessage, errorMessages);
                    commandToProcess.Handled = true;
                }
            }

            return errorMessages;
        }

        String HandleGeometryCommand(AutomationCommand commandToProcess, String errorMessages)
        {
            String geometryName = commandToProcess.Parameter.Trim();

            if (!String.IsNullOrEmpty(geometryName))
            {
                String geometryErrorMessage = SelectGeometry(geometryName);
                errorMessages = AppendErrorMessage(geometryErrorMessage, errorMessages);
                // Handled is set even when the geometry was not found, so the command counts as
                // processed and its failure is carried only in the returned text.
                commandToProcess.Handled = true;
            }

            return errorMessages;
        }

        String SelectGeometry(String geometryName)
        {
            String geometryErrorMessage = String.Empty;

            // Trimmed again here so the lookup and the error message both use the bare name
            // whatever the caller passed.
            geometryName = geometryName.Trim();

            if (GeometryManager != null && !String.IsNullOrEmpty(geometryName))
            {
                IGeometryDoc geometry = GeometryManager.FindGeometry(geometryName);
                if (geometry != null)
                {
                    GeometryManager.SelectGeometryDoc(geometry, 0);
                }
                else
                {
                    geometryErrorMessage = String.Format(Properties.Resources.CommandLineGeometryNotFound, geometryName);
                }
            }

            return geometryErrorMessage;
        }

        /// <summary>
        /// Joins non-empty messages with a newline: "" plus "A" gives "A", then "A" plus "B" gives
        /// "A\nB"; a null or empty message returns errorMessages unchanged.
        /// </summary>
        static String AppendErrorMessage(String message, String errorMessages)
        {
            String newAppendedMessage = errorMessages;
            if (!String.IsNullOrEmpty(message))
            {
                if (newAppendedMessage.Length > 0)
                {
                    newAppendedMessage += "\n";
                }

                newAppendedMessage += message;
            }

            return newAppendedMessage;
        }
    }
}
