using System.Drawing;


namespace CalroVex.CommonComponents.GeneralUI
{
    public static class MergedImage
    {
        /// <summary>
        /// Both images are scaled to 16 by 16; the overlay is drawn second so it sits on top.
        /// </summary>
        public static Icon MakeMergedIcon(Image mainImage, Bitmap bitmapToMerge)
        {
            using (var bitmap = new Bitmap(16, 16))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.DrawImage(mainImage, new Rectangle(0, 0, 16, 16));
                    // This changes the caller's bitmap itself, not a copy.
                    bitmapToMerge.MakeTransparent();
                    g.DrawImage(bitmapToMerge, new Rectangle(0, 0, 16, 16));
                }

                return new Icon(Icon.FromHandle(bitmap.GetHicon()), new Size(16, 16));
            }
        }

        public static Icon MakeMergedIcon(Icon geometryIcon, Bitmap bitmapToMerge)
        {
            using (var bitmap = new Bitmap(16, 16))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.DrawIcon(geometryIcon, new Rectangle(0, 0, 16, 16));
                    bitmapToMerge.MakeTransparent();
                    g.DrawImage(bitmapToMerge, new Rectangle(0, 0, 16, 16));
                }

                return new Icon(Icon.FromHandle(bitmap.GetHicon()), new Size(16, 16));
            }
        }

    }
}
