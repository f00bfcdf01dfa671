/*
 * Rewrites WPF control names so that they carry a scalar name. Each name keeps only the part after
 * its last underscore and becomes Link_, the scalar, an underscore and that part. Three walkers
 * apply this to a panel's direct children: all of them, those outside an exclusion array, or only
 * those in an inclusion array. Nested children are not visited.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using CalroVex.Utils;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl.ScalarEntryControls
{
  public static class ScalarEntryControlHelper
  {

    public static void RenameControls(Panel parent, string scalarName)
    {
      foreach (var item in parent.Children)
      {
        // Children that are not FrameworkElements have no Name and are skipped.
        var child = item as FrameworkElement;
        if (child != null)
        {
          ScalarEntryControlHelper.RenameControl(scalarName, child);
        }
      }
    }

    public static void RenameControlsExceptIn(FrameworkElement[] excludeControls, Panel parent, string scalarName)
    {
      foreach (var item in parent.Children)
      {
        var child = item as FrameworkElement;
        // Contains compares the element instances, so the array must hold the actual child
        // objects.
        if (
              (child != null) &&
              (!excludeControls.Contains(child))
            )
        {
          ScalarEntryControlHelper.RenameControl(scalarName, child);
        }
      }
    }

    public static void RenameControlsIn(FrameworkElement[] includeControls, Panel parent, string scalarName)
    {
      foreach (var item in parent.Children)
      {
        var child = item as FrameworkElement;
        if (
              (child != null) &&
              (includeControls.Contains(child))
           )
        {
          ScalarEntryControlHelper.RenameControl(scalarName, child);
        }
      }
    }

    public static void RenameControl(string scalarName, FrameworkElement element)
    {
      string name = element.Name;

      // A name without an underscore, including an unnamed element's empty name, leaves index at
      // -1 and the element unchanged.
      int index = name.LastIndexOf('_');

      if (index >= 0)
      {
        // For the name Value_E and the scalar Speed, index is 5 and the suffix is E, giving
        // Link_Speed_E. Renaming that again with Rate gives Link_Rate_E, so repeated renames
        // replace the scalar rather than stacking it.
        string strWithoutScalarName = name.Substring(index + 1);
        //_E, _plug_1
        element.Name = "Link_" + scalarName + "_" + strWithoutScalarName;
      }
    }
  }
 }
