using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Controls;

namespace Trios.DocTabs
{
	/// <summary>
	/// The graph tabs' context menus, by menu name, and the mini tool windows shown beside them
	/// and beside inline edited text. Shared by every graph tab: Graph is the graph of the tab now
	/// shown.
	/// </summary>
	internal class GraphTabMenus : IDisposable
	{
		private const string LegendInlineEditWindowName = "LegendInlineEdit";
		private const string CurveInformationWindowName = "CurveInformation";

		private readonly GraphMiniToolWindowHandler _miniToolWindows = new GraphMiniToolWindowHandler();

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
			string toolWindowName = GetMiniToolWindowName(menuName);
			_miniToolWindows.AddMiniToolWindow(toolWindowName);

			ContextMenuStrip contextMenu = new ContextMenuStrip
			{
				Name = menuName,
				Tag = toolWindowName
			};
			contextMenu.Opening += (sender, e) => _miniToolWindows.ContextMenuOpening(contextMenu);
			contextMenu.Opened += (sender, e) => _miniToolWindows.ContextMenuOpened(contextMenu);
			contextMenu.Closed += (sender, e) => _miniToolWindows.ContextMenuClosed(contextMenu);
			EuphylliaAppWrap.Instance.AttachContextMenu(contextMenu);
			return contextMenu;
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
			_miniToolWindows.AddMiniToolWindow(toolWindowName);
			_miniToolWindows.Graph_InlineEditStateChanged(e, toolWindowName);
		}

		public void OnSelectedObjectChanged()
		{
			_miniToolWindows.OnSelectedObjectChanged();
		}

		public void Dispose()
		{
			_miniToolWindows.Dispose();
		}
	}
}
