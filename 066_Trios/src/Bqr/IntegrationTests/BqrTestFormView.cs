/*
 * A test host form: a combo box lists integration tests, and choosing one replaces the content
 * panel with a newly created user control for that test. Each combo item pairs a display name with
 * a factory delegate, so a control is built only when its test is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Trios.Bqr.IntegrationTests
{
    public partial class BqrTestFormView : Form
	{
	    public BqrTestFormView()
	    {
	        InitializeComponent();
            cmbIntegrationTests.Items.AddRange(CreateIntegrationTestList());
	        // Setting the index raises SelectedIndexChanged, which loads the first test's control
	        // at startup; with an empty list this assignment would throw.
	        cmbIntegrationTests.SelectedIndex = 0;
	    }

        private IntegrationTestComboItem[] CreateIntegrationTestList()
        {
            var list = new List<IntegrationTestComboItem>();
            list.Add(new IntegrationTestComboItem("Guaranteed Delivery Delivery Integration Test", () => new GuaranteedDelivery.GuaranteedDeliveryProtocolIntegrationTestUserControl() ));

            return list.ToArray();
        }

		private void cmbIntegrationTests_SelectedIndexChanged(object sender, EventArgs e)
		{
		    try
		    {
		        // Each old control is removed before it is disposed, so the panel never holds a
		        // disposed child.
		        while (pnlContent.Controls.Count > 0)
		        {
		            var control = pnlContent.Controls[0];
		            pnlContent.Controls.RemoveAt(0);
		            control.Dispose();
		        }

		        var item = (IntegrationTestComboItem) cmbIntegrationTests.SelectedItem;
		        // A new instance is created on every selection, so no state carries over from a
		        // previous visit.
		        pnlContent.Controls.Add(item.CreateUserControl());
		    }
		    catch (Exception ex)
		    {
		        DcrTestHelper.ShowError(this, ex);
		    }
		}

        class IntegrationTestComboItem
        {
            private readonly string _name;
            private readonly Func<UserControl> _createUserControl;

            public IntegrationTestComboItem(string name, Func<UserControl> createUserControl)
            {
                _name = name;
                _createUserControl = createUserControl;
            }

            /// <summary>
            /// Supplies the text the combo box displays for this item.
            /// </summary>
            public override string ToString()
            {
                return _name;
            }

            public UserControl CreateUserControl() => _createUserControl();
        }
    }
}
