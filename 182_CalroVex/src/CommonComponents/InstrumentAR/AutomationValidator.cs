/*
 * Checks an automation command before it is applied, using the same Geometry, Procedure and Sample
 * matching that AutomationHandler relies on. ValidateAutomation clears and refills ErrorMessage
 * and InvalidResultsDoc, so after each call both describe only the latest command. Sample names
 * are checked for invalid file or path characters, procedure names go to the application's own
 * check, and geometry names are looked up in the GeometryManager.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
	using System;
	using System.IO;
	using ApplicationSupport;
	using RheologyGeneral.GeometrySupport;
	using Utils;

	class AutomationValidator
	{
		GeometryManager GeometryManager { get; set; }
		public AutomationValidator(GeometryManager geometryManager)
		{
			GeometryManager = geometryManager;
		}

		/// <summary>
		/// Empty when the last validated command raised no problem; otherwise a formatted message
		/// naming the offending value.
		/// </summary>
		public String ErrorMessage { get; private set; }

		/// <summary>
		/// For sample and procedure commands, true when a non-empty parameter arrived while the
		/// active document was not a results document; for geometry commands, true when the trimmed
		/// name is empty.
		/// </summary>
		public Boolean InvalidResultsDoc { get; private set; }

		public Boolean ValidateAutomation(AutomationCommand commandToValidate, IAppDoc activeDoc)
		{
			Boolean isHandled = false;
			InvalidResultsDoc = false;
			ErrorMessage = String.Empty;
			ResultsHandler.IResultsDoc resultsDoc = activeDoc as ResultsHandler.IResultsDoc;

			if (IsGeometryCommand(commandToValidate))
			{
				InvalidResultsDoc = ValidateAutomationGeometry(commandToValidate, resultsDoc);
				isHandled = true;
			}
			else if (IsProcedureCommand(commandToValidate))
			{
				InvalidResultsDoc = ValidateAutomationProcedure(commandToValidate, resultsDoc);
				isHandled = true;
			}
			else if (IsSampleCommand(commandToValidate))
			{
				InvalidResultsDoc = ValidateAutomationSample(commandToValidate, resultsDoc);
				isHandled = true;
			}

			// False only when the command matches none of the three kinds, leaving both properties
			// at their cleared values.
			return isHandled;
		}

		public static Boolean IsGeometryCommand(AutomationCommand command)
		{
			return command.CommandMatch("Geometry");
		}

		public static Boolean IsProcedureCommand(AutomationCommand command)
		{
			return command.CommandMatch("Procedure");
		}

		public static Boolean IsSampleCommand(AutomationCommand command)
		{
			return command.CommandMatch("Sample");
		}

		Boolean ValidateAutomationSample(AutomationCommand commandToValidate, ResultsHandler.IResultsDoc resultsDoc)
		{
			Boolean invalidResultsDoc = false;
			String sampleName = commandToValidate.Parameter;

			if (!String.IsNullOrEmpty(sampleName))
			{
				if (resultsDoc != null)
				{
					if (!ValidateFileName(sampleName))
					{
						ErrorMessage = String.Format(Properties.Resources.CommandLineInvalidSampleName, sampleName);
					}
				}
				else
				{
					invalidResultsDoc = true;
				}
			}

			return invalidResultsDoc;
		}

		Boolean ValidateAutomationProcedure(AutomationCommand commandToValidate, ResultsHandler.IResultsDoc resultsDoc)
		{
			Boolean invalidResultsDoc = false;
			String procedureFileName = commandToValidate.Parameter;

			if (!String.IsNullOrEmpty(procedureFileName))
			{
				if (resultsDoc != null)
				{
					IAppAutomation appAutomation = MainApp.App as IAppAutomation;
					if (appAutomation != null)
					{
						// Whatever the application returns becomes ErrorMessage; if the
						// application is not IAppAutomation, ErrorMessage stays empty.
						ErrorMessage = appAutomation.ValidateProcedureFileName(procedureFileName);
					}
				}
				else
				{
					invalidResultsDoc = true;
				}
			}

			return invalidResultsDoc;
		}

		Boolean ValidateAutomationGeometry(AutomationCommand commandToValidate, ResultsHandler.IResultsDoc resultsDoc)
		{
			Boolean invalidResultsDoc = false;
			String geometryName = commandToValidate.Parameter.Trim();

			if (!String.IsNullOrEmpty(geometryName))
			{
				if (resultsDoc != null)
				{
					// Without a results document nothing is checked, and both ErrorMessage and the
					// returned flag stay clear.
					ErrorMessage = ValidateGeometry(geometryName);
				}
			}
			else
			{
				invalidResultsDoc = true;
			}

			return invalidResultsDoc;
		}

		String ValidateGeometry(String geometryName)
		{
			String geometryErrorMessage = String.Empty;
			geometryName = geometryName.Trim();

			if (GeometryManager != null && !String.IsNullOrEmpty(geometryName))
			{
				var geometry = GeometryManager.FindGeometry(geometryName);
				if (geometry == null)
				{
					geometryErrorMessage = String.Format(Properties.Resources.CommandLineGeometryNotFound, geometryName);
				}
			}

			return geometryErrorMessage;
		}

		static Boolean ValidateFileName(String fileName)
		{
			// Both sets are combined, so a name fails on any character barred in either a file
			// name or a path: "a/b" is rejected because '/' is an invalid file name character and
			// IndexOfAny returns 1.
			var invalidCharacters = new String(Path.GetInvalidFileNameChars()) + new String(Path.GetInvalidPathChars());
			return fileName.IndexOfAny(invalidCharacters.ToCharArray()) < 0;
		}
	}
}
