/*
 * Hosts an ordered list of WizardPage controls, shows one at a time in a detail panel, and drives
 * the Help, Cancel, Back, Next and Finish buttons around it. Next raises NextButtonClicked, whose
 * handler may cancel the move or redirect it by changing the page or index in the event data.
 * DetermineNextPage turns that into a target, the current index is pushed onto a history stack,
 * and ShowPage swaps the target in. Back pops that stack rather than subtracting one. AddPage and
 * InsertPage give each page a back-reference so it can read the fonts and images held here, and
 * the control disposes those fonts, images and pages along with itself.
 */
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Wizard
{
    public class WizardControl : UserControl
    {
        /// <summary>
        /// List order is page order, and every index used by navigation, events and RemovePage is a
        /// position in this list.
        /// </summary>
        private readonly System.Collections.Generic.List<WizardPage> pages = new System.Collections.Generic.List<WizardPage>();
        /// <summary>
        /// Holds the indices that were current when Next moved away, with the most recent on top.
        /// Back pops from it, so Back retraces the path actually taken even after a handler skipped
        /// pages.
        /// </summary>
        private readonly System.Collections.Generic.Stack<int> pagesVisited = new System.Collections.Generic.Stack<int>();
        /// <summary>
        /// Index of the page hosted in detailPanel. It starts at 0, so on first display ShowPage
        /// unsubscribes from page 0, which has no handler yet; removing a handler that is not
        /// attached does nothing.
        /// </summary>
        private int selectedPageIndex;
        /// <summary>
        /// The four fonts are created in the constructor and disposed in DisposeMain. Whichever
        /// font a property holds at that point is disposed, including one assigned from outside.
        /// </summary>
        private Font headerFont;
        private Font headerTitleFont;
        private Font welcomeFont;
        private Font welcomeTitleFont;
        /// <summary>
        /// Painted by Welcome pages in their left column and disposed with the control.
        /// </summary>
        private Image watermarkImage;
        /// <summary>
        /// Painted by Inner pages in their header glyph box.
        /// </summary>
        private Image smallImage;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel buttonsPanel;
        private System.Windows.Forms.Button helpButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.Button backButton;
        private System.Windows.Forms.Button finishButton;
        /// <summary>
        /// Holds only the current page, because ShowPage clears it before adding the next one.
        /// </summary>
        private System.Windows.Forms.Panel detailPanel;
        private System.ComponentModel.IContainer components = null;

        public WizardControl()
        {
            // Creates the panels and buttons and wires their Click events, plus this control's
            // Load event, to the private handlers below.
            this.InitializeComponent();

            // These are default faces. They are assigned to the fields directly, so
            // GetFontForCulture is not applied to the two title fonts here.
            this.headerTitleFont = new Font("MS Sans Serif", 8.25f, FontStyle.Bold);
            this.headerFont = new Font("MS Sans Serif", 8.25f);
            this.welcomeTitleFont = new Font("Verdana", 12.0f, FontStyle.Bold);
            this.welcomeFont = new Font("MS Sans Serif", 8.25f);
        }

        public int PageCount
        {
            get { return this.pages.Count; }
        }

        public Image WatermarkImage
        {
            get { return this.watermarkImage; }
            set { this.watermarkImage = value; }
        }

        public Image SmallImage
        {
            get { return this.smallImage; }
            set
            {
                // The previous image is disposed before it is replaced, so an image assigned here
                // becomes owned by the control.
                this.DisposeSmallImage();
                this.smallImage = value;
            }
        }

        public Font HeaderFont
        {
            get { return this.headerFont; }
            set
            {
                CheckParameter.ForNull(value, null);
                // The old font is not disposed here; only the font held at disposal time is
                // disposed.
                this.headerFont = value;
            }
        }

        public Font HeaderTitleFont
        {
            get { return this.headerTitleFont; }
            set
            {
                CheckParameter.ForNull(value, null);

                // Under a zh-CN or ja-JP UI culture, a regular-style copy is stored instead of the
                // font that was passed in.
                this.headerTitleFont = GetFontForCulture(value);
            }
        }

        public Font WelcomeFont
        {
            get { return this.welcomeFont; }
            set
            {
                CheckParameter.ForNull(value, null);
                this.welcomeFont = value;
            }
        }

        public Font WelcomeTitleFont
        {
            get { return this.welcomeTitleFont; }
            set
            {
                CheckParameter.ForNull(value, null);

                this.welcomeTitleFont = GetFontForCulture(value);
            }
        }

        /// <summary>
        /// extra check to make the fonts correct for the given culture
        /// </summary>
        private Font GetFontForCulture(Font fnt)
        {
            // The comparison uses exact culture names, so zh-TW or a neutral ja culture keeps the
            // style as given. A new Font is created only in the matching case; in every other case
            // the same instance is returned.
            if ((Thread.CurrentThread.CurrentUICulture.Name == "zh-CN" ||
                Thread.CurrentThread.CurrentUICulture.Name == "ja-JP") &&
                fnt != null)
            {
                return new Font(fnt.Name, fnt.Size, FontStyle.Regular);
            }

            return fnt;
        }

        /// <summary>
        /// The text is stored on the button control itself. Localizable lets the designer serialize
        /// it per culture into resources.
        /// </summary>
        [Localizable(true)]
        public string NextButtonText
        {
            get { return this.nextButton.Text; }
            set { this.nextButton.Text = value; }
        }

        [Localizable(true)]
        public string BackButtonText
        {
            get { return this.backButton.Text; }
            set { this.backButton.Text = value; }
        }

        [Localizable(true)]
        public string FinishButtonText
        {
            get { return this.finishButton.Text; }
            set { this.finishButton.Text = value; }
        }

        [Localizable(true)]
        public string HelpButtonText
        {
            get { return this.helpButton.Text; }
            set { this.helpButton.Text = value; }
        }

        [Localizable(true)]
        public string CancelButtonText
        {
            get { return this.cancelButton.Text; }
            set { this.cancelButton.Text = value; }
        }

        /// <summary>
        /// Carries the current page and its index.
        /// </summary>
        public event System.EventHandler<WizardPageEventArgs> CancelButtonClicked;
        public event System.EventHandler<WizardEventArgs> HelpButtonClicked;
        public event System.EventHandler<WizardEventArgs> FinishButtonClicked;
        /// <summary>
        /// Opportunity to override the default behaviour of going to the next page. This event is fired only when the next button is clicked. If you want to be notified when ANY page is activated, consider using <b>BeforePageDisplayOnNext</b>
        /// </summary>
        public event System.EventHandler<WizardPageEventArgs> NextButtonClicked;
        /// <summary>
        /// Opportunity to override the default behaviour of going to the previously page. This event is fired only when the back button is clicked. If you want to be notified when ANY page is activated, consider using <b>BeforePageDisplayOnBack</b>
        /// </summary>
        public event System.EventHandler<WizardPageEventArgs> BackButtonClicked;
        /// <summary>
        /// this event is fired just before ANY page is activated, while going to the next page.
        /// </summary>
        public event System.EventHandler<WizardPageEventArgs> BeforePageDisplayOnNext;
        /// <summary>
        /// this event is fired just before ANY page is activated, while going to the previous page.
        /// </summary>
        public event System.EventHandler<WizardPageEventArgs> BeforePageDisplayOnBack;

        public void AddPage(WizardPage page)
        {
            // Sets the back-reference before adding, so the page can read this control's fonts and
            // images when it paints. Adding a page does not display it; display happens on Load or
            // during navigation.
            CheckParameter.ForNull(page, null);
            page.WizardControl = this;
            this.pages.Add(page);
            this.OnPageAdded(this.pages.Count - 1);
        }

        public void InsertPage(int index, WizardPage page)
        {
            // List.Insert accepts an index equal to PageCount, which appends the page.
            page.WizardControl = this;
            this.pages.Insert(index, page);
            this.OnPageAdded(index);
        }

        public WizardPage GetPage(int index)
        {
            // The index is not range-checked here, so an out-of-range value throws from the list.
            return this.pages[index];
        }

        public void RemovePage(int index)
        {
            // Records whether the displayed page is the one being removed, so the replacement can
            // be shown after the index is adjusted.
            bool displayPageAtOldIndexPosition = (index == this.selectedPageIndex);

            this.pages[index].Dispose();
            this.pages.RemoveAt(index);

            // Keeps selectedPageIndex on a valid page. It shifts down when an earlier page is
            // removed, and steps back when it would fall off the end. Example: with four pages and
            // page 3 selected, removing page 3 leaves three pages, the index becomes 2, and page 2
            // is shown. Removing page 0 while page 2 is selected makes the index 1, with no
            // redisplay, because the same page object stays on screen.
            if (this.selectedPageIndex > index)
            {
                --this.selectedPageIndex;
            }
            else if (this.selectedPageIndex >= this.pages.Count && this.selectedPageIndex > 0)
            {
                --this.selectedPageIndex;
            }

            // If the list became empty, the index stays 0 and ShowPage does nothing because its
            // range check fails.
            if (displayPageAtOldIndexPosition)
            {
                this.ShowPage(this.selectedPageIndex);
            }
        }

        public void PressNext()
        {
            // Follows the same path as clicking Next, including NextButtonClicked and
            // BeforePageDisplayOnNext, even while the Next button is hidden or disabled.
            this.NextButtonClick(this, System.EventArgs.Empty);
        }

        private void WizardControlLoad(object sender, System.EventArgs e)
        {
            // The first page appears only when the control loads, and only if pages were added
            // before that.
            if (this.pages.Count > 0)
            {
                this.OnBeforePageDisplayedNext(0);
                this.ShowPage(0);
            }
        }

        private void ShowPage(int pageIndex)
        {
            // An out-of-range index is ignored without an error or any change of state.
            if (pageIndex >= 0 && pageIndex < this.pages.Count)
            {
                this.SuspendLayout();
                this.detailPanel.SuspendLayout();

                if (this.selectedPageIndex >= 0)
                {
                    // Only the displayed page should trigger EnableButtons, so the outgoing page's
                    // subscription is dropped before the swap.
                    this.pages[this.selectedPageIndex].ButtonStateNeedsChanging -= this.WizardControlButtonStateNeedsChanging;
                }

                this.detailPanel.Controls.Clear();

                this.selectedPageIndex = pageIndex;

                // Subscribing lets the page ask for the button states to be recomputed, for
                // example after its NextButtonEnabled answer changes.
                this.pages[this.selectedPageIndex].ButtonStateNeedsChanging += this.WizardControlButtonStateNeedsChanging;
                // Fill docking makes the page track the panel's size, and the page repaints its
                // header on resize.
                this.pages[this.selectedPageIndex].Dock = DockStyle.Fill;
                this.detailPanel.Controls.Add(this.pages[pageIndex]);

                // Runs after selectedPageIndex has changed, because EnableButtons reads both the
                // new index and the new page.
                this.EnableButtons();

                this.detailPanel.ResumeLayout();
                this.detailPanel.PerformLayout();
                this.ResumeLayout();
                this.PerformLayout();
            }
        }

        private void WizardControlButtonStateNeedsChanging(object sender, System.EventArgs e)
        {
            this.EnableButtons();
        }

        private void EnableButtons()
        {
            // Example: with three pages, index 2 shows Finish in place of Next.
            if (this.selectedPageIndex == this.pages.Count - 1)
            {
                this.nextButton.Visible = false;
                this.finishButton.Visible = true;
            }
            else
            {
                this.nextButton.Visible = true;
                this.finishButton.Visible = false;
            }

            this.nextButton.Enabled = this.pages[this.selectedPageIndex].NextButtonEnabled;
            // Index 0 disables Back whatever the page reports.
            this.backButton.Enabled = (this.pages[this.selectedPageIndex].BackButtonEnabled && this.selectedPageIndex > 0);
        }

        private void OnPageAdded(int pageIndex)
        {
        }

        /// <summary>
        /// Returns false when a subscriber set Cancel, and true when nobody is subscribed.
        /// </summary>
        private bool OnBeforePageDisplayedNext(int pageIndex)
        {
            bool displayPage = true;

            if (this.BeforePageDisplayOnNext != null)
            {
                WizardPageEventArgs args = new WizardPageEventArgs(this.pages[pageIndex], pageIndex);
                this.BeforePageDisplayOnNext(this, args);
                displayPage = !args.Cancel;
            }

            return displayPage;
        }

        /// <summary>
        /// Same contract as OnBeforePageDisplayedNext, but it raises BeforePageDisplayOnBack.
        /// </summary>
        private bool OnBeforePageDisplayedBack(int pageIndex)
        {
            bool displayPage = true;

            if (this.BeforePageDisplayOnBack != null)
            {
                WizardPageEventArgs args = new WizardPageEventArgs(this.pages[pageIndex], pageIndex);
                this.BeforePageDisplayOnBack(this, args);
                displayPage = !args.Cancel;
            }

            return displayPage;
        }

        private void HelpButtonClick(object sender, System.EventArgs e)
        {
            if (this.HelpButtonClicked != null)
            {
                this.HelpButtonClicked(this, new WizardEventArgs());
            }
        }

        private void FinishButtonClick(object sender, System.EventArgs e)
        {
            if (this.FinishButtonClicked != null)
            {
                this.FinishButtonClicked(this, new WizardEventArgs());
            }
        }

        private void CancelButtonClick(object sender, System.EventArgs e)
        {
            if (this.CancelButtonClicked != null)
            {
                // Passes the page and index on display when Cancel was clicked.
                this.CancelButtonClicked(this, new WizardPageEventArgs(this.pages[this.selectedPageIndex], this.selectedPageIndex));
            }
        }

        private void NextButtonClick(object sender, System.EventArgs e)
        {
            // Copying the delegate means the null check and the call see the same subscriber list.
            System.EventHandler<WizardPageEventArgs> nextButtonClickedHandler = this.NextButtonClicked;
            bool displayNextPage = true;

            // This is the default target when no handler intervenes.
            int nextPageIndex = this.selectedPageIndex + 1;

            if (nextButtonClickedHandler != null)
            {
                int originalSelectedPageIndex = this.selectedPageIndex;
                WizardPage originalSelectedPage = this.pages[this.selectedPageIndex];
                WizardPageEventArgs args = new WizardPageEventArgs(originalSelectedPage, originalSelectedPageIndex);
                nextButtonClickedHandler.Invoke(this, args);
                displayNextPage = !args.Cancel;

                // A handler may have changed args.Page or args.PageIndex to jump elsewhere.
                nextPageIndex = this.DetermineNextPage(nextPageIndex, originalSelectedPageIndex, originalSelectedPage, args);
            }

            if (displayNextPage)
            {
                // Raises BeforePageDisplayOnNext for the target, then pushes the index being left
                // so Back can return to it.
                this.OnBeforePageDisplayedNext(nextPageIndex);
                this.pagesVisited.Push(this.selectedPageIndex);
                this.ShowPage(nextPageIndex);
            }
        }

        /// <summary>
        /// A changed Page takes priority over a changed PageIndex. If neither changed, the default
        /// target passed in is returned. Example: on page 1, a handler setting PageIndex to 3
        /// yields 3, while a handler setting Page to the page stored at index 4 yields 4, even if
        /// it also changed PageIndex.
        /// </summary>
        private int DetermineNextPage(int nextPageIndex, int originalSelectedPageIndex, WizardPage originalSelectedPage, WizardPageEventArgs args)
        {
            // Uses a reference comparison, so only assigning a different page object counts as a
            // change.
            if (!object.ReferenceEquals(originalSelectedPage, (args.Page)))
            {
                if (this.pages.Contains(args.Page))
                {
                    nextPageIndex = this.pages.IndexOf(args.Page);
                }
                else
                {
                    // A replacement page must already be in the list.
                    throw new System.Exception("Page not found in the collection.");
                }
            }
            else if (originalSelectedPageIndex != args.PageIndex)
            {
                // Only indices from 0 to PageCount - 1 are accepted.
                if (args.PageIndex >= 0 && args.PageIndex < this.pages.Count)
                {
                    nextPageIndex = args.PageIndex;
                }
                else
                {
                    throw new System.Exception("Invalid page index specified.");
                }
            }

            return nextPageIndex;
        }

        private void BackButtonClick(object sender, System.EventArgs e)
        {
            System.EventHandler<WizardPageEventArgs> backButtonClickedHandler = this.BackButtonClicked;
            bool displayPreviousPage = true;
            // Takes the index that was current before the last Next. This is the default Back
            // target.
            int pageIndex = this.pagesVisited.Pop();

            if (backButtonClickedHandler != null)
            {
                int originalSelectedPageIndex = this.selectedPageIndex;
                WizardPage originalSelectedPage = this.pages[this.selectedPageIndex];
                WizardPageEventArgs args = new WizardPageEventArgs(originalSelectedPage, originalSelectedPageIndex);
                backButtonClickedHandler.Invoke(this, args);
                displayPreviousPage = !args.Cancel;

                // Handlers can redirect Back in the same way as Next. Back never pushes onto the
                // history.
                pageIndex = this.DetermineNextPage(pageIndex, originalSelectedPageIndex, originalSelectedPage, args);
            }

            if (displayPreviousPage)
            {
                this.OnBeforePageDisplayedBack(pageIndex);
                this.ShowPage(pageIndex);
            }
        }

        private void DisposeMain(bool disposing)
        {
            // Runs whether or not disposing is true, and disposes the fonts, every page still in
            // the list, and both images.
            this.headerFont.Dispose();
            this.headerTitleFont.Dispose();
            this.welcomeFont.Dispose();
            this.welcomeTitleFont.Dispose();

            foreach (WizardPage page in this.pages)
            {
                page.Dispose();
            }

            if (this.watermarkImage != null)
            {
                this.watermarkImage.Dispose();
            }

            this.DisposeSmallImage();
        }

        private void DisposeSmallImage()
        {
            if (this.smallImage != null)
            {
                this.smallImage.Dispose();
                this.smallImage = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components go first, then the fonts, pages and images, and finally the base
            // control.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            this.DisposeMain(disposing);

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardControl));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.helpButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.finishButton = new System.Windows.Forms.Button();
            this.nextButton = new System.Windows.Forms.Button();
            this.backButton = new System.Windows.Forms.Button();
            this.detailPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.buttonsPanel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.detailPanel, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // buttonsPanel
            // 
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.Controls.Add(this.helpButton);
            this.buttonsPanel.Controls.Add(this.cancelButton);
            this.buttonsPanel.Controls.Add(this.finishButton);
            this.buttonsPanel.Controls.Add(this.nextButton);
            this.buttonsPanel.Controls.Add(this.backButton);
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Name = "helpButton";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.HelpButtonClick);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // finishButton
            // 
            resources.ApplyResources(this.finishButton, "finishButton");
            this.finishButton.Name = "finishButton";
            this.finishButton.UseVisualStyleBackColor = true;
            this.finishButton.Click += new System.EventHandler(this.FinishButtonClick);
            // 
            // nextButton
            // 
            resources.ApplyResources(this.nextButton, "nextButton");
            this.nextButton.Name = "nextButton";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.NextButtonClick);
            // 
            // backButton
            // 
            resources.ApplyResources(this.backButton, "backButton");
            this.backButton.Name = "backButton";
            this.backButton.UseVisualStyleBackColor = true;
            this.backButton.Click += new System.EventHandler(this.BackButtonClick);
            // 
            // detailPanel
            // 
            resources.ApplyResources(this.detailPanel, "detailPanel");
            this.detailPanel.Name = "detailPanel";
            // 
            // WizardControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "WizardControl";
            this.Load += new System.EventHandler(this.WizardControlLoad);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.buttonsPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
