using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.ApplicationSupport.Results;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDSCTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using Res = CalroVex.ThermalResources.Properties.Resources;

namespace CalroVex.InstrumentTriosMercuryDSCMultiSample.MultiSampleTransforms
    {
    /// <summary>
    /// Splits a DSC multi sample file into one file per used sample
    /// </summary>
    public class MultiSampleFileSplitterTransformation : BaseMultiSampleSplitterTransform
        {
        /// <summary>
        /// Gets the modifier applied to the filename of the new file
        /// <remarks>
        /// If left blank, TransformationName is used by default.
        /// </remarks>
        /// </summary>
        public override string FileNameModifier => string.Empty;

        /// <summary>
        /// Gets the transformation type.
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        public override string Type => "DscMultiSampleFileSplitterTransformation";

        /// <summary>
        /// Gets the name of the transformation.
        /// </summary>
        public override string TransformationName
            {
            get { return Resources.TransformationNameTempCalSet; }
            }

        /// <summary>
        /// Returns whether this file can be transformed by this transformation
        /// </summary>
        /// <param name="results">The an iteratable object containing a list of IResultsFiles</param>
        /// <returns>true/false</returns>
        public override bool CanTransform(List<IResultsFile> results)
            {
            foreach (IResultsFile file in results)
                {
                //We should never have to call this transform if the file isn't a dsc multi sample file.
                if (!( file is ResultsFileMercuryDscMultiSample))
                    return false;

                //Make sure the appropriate general variables are available.
                var requiredVariables = new List<Guid>();
                // Temperature and heat flow are only needed for the positions in use. If no sample
                // is in use the list is empty and any zone passes.
                if (((IDscProcedure)((ResultsFileMercury) file).TestObject.Procedure).UseSampleA)
                    {
                    requiredVariables.Add(MultiSampleVariableConstants.IdTemperatureA);
                    requiredVariables.Add(MultiSampleVariableConstants.IdHeatFlowA);
                    }
                if (((IDscProcedure)((ResultsFileMercury) file).TestObject.Procedure).UseSampleB)
                    {
                    requiredVariables.Add(MultiSampleVariableConstants.IdTemperatureB);
                    requiredVariables.Add(MultiSampleVariableConstants.IdHeatFlowB);
                    }
                if (((IDscProcedure)((ResultsFileMercury) file).TestObject.Procedure).UseSampleC)
                    {
                    requiredVariables.Add(MultiSampleVariableConstants.IdTemperatureC);
                    requiredVariables.Add(MultiSampleVariableConstants.IdHeatFlowC);
                    }

                foreach (var zone in file)
                    {
                    // Only zones that can't be deleted are checked. Zones where CanDelete is true
                    // are ignored here, and GenerateFile doesn't copy them either.
                    if (!zone.CanDelete)// check to ensure that these values exist
                        {
                        if (!zone.Matrix.ContainsVariables(requiredVariables))
                            {
                            MainAppNotify.NotifyNoDialogDebug("Multi Split Zone Transformation not available, missing signals");
                            // A single failing zone in any file turns off the transformation for
                            // the whole set.
                            return false;
                            }
                        }
                    }
                }
            return true;
            }

        /// <summary>
        /// Transforms data in the file according to the transformation
        /// </summary>
        /// <param name="results">The iteratable object containing a list of IResultsFiles</param>
        /// <param name="baseFileIndex">The index of the base file to be associated with the results after the transform is complete.</param>
        /// <returns>The transformed results</returns>
        //baseFileIndex is zero based
        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
            {
            var newFiles = new List<IResultsFile>();
            // The first generated file is always reported as the base file.
            baseFileIndex = 0;

            //Don't copy the results file's graph settings to the new files.  
            //We will have already copied the graph settings from the base file during the split.
            CopyActiveViewGraphSettings = false;
            // Clearing this means only the views added by GenerateFile for this run are kept, and
            // none are left over from an earlier Transform call.
            AdditionalViewSettings.Clear();

            //Start with a for each. At design time we don't know how many results there will be, only that there will be at least one.
            foreach (var file in results)
                {
                var sync = new object();
                var generatedFiles = new Dictionary<SampleLocationEnum, ResultsFileMercuryDscMultiSample>();

                var numThreads = 0;
                // Three passes, one for each sensor position. A position whose sample isn't in use
                // makes GenerateFile return null, and that position is skipped.
                for (int i = 0; i < 3; i++)
                    {
                    var sampleLocation = SampleLocationEnum.SensorA;
                    lock (sync)
                        {
                        numThreads++;
                        switch (numThreads)
                            {
                            case 1: 
                                sampleLocation = SampleLocationEnum.SensorB;
                                break;
                            case 2: 
                                sampleLocation = SampleLocationEnum.SensorC;
                                break;
                            }
                        }

                    // The call happens outside the lock. Only the counter and the dictionary are
                    // guarded by sync.
                    var sampleFile = GenerateFile(file, sampleLocation);
                    lock (sync)
                        {
                        if (sampleFile != null)
                            generatedFiles.Add(sampleLocation, sampleFile);
                        }
                    }

                //We may or may not generate all of the split files.  Put the files back in the order we originally got them.
                if (generatedFiles.ContainsKey(SampleLocationEnum.SensorA))
                    newFiles.Add(generatedFiles[SampleLocationEnum.SensorA]);
                // Files come out in A, B, C order whatever order the loop produced them in. A
                // location that wasn't generated is left out, so the list can hold 0 to 3 files
                // for each input.
                if (generatedFiles.ContainsKey(SampleLocationEnum.SensorB))
                    newFiles.Add(generatedFiles[SampleLocationEnum.SensorB]);
                if (generatedFiles.ContainsKey(SampleLocationEnum.SensorC))
                    newFiles.Add(generatedFiles[SampleLocationEnum.SensorC]);
                }

            return newFiles;
            }

        /// <summary>
        /// Generates multisample results file.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="location">The location of the sample we're parsing in our MS file.</param>        
        /// <returns>A new file for the selected sample location.</returns>
        private ResultsFileMercuryDscMultiSample GenerateFile(IResultsFile file, SampleLocationEnum location)
            {
            //New experiment
            var newTest = (DscTest)((ResultsFileMercury) (ResultsFileMercuryDscMultiSample) file).TestObject.Clone();
            // procedure belongs to the cloned test, so the flag changes below never touch the
            // source file's procedure.
            var procedure =(DscProcedure)newTest.Procedure;
            switch (location)
                {
                case SampleLocationEnum.SensorA:
                    if (!procedure.UseSampleA)
                        return null;
                    break;
                case SampleLocationEnum.SensorB:
                    if (!procedure.UseSampleB)
                        return null;
                    break;
                case SampleLocationEnum.SensorC:
                    if (!procedure.UseSampleC)
                        return null;
                    break;
                }
            //Create new file
            var newFile = new ResultsFileMercuryDscMultiSample();
            newFile.CopyFromNoZones(file);
            newFile.Id = Guid.NewGuid();
            // Records which position this file came from, as the integer value of the enum.
            newFile.ScalarPool.MainBucket[ThermalScalarIds.MultiSampleFileSensorLocation].SetValue((int)location);

            //Copy the independent scalars over.
            newFile.RunDateTime = file.RunDateTime;
            newFile.LoggedInUserAtRunStart = file.LoggedInUserAtRunStart;

            //Set the new experiment on the file.
            var newSample = newFile.Sample as X3Sample;
            var oldSample = ((IHasSample) file).Sample as X3Sample;
            // The sample details are copied only when both samples are X3Sample. Otherwise the new
            // sample keeps whatever CopyFromNoZones gave it.
            if (newSample != null && oldSample != null)
                {
                switch (location)
                    {
                    case SampleLocationEnum.SensorA:
                        // The pan type and the reference pan are shared by all positions. The
                        // sample pan, the size and the name come from the fields for this
                        // position.
                        newSample.PanType = oldSample.PanType;
                        newSample.ReferencePanMass = oldSample.ReferencePanMass;
                        newSample.ReferencePanNumber = oldSample.ReferencePanNumber;
                        newSample.SamplePanMass = oldSample.SamplePanMass;
                        newSample.SamplePanNumber = oldSample.SamplePanNumber;
                        newSample.SampleSize = oldSample.SampleSize;
                        newSample.Name = oldSample.Name;
                        newTest.SampleName = newSample.Name;
                        break;
                    case SampleLocationEnum.SensorB:
                        newSample.PanType = oldSample.PanType;
                        newSample.ReferencePanMass = oldSample.ReferencePanMass;
                        newSample.ReferencePanNumber = oldSample.ReferencePanNumber;
                        newSample.SamplePanMass = oldSample.SampleBPanMass;
                        newSample.SamplePanNumber = oldSample.SampleBPanNumber;
                        newSample.SampleSize = oldSample.SampleBSize;
                        newSample.Name = oldSample.BName;
                        newTest.SampleName = newSample.Name;
                        break;
                    case SampleLocationEnum.SensorC:
                        newSample.PanType = oldSample.PanType;
                        newSample.ReferencePanMass = oldSample.ReferencePanMass;
                        newSample.ReferencePanNumber = oldSample.ReferencePanNumber;
                        newSample.SamplePanMass = oldSample.SampleCPanMass;
                        newSample.SamplePanNumber = oldSample.SampleCPanNumber;
                        newSample.SampleSize = oldSample.SampleCSize;
                        newSample.Name = oldSample.CName;
                        newTest.SampleName = newSample.Name;
                        break;
                    }
                }

            // The backup is taken after the sample fields are set but before the procedure flags
            // are cut down to this position.
            newFile.BackupObjects();
            //Set the test in the results file        
            newTest.IsBeingReadFromDisk = true;
            // TestObject is the preamble's test, and CopyFromNoZones copies no preamble.
            newFile.ProcedurePreamble = (MercuryProcedurePreamble)((ResultsFileMercury) (ResultsFileMercuryDscMultiSample) file).ProcedurePreamble.Clone();
            newFile.ProcedurePreamble.Test = newTest;
            // In the new test, only the flag for this position stays set, which is how the new
            // file becomes a single-sample file.
            switch (location)
                {
                case SampleLocationEnum.SensorA:
                    procedure.UseSampleB = false;
                    procedure.UseSampleC = false;
                    break;
                case SampleLocationEnum.SensorB:
                    procedure.UseSampleA = false;
                    procedure.UseSampleC = false;
                    break;
                case SampleLocationEnum.SensorC:
                    procedure.UseSampleB = false;
                    procedure.UseSampleA = false;
                    break;
                }
            newTest.AddSensorMarkerToPath = false;
            newTest.IsBeingReadFromDisk = false;
            
            //give the test a unique name so that when it creates the directories
            //for the zones, we create a unique set.
            newFile.Name = generateUniqueFileName(file, newTest, location);
            // The full name is the source file's folder plus the new name, with "[override]" put
            // in front.
            newFile.FullFileName = "[override]" + Path.GetDirectoryName(file.FullFileName) +
                                       @"\" + newFile.Name;

            var newZones = new List<IResultsZone>();

            foreach (IResultsZone zone in file)
                {
                // Only zones that can't be deleted are copied. New zones are inserted in their
                // source order, so zone index i in newFile matches the i-th kept zone of the
                // source.
                if (!zone.CanDelete)
                    {
                    IResultsZone newZone = CreateModifiedZone(zone, location, ((ResultsFileMercury) (ResultsFileMercuryDscMultiSample) file).SignalsService, false);

                    newZones.Add(newZone);
                    }
                }

            using (Transaction.On(newFile))
                {
                foreach (var z in newZones)
                    {
                    // IndexOf is the position in newZones, which equals the order of insertion.
                    newFile.InsertZone(newZones.IndexOf(z), z, FromExperiment.No, false, false, false, false);
                    // MIRTP-9891 Mark the matrix to update external variables after all transaction complete.
                    z.Matrix.CalculatorActive = true;
                    // Calculated variables are added once the zone is in the file. The comment
                    // above explains the CalculatorActive flag.
                    z.Matrix.AddAvailableCalculatedVariables();
                    }

                //  Get the view settings from the base file and duplicate the appropriate graphs
                //   for the new file.  Make sure to only choose a non analysis graph that contains
                //   both the sample being split out and the sample that belongs to this
                //   new file.
                var appViewSettingsList = ((IViewableDoc)file.Doc).GetViewsOfType((int)AppViewType.Graph);
                if (appViewSettingsList.Count > 0)
                    {
                    IAppViewSettings foundSettings = null;
                    // Walk the list backwards to find the latest compatible view
                    // Found by: Application History  (all zones deleted should not be compatible)
                    List<Guid> foundZoneIds = null;
                    // The list is walked from the end, so the first compatible view found is the
                    // last one in the list. A view with no zone IDs is skipped.
                    for (int i = appViewSettingsList.Count - 1; (i >= 0) && (foundSettings == null); i--)
                        {
                        var viewSettings = appViewSettingsList[i];
                        foundZoneIds = (viewSettings.DataSettings as IAppViewMultiZoneSettings).ZoneIds;
                        if (foundZoneIds.Count > 0)
                            {
                            bool isCompatibleView = true;
                            bool hasFileZone = false;
                            foreach (Guid id in foundZoneIds)
                                {
                                // Zone exists and is not deleted
                                if(file.ZoneIds.Contains(id) && file.GetZone(id).CanDelete)
                                    {
                                    isCompatibleView = false;
                                    break;
                                    }
                                if (file.ZoneIds.Contains(id))
                                    hasFileZone = true;
                                }

                            if(isCompatibleView && hasFileZone)
                                foundSettings = viewSettings;
                            }
                        }

                    if (foundSettings != null)
                        {
                        var newZoneIds = new List<Guid>();
                        var keptZoneIds = new List<Guid>();
                        foreach (Guid zoneId in file.ZoneIds)
                            {
                            if (!file.GetZone(zoneId).CanDelete)
                                keptZoneIds.Add(zoneId);
                            }
                        foreach (Guid foundZoneId in foundZoneIds)
                            {
                            // A source zone's position among the copied zones is mapped to the
                            // same index in newFile. IDs missing from the copied source zones
                            // are dropped.
                            int idIdx = keptZoneIds.IndexOf(foundZoneId);
                            if (idIdx != -1)
                                newZoneIds.Add(newFile.ZoneIds[idIdx]);
                            }
                        // Get the variable names from a new zone (wait until zone is duplicated, graph doesn't expect orphaned zones)
                        var newVariables = newFile.GetZone(newZoneIds[0]).Matrix.GetVariables();
                        // duplicate the selected view and alter data sources to use the new file
                        var newViewSettings = DuplicateGraphNoAnalysesAndChangedZonesAndVariables(foundSettings, newZoneIds, newVariables);
                        // The duplicated view is stored against the new file. The base class reads
                        // AdditionalViewSettings once Transform finishes.
                        AdditionalViewSettings[newFile] = newViewSettings;
                        }
                    }
                }
            return newFile;
        }

        /// <summary>
        /// Generates the unique file name.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="newlyGeneratedTest">The object that was just generated.</param>
        /// <param name="location">The location of the sample we're parsing in our MS file.</param>
        /// <returns>The new name for the file.</returns>
        private string generateUniqueFileName(IResultsFile file, IDscTest newlyGeneratedTest,  
                                              SampleLocationEnum location)
            {
            string sampleID = "";
            switch (location)
                {
                case SampleLocationEnum.SensorA:
                    sampleID = Res.SampleA;
                    break;
                case SampleLocationEnum.SensorB:
                    sampleID = Res.SampleB;
                    break;
                case SampleLocationEnum.SensorC:
                    sampleID = Res.SampleC;
                    break;
                }

            //Use the actual file name from disk, if any tokens exist we have to do it the difficult way.
            string sampleNameInFile;

            // The match is case-insensitive against the "sample name" token with its spaces
            // removed. Without that token the name is just the source name plus the sample ID.
            if (((ResultsFileMercury)file).TestObject.Tokens.ToLower().Contains(Res.SampleName.Replace(" ", "").ToLower()))
                {
                // The token is resolved on the source test and on the new test. The difference
                // between the two results is the text that gets swapped in the file name.
                string inputSampleName = Path.GetFileName(((ResultsFileMercury)file).TestObject.GetFilePathFromTokens(
                    @"<" + Res.SampleName.Replace(" ", "").ToLower() + ">", false)).Replace(".tri", "");
                string outputSampleName = Path.GetFileName(newlyGeneratedTest.GetFilePathFromTokens(
                    @"<" + Res.SampleName.Replace(" ", "").ToLower() + ">", false)).Replace(".tri", "");                

                //newGeneratedTest.Sample.Name will be set to the proper sample, don't use that
                if (outputSampleName == Res.DefaultFileName)
                    outputSampleName = sampleID;

                // If the token form isn't in the file name, the name built by ResolveOldWay is
                // tried. If neither is found, the name becomes just the new sample name.
                if(!file.Name.Contains(inputSampleName))
                    {
                    inputSampleName = ResolveOldWay((IDscMultiSampleSupport)((ResultsFileMercury) file).TestObject);
                    if (file.Name.Contains(inputSampleName))
                        sampleNameInFile = file.Name.Replace(inputSampleName, outputSampleName);
                    else
                        sampleNameInFile = outputSampleName;
                    }
                else
                    sampleNameInFile = file.Name.Replace(inputSampleName, outputSampleName);

                var dscFile = file as ResultsFileMercuryDSC;
                if (dscFile != null)
                    {
                    var test = dscFile.TestObject?.Procedure as IDscProcedure;
                    // When the source procedure used more than one position, the name is just the
                    // resolved sample name and the rest of the file name is dropped.
                    if ((test != null) &&
                        ((test.UseSampleA ? 1 : 0) + (test.UseSampleB ? 1 : 0) + (test.UseSampleC ? 1 : 0) > 1) &&
                        !string.IsNullOrEmpty(outputSampleName))
                        sampleNameInFile = outputSampleName;
                    }

                //Old way                
                DscTest generatedTest = (DscTest)((ResultsFileMercury) (ResultsFileMercuryDscMultiSample) file).TestObject.Clone();
                DscProcedure procedure = (DscProcedure) generatedTest.Procedure;
                // If another position in use has the same sample name as this one, the sample ID
                // is added as a suffix so the split files don't end up with the same name.
                switch (location)
                    {
                    case SampleLocationEnum.SensorA:
                        if ((procedure.UseSampleB && ((X3Sample)((IHasSample) file).Sample).BName == 
                            generatedTest.SampleName) ||
                            (procedure.UseSampleC && ((X3Sample)((IHasSample) file).Sample).CName == 
                            generatedTest.SampleName))
                            sampleNameInFile = $"{sampleNameInFile}-{sampleID}";
                        break;
                    case SampleLocationEnum.SensorB:
                        if ((procedure.UseSampleA && ((X3Sample)((IHasSample) file).Sample).Name == 
                            generatedTest.SampleBName) ||
                            (procedure.UseSampleC && ((X3Sample)((IHasSample) file).Sample).CName == 
                            generatedTest.SampleBName))
                            sampleNameInFile = $"{sampleNameInFile}-{sampleID}";
                        break;
                    case SampleLocationEnum.SensorC:
                        if ((procedure.UseSampleB && ((X3Sample)((IHasSample) file).Sample).BName == 
                            generatedTest.SampleCName) ||
                            (procedure.UseSampleA && ((X3Sample)((IHasSample) file).Sample).Name == 
                            generatedTest.SampleCName))
                            sampleNameInFile = $"{sampleNameInFile}-{sampleID}";
                        break;
                    }
                }
            else
                {
                // Path.GetFileName drops any folder part the file name might hold.
                sampleNameInFile = Path.GetFileName($"{file.Name}-{sampleID}");
                }

            //Get an unique path based off  the full file name.
            //Note that it will only check file system, if the file is already in the zone this will not prevent identical names.
           return Path.GetFileName(
                ResultsFileNameResolver.MakeFileNameUnique(
                Path.GetDirectoryName(file.FullFileName) + @"\" + sampleNameInFile, ".tri")).Replace(".tri", "");
            }

        /// <summary>
        /// Resolves the old way.
        /// </summary>
        /// <param name="testObject">The test object.</param>
        /// <returns></returns>
        private string ResolveOldWay(IDscMultiSampleSupport testObject)
            {
            StringBuilder result = new StringBuilder();            
            if (testObject.Procedure != null)
                {
                if (((IDscProcedure)testObject.Procedure).UseSampleA)
                    result.Append(testObject.SampleName);
                if (((IDscProcedure)testObject.Procedure).UseSampleB)
                    result.Append(testObject.SampleBName);
                if (((IDscProcedure)testObject.Procedure).UseSampleC)
                    result.Append(testObject.SampleCName);

                // Joins the names of the samples in use with nothing between them, then a space
                // and the list of positions in parentheses, e.g. names "X" and "Y" on A and B give
                // "XY (A,B)".
                result.Append(" ");

                if (testObject.Procedure != null)
                    {
                    result.Append("(");
                    if (((IDscProcedure)testObject.Procedure).UseSampleA)
                        result.Append("A,");
                    if (((IDscProcedure)testObject.Procedure).UseSampleB)
                        result.Append("B,");
                    if (((IDscProcedure)testObject.Procedure).UseSampleC)
                        result.Append("C,");
                    result.Append(")");
                    // Drops the comma before the closing parenthesis, so "(A,B,)" becomes "(A,B)".
                    // With no sample in use this removes the space instead, leaving "(".
                    result = result.Remove(result.Length - 2, 1);
                    }
                }

            return result.ToString();
            }

        /// <summary>
        /// Gets a value indicating whether transformation panels should display DscExperiment tab.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [display experiment tab]; otherwise, <c>false</c>.
        /// </value>
        protected override bool DisplayExperimentTab => true;
        }
    }
