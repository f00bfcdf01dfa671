/*
 * Loads a results file by choosing a reader from the file itself: files that the text loader
 * recognises go to the static text loader, and all others to a new DMAQS loader instance. Progress
 * events reaching LoaderProgressChanged are re-raised to LoadProgressChanged subscribers with the
 * original sender.
 */
using System;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.MvvmRheo.Container.RheoCommonContainer;
using CalroVex.TextImport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI
{
	public class ResultsFileLoader : IResultsFileLoader
	{
		public IResultsFile LoadResultsFile(string filename, IFastSerializationLog log)
		{
			if (ResultsFileLoaderText.IsTextFile(filename))
			{
				return ResultsFileLoaderText.LoadFile(filename, log);
			}
			else
			{
                var loader = new ResultsFileLoaderDMAQS();
                return loader.LoadFile(filename, log);
            }
		}

        public event EventHandler<ProgressChangeEventArgs> LoadProgressChanged;

        private void LoaderProgressChanged(object sender, ProgressChangeEventArgs e)
        {
            // The handler is copied to a local first so an unsubscribe between the null check and
            // the call cannot cause a null invocation.
            var handler = LoadProgressChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
    }
}
