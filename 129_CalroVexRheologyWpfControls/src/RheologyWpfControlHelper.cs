/*
 * Empty helper class with only a default constructor and no members.
 */
namespace CalroVex.RheologyWpfControls
{
    public class RheologyWpfControlHelper
    {
        public RheologyWpfControlHelper()
        {
        }
    }
}
