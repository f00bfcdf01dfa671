using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.ElectroForceData.Data;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentElectroForce.ChannelVariables;
using CalroVex.CommonComponents.InstrumentElectroForce.Results.Tdf;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentElectroForce.Results.Efd
{
    /// <summary>
    /// Used to find point files for any fully run or running experiment.
    /// </summary>
    public class EfdPointAttachmentResolver
    {
        // Make it easier to pass these around once we do the initial
        // calculations that are expensive
        private readonly EfdFileInfoCache _fileInfo;

        /// <summary>
        /// Creates a resolver using the full path of an EFD file
        /// </summary>
        /// <param name="efdFilePath"></param>
        /// <exception cref="ArgumentException">If EFD file name pattern doesn't match expected patterns</exception>
        public EfdPointAttachmentResolver(string efdFilePath)
        {
            // GetFileNameWithoutExtension drops the extension, so the pattern reader sees only the
            // base name; it throws ArgumentException when the name doesn't match a known pattern.
            var fileName = Path.GetFileNameWithoutExtension(efdFilePath);
            var parentDir = Path.GetDirectoryName(efdFilePath); // Guaranteed to be non-null because EfdExperimentFile ensures it! 

            // The attachment pattern and date stamp are worked out once here and kept in the
            // cache, so each FindPointFile call only lists the directory.
            var (attachmentPattern, header) = EfdFilePatternReader.ExtractAttachmentPatternAndDateStamp(fileName);
            _fileInfo = new EfdFileInfoCache(parentDir, attachmentPattern, header, new FileInfo(efdFilePath));
        }

        /// <summary>
        /// Find the likely tdf point file associated with the given subfile number.
        /// If there is more than one file that matches, we do our best to disambiguate.
        /// </summary>
        /// <param name="subFileNumber"></param>
        /// <param name="isLive">If true, we've been told point may be live - don't even try the date stamp - just find the most recent</param>
        /// <returns>Full path of the matched point file  - or null if none found matching</returns>
        public string FindPointFile(int subFileNumber, bool isLive)
        {
            var dirInfo = new DirectoryInfo(_fileInfo.ParentDirectory);
            // SubPointPattern is a format string whose {0} takes the subfile number, so each
            // subfile gets its own wildcard search.
            var expectedPointPattern = String.Format(_fileInfo.SubPointPattern, subFileNumber);
            // Materialized to a list because the count is checked several times and the list may
            // be scanned again to pick the newest file.
            var candidateTdfPoints = dirInfo.EnumerateFiles(expectedPointPattern).ToList();


            // No match gives null, not an exception; with one match there's nothing to
            // disambiguate, and a live experiment skips the date stamp and takes the newest file.
            return candidateTdfPoints.Count == 0
                ? null
                : candidateTdfPoints.Count == 1
                    ? candidateTdfPoints.First().FullName // Easy - only one
                    : isLive
                        ? FindMostRecentModifiedPointFile(candidateTdfPoints).FullName
                        : PickBestMatch(_fileInfo, candidateTdfPoints);
        }


        /// <summary>
        /// The order is: a single date-stamp match, then newest when none carry the stamp, then the
        /// only file written no later than the EFD, and the newest otherwise. The caller guarantees
        /// at least two candidates.
        /// </summary>
        private string PickBestMatch(EfdFileInfoCache efdFileInfo, List<FileInfo> possibleMatches)
        {
            var efdDateStamp = efdFileInfo.DateStamp;
            // The match is by substring, so the date stamp may sit anywhere in the point file
            // name.
            FileInfo[] matchWithDateStamp = possibleMatches.Where(m => m.Name.Contains(efdDateStamp)).ToArray();

            if (matchWithDateStamp.Length == 1)
            {
                // Use the truncated date stamp to disambiguate the file names and know this is the match we want to return. 
                return matchWithDateStamp[0].FullName;
            }

            if (matchWithDateStamp.Length == 0)
            {
                // Don't even suppose the experiment date stamp, because it might not have been updated during any resets - find the most recent one
                return FindMostRecentModifiedPointFile(possibleMatches).FullName;
            }

            // If we fall down to here, then we have files that have the date stamp from the EFD file in the name (can happen after a reset)
            // We then need to use the file date modification time to find the closest match
            var lastEfdModifyDate = efdFileInfo.FileInfo.LastWriteTimeUtc;
            // The point file chosen should have a modification time that is equal to or before the EFD
            var widerNet = possibleMatches.Where(fi => fi.LastWriteTimeUtc <= lastEfdModifyDate).ToList();
            // If zero or several files were written no later than the EFD, this falls through to
            // the newest of all candidates, not just of the filtered set.
            if (widerNet.Count == 1)
            {
                return widerNet[0].FullName;
            }

            // There could be multiple compliance checks and attachment points in the given time anyways - the best 
            // you can do is get one close and then just show an attachment point close to the compliance check start time, but there are no guarantees the timing is ever
            // exactly right. Nor, frankly, would a user would care that much to figure that out. 
            return FindMostRecentModifiedPointFile(possibleMatches).FullName;
        }

        private static FileInfo FindMostRecentModifiedPointFile(List<FileInfo> pointFiles)
        {
            // Needs a non-empty list, since pointFiles[0] is the seed. Because of >=, a tie keeps
            // the earlier file, so the first of several equally recent files wins.
            return pointFiles.Aggregate(pointFiles[0], (f1, f2) => f1.LastWriteTimeUtc >= f2.LastWriteTimeUtc ? f1 : f2);
        }

        /// <summary>
        /// Builds a converted data matrix for the given point file path.
        /// </summary>
        /// <param name="pointFilePath">Full path of a tdf point file to read.</param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException">If the point data did not read successfully or data was not present in the matrix appropriately</exception>
        public ResultsMatrix BuildPointMatrix(string pointFilePath)
        {
            // Read failures come from the reader; the summary promises InvalidOperationException
            // when the point data did not read.
            var tdfDataReader = new TdfDataReader();
            var esgData = tdfDataReader.ReadTdfData(pointFilePath);

            var resultsMatrix = new ResultsMatrix();
            var varManager = VariablesManager.Instance;
            // Add the elapse time first, so we know the data index for it
            Variable eTimeVar = varManager.FindVariable(ElectroForceVariableConstants.EsgElapsedTime);
            // Elapsed time must be the first column added, so its index is known before any
            // channel columns exist.
            var elapsedTimeColumnIndex = resultsMatrix.AddVariable(eTimeVar.Id, ValueStorageType.ST_DOUBLE);
            int numDataPoints = esgData.ExperimentTime.Count;
            // The row count comes from the time series, and rows are added once for all columns;
            // every channel is written from row 0 with its own count and is assumed to fit in that
            // many rows.
            resultsMatrix.AddPoint(numDataPoints);
            resultsMatrix.SetValues(elapsedTimeColumnIndex, 0, numDataPoints, esgData.ExperimentTime.ToArray(), FromExperiment.Yes);

            EsgVariableParser esgVariableParser = new EsgVariableParser();
            
            for (int ii = 0; ii < esgData.Channels.Count; ii++)
            {
                DataChannel esgDataChannel = esgData.Channels[ii];
                string name = esgDataChannel.Name;
                string unit = esgDataChannel.Unit;
                // First, see if we can find the variable for the given channel id and unit string combination
                Guid? channelVariableId = esgVariableParser.MatchChannel(name, unit);
                Variable variable = channelVariableId.HasValue ? varManager.FindVariable(channelVariableId.Value) : varManager.MakeVariable(name, unit, false);

                int channelColumnIndex = resultsMatrix.AddVariable(variable.Id);
                // Data is indexed in parallel with Channels, so Data[ii] must belong to
                // Channels[ii].
                List<double> dataChannelData = esgData.Data[ii];
                resultsMatrix.SetValues(channelColumnIndex, 0, dataChannelData.Count, dataChannelData.ToArray(), FromExperiment.Yes);
            }

            return resultsMatrix;
        }
    }
}
