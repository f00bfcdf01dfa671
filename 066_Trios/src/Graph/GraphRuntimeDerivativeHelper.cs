/*
 * Keeps a per-tab list of derivative definitions, each a derivative type plus a Y and an X
 * variable id, so that graphed derivatives can be refreshed as results arrive. Derivative variable
 * ids are resolved into that triple through the global variables manager. Adding a variable
 * registers its triple once and asks the graph tab to draw the derivative for each zone, or only
 * the final one. Updating, clearing and removing act only when the zone concerned is the last zone
 * of the host document's results file.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Linq.Expressions;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Graph;

namespace Trios.Graph
{
   public class GraphRuntimeDerivativeHelper
   {
      private DocTabs.GraphTab graphTab;
      private ResultsDoc hostDocument;
      /// <summary>
      /// Holds no duplicate triples, because entries are added only after a presence check; the
      /// update and unregister methods share it.
      /// </summary>
      private List<GraphDerivativeInfo> derivativeInfo = new List<GraphDerivativeInfo>();

      public GraphRuntimeDerivativeHelper(DocTabs.GraphTab graphTab)
      {
         this.graphTab = graphTab;
         // Cast with as, so hostDocument is null when the tab's document is not a ResultsDoc.
         hostDocument = graphTab.Doc as ResultsDoc;
      }

      private class GraphDerivativeInfo
      {
         public DerivativeType Type
         {
            get; set;
         }

         public Guid YVariableId
         {
            get; set;
         }

         public Guid XVariableId
         {
            get; set;
         }

         public GraphDerivativeInfo(DerivativeType type, Guid yVariableId, Guid xVariableId)
         {
            Type = type;
            YVariableId = yVariableId;
            XVariableId = xVariableId;
         }
      }

      /// <summary>
      /// Linear search for an entry with the same type, Y id and X id. The loop stops at the first
      /// match; when nothing matches, including on an empty list, foundIndex stays -1 and the
      /// result is false.
      /// </summary>
      private bool CheckIfDerivativeInfoPresent(Guid yVariableId, Guid xVariableId, DerivativeType type, out int foundIndex)
      {
         foundIndex = -1;
         for (int i = 0; i < derivativeInfo.Count && foundIndex == -1; i++)
         {
            if (type == derivativeInfo[i].Type &&
                  yVariableId == derivativeInfo[i].YVariableId &&
                  xVariableId == derivativeInfo[i].XVariableId)
            {
               foundIndex = i;
            }
         }

         return foundIndex != -1;
      }

      /// <summary>
      /// Walks the list from last to first. Each derivative variable has its triple registered and
      /// its derivative added for every zone in the data settings, or only for the final zone when
      /// lastOnly is true. Ids that the manager does not recognise as derivatives are skipped.
      /// </summary>
      public void CheckIfNeedToAddDerivatives(List<Guid> variables, bool lastOnly)
      {
         for (int i = variables.Count - 1; i >= 0; i--)
         {
            Guid variableId = variables[i];
            Guid yVariableId;
            Guid xVariableId;
            DerivativeType type;
            if (VariablesManager.Instance.Derivatives.FindVariableIdsFromDerivativeVariableId(variableId,
                                    out yVariableId, out xVariableId, out type))
            {
               CheckIfNeedToRegisterDerivative(type, yVariableId, xVariableId);

               GraphDataSettings gds = graphTab.Settings.DataSettings as GraphDataSettings;
               for (int zIx = 0 ; zIx < gds.ZoneCount ; zIx++)
               {
                  // With three zones and lastOnly set, indices 0 and 1 are skipped and only index
                  // 2 is processed.
                  if (lastOnly && zIx != gds.ZoneCount - 1)
                     continue;

                  GraphCurveDefinition currentZone = gds.GetZoneDefinition(zIx);

                  IResultsZone zone = hostDocument.GetZone(currentZone.ZoneId);

                  if (zone != null)
                  {
                     // The X axis is the first one that displays the X variable. It is null when
                     // the X id is empty or no X axis shows it, and AddDerivative then receives
                     // that null.
                     IAxis xAxis = xVariableId == Guid.Empty ? null : System.Linq.Enumerable.FirstOrDefault(graphTab.Graph.XAxes, axis => axis.DisplayedVariables.Ids.Contains(xVariableId));
                     graphTab.AddDerivative(zone.Id, type, yVariableId, xAxis,
                           xVariableId, graphTab.DerivativeWindow, false);
                  }
               }
            }
         }
      }

      public void CheckIfNeedToUpdateDerivatives()
      {
         Stopwatch sw = new Stopwatch();
         sw.Start();

         IResultsFile file = hostDocument.Results;
         if (file != null && file.Count > 0)
         {
            // Only the last zone of the results file is refreshed, and only if the graph's data
            // settings include it; an empty or missing file does nothing.
            IResultsZone zone = file[file.Count - 1];
            GraphDataSettings gds = graphTab.Settings.DataSettings as GraphDataSettings;
            if (gds.ContainsZone(zone.Id))
            {
               // Every registered triple is updated for that zone, in registration order.
               for (int i = 0; i < derivativeInfo.Count; i++)
               {
                  graphTab.UpdateRuntimeDerivative(zone.Id, derivativeInfo[i].Type,
                        derivativeInfo[i].YVariableId, derivativeInfo[i].XVariableId);
               }
            }
         }
      }

      public void CheckIfNeedToRegisterDerivative(DerivativeType type, Guid yVariableId, Guid xVariableId)
      {
         int foundIndex;
         // Registration is idempotent: a repeat of an existing triple leaves the list unchanged.
         if (!CheckIfDerivativeInfoPresent(yVariableId, xVariableId, type, out foundIndex))
         {
            derivativeInfo.Add(new GraphDerivativeInfo(type, yVariableId, xVariableId));
         }
      }

      public void CheckIfNeedToUnregisterAllDerivatives(Guid zoneId)
      {
         IResultsFile file = hostDocument.Results;
         if (file != null && file.Count > 0)
         {
            IResultsZone zone = file[file.Count - 1];
            // The list is cleared only when the given zone is the results file's last zone; for
            // any other zone, or an empty or missing file, the call does nothing.
            if (zone.Id == zoneId)
            {
               derivativeInfo.Clear();
            }
         }
      }

      public void CheckIfNeedToUnregisterDerivative(Guid zoneId, Guid variableId)
      {
         IResultsFile file = hostDocument.Results;
         if (file != null && file.Count > 0)
         {
            IResultsZone zone = file[file.Count - 1];
            if (zone.Id == zoneId)
            {
               DerivativeType type;
               Guid yVariableId;
               Guid xVariableId;

               // The variable id is mapped back to its type, Y id and X id. If it is not a
               // derivative or its triple was never registered, nothing is removed.
               if (VariablesManager.Instance.Derivatives.FindVariableIdsFromDerivativeVariableId(variableId, out yVariableId, out xVariableId, out type))
               {
                  int foundIndex;
                  if (CheckIfDerivativeInfoPresent(yVariableId, xVariableId, type, out foundIndex))
                  {
                     derivativeInfo.RemoveAt(foundIndex);
                  }
               }
            }
         }
      }
   }
}
