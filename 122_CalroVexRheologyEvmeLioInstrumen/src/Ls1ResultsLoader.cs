/*
 * Loads an LS1 results file from disk. A file with an .efd extension goes to the ELF factory. Any
 * other file is read as a raw data file: its test setup header is parsed, and a monotonic or
 * cyclic processor is built from the test type. Every deserialized data record is then fed to that
 * processor before it is finished. The results object reaches the caller through a callback that
 * the processor invokes, so the method returns whatever that callback stored, or null. Progress
 * events can be subscribed to but are never raised.
 */
namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
  using CommonComponents;
  using CommonComponents.ElectroForceData;
  using CommonComponents.ElectroForceData.Data;
  using CommonComponents.ElectroForceData.Data.Readers;
  using CommonComponents.InstrumentElectroForce;
  using CommonComponents.InstrumentElectroForce.Geometry;
  using CommonComponents.ResultsHandler;
  using CommonComponents.ResultsHandler.InstrumentGeneral;
  using ElectroForceData.Data;
  using ElectroForceData.Data.Readers.Files;
  using ElectroForceData.Ls1Events;
  using ElectroForceData.Readers;
  using InstrumentLS1UI;
  using Properties;
  using System;
  using System.Collections.Generic;
  using System.IO;
  using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
  using CalroVex.Common.Variables;
  using CalroVex.Rheology.EvmeLio.InstrumentLS1.DataReduction;
  using CalroVex.Utils;

  public class Ls1ResultsLoader : IResultsFileLoader
  {
    public IResultsFile LoadResultsFile(string filename, IFastSerializationLog log)
    {
      // This runs before either branch, so variable definitions are loaded for both the ELF and
      // raw file paths.
      ElectroForceVariablesLoader.Instance.EnsureLoaded();

      var fi = new FileInfo(filename);
      // The extension test ignores case, so ".EFD" is also loaded through the ELF factory.
      if (string.Equals(fi.Extension, ".efd", StringComparison.OrdinalIgnoreCase))
        return LoadEfdFile(filename, log);
      return LoadApexFile(filename, fi);
    }

    private static IResultsFile LoadEfdFile(string filename, IFastSerializationLog log)
    {
      return new ResultsFileELFFactory().LoadResultsFile(filename, log);
    }

    private IResultsFile LoadApexFile(string filename, FileInfo fi)
    {
      // The stream is read-only, allows other readers, and stays open for the whole load.
      using var fileStream = fi.Open(FileMode.Open, FileAccess.Read, FileShare.Read);
      // If the test setup header cannot be read, no results file is produced.
      if (!DataLoggingExperimentContext.TryGetTestSetup(fileStream, out var testSetupSection))
        return null;
      // This is the file length minus the header length. For example, a 10,000 byte file with a
      // 512 byte header gives 9,488. It is used only to select the data reducer.
      var dataSectionLength = fileStream.Length - testSetupSection.LengthOfHeaderSection;
      var cyclicDataSource = new CyclicDataSource(new FileInfoWrapper(fi), testSetupSection);

      IResultsFile resultsFile = null;
      // The callback assigns the local resultsFile. On the monotonic path it runs during
      // CreateDataProcessor, through EnsureResultsCreated.
      var dataProcessor = CreateDataProcessor(filename, testSetupSection, rf => resultsFile = rf, dataSectionLength, cyclicDataSource);

      // Rewinds so that block reading starts at offset 0, wherever header parsing left the
      // position.
      fileStream.Seek(0, SeekOrigin.Begin);
      var dataStreamLength = fileStream.Length;

      var blocks = new Ls1StreamReader().ReadBlocks(fileStream, 0);
      // IndexBlocks is a lazy iterator, so blocks are indexed only as the deserializer and the
      // loop below pull them through.
      var indexedBlocks = IndexBlocks(testSetupSection.DataSectionOffset, blocks, cyclicDataSource);
      var apexDatas = new Ls1DataDeserializer().ReadData(indexedBlocks);

      foreach (var apexData in apexDatas)
      {
        dataProcessor.ProcessData(apexData, dataStreamLength);
      }

      // The processor is finished before the cyclic index, after every record has been processed.
      dataProcessor.Finish();

      cyclicDataSource.FinishIndex();

      return resultsFile;
    }

    /// <summary>
    /// Any test type other than Monotonic gets a cyclic processor. Instrument info is three empty
    /// strings. The reducer factory ignores its arguments and picks a reducer from the test setup
    /// and the data section length, and the final true marks the data as loaded from a file.
    /// </summary>
    private IApexDataProcessor CreateDataProcessor(string filename, ApexTestSetup testSetup, Action<IResultsFile> storeResults, long dataSectionLength, CyclicDataSource cyclicDataSource)
    {
      (string, string, string) GetInstrumentInfo() => (string.Empty, string.Empty, string.Empty);

      var variablesManager = CommonComponents.Variables.VariablesManager.Instance;
      var logger = (INotifyable2)MainApp.App;
      var docViewApp = (IDocViewApp)MainApp.App;

      if (testSetup.TestType == Ls1TestType.Monotonic)
      {
        var processor = new MonotonicDataProcessor(testSetup, variablesManager, storeResults, logger, GetInstrumentInfo, Ls1GraphDataProvider.Create, (_, __) => ApexDataProcessor.SelectReducerForFileLoad(testSetup, dataSectionLength), docViewApp, SaveFileDocIfAvailable, true);
        processor.EnsureResultsCreated(testSetup, filename);
        return processor;
      }
      else
      {
        var processor = new CyclicDataProcessor(testSetup, variablesManager, storeResults, logger, GetInstrumentInfo, Ls1GraphDataProvider.Create, docViewApp, (_, __) => ApexDataProcessor.SelectReducerForFileLoad(testSetup, dataSectionLength), SaveFileDocIfAvailable, true);
        processor.EnsureCyclicResultsCreated(testSetup, new FileInfoWrapper(new FileInfo(filename)), cyclicDataSource);
        return processor;
      }
    }

    /// <summary>
    /// A results file whose Doc is null is skipped by the null-conditional call.
    /// </summary>
    private void SaveFileDocIfAvailable(IResultsFile resultsFile)
    {
      if (resultsFile != null)
      {
        ((IAppDocEx)resultsFile.Doc)?.Save();
      }
    }

    /// <summary>
    /// Blocks before the data section offset pass through unindexed, and each block is still
    /// yielded in its original order.
    /// </summary>
    private IEnumerable<CommonComponents.ElectroForceData.Blocks.EsgDataBlock> IndexBlocks(long dataSectionOffset, IEnumerable<CommonComponents.ElectroForceData.Blocks.EsgDataBlock> blocks, CyclicDataSource cyclicDataSource)
    {
      foreach (var block in blocks)
      {
        if (block.Offset >= dataSectionOffset)
        {
          cyclicDataSource.IndexBlock(block);
        }

        yield return block;
      }
    }

    /// <summary>
    /// Both accessors are empty, so handlers are neither stored nor called.
    /// </summary>
    public event EventHandler<ProgressChangeEventArgs> LoadProgressChanged
    {
      add { }
      remove { }
    }
  }
}
