/*
 * A base window for dialogs that binds its title, icon, size, position and minimum size to
 * properties of its DataContext view model when it is initialized. The size, position and
 * minimum-size bindings are two-way, so moving or resizing the window writes back to the view
 * model. Once loaded, it calls WindowHelper.DisableMaximize and DisableMinimize, and it keeps a
 * resize grip while staying out of the taskbar.
 */
using System;
using System.Windows;
using System.Windows.Data;

using torneTec.SystemDesk.DialogFoundationWPF.DialogBase.Helper;
using torneTec.SystemDesk.DialogFoundationWPF.WPFHelper;

namespace torneTec.SystemDesk.DialogFoundationWPF.DialogBase
{
    public class BaseView : Window
    {
        public BaseView()
            : base()
        {

        }


        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // These bindings have no source, so they resolve against the DataContext, and the view
            // model has to expose these property names.
            System.Windows.Data.Binding titleBinding = new System.Windows.Data.Binding("DialogTitle");
            SetBinding(Window.TitleProperty, titleBinding);

            // The icon is read through a nested path and passed through ImageConverter before it
            // reaches Window.Icon.
            System.Windows.Data.Binding iconBinding = new System.Windows.Data.Binding("Element.ActualWpfImage.Source");
            iconBinding.Converter = new ImageConverter();
            SetBinding(Window.IconProperty, iconBinding);

            System.Windows.Data.Binding widthBinding = new System.Windows.Data.Binding("DialogWidth");
            System.Windows.Data.Binding heightBinding = new System.Windows.Data.Binding("DialogHeight");
            widthBinding.Mode = System.Windows.Data.BindingMode.TwoWay;
            heightBinding.Mode = System.Windows.Data.BindingMode.TwoWay;
            // The PropertyChanged trigger writes each resize step back to DialogWidth and
            // DialogHeight immediately.
            widthBinding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            heightBinding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;

            SetBinding(Window.WidthProperty, widthBinding);
            SetBinding(Window.HeightProperty, heightBinding);

            Binding leftBinding = new Binding("DialogLeft");
            Binding topBinding = new Binding("DialogTop");
            leftBinding.Mode = System.Windows.Data.BindingMode.TwoWay;
            topBinding.Mode = System.Windows.Data.BindingMode.TwoWay;

            SetBinding(Window.LeftProperty, leftBinding);
            SetBinding(Window.TopProperty, topBinding);

            Binding minWidthBinding = new Binding("DialogMinWidth");
            Binding minHeightBinding = new Binding("DialogMinHeight");
            minWidthBinding.Mode = System.Windows.Data.BindingMode.TwoWay;
            minHeightBinding.Mode = System.Windows.Data.BindingMode.TwoWay;
			minWidthBinding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            minHeightBinding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;

            SetBinding(Window.MinWidthProperty, minWidthBinding);
            SetBinding(Window.MinHeightProperty, minHeightBinding);

            ResizeMode = System.Windows.ResizeMode.CanResizeWithGrip;
            ShowInTaskbar = false;

            // The handler is declared before it is assigned so the lambda can unsubscribe itself,
            // which makes it run only once.
            RoutedEventHandler loadedHandler = null;
            loadedHandler = (d, az) =>
            {
                WindowHelper.DisableMaximize(this);
                WindowHelper.DisableMinimize(this);
                this.Loaded -= loadedHandler;
            };

            // If Loaded has already been raised, a new subscription would never fire, so in that
            // case the handler runs immediately instead.
            if (IsLoaded == false)
            {
                Loaded += loadedHandler;
            }
            else
            {
                // window already loaded, execute loaded handler synchronously
                loadedHandler(null, null);
            }
        }
    }
}
