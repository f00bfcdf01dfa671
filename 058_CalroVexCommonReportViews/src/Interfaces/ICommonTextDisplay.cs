/*
 * Adds the interactive side of a text buffer: the edit mode plus keyboard, context menu, image,
 * sub-text part, header and footer, text frame, focus and change events. It does not extend
 * ICommonText, so a display class implements both. HeaderFooterActivated and
 * HeaderFooterDeactivated have the same signatures in both interfaces, so one public event each
 * satisfies both.
 */
using System;
using System.Windows.Forms;
using TXTextControl;

namespace CalroVex.Common.ReportViews.Interfaces
{
    interface ICommonTextDisplay
    {
        EditMode EditMode { get; set; }

#pragma warning disable CA1040, RCS1163 // Avoid empty interfaces

        event KeyPressEventHandler KeyPress;

        event KeyEventHandler KeyDown;
        event KeyEventHandler KeyUp;


        event TextContextMenuEventHandler TextContextMenuOpening;


        event ImageEventHandler ImageCreated;
        event ImageEventHandler ImageDoubleClicked;

        event ImageEventHandler ImageMoved;

        event SubTextPartEventHandler SubTextPartClicked;
        event SubTextPartEventHandler SubTextPartDoubleClicked;
        event SubTextPartEventHandler SubTextPartEntered;
        event SubTextPartEventHandler SubTextPartLeft;


        event HeaderFooterEventHandler HeaderFooterActivated;
        event HeaderFooterEventHandler HeaderFooterDeactivated;

        event TextFrameEventHandler TextFrameDeselected;
        event TextFrameEventHandler TextFrameSelected;
        event TextFrameEventHandler TextFrameDeactivated;
        event TextFrameEventHandler TextFrameActivated;

        event EventHandler Enter;
        event EventHandler Leave;
        event EventHandler Changed;
#pragma warning restore CA1040, RCS1163 // Avoid empty interfaces
    }
}
