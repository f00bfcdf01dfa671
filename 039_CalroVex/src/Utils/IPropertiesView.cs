/*
 * Declares a source of objects for property editing: selected and available arrays, selecting one
 * object, settings file and reset calls, and events for selection, available-object and property
 * changes.
 */
using System;

namespace CalroVex.Utils
{
  public interface IPropertiesView
  {
    object[] GetSelectedObjects();
    object[] GetAvailableObjects();
    void SelectObject(object objectToSelect);
    void OpenSettingsFile();
    void SaveSettingsFile();
    void ResetToDefaults();
    void ResetCurrentObjectToDefaults();
    event EventHandler<SelectedObjectEventArgs> SelectedObjectChanged;
    event EventHandler AvailableObjectsChanged;
    event EventHandler PropertiesChanged;
  }
}
