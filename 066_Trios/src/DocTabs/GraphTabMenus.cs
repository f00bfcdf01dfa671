/*
 * Builds the graph tabs' WinForms context menus from a static table that maps each menu name to
 * its command names. Each item shows readable text made from its command name and keeps the
 * command name in its Tag. Each menu is handed to the application with
 * EuphylliaAppWrap.Instance.AttachContextMenu. A menu's Tag holds a mini tool window name chosen
 * by matching words in the menu name. That name is registered with one GraphMiniToolWindowHandler,
 * which also gets the menu's Opening, Opened and Closed events and the inline edit and selection
 * notifications. The handler holds the current graph and is disposed with this object.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Controls;

namespace Trios.DocTabs
{
	/// <summary>
	/// The graph tabs' context menus, by menu name, with the commands the graph tabs handle, and
	/// the mini tool windows shown beside them and beside inline edited text. Shared by every graph tab: Graph is the graph of the tab now
	/// shown.
	/// </summary>
	internal class GraphTabMenus : IDisposable
	{
		/// <summary>
		/// Returned by GetMiniToolWindowName for any menu name containing "Legend", then stored in
		/// that menu's Tag.
		/// </summary>
		private const string LegendInlineEditWindowName = "LegendInlineEdit";
		/// <summary>
		/// Returned for menu names containing "Curve" but not "Legend", for example "GraphTabCurve"
		/// and "GraphTabCurveAdjust".
		/// </summary>
		private const string CurveInformationWindowName = "CurveInformation";

		/// <summary>
		/// The commands of each graph context menu, by the menu name the graph asks for (the selected
		/// object's menu name, or the tab's own for the wizards, cursors and adjusted curves).
		/// </summary>
		private static readonly Dictionary<string, string[]> MenuCommands = new Dictionary<string, string[]>
		{
			{
				"GraphTab", new[]
				{
					"EditPaste",
					"GraphAddAnnotation",
					"GraphDeleteAllAnnotations",
					"GraphFullScaleAll",
					"GraphOptions",
					"GraphSelectAllObjects",
					"GraphSelectObjects",
					"GraphUnhideAll",
					"GraphVariablesSetup",
					"GraphZoomAll",
					"GraphZoomUndo",
					"RemoveAllZonesFromGraph",
					"ViewProperties"
				}
			},
			{
				"GraphTabZoomControl", new[]
				{
					"GraphObjectHide",
					"GraphZoomAll",
					"GraphZoomDockBottomLeft",
					"GraphZoomDockBottomRight",
					"GraphZoomDockTopLeft",
					"GraphZoomDockTopRight",
					"GraphZoomUndo"
				}
			},
			{
				"GraphTabSelectionRectangle", new[]
				{
					"GraphHideEnterRange",
					"GraphHideSelectedRange",
					"GraphHideUnselectedRange",
					"GraphMergeByTimeContext",
					"GraphStampPoints",
					"GraphZoomIn"
				}
			},
			{
				"GraphTabAxis", new[]
				{
					"GraphAxisAbsolute",
					"GraphAxisGrid",
					"GraphAxisInvert",
					"GraphAxisLog",
					"GraphAxisNormalize",
					"GraphAxisTickMarkSettingsToAllAxes",
					"GraphFullScaleAxis",
					"GraphZoomExactScalingX",
					"GraphZoomExactScalingY"
				}
			},
			{
				"GraphTabAxisLabel", new[]
				{
					"EditCopy",
					"EditCut",
					"EditPaste",
					"FontBold",
					"FontItalic",
					"FontLarger",
					"FontSmaller",
					"FontUnderline",
					"GraphObjectEdit"
				}
			},
			{
				"GraphTabCurve", new[]
				{
					"AnalysisAnalyzeRepeatLastContext",
					"AnalysisStartContext",
					"ChangeZoneName",
					"GraphAddDerivative",
					"GraphAddSecondDerivative",
					"GraphAnnotateCurve",
					"GraphCurveChangeFormat",
					"GraphCurveExportSettings",
					"GraphCurveImportSettings",
					"GraphCurveResetToFactoryDefaults",
					"GraphCurveResetToUserDefaults",
					"GraphCurveSaveAsDefaults",
					"GraphCurveStatistics",
					"GraphHideSelectedAllVariables",
					"GraphHideSelectedAllVariablesAllSteps",
					"GraphHideSelectedRange",
					"GraphHideSelectedSingleVariable",
					"GraphHideSelectedSingleVariableAllSteps",
					"GraphHideSingleOrAllSteps",
					"GraphHideUnselectedAllVariables",
					"GraphHideUnselectedAllVariablesAllSteps",
					"GraphHideUnselectedSingleVariable",
					"GraphHideUnselectedSingleVariableAllSteps",
					"GraphMatchVariablesItem",
					"GraphMergeByTimeContext",
					"GraphRemoveDerivative",
					"GraphRemoveDerivativePopup",
					"GraphStampPointLastStyle",
					"GraphStampPointPrompt",
					"GraphStampPointX",
					"GraphStampPointXY",
					"GraphStampPointY",
					"GraphStampPointZone",
					"GraphStampPoints",
					"InformationTextAction",
					"RemoveFileFromGraph",
					"RemoveZoneFromGraph"
				}
			},
			{
				"GraphTabCurveAdjust", new[]
				{
					"AnalysisAccept",
					"AnalysisAdjust",
					"AnalysisAdjustFinish",
					"AnalysisCancelWizard",
					"AnalysisReject",
					"AnalysisSmoothAdjust",
					"GraphDerivativeAdjustMode",
					"PowderFlowabilityAnalysisAdjust",
					"PowderShearAnalysisAdjust",
					"PowderWallFrictionAnalysisAdjust"
				}
			},
			{
				"GraphTabCursorAdjust", new[]
				{
					"AnalysisAccept",
					"AnalysisAdjustFinish",
					"AnalysisReject",
					"AnalysisSecondaryAdjust",
					"AnalysisTertiaryAdjust"
				}
			},
			{
				"GraphTabWizardCursorAdjust", new[]
				{
					"AnalysisAccept",
					"AnalysisCancelWizard",
					"AnalysisReject",
					"AnalysisSecondaryAdjust",
					"AnalysisTertiaryAdjust"
				}
			},
			{
				"GraphTabFinishWizardAdjust", new[]
				{
					"AnalysisAccept",
					"AnalysisAdjustFinish",
					"AnalysisCancelWizard",
					"AnalysisKeepData"
				}
			},
			{
				"GraphTabAnalysisLinearTransform", new[]
				{
					"AnalysisAccept",
					"AnalysisLinearTransformX",
					"AnalysisLinearTransformY",
					"AnalysisReject"
				}
			},
			{
				"GraphTabAnnotation", new[]
				{
					"AnalysisDeleteAllContext",
					"AnalysisDeleteContext",
					"AnalysisEditContext",
					"AnalysisLibraryContext",
					"EditCopy",
					"EditDelete",
					"GraphEditAnnotation",
					"GraphEndEditAnnotation",
					"GraphObjectEdit",
					"GraphObjectHide",
					"GraphObjectManipulate",
					"GraphUseAnnotationAsDefault"
				}
			},
			{
				"GraphTabDrawing", new[]
				{
					"EditCopy",
					"EditCut",
					"EditDelete",
					"EditPaste",
					"GraphCopyShapeToDefaults",
					"GraphGroup",
					"GraphObjectEdit",
					"GraphObjectManipulate",
					"GraphShapeOutlineLineStyleItem",
					"GraphShapeOutlineLineWidthItem",
					"GraphUngroup"
				}
			},
			{
				"GraphTabObjects", new[]
				{
					"EditDelete",
					"GraphGroup",
					"GraphSelectAllObjects",
					"GraphSelectObjects",
					"GraphUngroup"
				}
			},
			{
				"GraphTabLegend", new[]
				{
					"GraphLegendDisplayItem0",
					"GraphLegendDisplayItem1",
					"GraphLegendDisplayItem2",
					"GraphLegendDisplayItem3",
					"GraphLegendDisplayItem4",
					"GraphLegendDisplayItem5",
					"GraphLegendDisplayItem6",
					"GraphLegendDisplayItem7",
					"GraphLegendDisplayItem8",
					"GraphLegendDisplayItem9",
					"GraphLegendTextColorPickerItem",
					"GraphObjectEdit",
					"GraphObjectHide"
				}
			},
			{
				"GraphTabLegendInlineEdit", new[]
				{
					"EditCopy",
					"EditCut",
					"EditPaste",
					"FontBold",
					"FontItalic",
					"FontUnderline",
					"GraphEndEditAnnotation"
				}
			},
			{
				"GraphTabTitle", new[]
				{
					"EditCopy",
					"FontBold",
					"FontItalic",
					"FontLarger",
					"FontSmaller",
					"FontUnderline",
					"GraphObjectEdit",
					"GraphObjectHide"
				}
			},
			{
				"GraphTabInlineEdit", new[]
				{
					"EditCopy",
					"EditCut",
					"EditPaste",
					"EditSelectAll",
					"FontBold",
					"FontItalic",
					"FontUnderline",
					"GraphEndEditAnnotation",
					"Subscript",
					"Superscript"
				}
			}
		};

		/// <summary>
		/// One handler serves every menu this object builds, because each menu's event lambdas call
		/// this same field. This object owns the handler and releases it in Dispose.
		/// </summary>
		private readonly GraphMiniToolWindowHandler _miniToolWindows = new GraphMiniToolWindowHandler();

		/// <summary>
		/// This class keeps no graph of its own. Setting Graph changes the handler's graph, so
		/// menus built earlier also work against the new graph.
		/// </summary>
		public ElteVan Graph
		{
			get { return _miniToolWindows.Graph; }
			set { _miniToolWindows.Graph = value; }
		}

		/// <summary>
		/// A new context menu of the given name, attached to the application's menu commands. Its
		/// Tag names the mini tool window shown beside it, if any.
		/// </summary>
		public ContextMenuStrip GetContextMenu(string menuName)
		{
			// The window name is worked out and registered before the menu exists, so the handler
			// knows the name before any of this menu's events reach it.
			string toolWindowName = GetMiniToolWindowName(menuName);
			_miniToolWindows.AddMiniToolWindow(toolWindowName);

			ContextMenuStrip contextMenu = new ContextMenuStrip
			{
				Name = menuName,
				Tag = toolWindowName
			};
			string[] commands;
			// Dictionary lookups throw on a null key, hence the null check. A null or unknown name
			// still gives a named, tagged and attached menu, but one with no items.
			if (menuName != null && MenuCommands.TryGetValue(menuName, out commands))
			{
				foreach (string command in commands)
				{
					// A new item is made for every command each time, so two menus of the same
					// name share no items. The item Tag keeps the raw command name, such as
					// "GraphZoomAll", while the text shows "Zoom All".
					contextMenu.Items.Add(new ToolStripMenuItem(MenuText(command)) { Tag = command });
				}
			}
			// Each lambda captures this particular menu, so the handler gets the menu itself and
			// can read the window name from its Tag.
			contextMenu.Opening += (sender, e) => _miniToolWindows.ContextMenuOpening(contextMenu);
			contextMenu.Opened += (sender, e) => _miniToolWindows.ContextMenuOpened(contextMenu);
			contextMenu.Closed += (sender, e) => _miniToolWindows.ContextMenuClosed(contextMenu);
			// The menu is attached only after its items, Tag and event handlers are all in place.
			EuphylliaAppWrap.Instance.AttachContextMenu(contextMenu);
			return contextMenu;
		}

		/// <summary>
		/// The text of a command's menu item: its words, without the Graph prefix.
		/// </summary>
		private static string MenuText(string command)
		{
			// The "Graph" prefix is dropped only when something follows it, so "GraphZoomIn"
			// becomes "ZoomIn" while a bare "Graph" stays as it is.
			string text = command.StartsWith("Graph") && command.Length > 5 ? command.Substring(5) : command;
			// A space goes at each point where a lowercase letter or digit is followed by an
			// uppercase letter. "StampPointXY" becomes "Stamp Point XY", "LegendDisplayItem0"
			// becomes "Legend Display Item0", and "EditPaste" becomes "Edit Paste".
			return Regex.Replace(text, "(?<=[a-z0-9])(?=[A-Z])", " ");
		}

		/// <summary>
		/// The mini tool window shown with a context menu: the legend edit window for legend menus,
		/// the curve information window for curve menus, else none (null).
		/// </summary>
		public string GetMiniToolWindowName(string menuName)
		{
			if (string.IsNullOrEmpty(menuName))
			{
				return null;
			}
			// Both tests ignore case and match anywhere in the name. Legend is tested first, so a
			// name containing both words gets the legend window.
			if (menuName.IndexOf("Legend", StringComparison.OrdinalIgnoreCase) >= 0)
			{
				return LegendInlineEditWindowName;
			}
			if (menuName.IndexOf("Curve", StringComparison.OrdinalIgnoreCase) >= 0)
			{
				return CurveInformationWindowName;
			}
			return null;
		}

		public void Graph_InlineEditStateChanged(GraphInlineEditEventArgs e, string toolWindowName)
		{
			// The window is registered before the state change is forwarded, in the same order
			// that GetContextMenu uses.
			_miniToolWindows.AddMiniToolWindow(toolWindowName);
			_miniToolWindows.Graph_InlineEditStateChanged(e, toolWindowName);
		}

		public void OnSelectedObjectChanged()
		{
			_miniToolWindows.OnSelectedObjectChanged();
		}

		/// <summary>
		/// Disposing the handler ends the mini tool windows' use for every menu this object has
		/// built.
		/// </summary>
		public void Dispose()
		{
			_miniToolWindows.Dispose();
		}
	}
}
