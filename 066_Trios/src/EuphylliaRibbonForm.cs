using System;
using System.Drawing;
using System.Reflection;
using System.Linq;
using System.Windows.Forms;
using Divelements.SandRibbon;

namespace Trios
{
	/// <summary>
	/// Helper class to partially suppress SandRibbon Form behavior
	/// to anble exsting guest forms to be embedded into Host form.
	/// </summary>
	public class EuphylliaRibbonForm : RibbonForm
	{
		#region Fields

		/// <summary>
		/// Names of non-public SandRibbon members read by reflection; if the library renames them
		/// the lookups return null and the centred title is simply not drawn.
		/// </summary>
		private const string TitleBarTextBoundsPropName = "TitleBarTextBounds";
		private const string RootWidgetPropName = "RootWidget";

		/// <summary>
		/// Set in OnShown; stays null when the form hosts no Ribbon, and then nothing is hooked.
		/// </summary>
		private Divelements.SandRibbon.Ribbon _ribbon;
		private PropertyInfo _rootWidgetProp;
		private PropertyInfo _titleBoundsProp;
		private ParentWidgetBase _rootWidget;

		#endregion Fields
		#region Methods

		/// <summary>
		/// OnShown.
		/// </summary>
		/// <param name="e">E.</param>
		protected override void OnShown(EventArgs e)
		{
			// Base runs first so the designer-created controls, including the Ribbon, are in place
			// before the search.
			base.OnShown(e);

			// Get the first occurrency of type "Ribbon" inside the controls hosted by this RibbonForm
			_ribbon = (Divelements.SandRibbon.Ribbon)this.Controls.OfType<Divelements.SandRibbon.Ribbon>().FirstOrDefault();

			if (_ribbon == null)
				return;

			_rootWidgetProp = _ribbon.GetType().GetProperty(
									RootWidgetPropName,
									BindingFlags.Instance | BindingFlags.NonPublic );

			// Unhooked in OnFormClosed so the ribbon does not keep calling back into a closed
			// form.
			_ribbon.Paint += Ribbon_Paint;
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			if (_ribbon != null)
				_ribbon.Paint -= Ribbon_Paint;

			base.OnFormClosed(e);
		}

		private void Ribbon_Paint(object sender, PaintEventArgs e)
		{
			// Draws only when maximised and the caption has text; otherwise the ribbon's own title
			// drawing is left alone.
			if (WindowState != FormWindowState.Maximized || string.IsNullOrEmpty(Text))
				return;

			// Looked up lazily on first paint and cached; later paints reuse the reflected
			// objects.
			if (_rootWidget == null) 
			{
				_rootWidget = _rootWidgetProp?.GetValue(_ribbon) as ParentWidgetBase;
			}

			if (_rootWidget == null)
				return;

			if (_titleBoundsProp == null)
			{
				_titleBoundsProp = _rootWidget.GetType().GetProperty(TitleBarTextBoundsPropName, BindingFlags.Instance | BindingFlags.Public);
			}

			if (_titleBoundsProp == null)
				return;
			
			Rectangle titleBounds = (Rectangle)_titleBoundsProp.GetValue(_rootWidget);

			// An empty rectangle means the ribbon has no title area to size from, so nothing is
			// drawn.
			if (titleBounds.IsEmpty)
				return;

			// Align text to the center of the ribbon - titleWidth / 2
			int textStartX = _ribbon.Width / 2 - titleBounds.Width / 2;
			// add 8 px to center better vertically
			Rectangle textArea = new Rectangle(textStartX, _ribbon.Top + 8, titleBounds.Width, titleBounds.Height);
			// Matches the system caption colours so an inactive window shows a dimmed title.
			Color titleColor = ActiveForm == this ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText;

			using (SolidBrush brush = new SolidBrush(titleColor))
			{
				// charactes falling outside of the rendering area should be hidden
				RectangleF textArea_RectF = new RectangleF(textArea.X, textArea.Y, textArea.Width, textArea.Height);

				// The caller's rendering hint is restored after drawing so later painting on the
				// same Graphics is not affected.
				var hint = e.Graphics.TextRenderingHint;
				e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
				e.Graphics.DrawString(Text, this.Font, brush, textArea_RectF );
				e.Graphics.TextRenderingHint = hint;
			}
		}

		#endregion Methods
	}
}
