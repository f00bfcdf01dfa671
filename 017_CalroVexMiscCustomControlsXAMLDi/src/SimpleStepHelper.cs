/*
 * Puts one font family, size and brush on a node bar's title control, its three labels and both
 * combos, then sizes the bar from the font size. Afterwards it repeats this for each child node,
 * depth first. Children always get Normal style and the computed width, whatever style and
 * optionalWidth the caller passed. A null node does nothing.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    public class SimpleStepHelper
    {
        public static void SetNodeBarFont(CDialogNode nodeToChange, FontFamily font, double fontSize,
            Brush barFontColorBrushIn, FontStyle fontStyle, double optionalWidth = 0)
        {
            if (nodeToChange != null)
            {
                nodeToChange.DialogNodeBar.NodeTitleControl.FontFamily = font;
                // The style goes only to the title control itself; the labels and combos get only
                // family, size and brush.
                nodeToChange.DialogNodeBar.NodeTitleControl.FontStyle = fontStyle;
                nodeToChange.DialogNodeBar.NodeTitleControl.FontSize = fontSize;
                nodeToChange.DialogNodeBar.NodeTitleControl.Foreground = barFontColorBrushIn;

                nodeToChange.DialogNodeBar.NodeTitleControl.LabelDisabledText.FontFamily = font;
                nodeToChange.DialogNodeBar.NodeTitleControl.LabelDisabledText.FontSize = fontSize;
                nodeToChange.DialogNodeBar.NodeTitleControl.LabelDisabledText.Foreground = barFontColorBrushIn;

                nodeToChange.DialogNodeBar.NodeTitleControl.LabelText.FontFamily = font;
                nodeToChange.DialogNodeBar.NodeTitleControl.LabelText.FontSize = fontSize;
                nodeToChange.DialogNodeBar.NodeTitleControl.LabelText.Foreground = barFontColorBrushIn;

                nodeToChange.DialogNodeBar.NodeTitleControl.LabelThumbnailText.FontFamily = font;
                nodeToChange.DialogNodeBar.NodeTitleControl.LabelThumbnailText.FontSize = fontSize;
                nodeToChange.DialogNodeBar.NodeTitleControl.LabelThumbnailText.Foreground = barFontColorBrushIn;

                nodeToChange.DialogNodeBar.NodeTitleControl.FirstCombo.FontFamily = font;
                nodeToChange.DialogNodeBar.NodeTitleControl.FirstCombo.FontSize = fontSize;
                nodeToChange.DialogNodeBar.NodeTitleControl.FirstCombo.Foreground = barFontColorBrushIn;
                nodeToChange.DialogNodeBar.NodeTitleControl.SecondCombo.FontFamily = font;
                nodeToChange.DialogNodeBar.NodeTitleControl.SecondCombo.FontSize = fontSize;
                nodeToChange.DialogNodeBar.NodeTitleControl.SecondCombo.Foreground = barFontColorBrushIn;

                //Get the size of the bar based on font size, assuming we want the text occupy 40 letters worth of space
                nodeToChange.DialogNodeBar.Height = (nodeToChange.DialogNodeBar is CDialogNodeBarNaked)
                    ? Math.Max(fontSize, 24)
                    : Math.Max(fontSize, 25);
                // An optionalWidth of 0 means the width is computed. Size 12 gives 480, which is
                // raised to 550; size 20 gives 800.
                if (optionalWidth == 0)
                    nodeToChange.DialogNodeBar.Width = Math.Max(fontSize*40, 550); //550 is the minimum which corresponds to simple step size
                else
                    nodeToChange.DialogNodeBar.Width = optionalWidth;

                //iterate over each child node if applicable
                int numOfChildren = Helpers.NodeHelper.CountOfChildNodes(nodeToChange);
                if (numOfChildren > 0)
                {
                    for (int i = 0; i < numOfChildren; i++)
                    {
                        SetNodeBarFont(Helpers.NodeHelper.NodeFromParentByNumber(nodeToChange, i), font, fontSize,
                            barFontColorBrushIn, FontStyles.Normal, 0);
                    }
                }
            }
        }
    }
}
