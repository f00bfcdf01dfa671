/*
 * View model contract for batch processing: it adds data-file commands and path lists to the
 * inherited selections, OK/Cancel support, change notification and disposal.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using CalroVex.Common.RenmeDor.BatchProcessing;
using CalroVex.VelroLio;

namespace Trios.BatchProcessing
{
    public interface IBatchProcessingViewModel : IBatchProcessingSelectionsLocal,
             ISupportOkCancel,
             INotifyPropertyChanged,
             System.IDisposable
    {
        ICommand AddDataFile { get; set; }
        ICommand RemoveDataFile { get; set; }
        ICommand RemoveAllDataFiles { get; set; }
        /// <summary>
        /// SelectedPaths is a plain List; DataFiles is an ObservableCollection, so DataFiles raises
        /// collection-change events and SelectedPaths does not.
        /// </summary>
        List<string> SelectedPaths { get; set; }
        ObservableCollection<string> DataFiles { get; set; }
    }
}
