using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;

namespace CalroVex.ThermalCommon.Calibration
{
    /// <summary>
    /// This static class loads thermal files based on file paths
    /// and can transform them using a specified/selected transform,
    /// so that a result file can be analyzed without opening the UI.
    /// 
    /// The other case is using the menu commands: the transformation
    /// name, with the ResultsManager prefix, is handed to the application
    /// as a menu item so that the corresponding command is triggered.
    /// </summary>
    public class AutoCalThermalFactory
    {
        /// <summary>
        /// This transformation prefix is prepended to
        /// the transformation name for menu transformations.
        /// </summary>
        private const string transformationPrefix = "ResultsManager";

        /// <summary>
        /// Add transform names here in order of priority,
        /// if multiple exist, it will choose the first one.
        /// </summary>
        private static string[] calibrationTransformTypes
        {
            // Priority order matters: every lookup below returns the first entry that can
            // transform, so put preferred transforms earlier. A new array is built on each read.
            get { return new string[] { "Ug" }; }
        }

        private static ICmdConsumer CmdSink
        {
            // Null when the running application does not take commands; the menu-based methods
            // then throw.
            get { return MainApp.App as ICmdConsumer; }
        }

        /// <summary>
        /// Extract from string.  It should be stored as an enum now, though.
        /// </summary>
        public static AutoCalAction AutoAnalyisFromString(string s)
        {
            // TryParse's result is ignored; on a failed parse state is default(AutoCalAction), the
            // member whose value is zero.
            AutoCalAction state;
            System.Enum.TryParse<AutoCalAction>(s, out state);
            return state;
        }

        /// <summary>
        /// Check to see if one of our known calibration transform types
        /// can handle the specified files.
        /// 
        /// This doesn't hit the menu commands since that requires a doc
        /// and a viable transformation target.
        /// </summary>
        public static string TransformTypeName(List<IResultsFile> results)
        {
            // Returns null when no known transform accepts the files, and also for an empty type
            // list; callers treat null as "stop".
            foreach (string transType in calibrationTransformTypes)
            {
                if (AnalysisManager.Instance.CanTransform(results, transType))
                {
                    return transType;
                }
            }

            // set on failure to tell the caller to stop
            return null;
        }

        /// <summary>
        /// Load files to do the canTransform check
        /// </summary>
        public static string TransformTypeName(List<string> fileNames)
        {
            // Loading here can open documents as a side effect, even if no transform then applies.
            return TransformTypeName(loadFromFileName(fileNames));
        }
        
        /// <summary>
        /// Check to see if one of our known calibration transform types
        /// can handle the specified files.
        /// </summary>
        public static bool CanTransform(List<IResultsFile> results)
        {
            return TransformTypeName(results) != null;
        }

        /// <summary>
        /// Load files to do the canTransform check
        /// </summary>
        public static bool CanTransform(List<string> fileNames)
        {
            return TransformTypeName(fileNames) != null;
        }

        /// <summary>
        /// Transforms the results with the first known calibration
        /// transform type that can handle them.
        /// </summary>
        public static bool AutoTransform(List<IResultsFile> results)
        {
            // A null name from the lookup makes the overload below return false without
            // transforming.
            return AutoTransform(results, TransformTypeName(results));
        }

        /// <summary>
        /// Loads the files from their names and transforms them.
        /// </summary>
        public static bool AutoTransform(List<string> fileNames)
        {
            return AutoTransform(loadFromFileName(fileNames));
        }

        /// <summary>
        /// Transforms the documents of the results with the
        /// specified calibration transform.
        /// </summary>
        public static bool AutoTransform(List<IResultsFile> results, string calName)
        {
            if (calName != null)
            {
                // Throws if the application is not a document/view application; only a null
                // document manager leads to false.
                IDocumentManager docManager = (MainApp.App as IDocViewApp).DocumentManager;
                if (docManager != null)
                {
                    List<IAppDoc> docs = new List<IAppDoc>();
                    // Results with no attached document are skipped silently, so the transform may
                    // run on fewer files than given.
                    foreach (IResultsFile rf in results)
                    {
                        if (rf.Doc != null)
                            docs.Add(rf.Doc);
                    }

                    // this will always commit/apply so that the behaviour is the
                    // same as the menu command (which also always commits/applies).
                    docManager.Transform(docs, string.Format(calName + "#" + AutoCalAction.CommitApply.ToString()));
                    // True means the transform was requested, not that it succeeded.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Just loads files (to do a verification) from file names
        /// with the specific transform.
        /// </summary>
        public static bool AutoTransform(List<string> fileNames, string calName)
        {
            // The null check comes first, so no files are loaded when there is no transform name.
            return calName != null &&
                   AutoTransform(loadFromFileName(fileNames), calName);
        }

        /// <summary>
        /// Asks through the menu command path whether any known transform is currently enabled.
        /// </summary>
        public static bool CanAutoTransform()
        {
            foreach (string transType in calibrationTransformTypes)
            {
                if (CanAutoTransform(transType))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the menu item to see if the transformation can run.
        /// </summary>
        public static bool CanAutoTransform(string calTransType)
        {
            // The command id is the prefix plus the transform name, e.g. "ResultsManagerUg".
            MenuItemWrapper mi = new MenuItemWrapper(transformationPrefix + calTransType);
            if (CmdSink.TweakMenuItem(mi))
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Uses the menu item to do transform
        /// </summary>
        public static bool AutoTransform(string calTransType)
        {
            // Uses the same command id as the enable check, so the check and the run stay in step.
            MenuItemWrapper mi = new MenuItemWrapper(transformationPrefix + calTransType);
            if (CmdSink.HandleCmd(mi))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tries the menu analysis for each known transformation,
        /// if the command is not handled then return false.
        /// Return true on success.
        /// </summary>
        public static bool AutoTransform()
        {
            // Stops at the first transform the application handles; later ones are never tried.
            foreach (string transType in calibrationTransformTypes)
            {
                if (AutoTransform(transType))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Files that fail to load, or that are not results documents, are dropped, so the returned
        /// list can be shorter than the input, or empty.
        /// </summary>
        public static List<IResultsFile> loadFromFileName(List<string> fileNames)
        {
            List<IResultsFile> files = new List<IResultsFile>();
            IDocumentManager docManager = (MainApp.App as IDocViewApp).DocumentManager;
            foreach (string fileName in fileNames)
            {
                IResultsDoc doc = docManager.FindOrLoadSynchronous(fileName) as IResultsDoc;

                if (doc != null)
                {
                    files.Add(doc.Results);
                }
            }

            return files;
        }

        public static AutoCalAction GetAnalysisMode(IAppDoc doc)
        {
            // Documents that are not results documents, or that have no stored mode, report None.
            if (doc is IResultsDoc resultsDoc)
            {
                ScalarBucket bucket = resultsDoc.Results.ScalarPool.MainBucket;
                if (bucket.Contains(ThermalScalarIds.AutoAnalysisMode))
                {
                    // The mode is stored as an int, so a stored value outside the enum still casts
                    // without error.
                    return (AutoCalAction)bucket[ThermalScalarIds.AutoAnalysisMode].GetInt();
                }
            }
            return AutoCalAction.None;
        }

        public static void SetAnalysisMode(IAppDoc doc, AutoCalAction mode)
        {
            if (doc is IResultsDoc resultsDoc)
            {
                // Other document types are ignored without notice.
                resultsDoc.Results.ScalarPool.MainBucket[ThermalScalarIds.AutoAnalysisMode].SetValue((int)mode);
            }
        }
    }
}
