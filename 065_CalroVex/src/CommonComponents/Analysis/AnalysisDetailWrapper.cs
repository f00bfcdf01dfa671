/*
 * Presents one name/value pair as a row of a light list view. The column list passed in maps each
 * column index to a column kind, and GetColumnObjectData uses it to pick the name, the value or an
 * empty string. Colour, image and visibility are plain row state that starts as no colour, image
 * index -1 and visible.
 */
using System;
using System.Collections.Generic;
using MathNet.Numerics.Statistics;
using System.Drawing;

using CalroVex.Common.LightListView;

namespace CalroVex.CommonComponents.Analysis
{
    public class AnalysisDetailWrapper : IObjectList
    {
        private readonly string _name;
        private readonly string _value;
        private readonly List<AnalysisListViewColumns> _columnTypes;

        private Color _backgroundColor = Color.Empty;
        private int _imageIndex = -1;
        private bool _visible = true;

        public AnalysisDetailWrapper(string name, string value, List<AnalysisListViewColumns> columnTypes)
        {
            _name = name;
            _value = value;
            _columnTypes = columnTypes;
        }

        #region IObjectList Members

        /// <summary>
        /// An index outside the column list throws from the list indexer; column kinds other than
        /// Name and Value show an empty string.
        /// </summary>
        public object GetColumnObjectData(int i)
        {
            switch (_columnTypes[i])
            {
                case AnalysisListViewColumns.Name:
                    return _name;
                case AnalysisListViewColumns.Value:
                    return _value;
            }

            return String.Empty;
        }

        /// <summary>
        /// The input is dropped and true is returned, so the row keeps the name and value it was
        /// built with.
        /// </summary>
        public bool SetColumnObjectData(int i, Object o)
        {
            return true;
        }

        public Color BackgroundColor
        {
            get { return _backgroundColor; }
            set { _backgroundColor = value; }
        }

        public int ImageIndex
        {
            get { return _imageIndex; }
            set { _imageIndex = value; }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        #endregion
    }
}
