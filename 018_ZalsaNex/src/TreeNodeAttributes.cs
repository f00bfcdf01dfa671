/*
 * Holds two per-node flags that start as unprotected and visible.
 */
namespace ZalsaNex
{
    public class TreeNodeAttributes
    {
        public bool Protected { get; set; }
        public bool Visible { get; set; }

        public TreeNodeAttributes()
        {
            Protected = false;
            Visible = true;
        }
    }
}
