/*
 * Hosts controls in a group box as a single column of grid rows. Header and IsEnabled are
 * forwarded to the group box, so disabling this control disables everything inside it. GroupItems
 * starts as a private collection tied to this instance, and its Add places each added control in
 * the next row of the inner grid instead of storing it.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace torneTec.SystemDesk.DialogFoundationWPF.Controls
{
    /// <summary>
    /// Interaction logic for GroupBoxOneColumnControl.xaml
    /// </summary>
    public partial class GroupBoxOneColumnControl : UserControl
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.RegisterAttached("Header", typeof(string),
                                                                                                       typeof(GroupBoxOneColumnControl), new PropertyMetadata(new PropertyChangedCallback(OnHeaderChanged)));

        /// <summary>
        /// Has no change callback. Assigning a different list replaces the placing collection, and
        /// items added to that list reach no grid.
        /// </summary>
        public static readonly DependencyProperty GroupItemsProperty = DependencyProperty.RegisterAttached("GroupItems", typeof(IList),
                                                                                                      typeof(GroupBoxOneColumnControl));

        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", typeof(bool),
                                                                                                      typeof(GroupBoxOneColumnControl), new PropertyMetadata(new PropertyChangedCallback(IsEnabledChanged)));


        public GroupBoxOneColumnControl()
        {
            // This must run first, because the IsEnabled callback and the collection's Add both
            // use elements created here.
            InitializeComponent();
            GroupItems = new GroupItemCollection(this);
            // The bool default is false, so this fires IsEnabledChanged and enables the group box.
            SetValue(IsEnabledProperty, true);
        }

        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public IList GroupItems
        {
            get { return (IList)GetValue(GroupItemsProperty); }
            set { SetValue(GroupItemsProperty, value); }
        }

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        private static void OnHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var changedObject = (GroupBoxOneColumnControl)d;
            // A null header clears the group box header.
            changedObject.groupBoxItem.Header = e.NewValue;
        }

        private static void IsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var changedObject = (GroupBoxOneColumnControl)d;
            bool enabled = (bool)e.NewValue;
            changedObject.groupBoxItem.IsEnabled = enabled;
        }

        private class GroupItemCollection : ArrayList
        {
            /// <summary>
            /// Index of the next row, which is one more than the row of the last placed control. It
            /// is never reset, and base.Add is not called, so the ArrayList itself stays empty and
            /// only the grid holds the controls.
            /// </summary>
            private int itemCount;
            private GroupBoxOneColumnControl ParentControl { get; set; }

            public GroupItemCollection(GroupBoxOneColumnControl control)
            {
                this.ParentControl = control;
                this.itemCount = 0;
            }

            /// <summary>
            /// Each control goes into the next row of column 0. The return value is the new count
            /// rather than the index of the item. Non-control values are ignored. The grid gets an
            /// Auto-height row for each row index it does not have yet.
            /// </summary>
            public override int Add(object value)
            {
                var control = value as Control;
                if (control != null)
                {
                    // Rows the grid already has are reused. With one row defined in markup, the
                    // first item goes to row 0 with no new row, and the second item adds row 1.
                    if (ParentControl.gridTwoRowContent.RowDefinitions.Count <= itemCount)
                        ParentControl.gridTwoRowContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    ParentControl.gridTwoRowContent.Children.Add(control);
                    control.SetValue(Grid.RowProperty, itemCount);
                    control.SetValue(Grid.ColumnProperty, 0);
                    ++itemCount;
                }
                return itemCount;
            }
        }
    }
}
