/*
 * Lets scripts edit analysis settings and apply analysis templates to documents. QueryAnalysisForm
 * hands the model to AnalysisFormHolder, which shows a modal WinForms dialog hosting the analysis
 * settings view and returns true on OK. InvokeApplyAnalysisTemplate runs the template load on the
 * UI thread through ApplyAnalysisTemplate. It then polls the document's active view until its
 * analyses stop running or about four seconds pass.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using Trios.Analysis;
using CalroVex.Rheology.AR;
using CalroVex.CommonComponents.Graph;
using System.Windows.Forms.Integration;
using System.Windows.Controls;
using System.Windows;

using CalroVex.Utils;

namespace Trios.PyThunkHelpers.UI
{
    public class AnalysisFormHandler: IAnalysisFormHandler
    {
        static private AnalysisFormHandler _instance;
        protected AnalysisFormHandler()
        {
        }
        /// <summary>
        /// Created on the first call and reused afterwards; the constructor is protected.
        /// </summary>
        internal static AnalysisFormHandler Instance()
        {
            if (_instance == null)
            {
                _instance = new AnalysisFormHandler();
            }
            return _instance;
        }


        /// <summary>
        /// This method wraps a new window type containing the analysis settings view 
        /// from the handlebase menus in the views.
        /// This is a slightly new direction but very useful for scripts.
        /// </summary>
        /// <param name="model">Trios AnalysisModel</param>
        /// <returns></returns>
        public static bool SetAnalysisParameters(IScriptModelInterface model)
        {
            // Binds a new settings view to the wrapper's view and model id in the scripting
            // context and returns true in every case. The model must be a ScriptModelInterface, as
            // the cast is dereferenced.
            AnalysisSettingsContent2 window = new AnalysisSettingsContent2();

            ScriptModelInterface scmi = model as ScriptModelInterface;

            window.SetModel( scmi.View, scmi.Model.Id, AnalysisFormContext.Scripting );

            return true;
        }


        /// <summary>
        /// Called by the script interface code when a template is requested
        /// that has form parameters to be edited.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool QueryAnalysisForm(object model)
        {
            // The dialog result decides the return value. The model must also be a
            // ScriptModelInterface, since the cast below it is dereferenced.
            bool bContinue = AnalysisFormHolder.QueryAnalysisForm(model as IScriptModelInterface);

            ScriptModelInterface scmi = model as ScriptModelInterface;
            AnalysisModel amodel = scmi.Model;
            return bContinue;
        }

        /// <summary>
        /// Picks the first name without prompting; an empty list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string SelectModelFromList(List<string> modelList)
        {
            return modelList[0];
        }

        public bool InvokeApplyAnalysisTemplate(CalroVex.Utils.IAppDoc doc, string analysisPath)
        {
            // brtn is set inside the UI delegate. The wait runs only after a successful apply, so
            // a failed apply returns false at once.
            bool brtn = false;
            MainApp.App.InvokeForUI(() =>
            {
                brtn = ApplyAnalysisTemplate(doc, analysisPath);
            });

            if (brtn == true)
                brtn = waitDoneAnalysisTemplate(doc);

            return brtn;

        }
        public bool ApplyAnalysisTemplate(CalroVex.Utils.IAppDoc doc, string analysisPath)
        {
            // Only IResultsDoc documents are handled; any other document type returns false
            // without an attempt.
            if (doc is IResultsDoc)
            {
                try
                {
                    // runs ALL the views; does not support per view
                    Trios.Reports.Classes.Helpers.AnalysisTemplateLoadHelper atlh 
                        = new Reports.Classes.Helpers.AnalysisTemplateLoadHelper(null);
                    // The exception from the template load is traced, and any failure shows up to
                    // the caller as a false return.
                    atlh.GenerateNewReportFromTemplate(doc as IResultsDoc, analysisPath, null);

                    return true;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError("ApplyAnalysisTemplate failed for '{0}': {1}", analysisPath, ex);
                }
            }
            return false;
        }

        /// <summary>
        /// Polls every 100 ms for at most 40 rounds, from 4000 / 100, which is about four seconds.
        /// Returns true once the active view's physical view is an IAnalyseableView with no
        /// analyses running; a view of any other type keeps it waiting until false.
        /// </summary>
        private bool waitDoneAnalysisTemplate(CalroVex.Utils.IAppDoc doc)
        {
            int MAX_DELAY = 4000;
            int ticks = 0;
            while (ticks++ < MAX_DELAY / 100)
            {
                if (doc.ActiveView != null && doc.ActiveView.HasPhysicalView)
                {
                    IAnalyseableView plotView = doc.ActiveView.PhysicalView as IAnalyseableView;
                    if (plotView != null)
                    {
                        if (plotView.AnalysesRunning == false)
                        {
                            return true;
                        }
                    }
                }
                System.Threading.Thread.Sleep(100);
            }
            return false;
        }
    }

    /// <summary>
    /// AnalysisFormHolder - a real form that can be manipulated like
    /// in DotNet 2008 with an editor type view
    /// </summary>
    public class AnalysisFormHolder : Form
    {
        System.Windows.Forms.Panel analysisPanel;
        /// <summary>
        /// Creates the form inside the UI delegate and shows it through DialogWrapper. The first
        /// delegate loads the model into the form before display, and the second supplies a result
        /// from the registered default-result provider. Only DialogResult.OK yields true.
        /// </summary>
        public static bool QueryAnalysisForm(IScriptModelInterface model)
        {
            bool brtn = false;
            EuphylliaAppWrap.Instance.InvokeForUI(() =>
            {
                using (CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper<AnalysisFormHolder> au = CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromForm(new AnalysisFormHolder()))
                {
                    System.Windows.Forms.DialogResult d = au.ShowDialog(
                        new System.Action<AnalysisFormHolder>((ua) => ua.initModel(model)),
                        new System.Func<System.Windows.Forms.DialogResult>(() =>
                        {
                            return CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().
                            Get<Trios.ITriosModalDialogDefaultResultProvider>().UI_AnalysisFormHolder_PromptQueryAnalysisForm(model);
                        }));

                    if (d == System.Windows.Forms.DialogResult.OK)
                    {
                        brtn = true;
                    }
                }
                // instance is automatically disposed
            });
                return brtn;
        }

        private System.ComponentModel.IContainer components = null;

        public AnalysisFormHolder()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds a new settings view to the fill-docked panel and binds the script's AnalysisModel
        /// in the scripting context; modelWrapper must be a ScriptModelInterface.
        /// </summary>
        private void initModel(IScriptModelInterface modelWrapper)
        {
            ScriptModelInterface ami = modelWrapper as ScriptModelInterface;

            // create a new AnalysisSettingsContent2 and pack it into the form
            AnalysisSettingsContent2 ass_content = new AnalysisSettingsContent2();
            analysisPanel.Controls.Add(ass_content);
            AnalysisModel amodel = ami.Model;

            ass_content.SetModel(ami.Model, AnalysisFormContext.Scripting);


        }

        /// <summary>
        /// Disposes the designer container only when called with disposing true, then lets the base
        /// form dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The panel fills a 580 by 261 client area, and the maximize box, minimize box and size
        /// grip are turned off.
        /// </summary>
        private void InitializeComponent()
        {
            this.analysisPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // analysisPanel
            // 
            this.analysisPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.analysisPanel.Location = new System.Drawing.Point(0, 0);
            this.analysisPanel.Name = "analysisPanel";
            this.analysisPanel.Size = new System.Drawing.Size(580, 261);
            this.analysisPanel.TabIndex = 0;
            // 
            // AnalysisFormHolder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(580, 261);
            this.Controls.Add(this.analysisPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AnalysisFormHolder";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "AnalysisFormHolder";
            this.ResumeLayout(false);

        }
    }
}
