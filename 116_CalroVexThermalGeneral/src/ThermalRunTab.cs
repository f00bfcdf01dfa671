/*
 * Hosts an experiment view built by the instrument and keeps the colors and font of its bars in a
 * per-user settings file. The constructor creates the view object in one of two ways: directly
 * from a ThermalExperimentDoc's instrument, or, for a data file document, from an offline accessor
 * loaded with the file's sequence and procedure. The bar setters and getters reach that object
 * only through reflection by method name. Once the view exists, the constructor creates the
 * ExperimentPropertiesWrap, reads the settings file and pushes its values to the view; each later
 * setter call with save true rewrites the file. The same wrap is the only object offered through
 * IPropertiesView.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.Utils.PropertyHandling;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// User interface for Thermal that handles user actions on the experiment tab.
    /// </summary>

    public class ThermalRunTab : DocTabBase, IPropertiesView
    {
        #region constructors
        /// <summary>
        /// Looks up a public SetBarFont method on the view object's runtime type and calls it with
        /// name, size and color. If no such method exists nothing changes, yet the file is still
        /// saved when save is true. Nothing happens at all when the view object is null.
        /// </summary>
        public void SetBarFont(string fontName, double fontSize, Color fontColor, bool save = true)
        {
            if (viewObject != null)
            {
                Type t = viewObject.GetType();
                MethodInfo m = t.GetMethod("SetBarFont");
                if (null != m)
                    m.Invoke(viewObject, new object[] { fontName, fontSize, fontColor });
                if(save)
                    SaveSettingsFile();
            }
        }

        public void GetBarFont(out string fontName, out double fontSize, out Color fontColor)
        {
            fontName = "";
            fontSize = 0;
            fontColor = Color.Empty;
            // As in the setters, the defaults are kept when no view object was created.
            if (viewObject == null)
                return;
            Type t = viewObject.GetType();
            MethodInfo m = t.GetMethod("GetBarFont");
            if (null != m)
            {
                // The array is filled with the defaults so the call has arguments of the right
                // types. Reflection writes by-reference results back into this array, which is why
                // the values are read from it afterwards.
                object[] parameters = { fontName, fontSize, fontColor };
                m.Invoke(viewObject, parameters);
                fontName = (string)parameters[0];
                fontSize = (double)parameters[1];
                fontColor = (Color)parameters[2];
            }
        }

        /// <summary>
        /// Passes save false so that applying the values just read by OpenSettingsFile does not
        /// call SaveSettingsFile while the settings file is still open for reading.
        /// </summary>
        private void RestoreBarSettings()
        {
            this.SetBarColor(Bars.Procedure, barSettings.ProcedureBarColor.Color, false);
            this.SetBarColor(Bars.Sample, barSettings.SampleBarColor.Color, false);
            this.SetBarFont(barSettings.BarFont.FontName, barSettings.BarFont.Size, barSettings.BarFontColor.Color, false);
        }

        /// <summary>
        /// Both colors stay Transparent when there is no view object or it has no GetBarColors
        /// method; otherwise they are read back from the invocation array, as in GetBarFont.
        /// </summary>
        public void GetBarColors(out Color barColor1, out Color barColor2)
        {
            barColor1 = Color.Transparent;
            barColor2 = Color.Transparent;
            if (viewObject == null)
                return;
            Type t = viewObject.GetType();
            MethodInfo m = t.GetMethod("GetBarColors");
            if (null != m)
            {
                object[] parameters = { barColor1, barColor2 };
                m.Invoke(viewObject, parameters);
                barColor1 = (Color) parameters[0];
                barColor2 = (Color) parameters[1];
            }
        }

        public enum Bars { Sample, Procedure }

        /// <summary>
        /// The enum value is forwarded unchanged to the view object's SetBarColor, so that method
        /// has to accept a parameter compatible with Bars.
        /// </summary>
        public void SetBarColor(Bars barToSet, Color barColor, bool save = true)
        {
            if (viewObject != null)
            {
                Type t = viewObject.GetType();
                MethodInfo m = t.GetMethod("SetBarColor");
                if (null != m)
                    m.Invoke(viewObject, new object[] { barToSet, barColor });
                if (save)
                    SaveSettingsFile();
            }
        }

        /// <summary>
        /// Static, so every ThermalRunTab reads and writes the same file in the user's Settings
        /// application data folder; a save from one tab changes what the next constructed tab
        /// restores.
        /// </summary>
        private static string SettingsFile
        {
            get
            {
                return Path.Combine(MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.User, "Settings"), "ThermalExperimentSettings.trsg");
            }
        }

        /// <summary>
        /// Does nothing when the file is missing or barSettings is null. Otherwise barSettings
        /// reads its content from the file and RestoreBarSettings applies it to the view object.
        /// </summary>
        public void OpenSettingsFile()
        {
            if (File.Exists(ThermalRunTab.SettingsFile))
            {
                if (this.barSettings != null)
                {
                    using (FileStream fs = new FileStream(ThermalRunTab.SettingsFile, FileMode.Open))
                    {
                        using (BinaryReader reader = new BinaryReader(fs))
                        {
                            this.barSettings.FastReadContent(reader, new FastSerializationLog(), 1, 0, null);
                            this.RestoreBarSettings();
                        }
                    }
                }
            }
        }

        public void SaveSettingsFile()
        {
            // FileMode.Create truncates any existing file, so each save replaces the whole file
            // with the current barSettings content.
            using ( FileStream fs = new FileStream(ThermalRunTab.SettingsFile, FileMode.Create))
            {
                using (BinaryWriter writer = new BinaryWriter(fs))
                {
                    using (LegacyTriFileFormatWriter w = new LegacyTriFileFormatWriter(writer, true))
                    {
                        barSettings.FastWriteContent(w, 0, null);
                    }
                }
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="doc">An experiment run document.</param>
        /// <param name="settings">The view settings for the experiment tab.</param>
        public ThermalRunTab(IAppDoc doc, IAppViewSettings settings)
            : base (doc, settings)
        {
            // ConnectView runs before InitializeComponent and only when the settings are
            // ThermalRunViewSettings; any other settings type leaves viewSettings null.
            this.Title = CalroVex.ThermalResources.Properties.Resources.Run;
            this.Image = ThermalResources.Properties.Resources.experiment16;
            this.viewSettings = settings as ThermalRunViewSettings;
            if (this.viewSettings != null) this.viewSettings.ConnectView(this);

            this.InitializeComponent();

            // A document that is not a ThermalExperimentDoc is handled as an opened data file. Its
            // Instrument and Results properties are read by name, and either may come back null.
            if (doc as ThermalExperimentDoc == null) // handles the data file view
            {
                IThermalInstrument instrument =  iiAccessor.GetObjectProperty("Instrument", doc) as IThermalInstrument;
                ResultsFileThermalNG resultsFile = 
                    iiAccessor.GetObjectProperty("Results", doc) as ResultsFileThermalNG; 
                                
                if (instrument != null)
                {
                    // InstOffline is set on the object returned by CloneObject, not on
                    // instrument.Accessor.Startup itself, and the new data file accessor is built
                    // from that object.
                    InstStartupInfo info = Helpers.CloneObject(instrument.Accessor.Startup) as InstStartupInfo;
                    
                    if (info != null)
                    {
                        info.InstOffline = true;
                        iiAccessor docAcc = new iiAccessor(info, iiAccessor.AccessorTypes.DataFileAccessor, true);

                        if (resultsFile != null)
                        {                           
                           // this line copies the results file contents into the accessor instance
                           //by mapping it to the attached datafile info.  Without this the sample swap
                           // graphics lamps aren't available to the method editor
                           docAcc.AttachedDataFileInfo = resultsFile.DatafileInfo;

                            // A new sequence is created and its Id is read, then it is added and
                            // selected by that Id, so the procedure below can be placed under it.
                            object sequenceObj = docAcc.CreateTypedExperimentObject("Sequence", new object[] { true, null });
                            string sequenceGuid = iiAccessor.GetObjectProperty("Id", sequenceObj) as string;
                            docAcc.AddSequence(sequenceObj);
                            docAcc.refreshOfflineSequenceGuid();
                            docAcc.SelectedSequenceGuid = sequenceGuid;
                            // When the data file carries a procedure, it is added under the new
                            // sequence and selected by its own Id; without one the sequence stays
                            // empty.
                            if (resultsFile.DatafileInfo != null)
                            {
                                if (resultsFile.DatafileInfo.Procedure != null)
                                {
                                    docAcc.AddProcedureUnderSequenceGuid(sequenceGuid, resultsFile.DatafileInfo.Procedure);
                                    docAcc.refreshOfflineProcedureGuid();
                                    docAcc.SelectedProcedureGuid =
                                        iiAccessor.GetObjectProperty("Id", resultsFile.DatafileInfo.Procedure) as string;
                                }
                            }
                            // When there is no results file, viewObject stays null, and the bar
                            // getters return their defaults.
                            viewObject = instrument.CreateInstrumentObject(this, "NGExperimentForm", out _,
                                                                        new object[] { docAcc, resultsFile});
                        }

                        // Subscribed even when there is no results file; in that case the handler
                        // finds no Results object and does nothing.
                        docAcc.ProcContentChanged += new iiAccessor.CurProcedureContentChanged(docAcc_ProcContentChanged);
                    }
                }
            }
            else
            {
                viewObject = ((ThermalExperimentDoc)doc).Instrument.CreateInstrumentObject(this, "NGExperimentForm", out _, new object[0]);
            }
            
            // Only a view object that is a Form is shown here; any other object is kept without
            // being displayed.
            if (viewObject is Form form)
            {
                form.Show();
            }

            // The wrap is created and the file read only after the view object exists, so that
            // RestoreBarSettings can reach it; with the view object still null, the setters would
            // do nothing.
            this.barSettings = new ExperimentPropertiesWrap(doc, this);
            this.OpenSettingsFile();

            this.VisibleChanged += new EventHandler(ThermalRunTab_VisibleChanged);
        }

        /// <summary>
        /// Copies the edited procedure's sample back into the data file. The sender's private
        /// accessor field gives the current procedure, and that procedure's SampleInfo field
        /// replaces the one on the results file's procedure. UpdateSample is called even when no
        /// SampleInfo was found.
        /// </summary>
        private void docAcc_ProcContentChanged(object sender, ProcedureContentChangedEventArgs e)
        {
            ResultsFileThermalNG resultsFile = iiAccessor.GetObjectProperty("Results", Doc) as ResultsFileThermalNG;
            if (resultsFile != null)
            {
                object accessor = iiAccessor.GetObjectField("accessor", sender);
                if (accessor != null)
                {
                    object proc = iiAccessor.GetObjectProperty("CurrentProcedure", accessor);
                    if (proc != null)
                    {
                        object sampleInfo = iiAccessor.GetObjectField("SampleInfo", proc);
                        if (sampleInfo != null)
                        {
                            iiAccessor.SetObjectField("SampleInfo", resultsFile.DatafileInfo.Procedure, new object[] { sampleInfo });
                        }
                    }
                }

                resultsFile.UpdateSample();
            }
        }

        /// <summary>
        /// Records the file name of the document whose tab became visible.
        /// </summary>
        private void ThermalRunTab_VisibleChanged(object sender, EventArgs e)
        {
            DocTabBase tab = sender as DocTabBase;
            if (tab != null && tab.Visible)
            {
                // ActiveDocumentName is shared by all experiment documents, so the tab most
                // recently made visible decides its value.
                ThermalExperimentDoc.ActiveDocumentName = ((IAppDocMain)tab.Doc).FileName;
            }
        }

        #endregion

        #region public property

        public object ViewObject
        {
            get
            {
                return this.viewObject;
            }            
        }


        [Localizable(false)]
        public string GetLanguage()
        {
            return "English";
        }

        public static IAppViewSettings CreateDefaultViewSettings()
        {
            return (new ThermalRunViewSettings());
        }


        #endregion 

        #region IPropertiesView members

        internal ExperimentPropertiesWrap BarSettings
        {
            get { return this.barSettings; }
        }

        /// <summary>
        /// Both lists hold only the bar settings wrap, so SelectObject has nothing to switch
        /// between and is left empty.
        /// </summary>
        public object[] GetSelectedObjects()
        {
            return new object[] { this.BarSettings };
        }

        public object[] GetAvailableObjects()
        {
            List<object> objects = new List<object> { this.BarSettings };
            return objects.ToArray();
        }

        public void SelectObject(object objectToSelect)
        {
        }

        /// <summary>
        /// Raising PropertiesChanged after the reset lets property views redraw with the default
        /// values; ResetCurrentObjectToDefaults does the same because the wrap is the only object.
        /// </summary>
        public void ResetToDefaults()
        {
            this.barSettings.ResetToDefaults();
            this.OnPropertiesChanged(EventArgs.Empty);
        }

        public void ResetCurrentObjectToDefaults()
        {
            this.ResetToDefaults();
        }

        public event EventHandler<SelectedObjectEventArgs> SelectedObjectChanged;

        public void OnSelectedObjectChanged(SelectedObjectEventArgs e)
        {
            SelectedObjectChanged?.Invoke(this, e);
        }

        public event EventHandler AvailableObjectsChanged;

        public void OnAvailableObjectsChanged(EventArgs e)
        {
            AvailableObjectsChanged?.Invoke(this, e);
        }

        public event EventHandler PropertiesChanged;

        public void OnPropertiesChanged(EventArgs e)
        {
            PropertiesChanged?.Invoke(this, e);
        }

        #endregion


        #region private members

        /// <summary>
        /// Typed as object because its class comes from the instrument. All access to it goes
        /// through reflection, and it stays null for a data file document without a results file.
        /// </summary>
        private readonly object viewObject;      
        
        #region undo/redo members

        /// <summary>
        /// View settings for the thermal experiment editor.
        /// </summary>
        private readonly ThermalRunViewSettings viewSettings;

        /// <summary>
        /// Plot settings view wrap.
        /// </summary>
        private ExperimentPropertiesWrap barSettings;

        private System.ComponentModel.IContainer components = null;

        #endregion

        #endregion

        #region Dispose Region

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        /// <param name="disposing">If true disposes of managed resources.</param>
        private void DisposeMain(Boolean disposing)
        {
            #region undo/redo        
            this.barSettings = null;
            #endregion
            }

        /// <summary>
        /// DisposeMain releases the bar settings before the designer components and the base class
        /// are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.DisposeMain(disposing);

            // finally call the main dispose method
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Initialize Component

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThermalRunTab));
            this.SuspendLayout();
            // 
            // ThermalRunTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Name = "ThermalRunTab";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
