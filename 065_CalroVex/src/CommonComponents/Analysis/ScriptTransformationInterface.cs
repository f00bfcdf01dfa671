/*
 * Lets scripts list registered transforms, check whether a transform applies, and run it on one
 * zone, selected steps of a results file or a set of results files. A single instance, created on
 * the first Instance() call, forwards each request to AnalysisManager.
 */
using System;
using System.Collections.Generic;

using System.IO;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.RenmeDor.PyThunk;

namespace CalroVex.CommonComponents.Analysis
{
  public class ScriptTransformationInterface : IScriptTransformation, IAnalysisHandler
  {
    static ScriptTransformationInterface _instance;

    protected ScriptTransformationInterface() { }

    public static ScriptTransformationInterface Instance()
    {
      if (_instance == null)
        _instance = new ScriptTransformationInterface();
      return _instance;
    }


    public List<string> Transforms
    {
      get
      {
        return AnalysisManager.Instance.RegisteredTransforms();
      }
    }

    public bool CanTransform(string transformName, IResultsZone zone)
    {
      bool CanTransform = AnalysisManager.Instance.CanTransform(zone, transformName);
      return CanTransform;
    }
    /// <summary>
    /// stepIndecies are positions in the file's list of zone ids, as Transform(string,
    /// IResultsZone) builds them.
    /// </summary>
    public bool CanTransform(string transformName, IResultsFile results, List<int> stepIndecies)
    {
      return AnalysisManager.Instance.CanTransform(results, stepIndecies, transformName);
    }

    public bool CanTransform(string transformName, List<IResultsFile> resultsSet)
    {
      // A fresh list with the same items is handed on, not the caller's list.
      List<IResultsFile> results = new List<IResultsFile>();  // need to box it for new API
      foreach (IResultsFile res in resultsSet)
        results.Add(res);
      bool validTransform = AnalysisManager.Instance.CanTransform(results, transformName);
      return validTransform;
    }

    /// <summary>
    /// The zone must be an IResultsZoneMain, or the cast throws. Its step index is its position in
    /// its file's ZoneIds: a zone whose id sits at position 2 is transformed as steps [2]. Only the
    /// first new results file is returned.
    /// </summary>
    public IResultsFile Transform(string transformName, IResultsZone zone)
    {
      int ix = ((IResultsZoneMain)zone).File.ZoneIds.IndexOf(((IResultsZoneMain)zone).Id);
      List<int> stepIndecies = new List<int>( new int[] { ix} );
      TransformationResult xForm = AnalysisManager.Instance.Transform(((IResultsZoneMain)zone).File, stepIndecies, transformName);
      return xForm.NewResults[0];
    }

    public IResultsFile Transform(string transformName, IResultsFile results, List<int> stepIndecies)
    {
      TransformationResult xForm = AnalysisManager.Instance.Transform(results, stepIndecies, transformName);
      // Assumes the transform produced at least one file and returns only the first.
      return xForm.NewResults[0];
    }

    public List<IResultsFile> Transform(string transformName, List<IResultsFile> resultSet)
    {
      List<IResultsFile> results = new List<IResultsFile>();  // need to box it for new API
      foreach (IResultsFile res in resultSet)
        results.Add(res);
      TransformationResult xForm = AnalysisManager.Instance.Transform(results, transformName);
      // The transform's new result files are passed on to the caller.
      return new List<IResultsFile>(xForm.NewResults);
    }
    
  }

}
