/*
 * Wraps a caller-supplied panel and a row of OK, Cancel and Help buttons from an inner
 * OkCancelHelpButtonControl in one user control. Each dependency property has a change callback
 * that pushes the new value into a named element of the XAML. The content panel goes into
 * contentControl and the button text into okButton. Extra button-row content goes into the button
 * control's own contentControl, and the cancel flag into its ShowCancelButton. The callbacks reach
 * those elements, so values can only be applied once InitializeComponent has built them.
 */
using System.Windows;
using System.Windows.Controls;

namespace torneTec.SystemDesk.DialogFoundationWPF.Controls
{
    /// <summary>
    /// Interaction logic for BaseViewControl.xaml
    /// </summary>
    public partial class BaseViewControl : UserControl
    {
        /// <summary>
        /// Typed Panel, so SetValue rejects any value that is neither a Panel nor null;
        /// ContentChanged places the panel in the inner contentControl.
        /// </summary>
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            "Content", typeof(Panel), typeof(BaseViewControl), new PropertyMetadata(null, ContentChanged));

        public static readonly DependencyProperty OkButtonTextProperty =
            DependencyProperty.RegisterAttached("OkButtonText", typeof(string), typeof(BaseViewControl),
                                                new PropertyMetadata(OkButtonTextChanged));

        public static readonly DependencyProperty OkCancelHelpButtonContentProperty = DependencyProperty.Register(
            "OkCancelHelpButtonContent", typeof(Panel), typeof(BaseViewControl),
            new PropertyMetadata(null, OkCancelHelpButtonContentChanged));

        public static readonly DependencyProperty ShowCancelButtonProperty =
            DependencyProperty.RegisterAttached("ShowCancelButton", typeof(bool), typeof(BaseViewControl),
                                                new PropertyMetadata(ShowCancelButtonChanged));

        public BaseViewControl()
        {
            InitializeComponent();
            // Must follow InitializeComponent because ShowCancelButtonChanged writes to
            // okCancelHelpButtonControl. True differs from the bool default false, so the callback
            // fires and passes true on to the button control.
            SetValue(ShowCancelButtonProperty, true);
        }

        public Panel Content
        {
            get { return (Panel)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public OkCancelHelpButtonControl OkCancelHelpButtonControl
        {
            get { return okCancelHelpButtonControl; }
        }

        public string OkButtonText
        {
            get { return (string)GetValue(OkButtonTextProperty); }
            set { SetValue(OkButtonTextProperty, value); }
        }

        public Panel OkCancelHelpButtonContent
        {
            get { return (Panel)GetValue(OkCancelHelpButtonContentProperty); }
            set { SetValue(OkCancelHelpButtonContentProperty, value); }
        }

        public bool ShowCancelButton
        {
            get { return (bool)GetValue(ShowCancelButtonProperty); }
            set { SetValue(ShowCancelButtonProperty, value); }
        }

        static void ContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BaseViewControl)d).contentControl.Content = (Panel)e.NewValue;
        }

        static void ShowCancelButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = (BaseViewControl)d;

            if(e.NewValue is bool)
                sender.okCancelHelpButtonControl.ShowCancelButton = (bool)e.NewValue;
        }

        /// <summary>
        /// Detaches contentControl from contentGrid before returning it, since a WPF element can
        /// have only one parent; the caller can then place it elsewhere, and this control no longer
        /// shows it.
        /// </summary>
        public Control GetAndReleaseContentControl()
        {
            contentGrid.Children.Remove(contentControl);

            return contentControl;
        }

        static void OkButtonTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = (BaseViewControl)d;

            // The text becomes the button's Content as it is, so a null text leaves the button
            // without a caption.
            sender.okCancelHelpButtonControl.okButton.Content = e.NewValue;
        }

        static void OkCancelHelpButtonContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BaseViewControl)d).okCancelHelpButtonControl.contentControl.Content = (Panel)e.NewValue;
        }
    }
}
