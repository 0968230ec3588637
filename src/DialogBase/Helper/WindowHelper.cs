/*
 * Turns the caption buttons of WPF windows on and off by reading the Win32 window style with
 * GetWindowLong, changing one bit and writing the word back with SetWindowLong. Three attached
 * bool properties (HideCloseButton, HideMaxButton and HideMinButton) drive this from XAML or code.
 * Their change callbacks edit the style at once if the window has loaded, or hook a one-shot
 * Loaded handler if it has not. Each callback records what it did in a matching read-only IsHidden
 * attached property. The public Enable, Disable and Toggle methods edit the same style bits
 * directly through PInvokeHelper and leave those flags untouched.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.DialogFoundationWPF.DialogBase.Helper
{
    public static class WindowHelper
    {
        /// <summary>
        /// Index passed to GetWindowLong and SetWindowLong that selects the window's style word
        /// rather than another per-window value.
        /// </summary>
        private const int GWL_STYLE = -16;

        /// <summary>
        /// Style bits tested and flipped below; each method changes exactly one of them and writes
        /// every other bit back as it was read.
        /// </summary>
        private const int WS_MAXIMIZEBOX = 0x00010000;
        private const int WS_MINIMIZEBOX = 0x00020000;
        private const int WS_SYSMENU = 0x00080000;

        /// <summary>
        /// SetLastError lets a failed read be inspected through Marshal.GetLastWin32Error; the int
        /// return holds the 32-bit style word, which is all this class edits.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
        private static extern int GetWindowLong(nint hWnd, int nIndex);

        /// <summary>
        /// Writes the whole style word, so every caller passes the value it just read with a single
        /// bit changed, never a freshly built value.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong(nint hWnd, int nIndex, int dwNewLong);

        #region HideCloseButton Dependency Object

        private static readonly Type OwnerType = typeof(WindowHelper);
        /// <summary>
        /// Attached bool, default false; only an actual change of value reaches
        /// HideCloseButtonChangedCallback, and that callback ignores targets that are not a Window.
        /// </summary>
        public static readonly DependencyProperty HideCloseButtonProperty =
            DependencyProperty.RegisterAttached(
            "HideCloseButton",
            typeof(bool),
            OwnerType,
            new FrameworkPropertyMetadata(false, new PropertyChangedCallback(HideCloseButtonChangedCallback))
        );

        /// <summary>
        /// The accessors take Window, so code going through them can only target windows, even
        /// though the registered property itself accepts any DependencyObject.
        /// </summary>
        [System.Windows.AttachedPropertyBrowsableForType(typeof(System.Windows.Window))]
        public static bool GetHideCloseButton(System.Windows.Window obj)
        {
            return (bool)obj.GetValue(HideCloseButtonProperty);
        }

        [System.Windows.AttachedPropertyBrowsableForType(typeof(System.Windows.Window))]
        public static void SetHideCloseButton(System.Windows.Window obj, bool value)
        {
            obj.SetValue(HideCloseButtonProperty, value);
        }

        /// <summary>
        /// Reconciles the requested value with IsHiddenCloseButton. Hiding before Loaded only
        /// schedules the work, because without a native handle the style cannot be read yet.
        /// Showing before Loaded just drops that scheduled hide, since the style was never changed.
        /// The flag is updated in both cases so the next change takes the opposite branch.
        /// </summary>
        private static void HideCloseButtonChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is Window w))
            {
                return;
            }

            var hideCloseButton = (bool)e.NewValue;

            // The flag check means a repeated request in the same direction leaves both the style
            // and the Loaded subscriptions as they are.
            if (hideCloseButton && GetIsHiddenCloseButton(w) == false)
            {
                if (w.IsLoaded == false)
                {
                    w.Loaded += HideWhenLoadedDelegate;
                }
                else
                {
                    HideCloseButton(w);
                }
                SetIsHiddenCloseButton(w, true);
            }
            else if (!hideCloseButton && GetIsHiddenCloseButton(w) == true)
            {
                if (w.IsLoaded == false)
                {
                    w.Loaded -= HideWhenLoadedDelegate;
                }
                else
                {
                    ShowCloseButton(w);
                }
                SetIsHiddenCloseButton(w, false);
            }
        }

        /// <summary>
        /// Clears WS_SYSMENU; Win32 draws the caption's close button only for windows that have
        /// this style, so the button disappears with the window menu.
        /// </summary>
        private static void HideCloseButton(Window w)
        {
            var wndHelper = new WindowInteropHelper(w);

            var style = GetWindowLong(wndHelper.Handle, GWL_STYLE);

            // Example: a style read as 0x00CF0000 is written back as 0x00C70000, because only the
            // 0x00080000 bit is masked out.
            SetWindowLong(wndHelper.Handle, GWL_STYLE, style & ~WS_SYSMENU);
        }

        private static void ShowCloseButton(Window w)
        {
            var wndHelper = new WindowInteropHelper(w);

            var style = GetWindowLong(wndHelper.Handle, GWL_STYLE);

            // OR sets the bit whether or not it was already present, so a second call writes the
            // same style again.
            SetWindowLong(wndHelper.Handle, GWL_STYLE, style | WS_SYSMENU);
        }

        /// <summary>
        /// Kept in a static readonly field so += and -= use the same delegate instance; a new
        /// lambda would not match and could not be removed. The handler removes itself after
        /// running, so it acts on one Loaded only.
        /// </summary>
        private static readonly RoutedEventHandler HideWhenLoadedDelegate = (sender, args) =>
        {
            if (sender is Window)
            {
                var w = (Window)sender;

                HideCloseButton(w);

                w.Loaded -= HideWhenLoadedDelegate;
            }
        };

        private static readonly RoutedEventHandler ShowWhenLoadedDelegate = (sender, args) =>
        {
            if (sender is Window)
            {
                var w = (Window)sender;

                ShowCloseButton(w);

                w.Loaded -= ShowWhenLoadedDelegate;
            }
        };

        /// <summary>
        /// Read-only attached flag meaning the close button is hidden or its hiding is scheduled;
        /// only this class holds the key, so outside code can read it but not set it.
        /// </summary>
        private static readonly DependencyPropertyKey IsHiddenCloseButtonKey =
            DependencyProperty.RegisterAttachedReadOnly(
            "IsHiddenCloseButton",
            typeof(bool),
            OwnerType,
            new FrameworkPropertyMetadata(false)
        );
        public static readonly DependencyProperty IsHiddenCloseButtonProperty = IsHiddenCloseButtonKey.DependencyProperty;

        [System.Windows.AttachedPropertyBrowsableForType(typeof(System.Windows.Window))]
        public static bool GetIsHiddenCloseButton(System.Windows.Window obj)
        {
            return (bool)obj.GetValue(IsHiddenCloseButtonProperty);
        }

        private static void SetIsHiddenCloseButton(System.Windows.Window obj, bool value)
        {
            obj.SetValue(IsHiddenCloseButtonKey, value);
        }

        #endregion

        #region HideMaxButton Dependency Object

        /// <summary>
        /// Same pattern as HideCloseButton, acting on the WS_MAXIMIZEBOX bit instead of WS_SYSMENU.
        /// </summary>
        public static readonly DependencyProperty HideMaxButtonProperty =
            DependencyProperty.RegisterAttached(
            "HideMaxButton",
            typeof(bool),
            OwnerType,
            new FrameworkPropertyMetadata(false, new PropertyChangedCallback(HideMaxButtonChangedCallback))
        );

        [System.Windows.AttachedPropertyBrowsableForType(typeof(System.Windows.Window))]
        public static bool GetHideMaxButton(System.Windows.Window obj)
        {
            return (bool)obj.GetValue(HideMaxButtonProperty);
        }

        [System.Windows.AttachedPropertyBrowsableForType(typeof(System.Windows.Window))]
        public static void SetHideMaxButton(System.Windows.Window obj, bool value)
        {
            obj.SetValue(HideMaxButtonProperty, value);
        }

        /// <summary>
        /// Same decision table as the close-button callback: hide now or on Loaded, restore now or
        /// drop the pending hide, then record the new state in IsHiddenMaxButton.
        /// </summary>
        private static void HideMaxButtonChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is Window w))
            {
                return;
            }

            var hideMaxButton = (bool)e.NewValue;

            if (hideMaxButton && GetIsHiddenMaxButton(w) == false)
            {
                if (w.IsLoaded == false)
                {
                    w.Loaded += HideMaxWhenLoadedDelegate;
                }
                else
                {
                    HideMaxButton(w);
                }
                SetIsHiddenMaxButton(w, true);
            }
            else if (!hideMaxButton && GetIsHiddenMaxButton(w) == true)
            {
                if (w.IsLoaded == false)
                {
                    w.Loaded -= HideMaxWhenLoadedDelegate;
                }
                else
                {
                    ShowMaxButton(w);
                }
                SetIsHiddenMaxButton(w, false);
            }
        }

        private static void HideMaxButton(Window w)
        {
            var wndHelper = new WindowInteropHelper(w);

            var style = GetWindowLong(wndHelper.Handle, GWL_STYLE);

            // Example: a style of 0x00030000 (both box bits set) becomes 0x00020000, leaving the
            // minimize bit as it was.
            SetWindowLong(wndHelper.Handle, GWL_STYLE, style & ~WS_MAXIMIZEBOX);
        }

        private static void ShowMaxButton(Window w)
        {
            var wndHelper = new WindowInteropHelper(w);

            var style = GetWindowLong(wndHelper.Handle, GWL_STYLE);

            SetWindowLong(wndHelper.Handle, GWL_STYLE, style | WS_MAXIMIZEBOX);
        }

        /// <summary>
        /// One-shot handler kept in a static field so the callback can unsubscribe the very
        /// instance it subscribed.
        /// </summary>
        private static readonly RoutedEventHandler HideMaxWhenLoadedDelegate = (sender, args) =>
        {
            if (sender is Window)
            {
                var w = (Window)sender;

                HideMaxButton(w);

                w.Loaded -= HideMaxWhenLoadedDelegate;
            }
        };

        private static readonly RoutedEventHandler ShowMaxWhenLoadedDelegate = (sender, args) =>
        {
            if (sender is Window)
            {
                var w = (Window)sender;

                ShowMaxButton(w);

                w.Loaded -= ShowMaxWhenLoadedDelegate;
            }
        };

        /// <summary>
        /// Records that the maximize button is hidden or its hiding is scheduled; it is settable
        /// only inside this class.
        /// </summary>
        private static readonly DependencyPropertyKey IsHiddenMaxButtonKey =
            DependencyProperty.RegisterAttachedReadOnly(
            "IsHiddenMaxButton",
            typeof(bool),
            OwnerType,
            new FrameworkPropertyMetadata(false)
        );

        public static readonly DependencyProperty IsHiddenMaxButtonProperty = IsHiddenMaxButtonKey.DependencyProperty;

        [System.Windows.AttachedPropertyBrowsableForType(typeof(System.Windows.Window))]
        public static bool GetIsHiddenMaxButton(System.Windows.Window obj)
        {
            return (bool)obj.GetValue(IsHiddenMaxButtonProperty);
        }

        private static void SetIsHiddenMaxButton(System.Windows.Window obj, bool value)
        {
            obj.SetValue(IsHiddenMaxButtonKey, value);
        }

        #endregion

        #region HideMinButton Dependency Object

        /// <summary>
        /// Same pattern as HideCloseButton, acting on the WS_MINIMIZEBOX bit.
        /// </summary>
        public static readonly DependencyProperty HideMinButtonProperty =
            DependencyProperty.RegisterAttached(
            "HideMinButton",
            typeof(bool),
            OwnerType,
            new FrameworkPropertyMetadata(false, new PropertyChangedCallback(HideMinButtonChangedCallback))
        );

        [System.Windows.AttachedPropertyBrowsableForType(typeof(System.Windows.Window))]
        public static bool GetHideMinButton(System.Windows.Window obj)
        {
            return (bool)obj.GetValue(HideMinButtonProperty);
        }

        [System.Windows.AttachedPropertyBrowsableForType(typeof(System.Windows.Window))]
        public static void SetHideMinButton(System.Windows.Window obj, bool value)
        {
            obj.SetValue(HideMinButtonProperty, value);
        }

        /// <summary>
        /// Mirrors the other two callbacks, tracking its state in IsHiddenMinButton.
        /// </summary>
        private static void HideMinButtonChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is Window w))
            {
                return;
            }

            var hideMinButton = (bool)e.NewValue;

            if (hideMinButton && GetIsHiddenMinButton(w) == false)
            {
                if (w.IsLoaded == false)
                {
                    w.Loaded += HideMinWhenLoadedDelegate;
                }
                else
                {
                    HideMinButton(w);
                }
                SetIsHiddenMinButton(w, true);
            }
            else if (!hideMinButton && GetIsHiddenMinButton(w) == true)
            {
                if (w.IsLoaded == false)
                {
                    w.Loaded -= HideMinWhenLoadedDelegate;
                }
                else
                {
                    ShowMinButton(w);
                }
                SetIsHiddenMinButton(w, false);
            }
        }

        private static void HideMinButton(Window w)
        {
            var wndHelper = new WindowInteropHelper(w);

            var style = GetWindowLong(wndHelper.Handle, GWL_STYLE);

            // Example: a style of 0x00030000 becomes 0x00010000, so the maximize bit survives.
            SetWindowLong(wndHelper.Handle, GWL_STYLE, style & ~WS_MINIMIZEBOX);
        }

        private static void ShowMinButton(Window w)
        {
            var wndHelper = new WindowInteropHelper(w);

            var style = GetWindowLong(wndHelper.Handle, GWL_STYLE);

            SetWindowLong(wndHelper.Handle, GWL_STYLE, style | WS_MINIMIZEBOX);
        }

        /// <summary>
        /// One-shot handler that removes itself after applying the hide on the first Loaded.
        /// </summary>
        private static readonly RoutedEventHandler HideMinWhenLoadedDelegate = (sender, args) =>
        {
            if (sender is Window)
            {
                var w = (Window)sender;

                HideMinButton(w);

                w.Loaded -= HideMinWhenLoadedDelegate;
            }
        };

        private static readonly RoutedEventHandler ShowMinWhenLoadedDelegate = (sender, args) =>
        {
            if (sender is Window)
            {
                var w = (Window)sender;

                ShowMinButton(w);

                w.Loaded -= ShowMinWhenLoadedDelegate;
            }
        };

        /// <summary>
        /// Records that the minimize button is hidden or its hiding is scheduled.
        /// </summary>
        private static readonly DependencyPropertyKey IsHiddenMinButtonKey =
            DependencyProperty.RegisterAttachedReadOnly(
            "IsHiddenMinButton",
            typeof(bool),
            OwnerType,
            new FrameworkPropertyMetadata(false)
        );

        public static readonly DependencyProperty IsHiddenMinButtonProperty = IsHiddenMinButtonKey.DependencyProperty;

        [System.Windows.AttachedPropertyBrowsableForType(typeof(System.Windows.Window))]
        public static bool GetIsHiddenMinButton(System.Windows.Window obj)
        {
            return (bool)obj.GetValue(IsHiddenMinButtonProperty);
        }

        private static void SetIsHiddenMinButton(System.Windows.Window obj, bool value)
        {
            obj.SetValue(IsHiddenMinButtonKey, value);
        }

        #endregion

        #region Custom Helper Methods
        /// <summary>
        /// Reads the handle at call time with no deferral to Loaded, so the window needs its native
        /// handle already; IsHiddenMaxButton is not updated.
        /// </summary>
        public static void DisableMaximize(Window window)
        {
            // Locking on the window object serializes these helper methods when they are called
            // for the same window; the attached-property path takes no lock.
            lock(window)
            { 
                IntPtr handle = new WindowInteropHelper(window).Handle;

                // The result is cast to int before masking, so only the low 32 bits of the style
                // are written back.
                int value = (int) PInvokeHelper.GetWindowLongPtr(handle, GWL_STYLE);

                PInvokeHelper.SetWindowLong(handle, GWL_STYLE, value & ~WS_MAXIMIZEBOX);
            }
        }

        /// <summary>
        /// Same as DisableMaximize, clearing WS_MINIMIZEBOX.
        /// </summary>
        public static void DisableMinimize(Window window)
        {
            lock (window)
            {
                IntPtr handle = new WindowInteropHelper(window).Handle;

                int value = (int)PInvokeHelper.GetWindowLongPtr(handle, GWL_STYLE);

                PInvokeHelper.SetWindowLong(handle, GWL_STYLE, value & ~WS_MINIMIZEBOX);
            }
        }

        /// <summary>
        /// Sets WS_MAXIMIZEBOX without consulting or changing IsHiddenMaxButton.
        /// </summary>
        public static void EnableMaximize(Window window)
        {
            lock (window)
            {
                IntPtr handle = new WindowInteropHelper(window).Handle;

                int value = (int)PInvokeHelper.GetWindowLongPtr(handle, GWL_STYLE);

                PInvokeHelper.SetWindowLong(handle, GWL_STYLE, value | WS_MAXIMIZEBOX);
            }
        }

        /// <summary>
        /// Sets WS_MINIMIZEBOX without consulting or changing IsHiddenMinButton.
        /// </summary>
        public static void EnableMinimize(Window window)
        {
            lock (window)
            {
                IntPtr handle = new WindowInteropHelper(window).Handle;

                int value = (int) PInvokeHelper.GetWindowLongPtr(handle, GWL_STYLE);

                PInvokeHelper.SetWindowLong(handle, GWL_STYLE, value | WS_MINIMIZEBOX);
            }
        }

        /// <summary>
        /// Flips WS_MAXIMIZEBOX: it is cleared if set and set if clear.
        /// </summary>
        public static void ToggleMaximize(Window window)
        {
            lock (window)
            {
                IntPtr handle = new WindowInteropHelper(window).Handle;

                int value = (int) PInvokeHelper.GetWindowLongPtr(handle, GWL_STYLE);

                // (value | bit) == value holds only when the bit is already set. With 0x00030000
                // the test passes and the bit is cleared, giving 0x00020000. With 0x00020000 the
                // OR gives 0x00030000, which differs from the value, so the else branch sets the
                // bit.
                if ((value | WS_MAXIMIZEBOX) == value)
                {
                    PInvokeHelper.SetWindowLong(handle, GWL_STYLE, value & ~WS_MAXIMIZEBOX);
                }
                else
                {
                    PInvokeHelper.SetWindowLong(handle, GWL_STYLE, value | WS_MAXIMIZEBOX);
                }
            }
        }

        /// <summary>
        /// Flips WS_MINIMIZEBOX in the same way as ToggleMaximize.
        /// </summary>
        public static void ToggleMinimize(Window window)
        {
            lock (window)
            {
                IntPtr handle = new WindowInteropHelper(window).Handle;

                int value = (int) PInvokeHelper.GetWindowLongPtr(handle, GWL_STYLE);

                // Example: 0x00030000 has the bit, so it is cleared to 0x00010000; 0x00010000
                // lacks it, so it becomes 0x00030000.
                if ((value | WS_MINIMIZEBOX) == value)
                {
                    PInvokeHelper.SetWindowLong(handle, GWL_STYLE, value & ~WS_MINIMIZEBOX);
                }
                else
                {
                    PInvokeHelper.SetWindowLong(handle, GWL_STYLE, value | WS_MINIMIZEBOX);
                } 
            }
        }
        #endregion
    }
}
