using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.MercuryCommonViews.Controls
{
    /// <summary>
    /// Interaction logic for FormViewSegmentEditor.xaml
    /// </summary>
    public partial class FormViewSegmentEditor : View<ITest>
    {
        private FormViewModel subscribedVM;

        public FormViewSegmentEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The control is not 'fully' loaded till after OnLoaded and there must be a simplier way to do this
        /// but I haven't found it!
        /// </summary>
        /// <param name="sender">
        /// The View having been Loaded, get the view model and look for the enabled property.
        /// </param>
        /// <param name="e">
        /// The routed event arguments.
        /// </param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Handlers are attached only when the DataContext is a FormViewModel at load time;
            // any earlier subscription is detached first, so repeated Loaded events do not add
            // duplicates.
            DetachHandlers();
            if (DataContext is FormViewModel myVM)
            {
                myVM.Model.CurrentTestTypeChanged += Model_CurrentTestTypeChanged;
                myVM.PropertyChanged += ViewModel_PropertyChanged;
                subscribedVM = myVM;
            }
        }

        private void DetachHandlers()
        {
            if (subscribedVM != null)
            {
                subscribedVM.Model.CurrentTestTypeChanged -= Model_CurrentTestTypeChanged;
                subscribedVM.PropertyChanged -= ViewModel_PropertyChanged;
                subscribedVM = null;
            }
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(FormViewModel.IsEnabled))
            {
                // PropertyChanged may arrive off the UI thread, so the child controls are updated
                // through the dispatcher; the DataContext is checked again because it may have
                // changed by the time this runs.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (DataContext is FormViewModel myVM)
                    {
                        prepCustomSegment.IsEnabled = myVM.IsEnabled;
                        prepMethodRegion2.IsEnabled = myVM.IsEnabled;
                        CustomSegment.IsEnabled = myVM.IsEnabled;
                    }
                }));
            }
        }

        private void Model_CurrentTestTypeChanged(object sender, EventArgs e)
        {
            // AB#11700: CurrentTestTypeChanged gets raised on the thread that raised the event, but the 
            // call to SetBinding below will have a null context if we don't make sure the set is happening on the 
            // UIDispatcher thread. Sequence is some changes happen, then CurrentTestTypeChanged gets sent,
            // we allocate the UI components, the TemplateSelector.SelectTemplate is called
            // with the context it expects, and at the end of that function it returns an object
            // that has a DataTemplate that needs DataBinding, which of course is on the UI thread.
            // So capture the binding expression in the UI thread, and restore it after dispatching
            // back to the UIthread. Easiest thing to do would have been to listen for the HWND to change,
            // but that doesn't happen before we hit the null context but after it's a null or bad context.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Clearing and re-binding Content forces the template selector to run again with a
                // valid data context on the UI thread.
                cc.ClearValue(ContentControl.ContentProperty);
                cc.SetBinding(ContentControl.ContentProperty, "Model.Current");
                // The existing selector binding is captured before clearing so it can be restored
                // unchanged; if there was no binding, the selector stays cleared.
                var tmp = cc.GetBindingExpression(ContentControl.ContentTemplateSelectorProperty);
                cc.ClearValue(ContentControl.ContentTemplateSelectorProperty);
                if (tmp != null)
                {
                    cc.SetBinding(ContentControl.ContentTemplateSelectorProperty, tmp.ParentBinding);
                }
            }));
        }

        // When going from selecting the selection text into another tab, the combo box will echo's itself on the
        // segmentcontrol.selectionchanged, ignore the echo so not to blow away the selected template.
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A ComboBox SelectionChanged bubbles up to the TabControl; returning early keeps that
            // echo from resetting the template selectors.
            if (e.OriginalSource is ComboBox)
            {
                return;
            }
            // Each selector binding is removed and reapplied so the new tab re-evaluates its
            // template; controls without a binding are just cleared.
            var tmp = cc.GetBindingExpression(ContentControl.ContentTemplateSelectorProperty);
            cc.ClearValue(ContentControl.ContentTemplateSelectorProperty);
            if (tmp != null)
            {
                cc.SetBinding(ContentControl.ContentTemplateSelectorProperty, tmp.ParentBinding);
            }

            // The same reset is applied to prepCustomSegment and CustomSegment but not to
            // prepMethodRegion2, MethodSegment or BuoyancyMethodSegment.
            var tmp1 = prepCustomSegment.GetBindingExpression(ContentControl.ContentTemplateSelectorProperty);
            prepCustomSegment.ClearValue(ContentControl.ContentTemplateSelectorProperty);
            if (tmp1 != null)
            {
                prepCustomSegment.SetBinding(ContentControl.ContentTemplateSelectorProperty, tmp1.ParentBinding);
            }
            var tmp2 = CustomSegment.GetBindingExpression(ContentControl.ContentTemplateSelectorProperty);
            CustomSegment.ClearValue(ContentControl.ContentTemplateSelectorProperty);
            if (tmp2 != null)
            {
                CustomSegment.SetBinding(ContentControl.ContentTemplateSelectorProperty, tmp2.ParentBinding);
            }
        }
    }
}
