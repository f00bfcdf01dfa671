/*
 * Supplies the instrument's run commands to the application: whether a test may start, starting a
 * test, selecting a geometry by file name, stopping a test and advancing to the next step. The
 * instrument, its test manager and the procedure helper are looked up again through the global
 * application object on every property access, so the class keeps no state of its own. A test
 * starts in this order: the test manager's status is set, the experiment is made active, and only
 * then is the active document run.
 */
using System;
using System.IO;

using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using IIG = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.CommonComponents.General;
using RS = CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;
using RheologyScalarIds = CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;
using TartDBWrapperG3 = CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    class AppActionCmdImpl : TartDBWrapperG3.IAppActionCmd
	{
		#region private
		private ITartInstrument Instrument { get { return (App as IHasInstrument).Instrument as ITartInstrument; } }

		private TartDBWrapperG3.ITestExeManager TestMgr { get { AresG3Instrument instruments = Instrument as AresG3Instrument; return instruments.TestManager; } }

		protected IProcedureHelper ProcHelper { get { return (MainApp.App as IHasPyThunkInterfaceFactory).PyThunkInterfaceFactory.ProcHelper; } }
		#endregion

		#region IAppActionCmd Members
		public bool CanRunTest
		{
			get
			{
				// A test may start only when the instrument is idle and the procedure helper
				// reports an experiment that has not yet been run.
				if (!Instrument.IsRunning && ProcHelper.HasNotRunExperiment)
					return true;
				else
					return false;
			}
		}

		public bool CanNextStep { get { return true; } }

		public bool RunTest()
		{
			TartDBWrapperG3.TestExeManager.Notify("Starting Test");

			TestMgr.StatusString = "PreTest";
			// If the experiment cannot be made active, nothing is run and the method returns
			// false.
			if (ProcHelper.MakeExperimentActive())
			{ 
				return ProcHelper.RunActiveDocument(false);
			}
			  
			return false;
		}

		/// <summary>
		/// parameter geomName is the geometry name without extension.
		/// Method finds the geometry and selects it on the UI thread.
		/// </summary>
		public bool SetGeometry(string geomName)
		{
			IGeometryManager geomMgr = (Instrument as IInstrumentGeometry).GeometryManager;
			IGeometryDoc[] geomList = geomMgr.GetGeometries(); 
			TartDBWrapperG3.TestExeManager.Notify("SetGeometry <" + geomName + ">");

			foreach (IGeometryDoc geomDoc in geomList)
			{	
				// The match ignores the path, extension and case, so a geomName of "plate25"
				// selects a document whose file is "C:\geo\Plate25.geo"; the first match in list
				// order wins.
				string s = Path.GetFileNameWithoutExtension(geomDoc.FileName);
				if (String.Compare(geomName, s, StringComparison.OrdinalIgnoreCase) == 0)
				{
					TartDBWrapperG3.TestExeManager.Notify("Found Geometry");

					// The selection is handed to the UI thread, so true means only that a matching
					// document was found, not that the selection succeeded.
					App.InvokeForUI(new Action(() => geomMgr.SelectGeometryDoc(geomDoc, 4096)));

					return true;
				}
			}
			
			return false;
		}
		public bool StopTest()
		{
			TartDBWrapperG3.TestExeManager.Notify("StopTest()");
			return Instrument.StopTest(false);
		}

		public bool NextStep()
		{
			TartDBWrapperG3.TestExeManager.Notify("NextStep()");
			return Instrument.GoToNext();
		}
		#endregion

	}
}
