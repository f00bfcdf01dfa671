using System;
using System.Windows.Forms;
using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
	/// <summary>
	/// Mouse handling for graph objects; the bool methods return true when the caller should update
	/// the display as a result of the event.
	/// </summary>
	internal interface IMouseHandling
	{

		/// <summary>
		/// Receives the hit test result for the press, so the implementer can act on what was hit
		/// without testing again.
		/// </summary>
		bool OnMouseDown(MouseEventArgs e, MainGraphDisplay mainGraphDisplay, HitTestResult hitTestResult);

		/// <summary>
		/// Set while the object is being dragged, so later move events know a drag is in progress.
		/// </summary>
		bool IsMoving{set;get;}
		
		/// <summary>
		/// Handle the mouse double-click event.
		/// </summary>
		/// <param name="e">Event arguments of the mouse double-click event.</param>
		/// <param name="actionRequired">
		///     Receives the action the caller should take as a result of the double-click.
		/// </param>
		void OnMouseDoubleClick(MouseEventArgs e, MainGraphDisplay mainGraphDisplay, out object actionRequired );

		/// <summary>
		/// Handle a MouseEnter event.
		/// </summary>
		/// <param name="e">Event arguments from the MouseEnter event.</param>
		/// <returns>
		///     <c>true</c> if the caller should update the display because something happened as a result of the
		///     MouseEnter.  Otherwise <c>false</c>.
		/// </returns>
		bool OnMouseEnter(EventArgs e, MainGraphDisplay mainGraphDisplay );

		/// <summary>
		/// Handle the MouseHover event.
		/// </summary>
		/// <param name="e">Event arguments of the MouseHover event.</param>
		/// <returns>
		///	    <c>true</c> if the caller should update the display because something happened as a result of the
		///     MouseHover.  Otherwise <c>false</c>.
		/// </returns>
		bool OnMouseHover(EventArgs e, MainGraphDisplay mainGraphDisplay);

		/// <summary>
		/// Handle the MouseLeave event.
		/// </summary>
		/// <param name="e">Event arguments of the MouseLeave event.</param>
		/// <returns>
		///     <c>true</c> if the caller should update the display because something happened as a result of the
		///     MouseLeave.  Otherwise <c>false</c>.
		/// </returns>
		bool OnMouseLeave(EventArgs e, MainGraphDisplay mainGraphDisplay );

		/// <summary>
		/// Handle the MouseMove event.
		/// </summary>
		/// <returns>
		///     <c>true</c> if the caller should update the display because something happened as a result of the
		///     MouseMove.  Otherwise <c>false</c>.
		/// </returns>
		bool OnMouseMove(MouseEventArgs e, SizeF moveBy, MainGraphDisplay mainGraphDisplay, SizingAction sizingAction);
		
		/// <summary>
		/// Handle a MouseUp event.
		/// </summary>
		void OnMouseUp(MouseEventArgs e, MainGraphDisplay mainGraphDisplay );

		/// <summary>
		/// Returns true when the wheel event changed something and the caller should update the
		/// display.
		/// </summary>
		bool OnMouseWheel(MouseEventArgs e, MainGraphDisplay mainGraphDisplay);
	}
}
