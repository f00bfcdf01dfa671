using System.Drawing;

namespace CalroVex.Common.LightListView
{ 
    /// <summary>
    /// Simple lightlist view item that can contain an object based array implementation. 
    /// </summary>
    public class LightListObjectArrayItem : IObjectList
    {
        #region Private Data Members
        /// <summary>
        /// Backing storage.
        /// </summary>
        private readonly object[] dataArray;

        /// <summary>
        /// Background color of the row.
        /// </summary>
        private Color backgroundColor = Color.Empty;

        /// <summary>
        /// Index of the image used to draw the sub item row element.
        /// </summary>
        private int imageIndex = -1;

        /// <summary>
        /// Visibility of a row.
        /// </summary>
        private bool visible = true;

        #endregion Private Data Members

        #region Constructor
        /// <summary>
        /// Constructor for the object that sets the number of data we expect from it.
        /// </summary>
        /// <param name="countObjects">Number of array elements, static assumes you know what you want to get and get
        /// exception when you don't.</param>
        public LightListObjectArrayItem(int countObjects)
        {
            // The column count is fixed at construction. A negative count throws.
            dataArray = new object[countObjects];
        }
        #endregion Constructor

        #region Public Methods
        /// <summary>
        /// Set data externally from the GUI.  Not copied intentionally.
        /// </summary>
        /// <param name="itemToSet">Item to set the data equal to.</param>
        /// <param name="itemObject">"Copy"/Object to set data equal to.</param>
        public void SetData(int itemToSet, object itemObject)
        {
            // Indexes at or past the end are ignored. A negative index passes this check and
            // throws IndexOutOfRangeException.
            if (dataArray != null && itemToSet < dataArray.GetLength(0))
            {
                dataArray[itemToSet] = itemObject;
            }
        }

        /// <summary>
        /// Returns the objected referenced for the data in the array.
        /// No protection against data getting saved, etc. in the case mutable.
        /// </summary>
        /// <param name="item">Item to read the data from.</param>
        public object GetColumnObjectData(int item)
        {
            object copyObject = null;
            // An index at or past the end returns null, so a null result can mean out of range or
            // a stored null.
            if (dataArray != null && item < dataArray.GetLength(0))
            {
                copyObject = dataArray[item];
            }
            return copyObject;
        }

        /// <summary>
        /// Sets the column object data in array in the light list view item.
        /// No immutability guaranteeed.
        /// </summary>
        /// <param name="item">Item to set the object in.</param>
        /// <param name="obj">Object to set.</param>
        public bool SetColumnObjectData(int item, object obj)
        {
            bool set = false;
           
            // The result is false for indexes at or past the end. A negative index throws instead
            // of returning false.
            if (dataArray != null && item < dataArray.GetLength(0))
            {
                dataArray[item] = obj;
                set = true;
            }
            return set;
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Set or retrieve the color of the background for the item for drawing.
        /// </summary>
        public Color BackgroundColor
        {
            get
            {
                return backgroundColor;
            }
            set
            {
                backgroundColor = value;
            }
        }

        /// <summary>
        /// Set or retrieve the index of the image for drawing.
        /// </summary>
        public int ImageIndex
        {
            get
            {
                return imageIndex;
            }
            set
            {
                imageIndex = value;
            }
        }

        /// <summary>
        /// Set or retrieve if the item is visible or not.
        /// </summary>
        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                visible = value;
            }
        }
        #endregion Private Methods

        /// <summary>
        /// Override the object representation to assume the string is expected to be item 0.
        /// If the length is not greater than 0, return more of the same.
        /// </summary>
        /// <returns>String representation of the first object or rely on the underlying representation.</returns>
        public override string ToString()
        {
            // With zero columns, or a null in column 0, the base object text is returned.
            if (dataArray.Length <= 0 || dataArray[0] == null)
            {
                return base.ToString();
            }
            else
            {
                return dataArray[0].ToString();
            }
        }
    }
}
