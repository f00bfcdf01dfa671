/*
 * Hosts a Windows Forms DateTimePicker inside WPF so a time of day can be edited with a spin
 * control and bound as a dependency property. The constructor installs the picker as the hosted
 * child, sizes the host to its height, then configures it. Values flow both ways: the picker's
 * ValueChanged writes into ValueProperty, and that property's change callback pushes the value
 * back into the picker.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Windows.Forms.Integration;
using System.Windows.Forms;

namespace CalroVex.MercuryCommonViews.Controls
{
    internal class TimePicker : WindowsFormsHost
    {
        public DateTimePicker DateTimePicker = new DateTimePicker();

        public TimePicker()
        {
            this.Child = DateTimePicker;
            this.Height = DateTimePicker.Height;

            InitProperties();
        }

        private void InitProperties()
        {
            DateTimePicker.Format = DateTimePickerFormat.Custom;
            // The current culture's short time pattern, combined with the up-down buttons, makes
            // the picker show and edit only the time, not the date.
            DateTimePicker.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
            DateTimePicker.ShowUpDown = true;
            DateTimePicker.ValueChanged += (sender, e) => SetValue(TimePicker.ValueProperty, DateTimePicker.Value);
        }

        // The time value shown in the hosted date time picker
        public DateTime Value
        {
            get
            {
                if (!(GetValue(ValueProperty) is DateTime))
                {
                    return new DateTime();
                }

                else
                {
                    return (DateTime)GetValue(ValueProperty);
                }
            }

            set
            {
                SetValue(ValueProperty, value);
            }
        }

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value",
                typeof(DateTime),
                typeof(TimePicker),
                new FrameworkPropertyMetadata(DateTime.Now,
                    (d, e) =>
                    {
                        if (d is TimePicker && (d as TimePicker).DateTimePicker != null)
                        {
                            var dateTimePicker = (d as TimePicker).DateTimePicker;
                            var value = (d.GetValue(e.Property) is DateTime ? (DateTime)(d.GetValue(e.Property)) : new DateTime());
                            // Values below MinDate are clamped to it, because a default DateTime
                            // lies below the picker's minimum and assigning it would throw.
                            dateTimePicker.Value = value < dateTimePicker.MinDate ? dateTimePicker.MinDate : value;
                        }
                    }));
    }
}
