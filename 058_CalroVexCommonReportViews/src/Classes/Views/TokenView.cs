using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace CalroVex.Common.TokenViews
{
    /// <summary>
    /// Shows the report's tokens (the elements a report can take) as a tree: one node for each
    /// entry of the source's list, drawn with the given images.
    /// </summary>
    public class TokenView : UserControl
    {
        private readonly TreeView _tree;
        private IListSource _source;

        public TokenView()
        {
            _tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
            Controls.Add(_tree);
        }

        public ImageList Images
        {
            get { return _tree.ImageList; }
            set { _tree.ImageList = value; }
        }

        /// <summary>
        /// The token tree shown; setting it fills the view again.
        /// </summary>
        public IListSource Source
        {
            get { return _source; }
            set
            {
                _source = value;
                Fill();
            }
        }

        private void Fill()
        {
            _tree.BeginUpdate();
            _tree.Nodes.Clear();
            IList list = _source?.GetList();
            if (list != null)
            {
                foreach (object item in list)
                {
                    _tree.Nodes.Add(new TreeNode(item?.ToString()) { Tag = item });
                }
            }
            _tree.EndUpdate();
        }
    }
}
