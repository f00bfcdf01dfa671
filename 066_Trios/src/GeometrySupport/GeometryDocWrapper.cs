#region Using Directives

using System;
using System.Collections.ObjectModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using Trios;
using Trios.DocumentManagers;

#endregion

namespace Trios.GeometrySupport
{
    /// <summary> Wrapper object class that is designed to wrap around a <see cref="IGeometryDoc"/> object.  This
    /// wrapper class, unlike the original class provides: A Display friendly ToString function, An ability to 
    /// mark items in a collection, one must note that the ToString function is eat the root of a majority of the purposes for this
    /// class. </summary>
    internal class GeometryDocWrapper
    {
        /// <summary> List of the possible div types contained in this wrapper class</summary>
        public enum ContentType
        {
            /// <summary> A *new geometry* marker</summary>
            NewGeometry,
            /// <summary> A blank entry marker (result of no available defined geomoetries)</summary>
            BlankEntry,
            /// <summary> An actual <see cref="IGeometryDoc"/></summary>
            DefinedGeometry,
        };

        /// <summary> Construct a instance of this class based of a <see cref="IGeometryDoc"/> 
        /// and the type being set to <see cref="ContentType.DefinedGeometry"/></summary>
        /// <param name="geometry">Geometry object to be wrapped</param>
        /// <exception cref="ArgumentNullException">This method receives a null <see cref="IGeometryDoc"/> parameter</exception>
        public GeometryDocWrapper(IGeometryDoc geometry)
        {
            // Parameter checking
            CheckParameter.ForNull(geometry, null);

            // Only this constructor sets a geometry; a marker instance always has a null geometry.
            _geometry = geometry;
            _contentType = ContentType.DefinedGeometry;
        }

        /// <summary> Construct a instance of this class based on a <see cref="ContentType"/> <see cref="ContentType.NewGeometry"/>
        /// or <see cref="ContentType.BlankEntry"/>.  In this case the internal <see cref="IGeometryDoc"/> will be set to null.
        /// This method has mainly been introduced to separate these cases from the different use for the constructor that
        /// takes a <see cref="IGeometryDoc"/> parameter.</summary>
        /// <exception cref="ArgumentOutOfRangeException">The argument <paramref name="contentType"/> is out of range</exception>
        public GeometryDocWrapper(ContentType contentType)
        {
            // Only the two marker kinds are allowed here; DefinedGeometry needs a geometry, so it
            // goes through the other constructor.
            if (contentType != ContentType.BlankEntry && contentType != ContentType.NewGeometry)
            {
                throw new ArgumentOutOfRangeException("contentType", contentType, DocumentManagerResources.GeometryDocWrapper_GeometryDocWrapper_The_content_type_is_invalid_);
            }
            _contentType = contentType;
        }

        /// <summary>
        /// Leaves the content type at its default, DefinedGeometry, with no geometry, so ToString
        /// would throw on such an instance.
        /// </summary>
        protected GeometryDocWrapper()
        {
        }

        /// <summary> Whether or not the current instance is a *new geometry* marker</summary>
        public bool IsNewGeometryMarker
        {
            get
            {
                return _contentType == ContentType.NewGeometry;
            }
        }

        /// <summary> Whether or not the current instance is a *blank entry* marker</summary>
        public bool IsBlankEntry
        {
            get
            {
                return _contentType == ContentType.BlankEntry;
            }
        }

        /// <summary> Whether or not the current instance has an underlying <see cref="IGeometryDoc"/> object or not</summary>
        public bool HasGeometry
        {
            get
            {
                return _geometry != null;
            }
        }

        /// <summary> Underlying geometry if this instance <see cref="HasGeometry"/></summary>
        public IGeometryDoc Geometry
        {
            get
            {
                return _geometry;
            }
        }

        /// <summary> Overridden ToString method</summary>
        public override string ToString()
        {
            if (IsNewGeometryMarker)
            {
                return Properties.Resources.AddNewGeometry;
            }
            // Blank entries show as an empty string; anything else goes through the geometry's own
            // ToString.
            return IsBlankEntry ? string.Empty : _geometry.ToString();
        }

        private readonly IGeometryDoc _geometry;
        private readonly ContentType _contentType;
    }
    
