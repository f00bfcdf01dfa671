using System.Collections.Generic;

namespace CalroVex.CommonComponents.Analysis
{
  // Part of the global fit analysis
  // A list of non aliased "global" simplex clients 
  // acts as the state for the simplex computation
  // and implements ISimplexClient in terms of
  // stereotyped combination of the items 
  //in the list
  //
  public class SimplexSet : List<ISimplexClient>, ISimplexClient
  {
    public int Iterations { get; set; }

    public double CalculateStandardError()
    {
      double error = 0;
      foreach (ISimplexClient client in this)
      {
        double err = client.CalculateStandardError();
        error += err;
      }
      return error;
    }

    public void UpdateProgressIndicators(double value)
    {
      // Each progress report counts as one iteration for the simplex limit and stuck checks.
      Iterations++;
      AnalysisStatusMsg.Instance.Report(value);
    }

    public AnalysisStepTerminationReason TerminationReason
    {
      // Always reports neither accepted nor aborted, and ignores the termination reason, so only
      // the simplex's own tests end a combined fit.
      set {}
    }

    public bool Accepted
    {
      get { return false; }
    }

    public bool Aborted
    {
      get { return false; }
    }

    public int NonFixedParameterCount
    {
      // The dimension and starting point come from the first client; all clients are assumed to
      // share the same parameter layout. An empty set throws here.
      get { return this[0].NonFixedParameterCount; }
    }

    public void SetNonFixedParameters(TAVector modelConstants)
    {
      foreach (ISimplexClient client in this)
        client.SetNonFixedParameters(modelConstants);
    } 

    public TAVector GetNonFixedParameters()
    {
      return this[0].GetNonFixedParameters();
    }

    public void GenerateTheoreticalCurve()
    {
      foreach (ISimplexClient client in this)
        client.GenerateTheoreticalCurve();
    }

    public void GenerateTheoreticalCurve(TAVector modelConstants)
    {
      foreach (ISimplexClient client in this)
        client.GenerateTheoreticalCurve(modelConstants);
    }
  }
}
