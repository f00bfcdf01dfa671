/*
 * Exposes an analysis model and its view to scripts as plain strings, objects and doubles. Scalar
 * values are read and written through ProxyHelpers display-value helpers. Parameters can be found
 * by short name or by index, and short-name lookup ignores case. Starting and accepting the model
 * are routed through ProxyHelpers.InvokeForUIRtn, while WaitDone polls the view from the calling
 * thread until its analyses stop or a time limit passes. The model and view are held in two fields
 * that callers may replace through properties at any time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Diagnostics;

using CalroVex.Common.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis
{
    public class ScriptModelInterface : IScriptModelInterface
    {
        /// <summary>
        /// Either argument may be null; IsValid then reports false, and most members return empty
        /// lists, null, false or NaN instead of touching the model.
        /// </summary>
        public ScriptModelInterface(AnalysisModel model, IAnalyseableView view)
        {
            _model = model;
            _view = view;

            string str = _model == null ? "(null)" : _model.Name;
        }

        /// <summary>
        /// Leaves both fields null, so Model and View must be assigned before any member that reads
        /// the model is useful.
        /// </summary>
        public ScriptModelInterface()
        {
        }

        /// <summary>
        /// Reads _model without a null check, so this throws when no model is set; each entry is
        /// the ToString text of one visibility value.
        /// </summary>
        public List<string> LabelVisibility
        {
            get
            {
                var lls = new List<string>();
                foreach (AnalysisLabelVisibility al in _model.LabelVisibility)
                {
                    lls.Add(al.ToString());
                }
                return lls;
            }
        }
        public AnalysisModel Model { 
            get { return _model; }
            set { _model = value; }
        }

        public IAnalyseableView View
        {
            get { return _view; }
            set { _view = value; }
        }
        
        /// <summary>
        /// Like LabelVisibility, this needs a model and does not check IsValid.
        /// </summary>
        public string ModelName { get { return _model.Name; } }

        public bool IsValid { get { return _model != null; } }

        /// <summary>
        /// The call's result comes back as object, and anything that is not a bool is treated as
        /// "not started", as is a null model.
        /// </summary>
        public bool StartModel()
        {
            bool runStarted = false;

            if (_model != null)
            {
                object objRet = ProxyHelpers.InvokeForUIRtn(new Func<bool>(() => _model.Start(AnalysisModelThreading.Current)));
                runStarted = objRet is bool ? (bool)objRet : false;
            }
            return runStarted;
        }

        /// <summary>
        /// Only a model in the Running state is accepted; in any other state, or with no model, the
        /// model is not touched and false is returned.
        /// </summary>
        public bool AcceptModel()
        {
            if (this.IsValid && _model.State == AnalysisStepState.Running)
            {
                object objRet = ProxyHelpers.InvokeForUIRtn(new Func<bool>(() => { _model.Accept(); return true; }));
                bool ret = objRet is bool ? (bool)objRet : false;

                return ret;
            }

            return false;
        }
        // we can't wait for on the Main thread since all that thread does is process messages
        public bool WaitDone()
        {
            // The thread id is traced so that a wait on the wrong thread can be spotted in the
            // log.
            int thid = Thread.CurrentThread.ManagedThreadId;
            Trace.WriteLine("START WaitDone() threadId = " + thid.ToString());

            // Counts 100 ms sleeps; if there is no model or no view it stays 0 and the method
            // returns true at once.
            int check = 0;
            if (this.IsValid && _view != null)
            {
                // If run completes
                while (_view.AnalysesRunning)
                {
                    Thread.Sleep(100);

                    // The old value is compared before the increment, so the timeout fires on the
                    // 302nd sleep, about 30.2 s; a timeout returns false without writing the
                    // closing trace line.
                    if (check++ > 300)
                        return false;
                }
            }

            Trace.WriteLine("WaitDone() in " + check.ToString() + " ticks");
            return true;
        }

        /// <summary>
        /// Gives the same names as CalculatedParameters: the short names of the current step's
        /// parameters, in list order.
        /// </summary>
        public List<string> ModelParameters
        {
            get
            {
                var lls = new List<string>();
                if (_model != null)
                {
                    foreach (AnalysisCalculatedParameter ap in _model.Step.Parameters)
                        lls.Add(ap.ShortName);
                }
                return lls;
            }
        }

        public object GetModelParameter(string paramName)
        {
            // paramName must not be null, because ToLower would throw; matching uses lower-cased
            // text on both sides and stops at the first hit.
            paramName = paramName.ToLower();

            if (_model != null)
            {
                foreach (AnalysisCalculatedParameter ap in _model.Step.Parameters)
                {
                    if (paramName == ap.ShortName.ToLower())
                    {
                        object obj = ProxyHelpers.getScalarDisplayValue(ap.Scalar);
                        return obj;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Out-of-range indexes, negative ones included, give null rather than throwing.
        /// </summary>
        public object GetModelParameter(int index)
        {
            if (this.IsValid && index >= 0 && index < _model.Step.Parameters.Count)
                return this.getParameter(_model.Step.Parameters[index]);
            return null;
        }

        /// <summary>
        /// Returns false when there is no model or no name matches; otherwise it returns the
        /// setter's own result for the first match.
        /// </summary>
        public bool SetModelParameter(string paramName, object probVal)
        {
            paramName = paramName.ToLower();
            bool ret = false;
            if (_model != null)
            {
                foreach (AnalysisCalculatedParameter ap in _model.Step.Parameters)
                {
                    if (paramName == ap.ShortName.ToLower())
                    {
                        ret = ProxyHelpers.setScalarDisplayValue(ap.Scalar, probVal);
                        break;
                    }
                }
            }
            return ret;
        }

        public bool SetModelParameter(int index, object probVal)
        {
            bool ret = false;
            if (_model != null)
            {
                if (_model.Step.Parameters.Count > index
                    && index >= 0)
                {
                    AnalysisCalculatedParameter ap = _model.Step.Parameters[index];

                    ret = ProxyHelpers.setScalarDisplayValue(ap.Scalar, probVal);
                }
            }
            return ret;
        }

        public List<string> InputParameters
        {
            // Names come from the model's input list; with no model the result is a new empty
            // list.
            get { return this.IsValid ? buildStringList(_model.InputParameters) : new List<string>(); }
        }
        public object GetInputParameter(string paramName)
        {
            if (this.IsValid)
                return getParameter(this.findParameter(paramName, _model.InputParameters));
            return null;
        }
        public object GetInputParameter(int index)
        {
            if (this.IsValid && index >= 0 && index < _model.InputParameters.Count)
                return getParameter(_model.InputParameters[index]);
            return null;
        }
        /// <summary>
        /// Unlike the getters, this reads _model.InputParameters without checking IsValid, so it
        /// needs a model to be set.
        /// </summary>
        public bool SetInputParameter(string paramName, object probVal)
        {
            AnalysisParameter ap = this.findParameter(paramName, _model.InputParameters);

            return ap != null ? ProxyHelpers.setScalarDisplayValue(ap.Scalar, probVal) : false;
        }
        public bool SetInputParameter(int index, object probVal)
        {
            // An index outside 0..Count-1 returns false; a null entry at a valid index also
            // returns false.
            if (index >= 0 && index < _model.InputParameters.Count)
            {
                AnalysisParameter ap = _model.InputParameters[index];
                return ap != null ? ProxyHelpers.setScalarDisplayValue(ap.Scalar, probVal) : false;
            }
            return false;
        }

        public List<string> LimitParameters
        {
            get { return this.IsValid ? buildStringList(_model.LimitParameters) : new List<string>(); }
        }

        public object GetLimitParameter(string paramName)
        {
            if (this.IsValid)
                return getParameter(this.findParameter(paramName, _model.LimitParameters));
            return null;
        }
        public object GetLimitParameter(int index)
        {
            if (this.IsValid && index >= 0 && index < _model.LimitParameters.Count)
                return getParameter(_model.LimitParameters[index]);
            return null;
        }

        /// <summary>
        /// Needs a model, like SetInputParameter; a name with no match returns false.
        /// </summary>
        public bool SetLimitParameter(string paramName, object probVal)
        {
            AnalysisParameter ap = this.findParameter(paramName, _model.LimitParameters);

            return ap != null ? ProxyHelpers.setScalarDisplayValue(ap.Scalar, probVal) : false;
        }
        public bool SetLimitParameter(int index, object probVal)
        {
            if (index >= 0 && index < _model.LimitParameters.Count)
            {
                AnalysisParameter ap = _model.LimitParameters[index];
                return ap != null ? ProxyHelpers.setScalarDisplayValue(ap.Scalar, probVal) : false;
            }
            return false;
        }


        public List<string> OutputLabels
        {
            get
            {
                List<string[]> arlabels = new List<string[]>();
                // All label items and texts are requested from the model; the returned visibility
                // list and the texts are kept in locals.
                List<AnalysisLabelVisibility> labelsVis = _model.GetLabelItemsAndText(AnalysisLabelItemsAndText.All, out arlabels);
                List<IVariableDisplay> XLabelParams = new List<IVariableDisplay>();
                List<string> lstLabels = new List<string>();
                int[] xlabelSigFigs;
                bool[] unsynchedResult;
                bool[] showUnitsResult; // allows omission via parameters.xml of unit names for labels
                // An empty XLabelParams list is passed, and only the first returned string is
                // used; it holds all label lines separated by '\n'.
                string[] labels = _model.GetLabel(XLabelParams, out xlabelSigFigs, out unsynchedResult, out showUnitsResult, false);
                string[] splitLabels = labels[0].Split('\n');
                foreach (string l in splitLabels)
                {
                    // Each line is cut at its first backslash, dropping everything after it; for
                    // example, the line "Peak 2.5 dB\f0" becomes "Peak 2.5 dB".
                    int timeStampPos = l.IndexOf('\\');
                    string tlbl = timeStampPos != -1 ? l.Substring(0, timeStampPos) : l;
                    lstLabels.Add(tlbl);
                }
                return lstLabels;
            }
        }

        public string GetLabel(string labelName)
        {
            int[] xlabelSigFigs;

            bool[] unsynchedResult;
            bool[] showUnitsResult; // allows omission via parameters.xml of unit names for labels

            List<IVariableDisplay> XLabelParams = new List<IVariableDisplay>();
            // The step is asked for the single named label; if it returns no strings the result is
            // null, and otherwise the first string is cleaned.
            string[] labels = _model.Step.GetLabel(XLabelParams, out xlabelSigFigs, out unsynchedResult, out showUnitsResult, false, labelName);
            if (labels.Length > 0)
                return cleanUpLabel(labels[0]);

            return null;
        }

        public List<string> OutputParameters
        {
            // The names come from the step's output list, while the two getters below look values
            // up in the model's own OutputParameters list.
            get { return this.IsValid ? buildStringList(_model.Step.OutputParameters) : new List<string>(); }
        }
        public object GetOutputParameter(string paramName)
        {
            if (this.IsValid)
            {
                object value = this.getParameter(this.findParameter(paramName, _model.OutputParameters));
                // A found value must be a boxed double, because unboxing any other type throws; a
                // name with no match gives NaN.
                return value != null ? (double)value : double.NaN;
            }
            return double.NaN;
        }
        public object GetOutputParameter(int index)
        {
            if (this.IsValid)
            {
                int count = _model.OutputParameters.Count;
                if (index >= 0 && index < count)
                {
                    AnalysisParameter ap = _model.OutputParameters[index];
                    // The display value is unboxed straight to double, so a non-double display
                    // value throws here.
                    return (double)ProxyHelpers.getScalarDisplayValue(ap.Scalar);
                }
            }
            return double.NaN;
        }
        public List<string> CalculatedParameters
        {
            get
            {
                var lls = new List<string>();
                if (this.IsValid)
                {
                    foreach (AnalysisCalculatedParameter ap in _model.Step.Parameters)
                        lls.Add(ap.ShortName);
                }
                return lls;
            }
        }

        /// <summary>
        /// Ignores case like the other lookups, and returns NaN when there is no model or no name
        /// matches.
        /// </summary>
        public double GetCalculatedParameter(string paramName)
        {
            if (this.IsValid)
            {
                paramName = paramName.ToLower();
                foreach (AnalysisCalculatedParameter ap in _model.Step.Parameters)
                {
                    if (paramName == ap.ShortName.ToLower())
                        return (double)ProxyHelpers.getScalarDisplayValue(ap.Scalar);
                }
            }
            return double.NaN;
        }
        public double GetCalculatedParameter(int index)
        {
            if (this.IsValid)
            {
                int count = _model.Step.Parameters.Count;
                if (index >= 0 && index < count)
                {
                    AnalysisCalculatedParameter ap = _model.Step.Parameters[index];
                    return (double)ProxyHelpers.getScalarDisplayValue(ap.Scalar);
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// Uses Model without a null check and returns whatever the model reports for that name.
        /// </summary>
        public object GetLabelValue(string paramName)
        {
            return Model.GetLabelObject(paramName); 
        }

        public List<string> GetPassFailLabels()
        {
            string[] remainderlabels;
            // Only the pass/fail label texts are returned; the remaining labels from the out
            // parameter are dropped.
            return (Model.Step.GetPassFailLabelText(out remainderlabels, false));
        }

        /// <summary>
        /// Appends "-1", "-2" and so on until the key is free; for example, if "gain" and "gain-1"
        /// are taken, the result is "gain-2", and a free name is returned unchanged.
        /// </summary>
        private string uniqueName(string name, Dictionary<string, object> dict)
        {
            if (dict.ContainsKey(name))
            {
                int idx = 1;
                string test;
                while (true)
                {
                    test = string.Format("{0}-{1}", name, idx++);
                    if (!dict.ContainsKey(test))
                        return test;
                }
            }
            return name;
        }

        /// <summary>
        /// Shared by every member; null means no model, and most members then return empty or
        /// default results.
        /// </summary>
        private AnalysisModel _model;
        private IAnalyseableView _view;

        #region Model Actions
        /// <summary>
        /// Accepts through the view rather than the model, and only when the view reports it can;
        /// otherwise it returns false without acting.
        /// </summary>
        private bool acceptModel()
        {
            bool ret = false;
            if (_view != null && _view.CanAcceptAnalysis)
            {
                _view.AcceptAnalysis();
                ret = true;
            }

            return ret;
        }
        #endregion

        #region Model Parameters
        /// <summary>
        /// Returns the first parameter whose short name matches when both are lower-cased, or null;
        /// paramName must not be null.
        /// </summary>
        private AnalysisParameter findParameter(string paramName, AnalysisParameters aps)
        {
            paramName = paramName.ToLower();
            foreach (AnalysisParameter ap in aps)
            {
                if (paramName == ap.ShortName.ToLower())
                    return ap;
            }
            return null;
        }

        /// <summary>
        /// The two overloads behave the same for AnalysisParameter and AnalysisCalculatedParameter:
        /// null in gives null out, and otherwise the scalar's display value is returned.
        /// </summary>
        private object getParameter(AnalysisParameter ap)
        {
            if (ap != null)
                return ProxyHelpers.getScalarDisplayValue(ap.Scalar);
            return null;
        }

        private object getParameter(AnalysisCalculatedParameter ap)
        {
            if (ap != null)
                return ProxyHelpers.getScalarDisplayValue(ap.Scalar);
            return null;
        }

        /// <summary>
        /// A null collection gives an empty list, so callers never receive null.
        /// </summary>
        private List<string> buildStringList(AnalysisParameters aps)
        {
            var lls = new List<string>();
            if (aps != null)
            {
                foreach (AnalysisParameter ap in aps)
                {
                    lls.Add(ap.ShortName);
                }
            }
            return lls;
        }

        /// <summary>
        /// Removes only the first literal backslash-f0-backslash-r sequence and then only the first
        /// newline; for example, "Peak\f0\r 2.5\n" becomes "Peak 2.5", but any later copies of
        /// either sequence stay in the text.
        /// </summary>
        private string cleanUpLabel(string str)
        {
            string cleanlbl = str;
            string matchStr = "\\f0\\r";
            int nsyncstatus = cleanlbl.IndexOf(matchStr);
            if (nsyncstatus != -1)
                cleanlbl = cleanlbl.Remove(nsyncstatus, matchStr.Length);

            matchStr = "\n";
            nsyncstatus = cleanlbl.IndexOf(matchStr);
            if (nsyncstatus != -1)
                cleanlbl = cleanlbl.Remove(nsyncstatus, matchStr.Length);
            return cleanlbl;
        }
        #endregion

    }
}
