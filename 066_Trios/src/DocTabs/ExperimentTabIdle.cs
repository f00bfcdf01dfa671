using System;

using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.Utils;

namespace Trios.DocTabs
{
  internal class ExperimentTabIdle : IDisposable
  {
    public bool AdjustNodesOnNextIdle { get; set; }
    public object SampleNode { get; set; }
    public object GeometryNode { get; set; }
    public object ProcedureNode { get; set; }
    public object LastNodeToOpen { get; set; }
    public IExperimentTabProcedures ExperimentProcedures { get; set; }

    public void Start(object sampleNode, object geometryNode, object procedureNode)
    {
      SampleNode = sampleNode;
      GeometryNode = geometryNode;
      ProcedureNode = procedureNode;

      AdjustNodesOnNextIdle = true;
      // Registers for idle callbacks at a 500 ms interval. Dispose must remove the same handler or
      // callbacks keep coming.
      EuphylliaAppWrap.Instance.IdleScheduler.AddClientForIdleProcessing(1, new TimeSpan(0, 0, 0, 0, 500), ApplicationIdle);
    }

    private void ApplicationIdle(object sender, EventArgs e)
    {
      ShowLastNode();
      AdjustNodesFirstTime();
    }

    private void ShowLastNode()
    {
      if (LastNodeToOpen != null)
      {
        // UI sometimes not updated, so close and reopen
        // Looks like a VS 2019 update introduced the issue: Defect #843363: Trios 6.0.0.550: Experiment Tab: Close and Reopen of Environmental Application does not always restore an Ambient Conditions parameter value that was edited.
        ChangeVisibilityOfThisNode(LastNodeToOpen, false);
        ChangeVisibilityOfThisNode(LastNodeToOpen, true);
        // Cleared so the refresh happens once for each request, not on every idle tick.
        LastNodeToOpen = null;
      }
    }

    private void AdjustNodesFirstTime()
    {
      if (AdjustNodesOnNextIdle)
      {
        // Cleared before the changes so the starting layout is applied only on the first idle tick
        // after Start.
        AdjustNodesOnNextIdle = false;

        // open the sample node at start, everything else closed
        if (SampleNode != null)
        {
          ChangeVisibilityOfThisNode(SampleNode, true);
        }

        if (GeometryNode != null)
        {
          ChangeVisibilityOfThisNode(GeometryNode, false);
        }

        if (ProcedureNode != null)
        {
          ChangeVisibilityOfThisNode(ProcedureNode, false);
        }
      }
    }

    private void ChangeVisibilityOfThisNode(object nodeToChange, bool open)
    {
      // Nodes that are not CDialogNode are ignored.
      CDialogNode thisNode = nodeToChange as CDialogNode;
      if (thisNode != null)
      {
        thisNode.ChangeVisiblity(open);
      }
    }

    public void Dispose()
    {
      EuphylliaAppWrap.Instance.IdleScheduler.RemoveClientForIdleProcessing(ApplicationIdle);
    }
  }
}
