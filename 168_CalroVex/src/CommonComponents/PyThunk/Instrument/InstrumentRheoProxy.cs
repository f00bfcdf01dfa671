/*
 * Adapts a rheology instrument for the scripting layer. Procedure files are loaded, activated and
 * run through ProcHelper, and step parameters are edited on the UI operation queue. Geometry
 * queries and selections go through the instrument's geometry manager when the instrument
 * implements IInstrumentGeometry. The constructor captures the instrument's procedure factory,
 * which GetProcedureStep later uses to build single steps, and picks either live or empty
 * real-time parameters. RunProcedureFile and RunProcedure both rely on LoadProcedureFile making
 * the loaded experiment active before a run starts. Failures are reported through PyNotify error
 * posts alongside a false or empty return.
 */
using System;
using System.IO;

using CalroVex.Utils;
using CalroVex.Common.General;
using CalroVex.Common.PyThunk;

using CalroVex.CommonComponents.PyThunk.Data;
using CalroVex.CommonComponents.PyThunk.Instrument;
using CalroVex.CommonComponents.PyThunk.Instrument.RheologyProcedure;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.RenmeDor.PyThunk;

namespace CalroVex.CommonComponents.PyThunk.Instrument
{
    public abstract class InstrumentRheoProxy : InstrumentBaseProxy, IRheoInstrProxy, IProcedureProxyFactory
    {
        /// <summary>
        /// Captured once in the constructor; GetProcedureStep builds single-step procedures from it
        /// for this instrument's type.
        /// </summary>
        protected IProcedureFactory procFactory;

        //
        // Constructor
        public InstrumentRheoProxy(IInstrument instr)
            : base(instr)
        {
            procFactory = (_instrument as IHasProcedureFactory).ProcedureFactory;
            // Real-time values are live only when the instrument is online and exposes a procedure
            // factory. Otherwise the parameterless proxy holds no parameters, so its signal lists
            // are empty and its lookups return NaN, Guid.Empty or "Invalid".
            if (_instrument.IsOnline && _instrument is IHasProcedureFactory)
            {
                RealTimeParameters = new RealTimeParamProxy((_instrument as IHasProcedureFactory).RealTimeParameters);
            }
            else
            {
                RealTimeParameters = new RealTimeParamProxy();
            }
        }

        public override bool RunProcedureFile(string procFileName)
        {
            // RunTest runs only if loading and activation both succeeded; otherwise the load's
            // false is returned.
            bool rc = LoadProcedureFile(procFileName);
            if (rc)
            {
                rc = RunTest();
            }
            return rc;
        }

        public override bool LoadProcedureFile(string procFileName)
        {
            // A loaded file counts as success only if it can also be made the active experiment. A
            // load failure posts InvalidProcedure and returns false, while an activation failure
            // just returns false.
            if (ProcHelper.LoadProcedureFile(procFileName))
            {
                return ProcHelper.MakeExperimentActive();
            }
            else
            {
                PyNotify.PostErrorAbort(PyNotifyId.InvalidProcedure);
            }
            return false;
        }

        public override bool ModifyActiveProcedureStep(int stepIndex, string paramName, object paramValue)
        {
            // The edit runs as a delegate through UIOperationQueue.EnqueueAndWait, and the
            // delegate's bool becomes the method's result.
            return UIOperationQueue.EnqueueAndWait(() =>
            {
                PyNotify.AbortIfNull(paramValue);

                bool rc = false;

                if (ProcHelper.MakeExperimentActive())
                {
                    ProcedureProxy proc = new ProcedureProxy((Procedure)ProcHelper.GetActiveDocProcedure());
                    // stepIndex must lie in 0..step_count-1. With 3 steps, an index of 3 or -1
                    // posts InvalidParam and returns false.
                    if (proc != null && proc.step_count > stepIndex && stepIndex >= 0)
                    {
                        ProcStep step = proc.get_step(stepIndex);
                        // The caller's parameter name is mapped to the step's scalar name. The
                        // original name is still used for the unit conversion and the log text.
                        string pName = step.ToScalarName(paramName);
                        // Floating values are converted from display units before they are stored,
                        // and paramValue is replaced so the info message shows the stored number.
                        // Ints are stored as given. Strings must parse as a double and are stored
                        // without conversion. Any other type leaves rc false.
                        if (paramValue.GetType() == typeof(float) || paramValue.GetType() == typeof(double))
                        {
                            // Convert handles both a boxed float and a boxed double.
                            double val = DataUtils.ConvertFromDisplay(paramName, Convert.ToDouble(paramValue));
                            rc = step.SetValue(pName, val);
                            paramValue = val;
                        }
                        else if (paramValue.GetType() == typeof(int))
                        {
                            rc = step.SetValue(pName, (int)paramValue);
                        }
                        else if (paramValue.GetType() == typeof(string))
                        {
                            double dblVal = double.NaN;
                            if (double.TryParse((string)paramValue, out dblVal))
                            {
                                rc = step.SetValue(pName, dblVal);
                            }
                        }
                        // A refused value, an unparsable string and an unsupported type all end
                        // here with InvalidZone.
                        if (!rc)
                        {
                            PyNotify.PostErrorAbort(PyNotifyId.InvalidZone);
                        }
                        else
                        {
                            // For step 2, name "temperature" and an int value of 25, this reads
                            // "Parameter override step 2: temperature = 25".
                            string prtStr = "Parameter override step " + stepIndex.ToString() + ": "
                                        + paramName + " = " + paramValue.ToString();
                            PyNotify.NotifyInfo(PyNotifyId.ParamUpdate, prtStr);
                        }
                    }
                    else
                    {
                        PyNotify.PostErrorAbort(PyNotifyId.InvalidParam);
                        return false;
                    }
                }
                else
                {
                    // Without an active experiment, NoActiveDoc is posted and rc stays false.
                    PyNotify.PostErrorAbort(PyNotifyId.NoActiveDoc);
                }
                return rc;
            });
        }

