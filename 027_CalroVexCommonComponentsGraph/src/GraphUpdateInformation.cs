using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph
{
	/// <summary>
	/// Holds information from the given GUI control for a graph to use while updating on a non GUI thread
	/// </summary>
	public class GraphUpdateInformation
	{
        #region Data Members

        /// <summary>
        /// Each array holds one entry per scroller in the order X, Y1, Y2, and every accessor
        /// indexes it by (int)ScrollerType, so that order must match the enum's numeric values.
        /// </summary>
        private readonly bool[] _scrollerVisible;
        private readonly Point[] _scrollerLocation;
        private readonly Size[] _scrollerSize;
        private GraphRichTextHandler _graphRichTextHandler;

        // For help implementing IDisposable, see: http://msdn.microsoft.com/en-us/library/b1yfkh5e(VS.80).aspx
        private bool _alreadyDisposed;
		#endregion

		#region Construction

        /// <summary>
        /// Constructor to store control properties for use on an non-GUI thread
        /// </summary>
        [SuppressMessage( "Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors" )]
        public GraphUpdateInformation(GraphScrollBars scrollBars)
        {
            CheckParameter.ForNull(scrollBars, null);

            // Point, Size and bool are value types, so these arrays are copies taken at
            // construction; later changes to the scrollers are not seen here, and the setters
            // below never move the controls.
            _scrollerVisible = new bool[] { scrollBars.GetScroller(ScrollerType.X).Visible, scrollBars.GetScroller(ScrollerType.Y1).Visible, scrollBars.GetScroller(ScrollerType.Y2).Visible };
            _scrollerLocation = new Point[] { scrollBars.GetScroller(ScrollerType.X).Location, scrollBars.GetScroller(ScrollerType.Y1).Location, scrollBars.GetScroller(ScrollerType.Y2).Location };
            _scrollerSize = new Size[] { scrollBars.GetScroller(ScrollerType.X).Size, scrollBars.GetScroller(ScrollerType.Y1).Size, scrollBars.GetScroller(ScrollerType.Y2).Size };
        }
        #endregion

        #region Interface

        /// <summary>
        /// Get Left
        /// </summary>
        public int GetScrollerLeft(ScrollerType scrollerType)
        {
            CheckParameter.ForNull(_scrollerLocation[(int)scrollerType], null);
            return _scrollerLocation[(int)scrollerType].X;
        }

        /// <summary>
        /// Set Left
        /// </summary>
        public void SetScrollerLeft(ScrollerType scrollerType, int value)
        {
            CheckParameter.ForNull(_scrollerLocation[(int)scrollerType], null);
            // Point is rebuilt so only X changes and the stored Y is kept; the other setters keep
            // the unchanged coordinate or dimension the same way.
            _scrollerLocation[(int)scrollerType] = new Point(value, _scrollerLocation[(int)scrollerType].Y);
        }

        /// <summary>
        /// Get Top
        /// </summary>
        public int GetScrollerTop(ScrollerType scrollerType)
        {
            CheckParameter.ForNull(_scrollerLocation[(int)scrollerType], null);
            return _scrollerLocation[(int)scrollerType].Y;
        }

        /// <summary>
        /// Set Top
        /// </summary>
        public void SetScrollerTop(ScrollerType scrollerType, int value)
        {
            CheckParameter.ForNull(_scrollerLocation[(int)scrollerType], null);
            _scrollerLocation[(int)scrollerType] = new Point(_scrollerLocation[(int)scrollerType].X, value);
        }

        /// <summary>
        /// Get Height
        /// </summary>
        public int GetScrollerHeight(ScrollerType scrollerType)
        {
            CheckParameter.ForNull(_scrollerSize[(int)scrollerType], null);
            return _scrollerSize[(int)scrollerType].Height;
        }

        /// <summary>
        /// Set Height
        /// </summary>
        public void SetScrollerHeight(ScrollerType scrollerType, int value)
        {
            CheckParameter.ForNull(_scrollerSize[(int)scrollerType], null);
            _scrollerSize[(int)scrollerType] = new Size(_scrollerSize[(int)scrollerType].Width, value);
        }

        /// <summary>
        /// Get Width
        /// </summary>
        public int GetScrollerWidth(ScrollerType scrollerType)
        {
            CheckParameter.ForNull(_scrollerSize[(int)scrollerType], null);
            return _scrollerSize[(int)scrollerType].Width;
        }

        /// <summary>
        /// Set Width
        /// </summary>
        public void SetScrollerWidth(ScrollerType scrollerType, int value)
        {
            CheckParameter.ForNull(_scrollerSize[(int)scrollerType], null);
            _scrollerSize[(int)scrollerType] = new Size(value, _scrollerSize[(int)scrollerType].Height);
        }

        /// <summary>
        /// Get Visible flag
        /// </summary>
        public bool GetScrollerVisible(ScrollerType scrollerType)
        {
            CheckParameter.ForNull(_scrollerVisible[(int)scrollerType], null);
            return _scrollerVisible[(int)scrollerType];
        }

        /// <summary>
        /// Set Visible flag
        /// </summary>
        public void SetScrollerVisible(ScrollerType scrollerType, bool value)
        {
            CheckParameter.ForNull(_scrollerVisible[(int)scrollerType], null);
            _scrollerVisible[(int)scrollerType] = value;
        }

        /// <summary>
        /// Get Location
        /// </summary>
        public Point GetScrollerLocation(ScrollerType scrollerType)
        {
            CheckParameter.ForNull(_scrollerLocation[(int)scrollerType], null);
            return _scrollerLocation[(int)scrollerType];
        }

        /// <summary>
        /// Set Location
        /// </summary>
        public void SetScrollerLocation(ScrollerType scrollerType, Point value)
        {
            CheckParameter.ForNull(_scrollerLocation[(int)scrollerType], null);
            _scrollerLocation[(int)scrollerType] = value;
        }

        /// <summary>
        /// Get Size
        /// </summary>
        public Size GetScrollerSize(ScrollerType scrollerType)
        {
            CheckParameter.ForNull(_scrollerSize[(int)scrollerType], null);
            return _scrollerSize[(int)scrollerType];
        }

        /// <summary>
        /// Set Size
        /// </summary>
        public void SetScrollerSize(ScrollerType scrollerType, Size value)
        {
            CheckParameter.ForNull(_scrollerSize[(int)scrollerType], null);
            _scrollerSize[(int)scrollerType] = value;
        }

        /// <summary>
        /// Returns the GraphRichTextHandler used to process text on a background thread.
        /// Designed for IGraphPainter implementations which are determining text sizes and positions ahead of time.
        /// Operations should ceed control to the background thread after they have determined the appropriate size of a label.
        /// </summary>
        internal GraphRichTextHandler GraphRichTextHandler
        {
            // Created on first use only, so an update that never measures text never creates a
            // handler.
            get
            {
                if (null == _graphRichTextHandler)
                {
                    _graphRichTextHandler = new GraphRichTextHandler();
                }
                return _graphRichTextHandler;
            }
        }

        /// <summary>
        /// Clean up after work on background threads
        /// </summary>
        public void CompleteUpdateBackground()
        {
            // Per-thread controls are released only if the handler was ever created; the handler
            // itself is kept for later use.
            if (null != _graphRichTextHandler)
            {
                _graphRichTextHandler.DisposeControlsForThread();
            }
        }
        #endregion

        #region IDisposable


        /// <summary>
        /// Dispose of any unmanaged handles (other instances) that are out of the scope of the garbage collector
        /// </summary>
        public void Dispose()
        {
            // First notify all instances that we are in the process of disposing of this object.
            // This must be done before performing other dispose operations:
            Dispose(true);

            // We are explicitly cleaning up, do not finalize
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///  Handle disposing correctly. Dispose is not normally a virtual function, so it is 
        ///  necessary to call out the type explicitly in the destructor through Dispose(bool) 
        ///  and then in the derived types through their overriden Dispose(bool).
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            // Repeated calls return here, so only the first call has any effect.
            if (_alreadyDisposed)
            {
                return;
            }
            if (isDisposing)
            {
                // Only the reference is dropped; controls made for a background thread are
                // released by CompleteUpdateBackground, not here.
                _graphRichTextHandler = null;
            }

            _alreadyDisposed = true;
        }
        #endregion

    }
}
