/*
 * Loads a results file only when the text loader recognises it as a text file, and returns null
 * for any other file. A private handler forwards progress notifications to the public event's
 * subscribers.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.TextImport;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.G3
{
    public class ResultsFileLoader : IResultsFileLoader
    {
        public IResultsFile LoadResultsFile(string filename, IFastSerializationLog log)
        {
            if (ResultsFileLoaderText.IsTextFile(filename))
            {
                return ResultsFileLoaderText.LoadFile(filename, log);
            }
            return null;
        }

        public event EventHandler<ProgressChangeEventArgs> LoadProgressChanged;

        [SuppressMessage("ReSharper", "UnusedMember.Local")]
        private void LoaderProgressChanged(object sender, ProgressChangeEventArgs e)
        {
            // Copying the delegate first means a subscriber removed between the null check and the
            // call cannot cause a NullReferenceException.
            var temp = LoadProgressChanged;
            if (temp != null)
            {
                temp(sender, e);
            }
        }
    }
}
