using System;
using System.Drawing;
using System.Globalization;

namespace CalroVex.Common.LightListView
{
    /// <summary>
    /// A simple data class implementing what we need to give to the light list view.
    /// </summary>
    internal class LightListViewData : IObjectList
    {
        #region Data members
        /// <summary>
        /// What you are pointing to internally.
        /// </summary>
        private int id;

        /// <summary>
        /// More data.
        /// </summary>
        private double data;

        /// <summary>
        /// More data.
        /// </summary>
        private DateTime time;

        /// <summary>
        /// More data.
        /// </summary>
        private string stringData;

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

        /// <summary>
        /// Establish some randomness.
        /// </summary>
        private static readonly Random RandomGen = new Random();
        #endregion Data members
        
        /// <summary>
        /// Constructor for data element.
        /// </summary>
        /// <param name="idIn">Start out the ID at a requested value.</param>
        public LightListViewData(int idIn)
        {
            id = idIn;
            time = DateTime.Now;
            // The value is in the range [0, 100000). The string column shows its truncated whole
            // part, for example 4321.7 gives "Test 4321".
            data = RandomGen.NextDouble() * 100000.0;
            stringData = "Test " + ((int)data).ToString();
        }

        /// <summary>
        /// Gets the reference for the data item of an IObjectList per item.
        /// </summary>
        /// <param name="i">Item to retrieve</param>
        /// <returns>Object to view, edit, wave bye-bye.</returns>
        public object GetColumnObjectData(int i)
        {
            object returnObj;
            switch (i)
            {
                case 0:
                    {
                        returnObj = id;
                        break;
                    }
                case 1:
                    {
                        returnObj = data;
                        break;
                    }
                case 2:
                    {
                        returnObj = time;
                        break;
                    }
                case 3:
                    {
                        returnObj = stringData;
                        break;
                    }
                // Any column index other than 0 to 3 returns the id.
                default:
                    {
                        returnObj = id;
                        break;
                    }
            }
            return returnObj;
        }

        /// <summary>
        /// Sets the column object data.
        /// </summary>
        /// <param name="item">Item to set object for.</param>
        /// <param name="objChanged">Object to set.</param>
        /// <returns>Whether it is successful to set.</returns>
        public bool SetColumnObjectData(int item, object objChanged)
        {
            // The result is true even when nothing changes, such as an unknown column or a value
            // of the wrong type.
            if (item < 4)
            {
                string newValue = objChanged as string;
                switch (item)
                {
                    case 0:
                        if (newValue != null)
                        {
                            // Text that does not parse in the current culture throws
                            // FormatException to the caller.
                            id = int.Parse(newValue, CultureInfo.CurrentCulture);
                        }
                        else if (objChanged is int)
                        {
                            id = (int)objChanged;
                        }
                        break;
                    case 1:
                        // Only string input is taken for this column. A boxed double is ignored
                        // without an error.
                        if (newValue != null)
                        {
                            data = double.Parse(newValue, CultureInfo.CurrentCulture);
                        }
                        break;
                    case 2:
                        if (newValue != null)
                        {
                            // Text that does not parse in the current culture throws
                            // FormatException to the caller.
                            time = DateTime.Parse(newValue, CultureInfo.CurrentCulture);
                        }
                        else if (objChanged is DateTime)
                        {
                            time = (DateTime)objChanged;
                        }
                        break;
                    case 3:
                        if (newValue != null)
                        {
                            stringData = newValue;
                        }
                        break;
                    
                    default:
                        break;
                };
            }
            return true;
        }

        #region IObjectList parameters

        /// <summary>
        /// Set or retrieve the color of the background for the item for drawing.
        /// </summary>
        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        /// <summary>
        /// Set or retrieve the index of the image for drawing.
        /// </summary>
        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; }
        }

        /// <summary>
        /// Set or retrieve if the item is visible or not.
        /// </summary>
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        #endregion IObjectList parameters
    }
}
