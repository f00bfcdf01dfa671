using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;

using Immutable2;

using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ApplicationSupport.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.XmlRpc;

namespace CalroVex.CommonComponents.ApplicationSupport.Instrument
{

	/// <summary>
	/// Creates Instruments and Results Files from the various instrument modules
	/// </summary>
	public class InstrumentFactory
	{
		/// <summary>
		/// Object type ids that this factory builds itself without consulting the instrument
		/// modules; every other id is looked up through the loaded dlls.
		/// </summary>
		private const short ResultsFileObjectTypeId = 8450;
		private const short AnalysisResultsFileObjectTypeId = 12074;
		/// <summary>
		/// Static and shared by every caller; the constructor replaces it for the whole process,
		/// and CheckInitialized creates a default InstrumentDlls when no one has set it.
		/// </summary>
		private static IInstrumentDlls _instrumentDlls;

		/// <summary>
		/// Constructor for optional initialization where all the instrument dll path details are known
		/// </summary>
		/// <param name="instrumentDlls"></param>
		public InstrumentFactory(IInstrumentDlls instrumentDlls)
		{
			// Assigns the static field, so constructing a second factory swaps the dll source used
			// by all static methods.
			_instrumentDlls = instrumentDlls;
		}

		/// <summary>
		/// Gets the error message
		/// </summary>
		/// <value>The message.</value>
		public static string ErrorMessage
		{
			// Does not call CheckInitialized, so reading this before any other member has run
			// throws a NullReferenceException.
			get { return _instrumentDlls.LastError; }
		}

		/// <summary>
		/// Gets the results file loader.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <returns></returns>
		public static IResultsFileLoader GetResultsFileLoader(string fileName)
		{
			CheckInitialized();
			var factory = _instrumentDlls.GetResultsFileLoader(fileName);
			// Null when no module claims the file name.
			return factory?.CreateResultsFileLoader();
		}

		/// <summary>
		/// Gets the results file saver.
		/// </summary>
		/// <param name="filter">The filter.</param>
		/// <returns></returns>
		public static IResultsFileSaver GetResultsFileSaver(string filter)
		{
			CheckInitialized();
			IResultsFileSaverFactory factory = _instrumentDlls.GetResultsFileSaver(filter);
			return factory?.CreateResultsFileSaver();
		}

		/// <summary>
		/// Gets the results open filters.
		/// </summary>
		/// <returns></returns>
		public static List<string> GetResultsOpenFilters()
		{
			CheckInitialized();
			return _instrumentDlls.GetResultsOpenFilters();
		}

		/// <summary>
		/// Gets the results save as filters.
		/// </summary>
		/// <returns></returns>
		public static List<string> GetResultsSaveAsFilters()
		{
			CheckInitialized();
			return _instrumentDlls.GetResultsSaveAsFilters();
		}

