/*
 * Clears the undo history of the text control registered in the container under the name "Front".
 */
using System;
using Unity;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.ReportViews.Interfaces;

namespace CalroVex.Common.ReportViews.Classes.Document
{
  internal class UndoManager: IClearable
  {
    private IUnityContainer Container { get; }
    private ICommonText Front { get; }

    public UndoManager(IUnityContainer container)
    {
      this.Container = container ?? throw new ArgumentNullException();

      //this resolve must be external
      this.Front = container.Resolve<ICommonText>(nameof(Front));
    }

    /// <summary>
    /// Returns true unconditionally once ClearUndo returns.
    /// </summary>
    public Boolean Clear()
    {
      this.Front.ClearUndo();
      return true;
    }
  }
}
