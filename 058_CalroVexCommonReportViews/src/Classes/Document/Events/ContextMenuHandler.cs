/*
 * Adjusts the text control's context menu each time it opens, according to what is selected in the
 * report. The constructor resolves its collaborators from the Unity container and subscribes to
 * the Front display's TextContextMenuOpening event, and Dispose removes that subscription. On each
 * opening, standard items are renamed or hidden first. Image, table, text-field and template
 * changes follow in that order. Custom items either act directly on the report manipulator or
 * context, or raise Command with their string Tag. The Request event lets a subscriber decide
 * whether the save-template item is offered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Unity;
using CalroVex.Common.ReportViews.Interfaces;
using CalroVex.Common.ReportViews.Classes.Helpers;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces;
using TXTextControl;
using CalroVex.Common.ReportViews.Enums;
using Resources = CalroVex.Common.ReportViews.Properties.Resources;

namespace CalroVex.Common.ReportViews.Classes.Document.Events {
   internal class ContextMenuHandler<TEnum,S> : IContextMenuEvents, IDisposable where TEnum: struct, IComparable, IFormattable, IConvertible where S: struct, IComparable, IFormattable, IConvertible {
      #region Event Handlers
      public event EventHandler<IRequest<string>> Request;
      public event EventHandler<string> Command;
      /// <summary>
      /// Returns false when nobody subscribes or the request is empty. Otherwise it resolves a
      /// fresh IRequest from the container, sets its Object to the request and returns the
      /// AllowRequest value left after the handlers run.
      /// </summary>
      private bool RaiseRequest(string request) {
         if(Request == null || string.IsNullOrEmpty(request))
            return false;
         IRequest<string> eventArgs = Container.Resolve<IRequest<string>>();
         eventArgs.Object = request;
         Request(this, eventArgs);
         return eventArgs.AllowRequest;
      }
      /// <summary>
      /// Does nothing without subscribers or with a null or empty command, so a clicked item whose
      /// Tag is not a string raises nothing.
      /// </summary>
      private void RaiseCommand(string command) {
         if(Command == null || string.IsNullOrEmpty(command))
            return;
         Command(this, command);
      }
      #endregion
      #region Private Properties
      private const string ReportCmdInsertImage = "ReportCmdInsertImage";
      private const string SaveReportTemplateActive = "SaveReportTemplateActive";
      private IUnityContainer Container { get; }
      private ICommonTextDisplay CommonTextDisplay { get; }
      private IContextMenuHelper ContextMenuHelper { get; }
      private IManipulator<TEnum> ReportManipulator { get; }
      private IReportContext<TEnum,S> ReportContext { get; }
      private EventHandlers<TEnum,S> EventHandlers { get; }
      /// <summary>
      /// Numbers are the int Tag values of built-in menu items, the same kind of value
      /// FindToolStripItem compares against.
      /// </summary>
      private readonly List<int> TableMenuItemsToDisable = new List<int> {
         1,       // Cut
         3,       // Paste
         54,      // DeleteTable
         55,      // Table properties
         56,      // DeleteRows
         57,      // DeleteColumns
         58,      // Split table
         52,      // HAlignAllImageInTable    
         8        // Bullets and Numbering
      };
      private readonly List<int> TextFieldMenuItemsToDisable = new List<int> {
         1,       // Cut
         3,       // Paste
         8        // Bullets and Numbering
      };
      private readonly List<int> ImageMenuItemsToDisable = new List<int> {
         1,       // Cut
         53,      // HAlignImage
      };
      /// <summary>
      /// Used to find the built-in Copy item so its caption can be reused when it is replaced for
      /// field selections.
      /// </summary>
      private const int CopyTagId = 2;
      /// <summary>
      /// Applied first on every opening, before any selection-specific change looks items up.
      /// </summary>
      private readonly List<ContextMenuHelper.MenuReplaceSettings> MenuItemsToRenameOrHide = new List<ContextMenuHelper.MenuReplaceSettings> {
         new ContextMenuHelper.MenuReplaceSettings(4, $"{Resources.FontMenuItem}...", Resources.font1),  // rename Font...
         new ContextMenuHelper.MenuReplaceSettings(5, null, Resources.Paragraph),      // change image for Paragraph
         new ContextMenuHelper.MenuReplaceSettings(7, true),                           // delete ListFormat
         new ContextMenuHelper.MenuReplaceSettings(23, true),                          // delete Link
         new ContextMenuHelper.MenuReplaceSettings(24, true),                          // delete Field
         new ContextMenuHelper.MenuReplaceSettings(59, true),                          // delete Add comment 
         new ContextMenuHelper.MenuReplaceSettings(60, true)                           // delete Export
      };
      #endregion
      #region Constructor
      public ContextMenuHandler(IUnityContainer container) {
         Container = container ?? throw new ArgumentNullException();
         CommonTextDisplay = Container.Resolve<ICommonText>("Front") as ICommonTextDisplay;   // we always use the Front TextBox to display content
         ContextMenuHelper = Container.Resolve<IContextMenuHelper>();
         ReportManipulator = Container.Resolve<IManipulator<TEnum>>();
         ReportContext = Container.Resolve<IReportContext<TEnum,S>>();
         EventHandlers = Container.Resolve<EventHandlers<TEnum,S>>();
         // Once subscribed, the display holds a reference to this handler, so Dispose must run to
         // detach it.
         HookEvents();
      }
      #endregion
      #region IDisposable Support
      public void Dispose() {
         UnhookEvents();
      }
      #endregion
      #region Events
      private void HookEvents() {
         CommonTextDisplay.TextContextMenuOpening += CommonTextDisplay_TextContextMenuOpening;
      }
      private void UnhookEvents() {
         CommonTextDisplay.TextContextMenuOpening -= CommonTextDisplay_TextContextMenuOpening;
      }
      /// <summary>
      /// The template step runs last, so its separator and item end up at the bottom. Layout is
      /// suspended while items change, and the finally block re-enables and relays out the menu
      /// even when a step throws. The exception itself still propagates.
      /// </summary>
      private void CommonTextDisplay_TextContextMenuOpening(object sender, TextContextMenuEventArgs e) {
         try {
            e.TextContextMenu.SuspendLayout();
            ContextMenuHelper.RenameMenuItems(e.TextContextMenu, MenuItemsToRenameOrHide);
            ImageContextMenuItems(e.TextContextMenu);
            TableContextMenuItems(e.TextContextMenu);
            TextFieldContextMenuItems(e.TextContextMenu);
            AddReportTemplateContextMenuItems(e.TextContextMenu);
         } finally {
            e.TextContextMenu.Enabled = true;
            e.TextContextMenu.ResumeLayout();
            e.TextContextMenu.PerformLayout();
         }
      }
      #endregion
      #region Add Custom Menu Items
      /// <summary>
      /// Only an application image selection gets the separator, the two graph sizing items and the
      /// disabled Cut and HAlignImage. Item 10 is replaced for every selection and routed to
      /// HandleContextMenuItem.
      /// </summary>
      private void ImageContextMenuItems(ContextMenuStrip contextMenuStrip) {
         if(ReportManipulator.CurrentSelectionType == ReportSelectionType.AppImage) {
            contextMenuStrip.Items.Add(new ToolStripSeparator());
            contextMenuStrip.Items.Add(Resources.ReportMakeGraphFullWidth, null, MakeGraphFullWidth);
            contextMenuStrip.Items.Add(Resources.ReportMakeGraphFullSize, null, MakeGraphFullSize);
            ContextMenuHelper.DisableMenuItems(contextMenuStrip, ImageMenuItemsToDisable);
         }
         // finally replace Image command
         ContextMenuHelper.ReplaceMenuItem(contextMenuStrip, 10, $"{Resources.ReportInsertImageMenu}...", null, ReportCmdInsertImage, HandleContextMenuItem);
      }
      /// <summary>
      /// AppTable and AppTableList share the disabled set. Only the caption of the replacement for
      /// item 54 differs (singular or plural), and both delete through DeleteTableAndHeader.
      /// </summary>
      private void TableContextMenuItems(ContextMenuStrip textContextMenu) {
         ReportSelectionType selectionType = ReportManipulator.CurrentSelectionType;
         if(selectionType == ReportSelectionType.AppTable || selectionType == ReportSelectionType.AppTableList) {
            ContextMenuHelper.DisableMenuItems(textContextMenu, TableMenuItemsToDisable);
            ContextMenuHelper.ReplaceMenuItem(textContextMenu, 54, (selectionType == ReportSelectionType.AppTable) ? Resources.DeleteTable : Resources.DeleteTables, null, null, DeleteTableAndHeader);
         }
      }
      private void TextFieldContextMenuItems(ContextMenuStrip textContextMenu) {
         if(ReportManipulator.CurrentSelectionType == ReportSelectionType.AppField) {
            ContextMenuHelper.DisableMenuItems(textContextMenu, TextFieldMenuItemsToDisable);
            // Literal 2 in the following replace call is the same id as CopyTagId. If no Copy item
            // is present, the disabling above still stays in effect.
            ToolStripItem item = textContextMenu.Items.Cast<ToolStripItem>().FirstOrDefault(menuItem => menuItem.Tag is int tag && tag == CopyTagId);       // replace Copy
            if(item == null)
               return;
            ContextMenuHelper.ReplaceMenuItem(textContextMenu, 2, item.Text, null, string.Empty, HandleTextFieldContextMenuItem);
         }
      }
      private void AddReportTemplateContextMenuItems(ContextMenuStrip contextMenuStrip) {
         // Checked for every selection type, not only tables, because the table menu can appear
         // elsewhere.
         if(!ReportManipulator.AllowAllTableDeleteOptions()) 
            DisableTableDeleteItems(contextMenuStrip);
         // The save-template item is added only when a Request subscriber sets AllowRequest. With
         // no subscriber, RaiseRequest returns false and the item is skipped.
         if(!RaiseRequest(SaveReportTemplateActive))
            return;
         // add a separator
          contextMenuStrip.Items.Add(new ToolStripSeparator());
          // The Tag set here is what HandleContextMenuItem later sends out through Command.
          contextMenuStrip.Items.Add(Resources.SaveReportTemplate, null, HandleContextMenuItem).Tag = SaveReportTemplateActive;
       }
       #endregion
      #region Menu Item Event Handlers
      private void MakeGraphFullWidth(object sender, EventArgs e) {
         ReportContext.Images.MakeGraphFullWidth();
      }
      private void MakeGraphFullSize(object sender, EventArgs e) {
         ReportContext.Images.MakeGraphFullSize();
      }
      private void DeleteTableAndHeader(object sender, EventArgs e) {
         ReportManipulator.DeleteTableAndHeader();
      }
       /// <summary>
       /// Shared by the insert-image and save-template items; the clicked item's Tag string becomes
       /// the Command argument.
       /// </summary>
       private void HandleContextMenuItem(object sender, EventArgs e) {
         ToolStripItem item = sender as ToolStripItem;
         if(item == null)
             return;
         RaiseCommand(item.Tag as string);
       }
      private void HandleTextFieldContextMenuItem(object sender, EventArgs e) {
         EventHandlers.HandleCopy(null, CommonTextDisplay as IFormattedText, CommonTextDisplay as ICommonText);
      }
      #endregion
      #region private TableDeleteSection
      /// <summary>
      /// Linear search of this collection only, not of nested drop-downs. Null items and tags that
      /// are not boxed ints are skipped, and null is returned when nothing matches.
      /// </summary>
      private ToolStripItem FindToolStripItem(int tag, ToolStripItemCollection items) {
         foreach(ToolStripItem item in items) {
            if(item == null)
               continue;
            object tempTag = item.Tag;
            if(tempTag == null || tempTag.GetType() != typeof(Int32))
               continue;
            if((int)tempTag == tag)
               return item;
         }
         return null;
      }
      /// <summary>
      /// A missing menu, an item 54 that is not a ToolStripMenuItem, or an absent sub-item is
      /// skipped silently, so no error is raised when the menu differs.
      /// </summary>
      private void DisableTableDeleteItems(ContextMenuStrip contextMenuStrip) {
         if(contextMenuStrip == null)
            return;
         ToolStripMenuItem item = FindToolStripItem(54, contextMenuStrip.Items) as ToolStripMenuItem;
         if(item == null)
            return;
         List<int> tagsToDisable = new List<int>();
         tagsToDisable.Add(56); // Delete Rows
         tagsToDisable.Add(57); // Delete Colums
         tagsToDisable.Add(58); // Split table
         foreach(int tag in tagsToDisable) {
            ToolStripItem tableDeleteItem = FindToolStripItem(tag, item.DropDownItems);
            if(tableDeleteItem != null)
               tableDeleteItem.Enabled = false;
         }
      }
      #endregion
   }
}
