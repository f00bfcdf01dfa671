/*
 * Code-behind for the tokens list. A press with a ClickCount of two or more runs the insert
 * button's command, passing the list's selected items.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.MercuryCommonViews.Views
{
    public partial class TokensView:View<ITokensViewModel>
    {
        public TokensView()
        {
            InitializeComponent();
        }

        private void UIElement_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount >= 2)
            {
                this.InsertButton.Command.Execute(this.ListboxView.SelectedItems);
            }

        }
    }

    
}
