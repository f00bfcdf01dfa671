using System;
using System.Collections.Generic;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.PyThunk.Instrument
{
   /// <summary>
   /// Instrument proxy
   /// </summary>
   public interface IInstrumentProxy : IInstrControlProxy
   {
      #region Queries
      /// <summary>
      /// IsArbProxyValid
      /// </summary>
      bool IsValid { get; }

      /// <summary>
      /// IsOnline
      /// </summary>
      bool IsOnline { get; }

      /// <summary>
      /// Name
      /// </summary>
      string Name { get; }

      /// <summary>
      /// SerialNumber
      /// </summary>
      string SerialNumber { get; }

      /// <summary>
      /// InstrRunState
      /// </summary>
      RunState InstrRunState { get; }

      /// <summary>
      /// CanRun
      /// </summary>
      bool CanRun { get; }

      /// <summary>
      /// Returns the instrument type name of the active instrument
      /// </summary>
      string InstrumentTypeName { get; }

      /// <summary>
      /// Returns true if the connected instrument it the same as the instrument
      /// type argument passed in from the UI.
      /// </summary>
      /// <param name="instrumentTypeName"></param>
      /// <returns></returns>
      bool IsInstrumentType(string instrumentTypeName);

      /// <summary>
      /// Returns the base instrument object of the active instrument
      /// </summary>
      IInstrument Instrument { get; }

      /// <summary>
      /// Get the instrument limits for the current active procedure
      /// </summary>
      IInstrControlLimits Limits { get; }

      /// <summary>
      /// Returns the instrument type/geometry name of the current geometry in the active procedure
      /// </summary>
      string CurrentGeometryType { get; }

      /// <summary>
      /// Returns if the JobQueue is empty and we are not in the middle of a run.
      /// </summary>
      string IsQueueEmptyAsYesNoString { get; }
      #endregion

      #region Actions

      /// <summary>
      /// Wait up to 10 seconds for the Job Queue to be empty and not in a run
      /// </summary>
      /// <returns></returns>
      bool WaitForIdle();

      /// <summary>
      /// RunProcedureFile
      /// </summary>
      /// <param name="procFileName"></param>
      /// <returns></returns>
      bool RunProcedureFile(string procFileName);

      /// <summary>
      /// LoadProcedureFile
      /// </summary>
      /// <param name="procedureFileName"></param>
      /// <returns></returns>
      bool LoadProcedureFile(string procedureFileName);

      /// <summary>
      /// Modifies a parameter in the active procedure by its step index in the procedure step table
      ///  and the param name.  The stepIndex starts with a value of 1 and includes steps inside of cycle loops,
      ///  so stepIndex+1 is the index of next step in all cases.  All the parameter names according
      ///  to their "Global Settings / List of Names" can be passed in, but read-only parameters
      ///  and parameters in other segment types cannot be modified and will return a value of false.
      ///  
      /// The paramValue needs to be the correct type of the actual parameter value getting set or the Set()
      ///  function will fail and return false; double, string, Options::VEC_STRING, bool, int, etc.
      /// The Options::VEC_STRING type is a std::vector<std::string>, should include "Options.h"
      ///  The a list of enums are group together, like MlyOptions::YesNo, work as Options::VEC_STRING
      /// </summary>
      /// <param name="stepIndex"></param>
      /// <param name="paramName"></param>
      /// <param name="paramValue"></param>
      /// <returns></returns>
      bool ModifyActiveProcedureStep(int stepIndex, string paramName, System.Object paramValue);

      /// <summary>
      /// Set the sample information
      /// </summary>
      /// <param name="name"></param>
      /// <param name="operatorsName"></param>
      /// <param name="notes"></param>
      /// <param name="project"></param>
      /// <returns></returns>
      bool SetSampleInformation(string name, string operatorsName, string notes, string project);

      /// <summary>
      /// Get the sample information and parse it into the
      /// sample name, operators name (or username), notes and project name.
      /// </summary>
      /// <returns></returns>
      bool QuerySampleInformation();
      
      /// <summary>
      /// Run the active procedure with the preExperiment script not shown and return true when run
      /// is complete.
      /// </summary>
      /// <returns></returns>
      bool RunTest();

      /// <summary>
      /// Stop run immediately, equivalent to clicking front panel Stop button twice (even when JobQueue
      /// has Runs in it)
      /// </summary>
      void StopTest();

      /// <summary>
      /// Create New Experiment
      /// </summary>
      void CreateNewExperiment();

      void NewExperiment();

      /// <summary>
      /// Set the sample pan information
      /// </summary>
      /// <param name="sample_number"></param>
      /// <param name="sample_size"></param>
      /// <param name="sample_mass"></param>
      /// <param name="ref_number"></param>
      /// <param name="ref_mass"></param>
      void SetSamplePanInformation(int sample_number, double sample_size, double sample_mass, int ref_number, double ref_mass);
      #endregion

      /// <summary>
      /// Get real time parameter proxy
      /// </summary>
      IRealTimeParamProxy RealTimeParameters { get; }

      /// <summary>
      /// Insert step at the current execution index
      /// </summary>
      /// <param name="stepName"></param>
      /// <param name="parameters"></param>
      void InsertStep(string stepName, object parameters);

      /// <summary>
      /// Get the current value of a geometry parameter from the active geometry. If the active geometry
      /// is not a recognized standard geometry parameter list, return an empty string.
      /// 
      /// Legal parameterIdText values are:
      ///   "Parallel Plate Diameter" 
      ///   "PressureBarHeight" 
      ///   "Isothermal Crystallization Bar Gap" 
      ///   "Tilt Bar Gap" 
      ///   "3PTile_Span" 
      ///   "3PTile_Thickness" 
      ///   "3PTile_Width" 
      ///   "Cantilever_Span" 
      ///   "Cantilever_Thickness" 
      ///   "Cantilever_Width" 
      ///   "DualCantilever_Span" 
      ///   "DualCantilever_Thickness" 
      ///   "DualCantilever_Width" 
      ///   "Tilt Bar Height" 
      ///   "Extension Clamp Gap" 
      /// </summary>
      /// <param name="parameterIdText"></param>
      string GetGeometryParameterValueText(string parameterIdText);

      /// <summary>
      ///  Set the value of a geometry parameter in the active geometry. If parameterIdText does not apply to
      ///    the current active geometry, the method is ignored.  This method also zero's the displacement, but
      ///    does not change the total displacement.
      /// Legal parameterIdText values are:
      ///   "Parallel Plate Diameter" 
      ///   "PressureBarHeight" 
      ///   "Isothermal Crystallization Bar Gap" 
      ///   "Tilt Bar Gap" 
      ///   "3PTile_Span" 
      ///   "3PTile_Thickness" 
      ///   "3PTile_Width" 
      ///   "Cantilever_Span" 
      ///   "Cantilever_Thickness" 
      ///   "Cantilever_Width" 
      ///   "DualCantilever_Span" 
      ///   "DualCantilever_Thickness" 
      ///   "DualCantilever_Width" 
      ///   "Tilt Bar Height" 
      ///   "Extension Clamp Gap" 
      /// </summary>
      /// <param name="parameterIdText"></param>
      /// <param name="value"></param>
      void SetGeometryParameterValue(string parameterIdText, double value);
      /// <summary>
      /// Brings up hardware modal dialog to select geometry
      /// </summary>
      void SelectActiveGeometry();

      /// <summary>
      /// Directly set the geometry file to be used
      /// </summary>
      /// <param name="geomFileName"></param>
      /// <returns></returns>
      GeometryProxy SetActiveGeometry(string geomFileName);

      /// <summary>
      /// Instrument Calibration
      /// </summary>
      bool Calibrate(int which);

      /// <summary>
      /// Takes the calibration selector as text instead of as the integer used by the overload
      /// above.
      /// </summary>
      bool Calibrate(string which);

      /// <summary>
      /// Get the active experiment parameters as a set of strings keyed by their property name
      /// </summary>
      /// <returns><see cref="Dictionary{TKey, TValue}"/></returns>
      Dictionary<string, string> GetExperimentProperties();
   }
}
