/*
 * Hosts controls in a group box as two columns of grid rows, with Left items in grid column 0 and
 * Right items in grid column 2. Header and IsEnabled are forwarded to the group box. Each side is
 * a private collection with its own running count. Both sides share the one inner grid and its row
 * definitions, so a row created by either side is reused by the other.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace torneTec.SystemDesk.DialogFoundationWPF.Controls
{
    /// <summary>
    /// Interaction logic for GroupBoxTwoColumnControl.xaml
    /// </summary>
    public partial class GroupBoxTwoColumnControl : UserControl
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.RegisterAttached("Header", typeof(string),
                                                                                                       typeof(GroupBoxTwoColumnControl), new PropertyMetadata(new PropertyChangedCallback(OnHeaderChanged)));


        public static readonly DependencyProperty GroupItemsLeftProperty = DependencyProperty.RegisterAttached("GroupItemsLeft", typeof(IList),
                                                                                                      typeof(GroupBoxTwoColumnControl));

        public static readonly DependencyProperty GroupItemsRightProperty = DependencyProperty.RegisterAttached("GroupItemsRight", typeof(IList),
                                                                                                      typeof(GroupBoxTwoColumnControl));

        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", typeof(bool),
                                                                                                      typeof(GroupBoxTwoColumnControl), new PropertyMetadata(new PropertyChangedCallback(IsEnabledChanged)));


        public GroupBoxTwoColumnControl()
        {
            // This must run before the collections place items and before IsEnabled is set, since
            // both use named elements built here.
            InitializeComponent();
            // The column indexes are 0 and 2; this code places nothing in column 1.
            GroupItemsLeft = new GroupItemCollection(this, 0);
            GroupItemsRight = new GroupItemCollection(this, 2);
            // The bool default is false, so this fires the callback and enables the group box.
            SetValue(IsEnabledProperty, true);
        }

        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public IList GroupItemsLeft
        {
            get { return (IList)GetValue(GroupItemsLeftProperty); }
            set { SetValue(GroupItemsLeftProperty, value); }
        }

        public IList GroupItemsRight
        {
            get { return (IList)GetValue(GroupItemsRightProperty); }
            set { SetValue(GroupItemsRightProperty, value); }
        }

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        private static void OnHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var changedObject = (GroupBoxTwoColumnControl)d;
            // A null header clears the group box header.
            changedObject.groupBoxItem.Header = e.NewValue;
        }

        private static void IsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var changedObject = (GroupBoxTwoColumnControl)d;
            bool enabled = (bool)e.NewValue;
            changedObject.groupBoxItem.IsEnabled = enabled;
        }

        private class GroupItemCollection : ArrayList
        {
            /// <summary>
            /// Counts items for this side only; items added to the other side do not move it.
            /// </summary>
            private int itemCount;
            private int column;
            private GroupBoxTwoColumnControl ParentControl { get; set; }

            public GroupItemCollection(GroupBoxTwoColumnControl control, int column)
            {
                this.ParentControl = control;
                this.itemCount = 0;
                this.column = column;
            }

            /// <summary>
            /// The third Left item gets row 2 in column 0, whatever the Right side holds. The
            /// return value is the running count, and non-control values are skipped. The grid gets
            /// an Auto-height row for each row index it does not have yet.
            /// </summary>
            public override int Add(object value)
            {
                var control = value as Control;
                if (control != null)
                {
                    // Rows are shared between the sides. If Left has placed two items, the grid
                    // has rows 0 and 1, so the first Right item finds 2 > 0, adds no row and lands
                    // in row 0, column 2.
                    if (ParentControl.gridTwoRowContent.RowDefinitions.Count <= itemCount)
                        ParentControl.gridTwoRowContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    ParentControl.gridTwoRowContent.Children.Add(control);
                    control.SetValue(Grid.RowProperty, itemCount);
                    // The column is fixed when the collection is constructed.
                    control.SetValue(Grid.ColumnProperty, this.column);
                    ++itemCount;
                }
                return itemCount;
            }
        }
    }
}
