/*
 * A browse button lets the user pick a file and passes its path to the page.
 */
using System.Windows.Forms;
using System.Threading.Tasks;

namespace QCFramework
{
    public partial class UserBrowse : UserControl
    {
        private QCPage _page;

        public UserBrowse(string name, QCPage page)
        {
            InitializeComponent();
            _page = page;
            _browseButton.Click += ((sender, args) =>
                Task.Factory.StartNew(() =>
                {
                    var ofd = new OpenFileDialog();
                    // The dialog runs on the main form's thread via BeginInvoke; on OK, setInput
                    // receives this control's name and the chosen path.
                    page.application.MainForm.BeginInvoke(new MethodInvoker(() =>
                    {
                        if (ofd.ShowDialog(_page.application.MainForm) == DialogResult.OK)
                            _page.setInput(name, ofd.FileName);
                    }));
                })
            );
        }
    }
}
