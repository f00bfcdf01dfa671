/*
 * Routes results files to a loader by extension and exposes a save entry point for the
 * ElectroForce results handler. Its constructor makes sure the ElectroForce variable definitions
 * are loaded before any file is read. LoadResultsFile creates a fresh loader on each call and
 * returns whatever that loader builds.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils;
using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    public class ResultsFileELFFactory : IResultsFileLoader, IResultsFileSaver
    {
        public ResultsFileELFFactory()
        {
            // Runs once per factory, so variable lookups during channel mapping find the
            // ElectroForce definitions already registered.
            ElectroForceVariablesLoader.Instance.EnsureLoaded();
        }

        public IResultsFile LoadResultsFile(string fileName, IFastSerializationLog log)
        {
            // A new loader is created for every call, so no loader state carries over between
            // files.
            var loader = SelectLoaderType(fileName);
            return loader.LoadFile(fileName, log);
        }

        private IELFResultsLoader SelectLoaderType(string fileName)
        {
            // Path.GetExtension returns null for a null name, and the ?. keeps that null, so such
            // a name falls through to ELFResultsLoader. Names ending in "_rdr.tdf" also reach
            // EsgResultsLoader through ".tdf".
            var extension = Path.GetExtension(fileName)?.ToLowerInvariant();
            // The extension is lowercased first, so ".TDF" also selects EsgResultsLoader.
            if (extension == ".tdf" || extension == ".sco" || extension == ".pvf" || extension == ".lcd")
            {
                return new EsgResultsLoader();
            }
            // Every other extension, including none, goes to ELFResultsLoader.
            return new ELFResultsLoader();
        }

        public event EventHandler<ProgressChangeEventArgs> LoadProgressChanged;

        private void OnProgressChanged(object sender, ProgressChangeEventArgs e)
        {
            LoadProgressChanged?.Invoke(sender, e);
        }

        public bool SaveResultsFile(IResultsDoc document, string filename, IFastSerializationLog log)
        {
            throw new NotImplementedException();
        }
    }
}
