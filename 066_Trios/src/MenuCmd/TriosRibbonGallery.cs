/*
 * Routes gallery button clicks to the application's command handler. Each GalleryButton gets an
 * Activate handler, and a button whose Tag holds a string is wrapped and passed to
 * EuphylliaAppWrap.Instance.HandleCmd.
 */
using System;
using Divelements.SandRibbon;
using CalroVex.RibbonSupport;

namespace Trios.MenuCmd {
	public class TriosRibbonGallery : RibbonGallery
	{
		protected override void OnChildItemsChanged()
		{
			foreach (var item in Items)
			{
				GalleryButton childItem = item as GalleryButton;
				if (childItem != null)
				{
                    // Removing the handler before adding it leaves one handler per button, because
                    // this runs again on every change to the child items.
                    childItem.Activate -= RibbonButtonClick;
                    childItem.Activate += RibbonButtonClick;
				}
			}
			base.OnChildItemsChanged();
		}

		private void RibbonButtonClick(object sender, EventArgs e)
		{
			GalleryButton ribbonButton = sender as GalleryButton;
			string cmd = "Undefined";
			if (ribbonButton != null && ribbonButton.Tag != null)
			{
				cmd = (string)ribbonButton.Tag;
			}

			if (cmd != "Undefined")
			{
                EuphylliaAppWrap.Instance.HandleCmd(new MenuItemSandRibbonWrapper(ribbonButton));
			}
		}
	}
}
