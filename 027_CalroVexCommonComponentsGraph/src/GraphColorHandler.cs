/*
 * Fills ribbon and tool strip color pickers with fixed palettes, a caller-supplied palette or a
 * most-recent-first list, and shows a color dialog whose accepted color feeds that list. Each
 * Tweak method looks at the ContainedClass of a MenuItemWrapper and acts only when it is a
 * ColorPicker or, in one path, a ToolStripColorPicker; the palette fills run only while the picker
 * is empty, so repeated calls keep the first palette. Recent colors live in an instance list
 * shared by AddRecentColor, TweakRecentColors and ShowColorSelectorForm, with a flag that
 * TweakRecentColors checks before rebuilding a picker.
 */
using CalroVex.Common.Graph;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Divelements.SandRibbon;
using CalroVex.RibbonSupport.ToolStripControls;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.General.ModalDialogSentinel;

namespace CalroVex.CommonComponents.Graph
{
    internal class GraphColorHandler
    {
        /// <summary>
        /// Kept most recent first, with no duplicates and at most MaxRecentColors entries.
        /// </summary>
        private readonly List<Color> _recentColors = new List<Color>();
        /// <summary>
        /// Starts true so the first TweakRecentColors call fills the picker even while the list is
        /// still empty.
        /// </summary>
        private bool _recentColorsChanged = true;
        private const int MaxRecentColors = 10;

        /// <summary>
        /// Gives a ColorPicker a fixed ten-color row, but only when it has no colors yet; any other
        /// contained type is left untouched.
        /// </summary>
        internal void TweakThemeColors(CalroVex.Utils.MenuItemWrapper mi)
        {
            ColorPicker cp = mi.ContainedClass as ColorPicker;
            if (cp != null)
            {
                if (cp.Colors.Count == 0)
                {
                    cp.Colors.AddRange(
                        new Color[10] { 
							Color.FromArgb(192, 0, 0), 
							Color.FromArgb(255, 0, 0),
							Color.FromArgb(255, 192, 0),
							Color.FromArgb(255, 255, 0),
							Color.FromArgb(146, 208, 80),
							Color.FromArgb(0, 176, 80),
							Color.FromArgb(0, 176, 240),
							Color.FromArgb(0, 112, 192),
							Color.FromArgb(0, 32, 96),
							Color.FromArgb(112, 48, 160)
						}
                        );
                }
            }
        }

        /// <summary>
        /// Ten colors whose values match the row added by TweakThemeColors, with the pure red and
        /// yellow written as named colors.
        /// </summary>
        public static Color[] StandardColors = new Color[10]   {
            	Color.FromArgb(192, 0, 0), 
            	Color.Red, 
            	Color.FromArgb(255, 192, 0), 
				Color.Yellow,
            	Color.FromArgb(146, 208, 80), 
            	Color.FromArgb(0, 176, 80), 
            	Color.FromArgb(0, 176, 240), 
            	Color.FromArgb(0, 112, 192), 
            	Color.FromArgb(0, 32, 96), 
            	Color.FromArgb(112, 48, 160)
            };

        /// <summary>
        /// Dispatches on the contained control: a ColorPicker gets the 48-color palette, a
        /// ToolStripColorPicker gets selectedColor as its current color, and anything else is
        /// ignored.
        /// </summary>
        internal void TweakStandardColors(CalroVex.Utils.MenuItemWrapper mi, Color selectedColor, bool includeBlack = true, bool includeWhite = false)
        {
            ColorPicker cp = mi.ContainedClass as ColorPicker;
            if (cp != null)
            {
                TweakStandardColors(cp, mi, includeBlack, includeWhite);
                return;
            }
            ToolStripColorPicker ts = mi.ContainedClass as ToolStripColorPicker;
            if (ts != null)
            {
                TweakStandardColors(ts, mi, selectedColor, includeBlack, includeWhite);
                return;
            }
        }

        /// <summary>
        /// Same dispatch with Black as the color a ToolStripColorPicker is set to.
        /// </summary>
        internal void TweakStandardColors(CalroVex.Utils.MenuItemWrapper mi, bool includeBlack = true, bool includeWhite = false)
        {
            TweakStandardColors(mi, Color.Black, includeBlack, includeWhite);
        }

        /// <summary>
        /// Forty-eight colors in six rows of eight, loaded as the picker palette by the ColorPicker
        /// overload of TweakStandardColors.
        /// </summary>
        public static Color[] RheologyAdvantageColors2 = new Color[48]
		{
			Color.FromArgb( 255, 128, 128),
			Color.FromArgb( 255, 255, 128),
			Color.LightGreen,
			Color.SpringGreen,
			Color.FromArgb( 128, 255, 255),
			Color.FromArgb( 0, 128, 255),
			Color.FromArgb( 255, 128, 192),
			Color.FromArgb( 255, 128, 255),

			Color.Red,
			Color.Yellow,
			Color.Chartreuse,
			Color.FromArgb( 0, 255, 64),
			Color.Cyan,
			Color.FromArgb( 0, 255, 192),
			Color.FromArgb( 128, 128, 192),
			Color.Magenta,

			Color.FromArgb( 128, 64, 64),
			Color.FromArgb( 255, 128, 64),
			Color.Lime,
			Color.Teal,
			Color.FromArgb( 0, 64, 128),
			Color.FromArgb( 128, 128, 255),
			Color.FromArgb( 128, 0, 64),
			Color.FromArgb( 255, 0, 128),

			Color.Maroon,
			Color.FromArgb( 255, 128, 0),
			Color.Green,
			Color.FromArgb( 0, 128, 64),
			Color.Blue,
			Color.FromArgb( 0, 0, 160),
			Color.Purple,
			Color.FromArgb( 128, 0, 255),

			Color.FromArgb( 64, 0, 0),
			Color.FromArgb( 128, 64, 0),
			Color.FromArgb( 0, 64, 0),
			Color.FromArgb( 0, 64, 64),
			Color.Navy,
			Color.FromArgb( 0, 0, 64),
			Color.FromArgb( 64, 0, 64),
			Color.FromArgb( 64, 0, 128),

			Color.Black,
			Color.Olive,
			Color.FromArgb( 128, 128, 64),
			Color.Gray,
			Color.FromArgb( 64, 128, 128),
			Color.Silver,
			Color.FromArgb( 64, 0, 64),
			Color.White
		};