		/// <summary>
		/// Checks to see if the file is a results file based upon their list of extensions
		/// </summary>
		/// <param name="fileName">name of file to check</param>
		/// <returns>true if part of the results file set</returns>
		public static bool IsResultsFile(string fileName)
		{
			CheckInitialized();
			var result = false;
			var extension = Path.GetExtension(fileName);
			// A file name with no extension counts as a results file.
			if (string.IsNullOrEmpty(extension))
			{
				result = true;
			}
			else
			{
				// Lower-cased before matching, so the extension list is expected in lower case.
				extension = extension.ToLower();
				var userFormats = _instrumentDlls.GetLegacyExtensions();
				foreach (var ext in userFormats)
				{
					// Equality match: ".rs" does not match a list entry ".rsf". A ".*"
					// entry accepts every extension. The loop keeps going after a match; the
					// result does not change.
					if(ext == extension || ext == ".*")
					{
						result = true;
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Create an instrument object based upon the instructions passed in the params
		/// returns null if there is no instrument object
		/// </summary>
		/// <param name="instrType">Instrument type.</param>
		/// <returns></returns>
		/// <exception cref="CalroVex.CommonComponents.General.BadInstrumentIPException">The instrument IP is Bad .</exception>
		public static IInstrument CreateInstrument(InstrumentType instrType)
		{
			// Offline access on localhost, port 8080, typed by the enum name, for use when no
			// hardware is connected.
			return CreateInstrument(new INST_ACCESS {
				type = instrType.ToString(),
				offline = true,
				portNo = 8080,
				dotIP = "localhost" 
			});
		}

		/// <summary>
		/// Create an instrument object based upon the instructions passed in the params
		/// returns null if there is no instrument object
		/// </summary>
		/// <param name="parameters">Instrument start up parameters.</param>
		/// <returns></returns>
		/// <exception cref="CalroVex.CommonComponents.General.BadInstrumentIPException">The instrument IP is Bad .</exception>
		public static IInstrument CreateInstrument(StartupParametersBase parameters)
		{
			// Offline startup skips the IP check because no connection is made.
			if (parameters.Offline)
			{
				return CreateInstrument(parameters.AccessArgs);
			}

			var dotIP = parameters.InstDotIP;
			// Only a literal IP address passes; a host name such as "localhost" is rejected on the
			// online path.
			if (!IPAddress.TryParse(dotIP, out _))
			{
				throw new BadInstrumentIPException(string.Format(CultureInfo.CurrentCulture,
					Resources.InstrumentFactory_CreateInstrument_Incorrect_IP_format__0____please_contact_CalroVex_for_assistance_, dotIP));
			}

			//make the actual instrument object from the assemblies
			var instrument = CreateInstrument(parameters.AccessArgs);

			//Capture serial number
			if (instrument != null && !string.IsNullOrEmpty(instrument.SerialNumber))
			{
				// Writes the serial number the instrument reports back into the shared access
				// arguments, so later readers of InstSerialNo see it.
				parameters.InstSerialNo = instrument.SerialNumber;
			}
			return instrument;
		}

		/// <summary>
		/// Create an instance of the instrument specific results file can be NULL if there is no results file
		/// </summary>
		/// <param name="objectTypeId">ObjectTypeId of an object stored in a results file.</param>
		/// <param name="requiresInstrumentForResultsLoad">out parameter indicating if the IInstrument object is passed as a parameter.</param>
		/// <param name="instrumentType">Out parameter indicating the InstrumentType enum value.</param>
		/// <returns>newly constructed IResultsFile object</returns>
		public static IResultsFile CreateResultsFile(short objectTypeId, out bool requiresInstrumentForResultsLoad, out InstrumentType instrumentType)
		{
			IResultsFile result = null;
			requiresInstrumentForResultsLoad = false;
			instrumentType = InstrumentType.None;

			// These two ids are checked before CheckInitialized, so built-in results files can be
			// created without loading any instrument dll.
			if (objectTypeId == ResultsFileObjectTypeId)
			{
				result = new ResultsFile();
			}
			else if (objectTypeId == AnalysisResultsFileObjectTypeId)
			{
				result = new AnalysisResultsFile
				{
					CreateAsLegacyAnalysisReportResult = false
				};
			}
			else
			{
				CheckInitialized();
				var factory = _instrumentDlls.GetResultsFileFactory(objectTypeId);
				//if found, build an instance of type "IResultsFile", else return null
				result = factory?.CreateResultsFile(objectTypeId, out requiresInstrumentForResultsLoad, out instrumentType);
			}
			return result;
		}

		/// <summary>
		/// Determines if the instrument should be created on the main thread or not.  This is strictly for Labview instruments at this time
		/// Other instruments may require this in the future.
		/// </summary>
		/// <param name="parameters">Instrument start up parameters.</param>
		/// <returns></returns>
		/// <returns>  <c>true</c> if the Instrument should be created on the main thread for LabVIEW.  It returns <c>false</c> otherwise</returns>
		public static bool UseMainThreadOnStartup(StartupParametersBase parameters)
		{
			CheckInitialized();
			// Decided by the module that is registered for the instrument type string in the
			// access arguments.
			return _instrumentDlls.UseMainThreadOnStartup(parameters.AccessArgs.type);
		}

		//
		// Private Instance Methods
		//

		private static IInstrument CreateInstrument(INST_ACCESS instAccess)
		{
			IInstrument result = null;
			CheckInitialized();
			// Matched on the type string; an unknown type returns null rather than throwing.
			var factory = _instrumentDlls.GetInstrumentFactory(instAccess.type);

			// If found, cast it to the right type, set the IP, and connect.
			if (factory != null)
			{
				result = factory.CreateInstrument(instAccess);
			}
			return result;
		}

		/// <summary>
		/// no matter how this class is called, this is always loaded. Add initialization steps here
		/// </summary>
		private static void CheckInitialized()
		{
			if (_instrumentDlls == null)
			{
				_instrumentDlls = new InstrumentDlls();
			}
			// Called on every use, so EnsureInitialized must be cheap and repeatable after the
			// first load.
			_instrumentDlls.EnsureInitialized();
		}
	}

}
