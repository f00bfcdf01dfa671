/*
 * Keeps an editable list of numbers as text, seeded from doubles, and reads them back as floats.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QCFramework
{
    public partial class UserList : UserControl
    {
        public UserList(string name, QCPage page, IList<double> initialList)
        {
            InitializeComponent();

            _addButton.Click += ((sender, args) =>
            {
                // Text is added as typed, unchecked; a non-numeric entry makes itemsAsFloats throw
                // when read.
                _listBox.Items.Add(_textBox.Text);
            });
            _removeButton.Click += ((sender, args) =>
            {
                _listBox.Items.Remove(_listBox.SelectedItem);
            });

            foreach (var item in initialList)
                _listBox.Items.Add(Convert.ToString(item));
        }

        public float[] itemsAsFloats
        {
            get
            {
                var res = new float[_listBox.Items.Count];
                // Starting at -1 with pre-increment fills index 0 first; items "1.5" and "2" give
                // {1.5f, 2f}.
                int i = -1;
                foreach (var j in _listBox.Items)
                    res[++i] = (float)Convert.ToDouble(j.ToString());
                return res;
            }
        }
    }
}
