/*
 * Bundles a Windows Forms control with an identifier, a title and a small and a large image into
 * one immutable value. The constructor sets every member once, and the getter-only properties read
 * them back.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
	public struct PaneContents
    {
        private readonly Control _control;
	    private readonly string _id;
        private readonly string _title;
        private readonly Image _smallImage;
        private readonly Image _largeImage;

        /// <summary>
        /// Because this is a struct, default(PaneContents) skips this constructor and leaves all
        /// five members null. The Localizable(false) attribute marks id as text that tools should
        /// not localize.
        /// </summary>
        public PaneContents(Control control, [Localizable(false)] string id, string title, Image smallImage, Image largeImage)
        {
            _control = control;
            _id = id;
            _title = title;
            _smallImage = smallImage;
            _largeImage = largeImage;
        }

        public Control Control
        {
            get { return _control; }
        }

        public string Id
        {
            get { return _id; }
        }

        public string Title
        {
            get { return _title; }
        }

        public Image SmallImage
        {
            get { return _smallImage; }
        }

        public Image LargeImage
        {
            get { return _largeImage; }
        }
    }
}
