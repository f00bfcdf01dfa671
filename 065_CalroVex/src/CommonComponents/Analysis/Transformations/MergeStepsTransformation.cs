using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.Analysis;


namespace CalroVex.CommonComponents.Analysis.Transformations
{
    /// <summary>
    /// Merges the zones chosen in a dialog into one base zone of a clone of the chosen base file;
    /// the source files are never modified, only the clone is returned.
    /// </summary>
    public class MergeStepsTransformation : ResultsTransformation
    {
        /// <summary>
        /// Step indices handed in by the single-file overload; they reach the dialog once and are
        /// then cleared.
        /// </summary>
        private List<int> _stepIndices;

        [System.ComponentModel.Localizable(false)]
        public override string Type
        {
            get { return "MergeStepsTransformation"; }
        }

        public override string FileNameModifier
        {
            get { return Resources.FileNameModifierMergeSteps; }
        }

        public override string TransformationName
        {
            get { return Resources.TransformationNameMergeSteps; }
        }

        public override bool CanTransform(List<IResultsFile> results)
        {
            // Any overlay or report document in the list disables the transformation for the whole
            // list.
            bool flag = true;
            foreach (var r in results)
            {
                if (((IResultsDocMain)r.Doc).IsOverlayDoc || ((IResultsDocMain)r.Doc).IsReportDoc)
                {
                    flag = false;
                }
            }
            return flag;
        }

        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            return !((IResultsDocMain)results.Doc).IsOverlayDoc && !((IResultsDocMain)results.Doc).IsReportDoc;
        }

        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            CheckParameter.ForNull(results, (string)null);

            List<IResultsFile> resultsFileList = new List<IResultsFile>();
            baseFileIndex = 0;

            using (DialogWrapper<TransformMergeStepsForm> dialog =
                DialogWrapper.CreateFromForm<TransformMergeStepsForm>(new TransformMergeStepsForm(results, _stepIndices, ((IVariablesApp)MainApp.App).VariablesHandler.VariablePreferences)))
            {
                (DialogResult, (
                        List<IResultsZone> zones,
                        int baseZoneIndex,
                        int baseFileIndex,
                        bool sort,
                        Guid sortVariable,
                        int selectedIndex,
                        bool average,
                        Guid averageVariable,
                        double averageValue,
                        bool averageTypeIsPercentage,
                        bool copyActiveViewGraphSettings,
                        string additionalTextForResultsLog)
                ) tpl = dialog.ShowDialog(
                    MainApp.App.MainForm,
                    (res, dlg) => (
                        dlg.Zones,
                        dlg.BaseZoneIndex,
                        dlg.BaseFileIndex,
                        dlg.Sort,
                        dlg.SortVariable,
                        dlg.SelectedIndex,
                        dlg.Average,
                        dlg.AverageVariable,
                        dlg.AverageValue,
                        dlg.AverageTypeIsPercentage,
                        dlg.CopyActiveViewGraphSettings,
                        dlg.AdditionalTextForResultsLog
                    ),
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_Analysis_ModalDialogDefaultResultProvider>().CommonComponents_Analysis_Transformations_TransformMergeStepsForm_GetValues()
                );

                (DialogResult res,
                    (List<IResultsZone> zones,
                    int baseZoneIndex,
                    int baseFileIndex,
                    bool sort,
                    Guid sortVariable,
                    int selectedIndex,
                    bool average,
                    Guid averageVariable,
                    double averageValue,
                    bool averageTypeIsPercentage,
                    bool copyActiveViewGraphSettings,
                    string additionalTextForResultsLog)
                ) t = tpl;

                // On cancel the returned list stays empty and baseFileIndex stays 0.
                if (t.res == DialogResult.OK)
                {
                    var (
                        zones, 
                        baseZoneIndex, 
                        baseFileIndex_, 
                        sort, 
                        sortVariable, 
                        selectedIndex, 
                        average, 
                        averageVariable, 
                        averageValue, 
                        averageTypeIsPercentage,
                        copyActiveViewGraphSettings,
                        additionalTextForResultsLog
                        ) = t.Item2;

                    baseFileIndex = baseFileIndex_;

                    // The clone receives the merged data, so the file at baseFileIndex must be the
                    // one that holds the base zone.
                    IResultsFile resultsFileClone = results[baseFileIndex].Clone() as IResultsFile;
                    resultsFileList.Add(resultsFileClone);

                    // With fewer than two zones there is nothing to merge, but all other zones are
                    // still removed below.
                    if (zones.Count >= 2)
                    {
                        // Make base zone clone
                        IResultsZone baseZone = resultsFileClone[baseZoneIndex];

                        // Loop over zones and merge them into the base zone
                        for (int i = 0; i < zones.Count; i++)
                        {
                            // The entry at selectedIndex is skipped as the one already in place as
                            // the base zone; every other zone is merged into it.
                            if (i != selectedIndex)
                            {
                                IResultsZone zone = zones[i];
                                baseZone.Merge(zone);
                            }
                        }

                        // Do we want to apply averaging?
                        if (average)
                        {
                            List<Guid> allVariables = baseZone.Matrix.GetVariables();
                            // Walks backwards so RemoveAt does not shift the indices still to be
                            // visited.
                            for (int i = allVariables.Count - 1; i >= 0; i--)
                            {
                                // Remove variables that isn't numeric (like step number, step time, step type)
                                if (!baseZone.Matrix.IsColumnNumeric(allVariables[i]))
                                {
                                    allVariables.RemoveAt(i);
                                }
                            }

                            // Averaging runs before sorting, because MergeAverage writes results
                            // back to the rows' original positions and then removes rows by those
                            // positions.
                            MergeAverage(baseZone, allVariables, averageVariable, averageValue, averageTypeIsPercentage);
                        }


                        // Apply Sort 
                        if (sort)
                        {
                            baseZone.Matrix.Sort(sortVariable, true);
                        }


                        // Back all data points
                        baseZone.BackupPoints(0, baseZone.Matrix.PointCount, true);
                    }


                    // Delete all zones but the base one
                    int zoneCount = resultsFileClone.Count;
                    // Removes from the end so the indices of the zones not yet visited stay valid,
                    // including baseZoneIndex.
                    for (int i = zoneCount - 1; i >= 0; i--)
                    {
                        if (i != baseZoneIndex)
                        {
                            resultsFileClone.RemoveZone(i);
                        }
                    }

                    // Set new property used to log to the results-log.
                    AdditionalTextForResultsLog =  additionalTextForResultsLog;
                }


                // Make sure that _stepIndices is not set anymore, so that we don't get merge transformation by the user when data has already been merged here.
                _stepIndices = null;
            }