        /// <summary>
        /// Loads the 48-color palette only into an empty picker and turns graduations off, so an
        /// existing palette stays as it is.
        /// </summary>
        internal void TweakStandardColors(ColorPicker colorPicker, CalroVex.Utils.MenuItemWrapper mi, bool includeBlack, bool includeWhite)
        {
            if (colorPicker.Colors.Count == 0)
            {
                List<Color> colorList = new List<Color>(RheologyAdvantageColors2);
                colorPicker.Colors.AddRange(colorList.ToArray());
                colorPicker.ShowGraduations = false;
            }

        }

        /// <summary>
        /// Only sets the current selection, through SetColorNoEvent; the palette itself is not
        /// changed here.
        /// </summary>
        internal void TweakStandardColors(ToolStripColorPicker colorPicker, CalroVex.Utils.MenuItemWrapper mi, Color selectedColor, bool includeBlack, bool includeWhite)
        {
            if (colorPicker != null)
            {
                colorPicker.SetColorNoEvent(selectedColor);
            }


        }

        /// <summary>
        /// A picker that already holds colors keeps them, so a later call with a different array
        /// does not replace the first one.
        /// </summary>
        internal void TweakColors(CalroVex.Utils.MenuItemWrapper mi, Color[] colors)
        {
            ColorPicker cp = mi.ContainedClass as ColorPicker;
            if (cp != null)
            {
                if (cp.Colors.Count == 0)
                {
                    cp.Colors.Clear();
                    cp.Colors.AddRange(colors);
                    cp.ShowGraduations = false; 
                }
            }
        }

        /// <summary>
        /// Replaces the picker's contents with a snapshot of the recent list whenever the flag is
        /// set; an empty list leaves the picker with no colors.
        /// </summary>
        internal void TweakRecentColors(CalroVex.Utils.MenuItemWrapper mi)
        {
            ColorPicker cp = mi.ContainedClass as ColorPicker;
            if (cp != null && _recentColorsChanged)
            {
                cp.Colors.Clear();
                cp.Colors.AddRange(_recentColors.ToArray());
                cp.ShowGraduations = false; 
            }
        }

        /// <summary>
        /// Moves the color to the front. Example: with [A, B, C], adding C finds index 2, removes
        /// it and inserts at 0, giving [C, A, B]; adding A when it is already first changes nothing
        /// and leaves the flag alone.
        /// </summary>
        internal void AddRecentColor(Color color)
        {
            int index = _recentColors.IndexOf(color);
            if (index < 0)
            {
                _recentColors.Insert(0, color);
                if (_recentColors.Count > MaxRecentColors)
                {
                    // After inserting into a full list of ten the count is eleven, and index 10
                    // holds the oldest color, which is dropped.
                    _recentColors.RemoveAt(MaxRecentColors);
                }
                _recentColorsChanged = true;
            }
            else
            {
                if (index > 0)
                {
                    _recentColors.RemoveAt(index);
                    _recentColors.Insert(0, color);
                    _recentColorsChanged = true;
                }
            }
        }

        /// <summary>
        /// Returns true with the chosen color only when the dialog result is OK; otherwise
        /// selectedColor stays Color.Empty.
        /// </summary>
        internal bool ShowColorSelectorForm(Control parent, out Color selectedColor)
        {
            bool didSelect = false;
            selectedColor = Color.Empty;

            using (var dialogWrapper = DialogWrapper.CreateFromCommonDialog(new ColorDialog()))
            {
                // The wrapper gets one delegate that reads the dialog's Color and another that
                // fetches a color from the default-result provider found through the locator
                // singleton; the tuple pairs the dialog result with the color the wrapper
                // produced.
                var (dlgResult, colorResult) = dialogWrapper
                                                        .ShowDialog(
                                                            parent,
                                                            (res, dlg) => dlg.Color,
                                                            () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_Graph_ModalDialogDefaultResultProvider>().CommonComponents_Graph_GraphColorHandler_GetColor()
                                                        );

                if (dlgResult == DialogResult.OK)
                {
                    selectedColor = colorResult;
                    // Recording the choice puts it first in the recent list, so the next
                    // TweakRecentColors shows it at the front.
                    AddRecentColor(selectedColor);
                    didSelect = true;
                }
            }
            return (didSelect);

        }
    }
}
