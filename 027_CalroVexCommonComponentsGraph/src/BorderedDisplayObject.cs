/*
 * Draws and measures a bordered graph object: it holds the object's definition as a
 * BorderedGraphObject and passes its BorderSettings, with the base Location and FontRatio, to the
 * static Border helpers for size, docking offsets, shadow bounds and drawing. Before drawing,
 * DrawBorder adjusts those settings for monochrome or shadowless output.
 */
namespace CalroVex.CommonComponents.Graph
{
	#region Using directives.

	using System.Drawing;
	using CalroVex.CommonComponents.Graph.Interfaces;

	#endregion

	/// <summary>
	/// Description of BorderedDisplayObject.
	/// </summary>
	public class BorderedDisplayObject : GraphDisplayObject
	{
		private readonly BorderedGraphObject _borderDefinition;

		/// <summary>
		/// The definition is cast with as, so any other type leaves _borderDefinition null, and
		/// every member that reads it needs a BorderedGraphObject.
		/// </summary>
		protected internal BorderedDisplayObject( MainGraph parent, GraphBaseObject definition ) : base( parent, definition )
		{
			_borderDefinition = definition as BorderedGraphObject;
		}

		protected BorderedDisplayObject()
		{
		}

		#region IGraphObject Members

		public override bool IsTransparent
		{
			get
			{
				// Only a transparency of exactly 100 counts as transparent; 99 does not.
				return _borderDefinition.Transparency == 100;
			}
		}

		public override RectangleF ShadowBounds
		{
			get
			{
				return Border.GetShadowBounds( _borderDefinition.BorderSettings, base.Location );
			}
		}

		public override int DockingOffsetLeft
		{
			get
			{
				return Border.GetDockingOffsetLeft( _borderDefinition.BorderSettings );
			}
		}

		public override int DockingOffsetRight
		{
			get
			{
				return Border.GetDockingOffsetRight( _borderDefinition.BorderSettings );
			}
		}

		public override int DockingOffsetTop
		{
			get
			{
				return Border.GetDockingOffsetTop( _borderDefinition.BorderSettings );
			}
		}

		public override int DockingOffsetBottom
		{
			get
			{
				return Border.GetDockingOffsetBottom( _borderDefinition.BorderSettings );
			}
		}

		public SizeF GetBorderSize( Graphics graphics )
		{
			return Border.GetBorderSize( graphics, _borderDefinition.BorderSettings, FontRatio );
		}


		/// <summary>
		/// Draws the border. It returns the area inside the border.
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="clipRectangle"></param>
		/// <param name="boundingRect"></param>
		/// <param name="whatToDraw"></param>
		/// <returns></returns>
		public RectangleF DrawBorder( Graphics graphics, RectangleF clipRectangle, RectangleF boundingRect, IGraphObjectsEnabled whatToDraw )
		{
			CalroVex.CommonComponents.General.CheckParameter.ForNull( graphics, "graphics" );
			CalroVex.CommonComponents.General.CheckParameter.ForNull( whatToDraw, "whatToDraw" );

			BorderSettings borderSettings = _borderDefinition.BorderSettings;
			// bkgr color is different when not MBBG and the bkgr color is not set.
			Color bkgrColor	= Color.Empty;

			// Without full color, borders become black on white, and that white is also passed as
			// the fill color in place of the definition's actual background.
			if( whatToDraw.Enabled( DrawingPart.FullColor ) == false )
			{
				borderSettings.BorderColor	= Color.Black;
				borderSettings.BorderColor2	= Color.Black;
				borderSettings.BackgroundColor	= Color.White;
				bkgrColor	= Color.White;
			}
			else
			{
				bkgrColor = this.GetActualBackgroundColor();
			}
			// When shadows are not enabled, the settings passed to Border.DrawBorder carry no
			// shadow style.
			if ( whatToDraw.Enabled( DrawingPart.Shadows ) == false )
			{
				borderSettings.ShadowStyle	= ShadowStyle.None;
			}

			return Border.DrawBorder( graphics, borderSettings, bkgrColor, Location, FontRatio );
		}

		public RectangleF GetInsideRectangle( Graphics graphics )
		{
			return Border.GetInsideRectangle( graphics, _borderDefinition.BorderSettings, Location );
		}

		/// <summary>
		/// Draws nothing itself and reports success; GetRequiredSize likewise asks for no space.
		/// </summary>
		public override bool Draw( Graphics graphics, RectangleF clipRectangle, RectangleF boundingRect, IGraphObjectsEnabled whatToDraw, MainGraph mainGraph )
		{
			return true;
		}



		public override SizeF GetRequiredSize( Graphics graphics, IGraphObjectsEnabled whatToDraw )
		{
			return SizeF.Empty;
		}

		#endregion

		/// <summary>
		/// The definition returns its own background color when one is set; otherwise it returns
		/// the parent's first background color, or the window system color when there is no parent.
		/// </summary>
		public Color GetActualBackgroundColor()
		{
			return _borderDefinition.GetActualBackgroundColor();
		}

		public int Transparency
		{
			get
			{
				return _borderDefinition.Transparency;
			}
		}

	}
}
