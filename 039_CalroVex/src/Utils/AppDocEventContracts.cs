/*
 * Defines the event arguments a document raises when its dirty state, display name, image name,
 * views, active view or running state change. Each passes an event id to SingleEventArgs, taken
 * from AppDocEventIds except for the dirty-state class, which passes 1. View-carrying arguments
 * check the view with CheckParameter.ForNull when constructed. AppDocEventArgs stands apart,
 * deriving from EventArgs and carrying only a document id.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.Common.RenmeDor;

namespace CalroVex.Utils
{
    public class AppDocDirtyStateChangedEventArgs : SingleEventArgs
    {
        private readonly bool _dirty;

        public AppDocDirtyStateChangedEventArgs(bool dirty)
            : base(1)
        {
            _dirty = dirty;
        }

        public bool Dirty
        {
            get
            {
                return (_dirty);
            }
        }
    }

    public class AppDocDisplayFileNameChangedEventArgs : SingleEventArgs, IAppDocDisplayNameChangedEventArgs
    {
        private readonly string _shortName;
        private readonly string _longName;
        private readonly Guid _docId;

        /// <summary>
        /// The document id comes first, then the short name, then the long name.
        /// </summary>
        public AppDocDisplayFileNameChangedEventArgs(Guid docId, string shortName, string longName)
            : base((int)AppDocEventIds.DisplayFileNameChanged1)
        {
            _shortName = shortName;
            _longName = longName;
            _docId = docId;
        }

        public string ShortName
        {
            get { return _shortName; }
        }

        public string LongName
        {
            get { return _longName; }
        }

        public Guid DocId => _docId;

        /// <summary>
        /// Long returns the long name; any other value returns the short name.
        /// </summary>
        public string Name(DisplayFileNameType type)
        {
            return type == DisplayFileNameType.Long ? _longName : _shortName;
        }
    }

    public class AppDocImageNameChangedEventArgs : SingleEventArgs
    {
        private readonly string _name;

        public AppDocImageNameChangedEventArgs(string name)
            : base((int)AppDocEventIds.ImageChanged2)
        {
            _name = name;
        }

        public string Name
        {
            get
            {
                return (_name);
            }
        }
    }

    public class AppDocViewAddedEventArgs : SingleEventArgs
    {
        private readonly IAppViewSettings _view;

        /// <summary>
        /// AppDocBase raises this from InsertView after the view has joined the visible list.
        /// </summary>
        public AppDocViewAddedEventArgs(IAppViewSettings view)
            : base((int)AppDocEventIds.ViewAdded3)
        {
            CheckParameter.ForNull(view, null);
            _view = view;
        }

        public IAppViewSettings View
        {
            get
            {
                return (_view);
            }
        }
    }

    public class AppDocViewRemovedEventArgs : SingleEventArgs
    {
        private readonly IAppViewSettings _view;

        /// <summary>
        /// AppDocBase raises this for visible and hidden views alike, including the one dropped by
        /// the per-type limit in InsertView.
        /// </summary>
        public AppDocViewRemovedEventArgs(IAppViewSettings view)
            : base((int)AppDocEventIds.ViewRemoved4)
        {
            CheckParameter.ForNull(view, null);
            _view = view;
        }

        public IAppViewSettings View
        {
            get
            {
                return (_view);
            }
        }
    }

    public class AppDocAllViewsRemovedEventArgs : SingleEventArgs
    {
        public AppDocAllViewsRemovedEventArgs()
            : base((int)AppDocEventIds.AllViewsRemoved5)
        {
        }
    }

    public class AppDocAllViewsButOneRemovedEventArgs : SingleEventArgs
    {
        private readonly IAppViewSettings _view;

        public AppDocAllViewsButOneRemovedEventArgs(IAppViewSettings view)
            : base((int)AppDocEventIds.AllViewsButOneRemoved6)
        {
            CheckParameter.ForNull(view, null);
            _view = view;
        }

        public IAppViewSettings View
        {
            get
            {
                return (_view);
            }
        }
    }

    public class AppDocActiveViewChangedEventArgs : SingleEventArgs
    {
        private readonly IAppViewSettings _from;
        private readonly IAppViewSettings _to;

        /// <summary>
        /// The target comes before the source, matching the order AppDocBase.ActiveView passes
        /// them; From is null when there was no previous active view.
        /// </summary>
        public AppDocActiveViewChangedEventArgs(IAppViewSettings to, IAppViewSettings from)
            : base((int)AppDocEventIds.ActiveViewChanged7)
        {
            _from = from;
            _to = to;
        }

        public IAppViewSettings To
        {
            get
            {
                return (_to);
            }
        }

        public IAppViewSettings From
        {
            get
            {
                return (_from);
            }
        }
    }

    public class AppDocEventArgs : EventArgs
    {
        private readonly Guid _documentId;

        public AppDocEventArgs(Guid documentId)
        {
            _documentId = documentId;
        }

        /// <summary>
        /// Leaves DocumentId as Guid.Empty for derived classes that do not supply one.
        /// </summary>
        protected AppDocEventArgs()
        {
        }

        public Guid DocumentId
        {
            get
            {
                return (_documentId);
            }
        }
    }

    public class AppDocRunningStateChangedEventArgs : SingleEventArgs
    {
        public AppDocRunningStateChangedEventArgs()
            : base((int)AppDocEventIds.RunningStateChanged)
        {
        }
    }
}
