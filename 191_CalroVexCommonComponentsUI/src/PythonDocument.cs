namespace CalroVex.CommonComponents.UI
{
    using System;
    using System.IO;
    using CalroVex.Common.VisualMethodBuilder.Properties;
    using Utils;

    /// <summary>
    /// A script document holding Python source, shown and edited in the Python view and saved as
    /// plain text.
    /// </summary>
    public class PythonDocument : ScriptDocBase
    {
        private const string PythonFileExtension = ".py";
        public static string FileExtension { get { return PythonFileExtension; } }

        public static string FileDialogFilter { get { return "Python Script (*.py)|*.py"; } }

        public static PythonDocument LoadFromFile(string fileName)
        {
            var doc = new PythonDocument(fileName);

            doc.PythonSettings.PythonContent = File.ReadAllText(fileName);
            doc.PythonSettings.FileLoaded = true;
            doc.MustSaveAs = false;

            return doc;
        }

        public PythonDocument(string filename = null)
            : base()
        {
            SetId(Guid.NewGuid());

            // Like block scripts, a new unnamed document is named in the AutoPilot folder.
            string docFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CalroVex\TRIOS\AutoPilot";
            if (!Directory.Exists(docFolder))
                Directory.CreateDirectory(docFolder);

            FileName = filename ?? NewFileName(docFolder);
            IsBlockly = false;

            AddDefaultViews();

            Dirty = false;
        }

        public PythonViewSettings PythonSettings
        {
            get
            {
                foreach (var view in Views)
                {
                    if (view is PythonViewSettings)
                        return view as PythonViewSettings;
                }

                throw new ApplicationException("Missing PythonViewSettings");
            }
        }

        public override int Type => (int)AppType.Script;
        public override string DefaultFileExtension { get { return PythonFileExtension; } }
        public override string DefaultFileName { get { return "PythonScript"; } }

        protected override void AddDefaultViews()
        {
            AddView(GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.Python));
        }

        public override void CreateDefaultViews()
        {
            AddDefaultViews();
        }

        public override void RefreshViewChanged()
        {
            PythonSettings.UpdateFromPythonTab();
        }

        public override string GeneratePythonSourceFromCurrentUIState()
        {
            PythonSettings.UpdateFromPythonTab();
            return PythonSettings.PythonContent;
        }

        public override System.Drawing.Image Image16 { get { return Resources.VisualMethodBuilder16; } }

        /// <summary>
        /// A read-only file is not written: the document is flagged to require Save As and false
        /// is returned. Write failures also return false and leave the document dirty.
        /// </summary>
        public override bool Save(object o = null)
        {
            bool retVal = false;
            PythonSettings.UpdateFromPythonTab();
            if (ScriptDocBase.IsReadOnly(this))
                MustSaveAs = true;
            else
            {
                try
                {
                    File.WriteAllText(FileName, PythonSettings.PythonContent);
                    Dirty = false;
                    MustSaveAs = false;
                    retVal = true;
                }
                catch (Exception)
                {
                }
            }

            return retVal;
        }
    }
}