    /// <summary> List containing <see cref="GeometryDocWrapper"/> instances.  Generally it is assumed that this class
    /// is to be used a binding target for UI elements </summary>
    internal class GeometryDocWrapperList : ObservableCollection<GeometryDocWrapper>, IDisposable
    {
        /// <summary> Constructs a instance of this class based on a <see cref="IGeometryManager"/> object</summary>
        /// <param name="geometryManager">Geometry manager that is the parent of this class object</param>
        /// <exception cref="ArgumentNullException">This method receives a null <see cref="IGeometryManager"/> parameter</exception>
        public GeometryDocWrapperList(IGeometryManager geometryManager)
        {
            // Parameter checking
            CheckParameter.ForNull(geometryManager, null);

            _geometryManager = geometryManager;

            // Events are connected before the first build, so a change made afterwards triggers a
            // rebuild.
            ConnectEvents(geometryManager);

            CreateList();
        }

        /// <summary> Temporary geometry</summary>
        public IGeometryDoc TemporaryGeometryDoc
        {
            // Setting this does not rebuild the list; it shows up at the next rebuild.
            get
            {
                return _temporaryGeometryDoc;            
            }
            set
            {
                _temporaryGeometryDoc = value;
            }
        }

        #region Implementation of IDisposable

        /// <summary> Called when it is time for the rsource to release allocated resources </summary>
        /// <filterpriority>2</filterpriority>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary> Actual implementation of the <see cref="Dispose()"/> method</summary>
        /// <param name="isDisposing">Set to true if this element is being manually disposed <c>true</c></param>
        protected virtual void Dispose(bool isDisposing)
        {
            // Repeated calls do nothing. The temporary geometry is disposed here, so the list owns
            // it once it is assigned.
            if (!_alreadyDisposed)
            {
                if (isDisposing)
                {
                    // Events are detached before the manager reference is cleared, because
                    // DisconnectEvents uses that reference.
                    DisconnectEvents();

                    Clear();
                    _geometryManager = null;

                    IDisposable disposableTempDoc = _temporaryGeometryDoc as IDisposable;
                    if (disposableTempDoc != null)
                    {
                        disposableTempDoc.Dispose();
                        _temporaryGeometryDoc = null;
                    }
                }
                _alreadyDisposed = true;
            }
        }

        private void ConnectEvents(IGeometryManager geometryManagerToUse)
        {
            geometryManagerToUse.GeometryAdded += GeometryManagerGeometryAdded;
            geometryManagerToUse.GeometryChanged += GeometryManagerGeometryChanged;
            geometryManagerToUse.GeometryRemoved += GeometryManagerGeometryRemoved;
        }

        private void DisconnectEvents()
        {
            _geometryManager.GeometryAdded -= GeometryManagerGeometryAdded;
            _geometryManager.GeometryChanged -= GeometryManagerGeometryChanged;
            _geometryManager.GeometryRemoved -= GeometryManagerGeometryRemoved;
        }

        private void GeometryManagerGeometryAdded(object sender, AppDocEventArgs e)
        {
            CreateList();
        }

        private void GeometryManagerGeometryRemoved(object sender, AppDocEventArgs e)
        {
            CreateList();
        }

        private void GeometryManagerGeometryChanged(object sender, AppDocEventArgs e)
        {
            CreateList();
        }

        /// <summary>
        /// Resulting order: the blank entry or the manager's geometries followed by the temporary
        /// one, then the new-geometry marker always last.
        /// </summary>
        private void CreateList()
        {
            Clear();

            IGeometryDoc[] geometryDocs = _geometryManager.GetGeometries();

            // If there are not geometry docs in the Geometry Maanager
            if (geometryDocs.Length == 0)
            {
                // With no managed geometries the temporary geometry is left out, even if it is
                // set.
                Add(new GeometryDocWrapper(GeometryDocWrapper.ContentType.BlankEntry));
            }
            else
            {
                foreach (IGeometryDoc geodMtryDoc in geometryDocs)
                {
                    Add(new GeometryDocWrapper(geodMtryDoc));
                }

                if (_temporaryGeometryDoc != null)
                {
                    Add(new GeometryDocWrapper(_temporaryGeometryDoc));
                }
            }

            Add(new GeometryDocWrapper(GeometryDocWrapper.ContentType.NewGeometry));
        }

        private bool _alreadyDisposed;
        private IGeometryManager _geometryManager;
        private IGeometryDoc _temporaryGeometryDoc;
    }
}
