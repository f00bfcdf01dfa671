/*
 * Widens a combo box's drop-down popup to fit its widest item. Item containers exist only once the
 * list is opened, so the method opens it through the UI Automation expand/collapse pattern. A
 * handler waits for both an open drop-down and generated containers, then measures every container
 * and sizes the popup. Finally it unhooks itself and closes the list again.
 */
using System;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using System.Windows;
using System.Windows.Automation.Provider;
using System.Windows.Controls.Primitives;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    public static class ComboBoxExtensionMethods
    {
        public static void SetWidthFromItems(this ComboBox comboBox)
        {
            var template = comboBox.Template;
            Popup popupPart = template.FindName("PART_Popup", comboBox) as Popup;
            var peer = new ComboBoxAutomationPeer(comboBox);
            var provider = peer.GetPattern(PatternInterface.ExpandCollapse) as IExpandCollapseProvider;
            // If the peer offers no expand/collapse pattern, the method does nothing.
            if (provider != null)
            {
                // Declared as null first so the lambda can refer to itself when unsubscribing from
                // both events.
                EventHandler eventHandler = null;
                eventHandler = new EventHandler((object d, EventArgs e) =>
                {
                    // Hooked to two events because either the opening or the container generation
                    // may finish last. The work runs only once both conditions hold.
                    if (comboBox.IsDropDownOpen)
                        if (comboBox.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                        {
                            double maxWidth = 0;
                            foreach (var item in comboBox.Items)
                            {
                                var comboBoxItem = comboBox.ItemContainerGenerator.ContainerFromItem(item) as ComboBoxItem;
                                // Measuring against infinite space yields each item's natural,
                                // unclipped width.
                                comboBoxItem?.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                                if (comboBoxItem?.DesiredSize.Width > maxWidth)
                                    maxWidth = comboBoxItem.DesiredSize.Width;
                            }
                            if (popupPart != null)
                                popupPart.Width = maxWidth + 19 + 10;

                            comboBox.ItemContainerGenerator.StatusChanged -= eventHandler;
                            comboBox.DropDownOpened -= eventHandler;

                            provider.Collapse();
                        }
                });
                comboBox.ItemContainerGenerator.StatusChanged += eventHandler;
                comboBox.DropDownOpened += eventHandler;
                provider.Expand();
            }

        }
    }
}
