/*
 * Frames a caller-supplied panel with OK, Cancel and Help buttons, and forwards each dependency
 * property to those named elements through its change callback. IsEnabled sets all three buttons
 * at once, while each per-button flag sets one button. A button's state is therefore whatever the
 * last callback that touched it wrote. ShowCancelButton collapses or shows Cancel, OkButtonText
 * replaces the OK caption, and Content places the panel in the content host.
 */
using System.Windows;
using System.Windows.Controls;

namespace torneTec.SystemDesk.DialogFoundationWPF.Controls
{
    /// <summary>
    /// Interaction logic for OkCancelHelpButtonControl.xaml
    /// </summary>
    public partial class OkCancelHelpButtonControl : UserControl
    {
        /// <summary>
        /// Switches all three buttons without changing the three per-button properties, so after it
        /// runs those properties can disagree with the buttons.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", typeof(bool),
                                                                                                        typeof(OkCancelHelpButtonControl), new PropertyMetadata(new PropertyChangedCallback(IsEnabledChanged)));

        /// <summary>
        /// A callback runs only when the value changes. After IsEnabled is set to false, setting
        /// this to true enables OK again only if it was false before, because setting true over
        /// true raises nothing.
        /// </summary>
        public static readonly DependencyProperty IsEnabledOkButtonProperty = DependencyProperty.RegisterAttached("IsEnabledOkButton", typeof(bool),
                                                                                                        typeof(OkCancelHelpButtonControl), new PropertyMetadata(new PropertyChangedCallback(IsEnabledOkButtonChanged)));
        public static readonly DependencyProperty IsEnabledCancelButtonProperty = DependencyProperty.RegisterAttached("IsEnabledCancelButton", typeof(bool),
                                                                                                        typeof(OkCancelHelpButtonControl), new PropertyMetadata(new PropertyChangedCallback(IsEnabledCancelButtonChanged)));
        public static readonly DependencyProperty IsEnabledHelpButtonProperty = DependencyProperty.RegisterAttached("IsEnabledHelpButton", typeof(bool),
                                                                                                        typeof(OkCancelHelpButtonControl), new PropertyMetadata(new PropertyChangedCallback(IsEnabledHelpButtonChanged)));


        /// <summary>
        /// The default is null and the constructor does not set it, so the OK caption from markup
        /// stays until a string is assigned; the value goes straight into the button's Content.
        /// </summary>
        public static readonly DependencyProperty OkButtonTextProperty = DependencyProperty.RegisterAttached("OkButtonText", typeof(string),
                                                                                        typeof(OkCancelHelpButtonControl), new PropertyMetadata(new PropertyChangedCallback(OkButtonTextChanged)));

        public static readonly DependencyProperty ShowCancelButtonProperty = DependencyProperty.RegisterAttached("ShowCancelButton", typeof(bool),
                                                                                        typeof(OkCancelHelpButtonControl), new PropertyMetadata(new PropertyChangedCallback(ShowCancelButtonChanged)));


        /// <summary>
        /// Registered with Register rather than RegisterAttached and typed Panel, so only a panel
        /// can be placed in the host.
        /// </summary>
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(Panel),
                                                                                         typeof(OkCancelHelpButtonControl), new PropertyMetadata(new PropertyChangedCallback(ContentChanged)));

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        public bool IsEnabledOkButton
        {
            get { return (bool)GetValue(IsEnabledOkButtonProperty); }
            set { SetValue(IsEnabledOkButtonProperty, value); }
        }

        public bool IsEnabledCancelButton
        {
            get { return (bool)GetValue(IsEnabledCancelButtonProperty); }
            set { SetValue(IsEnabledCancelButtonProperty, value); }
        }

        public bool IsEnabledHelpButton
        {
            get { return (bool)GetValue(IsEnabledHelpButtonProperty); }
            set { SetValue(IsEnabledHelpButtonProperty, value); }
        }

        public string OkButtonText
        {
            get { return (string)GetValue(OkButtonTextProperty); }
            set { SetValue(OkButtonTextProperty, value); }
        }

        public bool ShowCancelButton
        {
            get { return (bool)GetValue(ShowCancelButtonProperty); }
            set { SetValue(ShowCancelButtonProperty, value); }
        }

        public Panel Content
        {
            get { return (Panel)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public OkCancelHelpButtonControl()
        {
            InitializeComponent();
            // Each bool default is false, so every set here is a change and fires its callback,
            // which leaves all three buttons enabled and Cancel visible. These sets come after
            // InitializeComponent because the callbacks use the named buttons. The per-button sets
            // after IsEnabled write the same true values, so their order has no effect here.
            SetValue(IsEnabledProperty, true);
            SetValue(IsEnabledOkButtonProperty, true);
            SetValue(IsEnabledCancelButtonProperty, true);
            SetValue(IsEnabledHelpButtonProperty, true);
            SetValue(ShowCancelButtonProperty, true);
        }

        private static void IsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var boxControl = (OkCancelHelpButtonControl)d;
            var isEnable = (bool)e.NewValue;
            boxControl.okButton.IsEnabled = isEnable;
            boxControl.cancelButton.IsEnabled = isEnable;
            boxControl.helpButton.IsEnabled = isEnable;
        }

        private static void IsEnabledOkButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var boxControl = (OkCancelHelpButtonControl)d;
            var isEnable = (bool)e.NewValue;
            boxControl.okButton.IsEnabled = isEnable;
        }

        private static void IsEnabledCancelButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var boxControl = (OkCancelHelpButtonControl)d;
            var isEnable = (bool)e.NewValue;
            boxControl.cancelButton.IsEnabled = isEnable;
        }

        private static void IsEnabledHelpButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var boxControl = (OkCancelHelpButtonControl)d;
            var isEnable = (bool)e.NewValue;
            boxControl.helpButton.IsEnabled = isEnable;
        }

        private static void OkButtonTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var boxControl = (OkCancelHelpButtonControl)d;
            boxControl.okButton.Content = e.NewValue;
        }

        private static void ContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var boxControl = (OkCancelHelpButtonControl)d;
            // A null panel empties the host.
            boxControl.contentControl.Content = (Panel)e.NewValue;
        }

        private static void ShowCancelButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (OkCancelHelpButtonControl)d;
            // True shows Cancel. False collapses it, so it takes no space in the layout rather
            // than leaving a gap as Hidden would.
            if (e.NewValue is bool)
            {
                if (((bool)e.NewValue) == false)
                    control.cancelButton.Visibility = Visibility.Collapsed;
                else
                    control.cancelButton.Visibility = Visibility.Visible;
            }
        }
    }
}
