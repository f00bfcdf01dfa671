/*
 * Contract for attaching extras to a CDialogNode and removing them later. Attaching takes category
 * strings plus arrays of button image paths, click handlers and tip strings. Removing takes only
 * the handler array.
 */
using System;
using System.Collections.Generic;

using System.Windows;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
  public interface IDialogTreeControl
  {
    void SetParentNodeMisc(CDialogNode nodeToChange, IEnumerable<string> primaryCategoriesIn, 
                           System.Uri[] buttonImagePathArray, RoutedEventHandler[] buttonEventArray, string[] buttonTipArray);
    void DisposeParentNodeMisc(CDialogNode nodeToChange, RoutedEventHandler[] buttonEventArray);
  }
}