        public bool ModifyProcedureStep(string stepName, string paramName, double paramValue)
        {
            return true;
        }

        public override bool RunTest()
        {
            bool rc = false;
            // An invalid proxy and a failed start are reported the same way, with StartFailed.
            if (IsValid)
            {
                ProcHelper.SetFocusToExperiment();
                rc = ProcHelper.RunActiveDocument(true);
            }
            if (!rc)
            {
                PyNotify.PostErrorAbort(PyNotifyId.StartFailed);
            }
            return rc;
        }

        public ProcedureProxy CreateTest()
        {
            return new ProcedureProxy(this);
        }

        public ProcedureProxy CloneExperiment(CalroVex.CommonComponents.PyThunk.Data.DataSet ds)
        {
            // The clone copies the procedure stored with the data set's results. An invalid data
            // set, or one without a procedure, yields a fresh default procedure instead.
            if (ds.IsValid && ((IHasProcedure)ds.Results).Procedure != null)
            {
                return new ProcedureProxy(this, ((IHasProcedure)ds.Results).Procedure);
            }
            return new ProcedureProxy(this);
        }

        public virtual bool RunProcedure(ProcedureProxy procProxy)
        {
            // Path.GetTempFileName creates a new empty file and returns its path. The procedure is
            // written there and read back through LoadProcedureFile, which also activates it.
            string fileName = Path.GetTempFileName();
            ProcHelper.SetFocusToExperiment();
            // The order matters: the file is loaded only if saving it succeeded, and sample
            // information is set only on the loaded experiment.
            if (SaveProcedureFile(procProxy, fileName) && LoadProcedureFile(fileName))
            {
                ProcHelper.SetSampleInformation(procProxy.NameStr, procProxy.Operator, procProxy.Notes, null);
                return ProcHelper.RunProcedure(procProxy.getProcedure());
            }
            return false;
        }

        public virtual bool SaveProcedureFile(ProcedureProxy procProxy, string procFileName)
        {
            return ProcHelper.SaveProcedure(procProxy.getProcedure(), procFileName);
        }

        public virtual bool EditProcedure(ProcedureProxy procProxy)
        {
            return ProcHelper.EditProcedure(procProxy.getProcedure());
        }
        public virtual bool EditProcedureStep(ProcStep procProxy)
        {
            return ProcHelper.EditProcedureStep(procProxy.ProcedureStep);
        }

        public override void CreateNewExperiment()
        {
            ProcHelper.CreateNewExperiment();
        }

        public GeometryProxy ActiveGeometry
        {
            get
            {
                // Instruments without geometry support get an empty GeometryProxy rather than
                // null.
                var igm = _instrument as IInstrumentGeometry;
                if (igm != null)
                {
                    var geom = igm.GeometryManager.SelectedGeometryDoc.Geometry;
                    return new GeometryProxy(geom);
                }
                else
                {
                    return new GeometryProxy();
                }
            }
        }

        public override string GetGeometryParameterValueText(string parameterIdText)
        {
            IInstrumentGeometry ig = _instrument as IInstrumentGeometry;
            Guid guid;
            // The parameter id must be a GUID string. A bad id, or an instrument without geometry
            // support, yields an empty string.
            if ((ig != null) && Guid.TryParse(parameterIdText, out guid))
            {
                IGeometryManager igm = ig.GeometryManager;
                return igm.GetGeometryParameterValueText(igm.SelectedGeometry, guid);
            }
            return string.Empty;
        }

