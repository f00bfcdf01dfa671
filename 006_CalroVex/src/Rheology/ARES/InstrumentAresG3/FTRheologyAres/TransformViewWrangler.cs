/*
 * Manages a results file's views around its second overlay graph, which FindOverlayGraph locates
 * and the other methods depend on; both public operations do nothing when the file has fewer than
 * two overlay views. RemovePreviousViews removes the views after that graph plus the nearest table
 * view before it, makes the graph active and clears ShouldCreateViews on an ARES G3 file.
 * SendToOverlayGraph adds a new zone to that graph's zone list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
	/// <summary>
	/// Keeps the second overlay graph as the active view and removes the views after it,
	/// along with the nearest table view before it.
	/// </summary>
	internal class TransformViewWrangler
	{
		internal static void RemovePreviousViews(IResultsZone resultsZone)
		{
			IAppViewSettings overlayGraphView = FindOverlayGraph(resultsZone);
			if(overlayGraphView != null) {
				int index = (resultsZone.File as IResultsFileMain).Doc.Views.IndexOf(overlayGraphView);
				int viewEnd = (resultsZone.File as IResultsFileMain).Doc.Views.Count;
				if(viewEnd > index) {
					// Views after the overlay are collected from the end backward, e.g. with 6
					// views and the overlay at index 3 this gathers views 5 and 4; removal waits
					// until both scans finish so the indexes stay valid while scanning.
					List<IAppViewSettings> lvstoremove = new List<IAppViewSettings>();
					for(int i = viewEnd - 1; i > index; i--) {
						lvstoremove.Add((resultsZone.File as IResultsFileMain).Doc.Views[i]);
					}

					// Scans back from the overlay and takes only the first table view found; the
					// loop stops at index 1, so a table at index 0 is never removed.
					for(int i = index; i > 0; i--) {
						if((AppViewType)(resultsZone.File as IResultsFileMain).Doc.Views[i].Type == AppViewType.Table) {
							lvstoremove.Add((resultsZone.File as IResultsFileMain).Doc.Views[i]);
							break;
						}
					}

					foreach(var v in lvstoremove) {
						(resultsZone.File as IResultsFileMain).Doc.RemoveView(v);
					}
				}
				(resultsZone.File as IResultsFileMain).Doc.ActiveView = overlayGraphView;
				ResultsFileAresG3 resultsFileG3 = resultsZone.File as ResultsFileAresG3;
				if(resultsFileG3 != null && overlayGraphView != null) {
					resultsFileG3.ShouldCreateViews = false;
				}
			}
		}

		internal static void SendToOverlayGraph(IResultsZone transientZone, IResultsZone newZone)
		{

			IAppViewSettings overlayGraphView = null;
			overlayGraphView = FindOverlayGraph(transientZone);
			int tempViewCount = (transientZone.File as IResultsFileMain).Doc.Views.Count;
			if(overlayGraphView != null) {
				IAppViewSettingsChunk appViewDataSettings = overlayGraphView.DataSettings;
				List<Guid> listOfZonesToAdd = new List<Guid>();
				// For a temperature ramp macro nothing is added, so AddZones receives an empty
				// list.
				if(transientZone.ProcedureType != ProcedureType.TemperatureRampMacro) {
					listOfZonesToAdd.Add(newZone.Id);
				}
				if(appViewDataSettings != null)
					(appViewDataSettings as IAppViewMultiZoneSettings).AddZones(listOfZonesToAdd);
			}
		}

		public static IAppViewSettings FindOverlayGraph(IResultsZone rootZone)
		{
			IAppViewSettings matchingView = null;

			int iView = 0;
			int cView = 0;
			// Overlay views are counted in document order and the search stops at the second one,
			// leaving null when fewer than two exist.
			while(iView < (rootZone.File as IResultsFileMain).Doc.Views.Count) {
				IAppViewSettings testView = (rootZone.File as IResultsFileMain).Doc.Views[iView];
				if(testView.Type == (uint)CalroVex.Utils.AppViewType.Overlay) {
					++cView;
					if(cView == 2) {
						matchingView = (rootZone.File as IResultsFileMain).Doc.Views[iView];
						break;
					}
				}
				++iView;
			}
			return matchingView;
		}

		// This is for display purposes only. Not used by code.
		private static void WhatViews(IResultsZone zone)
		{
			int viewCount = (zone.File as IResultsFileMain).Doc.Views.Count;
			List<IAppViewSettings> viewList = (zone.File as IResultsFileMain).Doc.Views;

			int index = 0;
			foreach(var view in viewList) {
				IAppViewSettingsChunk chunk = view.DataSettings;
				AppViewType viewType = (AppViewType)view.Type;
				if(viewType == AppViewType.Overlay) {

				} else if(viewType == AppViewType.Table) {
				}
				++index;
			}

		}
	}
}
