using System;
using System.Drawing;
using CalroVex.Utils;
using Divelements.SandRibbon;

namespace CalroVex.RibbonSupport.SandRibbon
{
    /// <summary>
    /// Keeps a ribbon colour gallery: the gallery (tagged galleryTag) is filled with one colour
    /// button (tagged itemTag) per standard colour, the button of CurrentColor is shown checked,
    /// and a click on a button is sent to the application as that button's command, whose colour
    /// GetColor reads back.
    /// </summary>
    public class ColorPickerGalleryHandler
    {
        private static readonly Color[] s_colors =
        {
            Color.Black, Color.White, Color.FromArgb(192, 0, 0), Color.Red, Color.FromArgb(255, 192, 0), Color.Yellow,
            Color.FromArgb(146, 208, 80), Color.FromArgb(0, 176, 80), Color.FromArgb(0, 176, 240), Color.FromArgb(0, 112, 192),
            Color.FromArgb(0, 32, 96), Color.FromArgb(112, 48, 160), Color.Gray, Color.Silver, Color.Brown, Color.Orange
        };

        private readonly string _galleryTag;
        private readonly string _itemTag;

        public ColorPickerGalleryHandler(string galleryTag, string itemTag)
        {
            _galleryTag = galleryTag;
            _itemTag = itemTag;
            CurrentColor = Color.Black;
        }

        public Color CurrentColor { get; set; }

        /// <summary>
        /// Updates the gallery or one of its colour buttons. Returns false for any other command.
        /// </summary>
        public bool TweakMenuItem(MenuItemWrapper mi, bool enabled)
        {
            if (mi.MenuCmd == _galleryTag)
            {
                ParentWidgetBase gallery = mi.ContainedClass as ParentWidgetBase;
                if (gallery != null)
                {
                    Fill(gallery);
                }
            }
            else if (mi.MenuCmd == _itemTag)
            {
                ColorPickerGalleryButton button = mi.ContainedClass as ColorPickerGalleryButton;
                if (button != null)
                {
                    button.Checked = button.Color.ToArgb() == CurrentColor.ToArgb();
                }
            }
            else
            {
                return false;
            }

            mi.Enabled = enabled;
            mi.Visible = true;
            return true;
        }

        /// <summary>
        /// The colour of the picked button (or swatch); CurrentColor when the command carries none.
        /// </summary>
        public Color GetColor(MenuItemWrapper mi)
        {
            ColorPickerGalleryButton button = mi.ContainedClass as ColorPickerGalleryButton;
            if (button != null)
            {
                return button.Color;
            }
            ColorPickerItem item = mi.ContainedClass as ColorPickerItem;
            if (item != null)
            {
                return item.ForeColor;
            }
            return CurrentColor;
        }

        private void Fill(ParentWidgetBase gallery)
        {
            if (gallery.Items.Count > 0)
            {
                return;
            }
            foreach (Color color in s_colors)
            {
                var button = new ColorPickerGalleryButton(color) { Tag = _itemTag };
                button.Activate += ButtonActivate;
                gallery.Items.Add(button);
            }
        }

        private static void ButtonActivate(object sender, EventArgs e)
        {
            ICmdConsumer consumer = MainApp.App as ICmdConsumer;
            WidgetBase widget = sender as WidgetBase;
            if (consumer != null && widget != null)
            {
                consumer.HandleCmd(new MenuItemSandRibbonWrapper(widget));
            }
        }
    }
}
