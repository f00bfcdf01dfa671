/*
 * Internal mouse contract in which each handler receives the main graph display and most return a
 * bool. OnMouseDown also gets a hit-test result, and OnMouseMove gets the move offset and sizing
 * action. OnMouseDoubleClick hands back any required action through an out object. IsMoving marks
 * a move in progress.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
    internal interface IMouseHandling
    {
        bool IsMoving { get; set; }
        bool OnMouseDown(MouseEventArgs e, MainGraphDisplay mainGraphDisplay, HitTestResult hitTestResult);
        void OnMouseDoubleClick(MouseEventArgs e, MainGraphDisplay mainGraphDisplay, out object actionRequired);
        bool OnMouseEnter(EventArgs e, MainGraphDisplay mainGraphDisplay);
        bool OnMouseHover(EventArgs e, MainGraphDisplay mainGraphDisplay);
        bool OnMouseLeave(EventArgs e, MainGraphDisplay mainGraphDisplay);
        bool OnMouseMove(MouseEventArgs e, SizeF moveBy, MainGraphDisplay mainGraphDisplay, SizingAction sizingAction);
        void OnMouseUp(MouseEventArgs e, MainGraphDisplay mainGraphDisplay);
        bool OnMouseWheel(MouseEventArgs e, MainGraphDisplay mainGraphDisplay);
    }
}
