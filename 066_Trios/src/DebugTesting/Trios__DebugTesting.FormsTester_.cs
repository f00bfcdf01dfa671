using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using CalroVex.Utils;

namespace Trios.DebugTesting
{
    /// <summary>
    /// This class implements the visual forms validation functionality
    /// </summary>
    public sealed class FormsTester
    {
        #region Singleton

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static readonly FormsTester _instance = new FormsTester();

        /// <summary>
        /// Simple Singleton Template
        /// </summary>
        private FormsTester()
        {
        }

        /// <summary>
        /// Singleton instance
        /// </summary>
        public static FormsTester Instance { get { return _instance; } }

        #endregion Singleton

        #region Fields

        private bool _active; // false = Off
        private List<Type> _formTypes;
        
        #endregion Fields

        #region Properties

        /// <summary>
        /// Turn this process On/Off
        /// </summary>
        public bool Active
        {
            get { return _active; }

            set
            {
                _active = value;

                if (_active)
                {
                    Start();
                }
            }
        }

        #endregion Properties

        #region Logic

        /// <summary>
        /// Start the forms validation process.
        /// </summary>
        private void Start()
        {
            // Show wait cursor.
            var c = MainApp.App.MainForm.Cursor;
            MainApp.App.MainForm.Cursor = Cursors.WaitCursor;

            // Enumerate all forms
            var found = FindForms();

            // Restore cursor.
            MainApp.App.MainForm.Cursor = c;

            if(found)
            {
                // Show the tester user interface.
                try
                {
                    using (var form = new FormsTesterForm(_formTypes))
                    {
                        form.ShowDialog(MainApp.App.MainForm);
                    }
                }
                finally
                {
                    _active = false;
                }
            }
        }

        /// <summary>
        /// Find all forms in all loaded assemblies and store them
        /// so we can create them again later.
        /// </summary>
        /// <returns></returns>
        private bool FindForms()
        {
            _formTypes = new List<Type>();

            bool isLoaded = false;
            try
            {
                Type formType = typeof(Form);
                Type panelType = typeof(Panel);
                Type usercontType = typeof(UserControl);

                var ignoreAssemblies = new List<string>
                {
                      "Infragistics"
                    , "Actipro"
                    , "Divelements"
                    , "Microsoft" 
                    , "System."
                    , "PresentationUI"

#if !LIMITED_RELEASE
                    , "InstrumentARAvi"
#endif
                };

                var ignoreForms = new List<string>
                {
                      "EuphylliaMainForm"
                };

                var assms = AppDomain.CurrentDomain.GetAssemblies();

                var combinedAssemblies = new List<Assembly>();
                combinedAssemblies.AddRange(assms);

                foreach(var assm in assms)
                {
                    var foo = GetReferencedAssemblies.MyGetReferencedAssembliesRecursive(assm);

                    foreach(var i in foo.Values)
                        if (!combinedAssemblies.Contains(i))
                            combinedAssemblies.Add(i);
                }

                foreach (var assembly in combinedAssemblies)
                {
                    if (ignoreAssemblies.Any(assembly.FullName.Contains))
                        continue;

                    Type[] types;
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        types = ex.Types.Where(x => x != null).ToArray();
                    }
                    foreach (var t in types)
                    {
                        if(
                            (t.IsSubclassOf(formType) || t.IsSubclassOf(panelType) || t.IsSubclassOf(usercontType)) &&
                            (!ignoreForms.Any(t.Name.Contains)))
                            _formTypes.Add(t);
                    }
                }

                isLoaded = true;
            }
            catch (Exception)
            {
                isLoaded = false;
            }
            return isLoaded;
        }

        #endregion Logic
    }
}
