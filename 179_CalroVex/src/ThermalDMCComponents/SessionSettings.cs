/*
 * Holds the main window's state, position and splitter distance, the last server, the accessed URL
 * list and the last tree node, each as a TAData-marked property for the AppSettings helpers. The
 * constructor first fills the fields from the live VELLALORMainForm, builds the encrypt name list,
 * then calls UpdateData with false; SaveCurrentSession calls UpdateData with true.
 */
using System;
using System.Windows.Forms;
using System.Security.Policy;
using System.Security;
using System.Xml.Serialization;
using System.Drawing;

namespace CalroVex.ThermalDMCComponents
{
    internal class SessionSettings : AppSettings
    {
        #region Class Members
        //Main Form Related
        private FormWindowState mainFormState;
        private Rectangle mainFormPosition;
        private int mainFormSplitterDistance;
        //access related
        private String lastAccessedServer;
        private String accessedUrlList;
        //tree Contorl related
        private String lastTreeNode;
        private String lastTreeNodeFullPath;
        #endregion
        
            #region Class Constructors

        public SessionSettings(VELLALORMainForm form)
        {
            initialProperties( form);

            AppSettings.UpdateData( this,false );
        }
        #endregion
        #region Class Properties
        [TAData(AsApplicationSetting = true)]
        public FormWindowState MainFormState
        {
            get { return mainFormState; }
            set { mainFormState = value; }
        }

        [TAData(AsApplicationSetting = true)]
        public Rectangle MainFormPosition
        {
            get { return mainFormPosition; }
            set { mainFormPosition = value; }
        }

        [TAData(AsApplicationSetting = true)]
        public int MainFormSplitterDistance
        {
            get { return mainFormSplitterDistance; }
            set { mainFormSplitterDistance = value; }
        }
        /// <summary>
        /// Access
        /// </summary>
        [TAData(AsApplicationSetting = true)]
        public String LastAccessedServer
        {
            get { return lastAccessedServer; }
            set { lastAccessedServer = value; }
        }
        // the Data should be encrypted
        [TAData(AsApplicationSetting = true, Encrypt = true)]
        public String AccessedUrlList
        {
            get { return accessedUrlList; }
            set { accessedUrlList = value; }
        }
        /// <summary>
        /// Tree Control
        /// </summary>
        [TAData(AsApplicationSetting = true)]
        public String LastTreeNode
        {
            get { return lastTreeNode; }
            set { lastTreeNode = value; }
        }

        [TAData(AsApplicationSetting = true)]
        public String LastTreeNodeFullPath
        {
            get { return lastTreeNodeFullPath; }
            set { lastTreeNodeFullPath = value; }
        }
        #endregion

        #region Interface to client

        /// <summary>
        /// The only path in this class that passes true to UpdateData; the values used are whatever
        /// the properties hold at the time of the call.
        /// </summary>
        public void SaveCurrentSession()
        {
            AppSettings.UpdateData(this, true);
        }
        #endregion

        #region Private Function
        private void initialProperties(VELLALORMainForm form)
        {
            this.mainFormState = form.WindowState;
            // Location and Size are folded into one Rectangle, e.g. a window at (100, 50) sized
            // 800×600 gives Rectangle(100, 50, 800, 600).
            this.mainFormPosition = new Rectangle(form.Location, form.Size);
            this.mainFormSplitterDistance = form.GetSplitterPosition();
            // With no last URL the server name becomes an empty string instead of null.
            if (VELLALORMainForm.LastURL != null)
                this.lastAccessedServer = VELLALORMainForm.LastURL.OriginalString;
            else
                this.lastAccessedServer = "";
            this.accessedUrlList = form.GetUrlList();
            // The tree node fields do not come from the form; they start empty here.
            this.lastTreeNode = "";
            this.lastTreeNodeFullPath = "";

            // Runs after every field is set and before the constructor's UpdateData call;
            // AccessedUrlList is the one property in this class marked Encrypt.
            AppSettings.CreateEncryptNameList(this);
        }


        #endregion
    }//end <> class
}
