using System.Collections.Generic;

namespace CalroVex.Utils
{
  /// <summary>
  /// Views lists the visible view settings, HiddenViews holds the hidden ones, and PhysicalViews
  /// holds the displayed controls.
  /// </summary>
  public interface IViewableDoc
  {
    List<IAppViewSettings> Views { get; }

    List<IAppViewSettings> HiddenViews { get; }
    /// <summary>
    /// property returns list that contains available
    /// view objects to display.
    /// </summary>
    List<IAppView> PhysicalViews { get; }

    /// <summary>
    /// method creates, and initializes default document views
    /// for particular document
    /// </summary>
    void CreateDefaultViews();

    /// <summary>
    /// Returns types of views that can be added to the document
    /// </summary>
    List<int> AllowedNewViewTypes();
    /// <summary>
    /// Check the matching Can* method before calling each Remove* method.
    /// </summary>
    bool CanRemoveView(IAppViewSettings view);
    bool CanRemoveAllViewsButOne(IAppViewSettings view);
    bool CanRemoveAllViews();
    bool RemoveAllViews();
    bool RemoveView(IAppViewSettings view);
    bool RemoveAllViewsButOne(IAppViewSettings view);
    void AddView(IAppViewSettings view);
    /// <summary>
    /// The viewIndex argument is a position in Views.
    /// </summary>
    void InsertView(IAppViewSettings view, int viewIndex);
    void HideView(IAppViewSettings view);

    /// <summary>
    /// Returns the first view whose type matches; view types are the same integers returned by
    /// AllowedNewViewTypes.
    /// </summary>
    IAppViewSettings FindFirstView(int type);

    /// <summary>
    /// property that returns active view
    /// </summary>
    IAppViewSettings ActiveView { get; set; }

    /// <summary>
    /// The control that corresponds to ActiveView.
    /// </summary>
    IAppView ActivePhysicalView { get; }

    List<IAppViewSettings> GetViewsOfType(int type);

    //hook for tasks that want to add a view that needs to be displayed - ie quickspectrum report
    // or unsaved report
    bool ShouldAddView(object o);
  }
}