        public override void SetGeometryParameterValue(string parameterIdText, double value)
        {
            IInstrumentGeometry ig = _instrument as IInstrumentGeometry;
            Guid guid;
            if ((ig != null) && Guid.TryParse(parameterIdText, out guid))
            {
                // The value arrives in display units and is converted for the GUID's parameter
                // before it is set on the selected geometry. Invalid input is ignored silently.
                var dispVal = DataUtils.ConvertFromDisplay(guid, value);
                IGeometryManager igm = ig.GeometryManager;
                igm.SetGeometryParameterValue(igm.SelectedGeometry, guid, dispVal);
            }
            return;
        }

        public override string CurrentGeometryType
        {
            get
            {
                // Each null-conditional step turns a missing geometry manager or selected geometry
                // into null, which is reported as GeometryType.Unknown. The enum name is returned
                // as text.
                var type = (GeometryType?)(_instrument as IInstrumentGeometry)?.GeometryManager.SelectedGeometry?.Type;
                return (type ?? GeometryType.Unknown).ToString();
            }
        }

        private const int GeometrySelectAutoPilot = 0x1000;

        public override GeometryProxy SetActiveGeometry(string geomFileName)
        {
            IGeometryManager geomMgr = ((_instrument as IInstrumentGeometry).GeometryManager);

            // A path that does not exist skips the lookup and goes straight to the InvalidGeometry
            // error, which carries the file name as its hint.
            IGeometryDoc geomDoc = File.Exists(geomFileName) ? getGeomDoc(geomFileName) : null;

            if (geomDoc != null)
            {
                // Selection is marshalled onto the UI thread, passing the GeometrySelectAutoPilot
                // flag to SelectGeometryDoc.
                MainApp.App.InvokeForUI(new Action(() => { geomMgr.SelectGeometryDoc(geomDoc, GeometrySelectAutoPilot); }));
                return new GeometryProxy(geomDoc.Geometry);
            }
            else
            {
                PyNotify.PostErrorAbortHint(PyNotifyId.InvalidGeometry, geomFileName);
                return new GeometryProxy();
            }


        }

        public override void SelectActiveGeometry()
        {
            // ActionRequired and ActionDone bracket the list-based geometry activation command,
            // which waits on user interaction.
            AppProxy ap = new AppProxy();
            // Setup for user interaction
            FileProxy.ActionRequired();
            ap.DoCommand("ActivateGeometryFromList");
            FileProxy.ActionDone();
            return;

        }

        public virtual bool SaveInstrumentSettings(string fileName)
        {
            return true;
        }

        public virtual bool LoadInstrumentSettings(string fileName)
        {
            return true;
        }

        public IProcedure GetProcedureStep(ProcedureType procType, int iRampType)
        {
            // The trailing true is passed unchanged to the factory, along with this instrument's
            // type.
            return procFactory.CreateProcedure(_instrument.InstrumentType, procType, iRampType, true);
        }
        public IProcedure GetProcedure()
        {
            return new Procedure();
        }
        public ProcedureProxy get_procedure()
        {
            return new CalroVex.CommonComponents.PyThunk.Instrument.RheologyProcedure.ProcedureProxy(this, GetProcedure());
        }

        public ProcStep get_procedure_step(Common.PyThunk.Instrument.RheologyProcedure.RheologyStepType stepType)
        {
            ProcedureType iPt = ProcedureType.Conditioning;
            int iRampType = 0;
            // ToProcRampType sets both the procedure type and the ramp type from the step type,
            // replacing the initial values.
            Common.PyThunk.Instrument.RheologyProcedure.procStepCrossRef.ToProcRampType(stepType, out iPt, out iRampType);

            return new ProcStep(GetProcedureStep(iPt, iRampType));
        }

        private IGeometryDoc getGeomDoc(string geomFileName)
        {
            // Both the requested path and each loaded geometry's path are made absolute and
            // compared ignoring case. Relative and absolute spellings of one file therefore match
            // the same geometry, and the first match wins.
            string fullName = Path.GetFullPath(geomFileName);
            var geomManager = (_instrument as IInstrumentGeometry).GeometryManager;
            IGeometryDoc geomDoc = null;
            IGeometryDoc[] allDocs = geomManager.GetGeometries();
            foreach (IGeometryDoc doc in allDocs)
            {
                string tstFileName = Path.GetFullPath(doc.FileName);
                if (String.Compare(fullName, tstFileName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    geomDoc = doc;
                    break;
                }
            }
            if (geomDoc == null)
            {
                // The file is loaded as an external geometry only when no loaded geometry matches
                // it.
                geomDoc = geomManager.LoadExternalGeometry(geomFileName);
            }
            return geomDoc;
        }

        private IGeometryDoc loadGeomDoc(string geomFileName)
        {
            return null;
        }

        /// <summary>
        /// Resolved from the application object on every access, not cached.
        /// </summary>
        protected static IAppHelper AppHelper => ((Common.RenmeDor.PyThunk.IHasPyThunkInterfaceFactory)MainApp.App).PyThunkInterfaceFactory.AppHelper;

    }
}
