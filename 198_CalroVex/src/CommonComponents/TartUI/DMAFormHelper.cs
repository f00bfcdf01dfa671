/*
 * Turns XAML embedded as manifest resources in the executing assembly into WPF objects. The static
 * constructor asks DmaResourcesLoader to load its resources once, before any member of the class
 * runs. Procedure forms are looked up by name under one resource prefix, reread as XML into a
 * string and then parsed with XamlReader. Controls come from a second prefix and are parsed
 * straight from the resource stream.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using CalroVex.CommonComponents.TartUI.WpfNGDMA;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral;
using Microsoft.Win32;
using System.Reflection;

namespace CalroVex.CommonComponents.TartUI
{
    static public class DMAFormHelper
    {
        #region constructors
        static DMAFormHelper()
        {
            DmaResourcesLoader.Instance.LoadResources();
        }
        #endregion

        /// <summary>
        /// Builds the resource name from a fixed prefix, the procedure name and .xaml, so a name of
        /// Ramp looks up the DMAProcedures.Ramp.xaml resource. A missing resource gives null;
        /// otherwise the XML is loaded and handed back as text.
        /// </summary>
        private static string LoadDMAProcedure(string procedureName)
        {
            XElement root;
            Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            using (Stream stream = assembly.GetManifestResourceStream("CalroVex.Rheology.ARES.TartUI.DMAProcedures." + procedureName + ".xaml"))
            {
                if (stream == null)
                {
                    return null;
                }
                root = XElement.Load(stream);
            }
            return root.ToString();
        }

        static private void HandleResourceForms(Grid grid)
        {
            foreach (object key in grid.Resources.Keys)
            {
                string keyType = key.GetType().ToString();
                object value = grid.Resources[key];
                string valueType = value.GetType().ToString();
            }
        }
        #region methos
        public static object LoadXAMLFormFromName(string fileName)
        {
            object obj = null;
            // Replace with null removes every .taf in the name, so Ramp.taf becomes Ramp, the stem
            // of the resource name.
            fileName = fileName.Replace(".taf", null);

            string root;
            // A null or empty result from LoadDMAProcedure skips parsing, and the method returns
            // null.
            if (!string.IsNullOrEmpty(root = DMAFormHelper.LoadDMAProcedure(fileName)))
            {
                XmlTextReader reader = new XmlTextReader(new StringReader(root));
                // Any parse failure is passed on to the caller; only a missing form
                // returns null.
                try
                {
                    obj = XamlReader.Load(reader);   
                    if(obj != null)
                    {
                        if (obj is Grid) HandleResourceForms(obj as Grid);
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
            return obj;
        }

        #region LoadXAMLControlByName
        /// <summary>
        /// Loads a XAML control by name
        /// </summary>
        public static object LoadXAMLControlByName(string name)
        {
            object obj = null;
            Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();

            // Uses the WpfNGDMA prefix and has no null check, so a missing resource reaches
            // XamlReader.Load as a null stream, which throws instead of returning null as
            // LoadDMAProcedure does.
            using(Stream stream = assembly.GetManifestResourceStream("CalroVex.Rheology.ARES.TartUI.WpfNGDMA." + name + ".xaml"))
            {  
                obj = System.Windows.Markup.XamlReader.Load(stream);
            }
            return obj;

        }
        #endregion LoadXAMLControlByName
        #endregion
    }
}
