namespace CalroVex.TriosUI
{
    using Divelements.SandRibbon;
    using System;
    using CalroVex.Utils;

    /// <summary>
    /// TriosGallery
    /// </summary>
    public class TriosGallery : Gallery
    {
        Func<MenuItemWrapper, bool> m_handleCmd;

        /// <summary>
        /// Write-only; the last handler set replaces any earlier one.
        /// </summary>
        public Func<MenuItemWrapper, bool> HandleCommand { set { m_handleCmd = value; } }

        protected override void OnChildItemsChanged()
        {
            foreach (var controlItem in this.Items)
            {
                if (controlItem is GalleryButton)
                {
                    GalleryButton button = controlItem as GalleryButton;
                    // make sure to remove any current eventhandler
                    button.Activate -= this.RibbonButtonClick;
                    // Removing first keeps one subscription per button, since this runs on every
                    // change to the items.
                    button.Activate += this.RibbonButtonClick;
                }
            }
            base.OnChildItemsChanged();
        }
        /// <summary>
        /// Handles all button click. checks the tag and forwards the button to the command handler.
        /// </summary>
        /// <param name="sender">Button Widget base</param>
        /// <param name="e">Event arguments</param>
        private void RibbonButtonClick(object sender, EventArgs e)
        {
	        // Check Tag
	        // forward click to the command handler
	        if (sender is GalleryButton button)
	        {
		        var tag = "Undefined";
				if (null != button.Tag)
					tag = (string)button.Tag;
		        // A button whose tag is null or the literal text Undefined is ignored.
		        if (tag != "Undefined")
		        {
			        // Throws if HandleCommand was never set.
			        m_handleCmd(new CalroVex.RibbonSupport.MenuItemSandRibbonWrapper(button));
		        }
	        }
        }
    }
}