            return resultsFileList;
        }

        /// <summary>
        /// This method makes a "running average"
        /// </summary>
        /// <param name="zone">The Results zone</param>
        /// <param name="xVariable">The variable whose values decide whether points fall within one running average bin</param>
        /// <param name="windowWidth">The "age difference" that values will be included within</param>
        public void MergeAverage(IResultsZone zone, List<Guid> allVariables, Guid xVariable, double windowWidth, bool isPercentage)
        {
            // Make a single sorted column matrix of a linear array
            // Note the naming referring to the specified comparision variable. throughout this method.
            // We also need the variables that will be performed averaging on.
            var matrix = new TAMatrix(zone.Matrix, allVariables, false);
            // If xVariable is not numeric it was removed from allVariables, so this index is -1.
            var idxOfXVariable = allVariables.IndexOf(xVariable); // The index of the X variable within the list of variables (each variable represents a column index).
            var numberOfColumns = allVariables.Count;

            // Sort the Comparision variable
            matrix.Sort(idxOfXVariable);

            // Bins are formed over the rows sorted by the X column. A bin starts at its first
            // non-NaN value and takes following rows while X - start < width. With width 5 and X =
            // 10, 12, 14.9, 15, rows 10, 12 and 14.9 become one averaged row and 15 starts a new
            // bin.
            var isRunning = false;
            var pointStart = double.NaN;
            var numberInBin = 0;
            var runningAverageIdx = 0;
            var somethingsum = new double[numberOfColumns];
            List<int> indicesToBeRemoved = new List<int>();

            //Sweep over the rows
            for (int i = 0; i <= matrix.RowCount; i++)
            {
                // One extra pass with i == RowCount acts as a sentinel, so the last open bin is
                // closed and averaged.
                var compVariableData = i < matrix.RowCount ? matrix[i, idxOfXVariable] : double.NaN;
                var isValid = false;

                // Something is running
                if (isRunning)
                {
                    // Examine if we are ending a bin
                    var takenewbin = false;
                    if (i == matrix.RowCount) // we are ending the loop, no more data
                    {
                        takenewbin = true;
                    }
                    else if (!double.IsNaN(compVariableData)) // this is a valid row, check if it is within the bin 
                    {
                        // In percentage mode the width scales with the bin start: 10 % of a start
                        // of 200 gives a window of 20. A negative start gives a negative width, so
                        // no further row joins that bin.
                        var windowWidthActual = isPercentage ? ((windowWidth * pointStart) / 100) : windowWidth;
                        // Rows with NaN in X fall through without joining or closing the bin, so
                        // they are neither averaged nor removed.
                        if ((compVariableData - pointStart) < windowWidthActual) // we are within the bin window
                        {
                            //Only in bin if within window
                            isValid = true;
                        }
                        else //Finish up current bin since the row is outside the window
                        {
                            takenewbin = true;
                        }
                    }
                    
                    if (takenewbin)
                    {
                        //perform average
                        isRunning = false;
                        for (int j = 0; j < numberOfColumns; j++)
                        {
                            var avg = somethingsum[j] / numberInBin;
                            // The average goes into the bin's first row; the remaining rows of the
                            // bin are marked for removal.
                            matrix[runningAverageIdx, j] = avg;
                        }

                        //remove unaveraged data
                        for (int j = (runningAverageIdx + 1); j < i; j++)
                        {
                            // This range also covers NaN rows that lie between the bin's rows, so
                            // they are removed too. Sorting puts NaN first, though, so this case
                            // should not come up.
                            indicesToBeRemoved.Add(j);
                        }

                    }

                }

                // Nothing is running
                if (!isRunning && (i < matrix.RowCount))
                {
                    // Start a new bin if the comparison value is not NaN
                    if (!double.IsNaN(compVariableData))
                    {
                        //Init new bin and put this point in there
                        pointStart = compVariableData;
                        isRunning = true;
                        isValid = true;
                        runningAverageIdx = i;
                        // The count restarts at 0 because the first row is added through isValid
                        // below, in the same iteration.
                        numberInBin = 0;

                        for (int j = 0; j < numberOfColumns; j++)
                        {
                            somethingsum[j] = 0;
                        }

                    }
                }

                if (isValid)
                {
                    for (int j = 0; j < numberOfColumns; j++)
                    {
                        var val = matrix[i,j];
                        somethingsum[j] += val;
                    }

                    numberInBin++;
                }
            }

            //populate matrix with averaged data points
            for (int i = 0; i < matrix.RowCount; i++)
            {
                // Only the surviving rows are written back, through the sorted-to-original index
                // map, so each average lands in the zone row where its bin started.
                if(!indicesToBeRemoved.Contains(i))
                {
                    var origColumnIdx = matrix.GetOriginalIndex(i);
                    for (int j = 0; j < numberOfColumns; j++)
                    {
                        zone.Matrix.SetValue(allVariables[j], origColumnIdx, matrix[i,j], FromExperiment.Yes);
                    }
                }
            }

            //Getting original indices
            for (int i = 0; i < indicesToBeRemoved.Count; i++)
            {
                indicesToBeRemoved[i] = matrix.GetOriginalIndex(indicesToBeRemoved[i]);
            }
            // The removal indices refer to the unsorted zone matrix and must be in ascending
            // order, so that the backward removal below never shifts an index that is still
            // pending.
            indicesToBeRemoved.Sort();

            //Objects can be removed in a backward way here since Rows will not be merged out of order.
            for (int i = (indicesToBeRemoved.Count - 1); i >= 0; i--)
            {
                zone.Matrix.RemovePoint(indicesToBeRemoved[i]);
            }

        }

        public override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices, out int baseFileIndex)
        {
            List<IResultsFile> list = new List<IResultsFile>() { results };

            // Stored so the next call can show these steps in the dialog; that call clears the
            // field again.
            _stepIndices = stepIndices;
            return Transform(list, out baseFileIndex);
        }

    }
}
