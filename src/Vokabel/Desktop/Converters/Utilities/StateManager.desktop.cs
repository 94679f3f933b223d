using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace com.minera.Mvvm.Vokabel.Desktop.Converters.Utilities
{
    /// <summary>
    /// Used for storing the UI-state
    /// </summary>
    public class StateManager : DependencyObject
    {
        /// <summary>
        /// Register a dependency property with the specified property name.
        /// </summary>
        public static readonly DependencyProperty VisualStatePropertyProperty = DependencyProperty.RegisterAttached("VisualStateProperty",
           typeof(string), typeof(StateManager), new PropertyMetadata(null, OnPropertyChanged));

        public static string GetVisualStateProperty(DependencyObject obj)
        {
            return (string)obj.GetValue(VisualStatePropertyProperty);
        }

        public static void SetVisualStateProperty(DependencyObject obj, string value)
        {
            obj.SetValue(VisualStatePropertyProperty, value);
        }

        /// <summary>
        /// Second attached property with the same handler, so one element can follow two bindings
        /// at once. Whichever changes last decides the state it moves to.
        /// </summary>
        public static readonly DependencyProperty VisualState2PropertyProperty = DependencyProperty.RegisterAttached("VisualState2Property",
           typeof(string), typeof(StateManager), new PropertyMetadata(null, OnPropertyChanged));

        public static string GetVisualState2Property(DependencyObject obj)
        {
            return (string)obj.GetValue(VisualState2PropertyProperty);
        }

        public static void SetVisualState2Property(DependencyObject obj, string value)
        {
            obj.SetValue(VisualState2PropertyProperty, value);
        }

        /// <summary>
        /// Shared handler for both attached properties. The new string is taken as a visual state
        /// name on the element itself. Elements that are not a FrameworkElement are rejected with
        /// InvalidOperationException.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            string newValue = (string)e.NewValue;

            FrameworkElement element = s as FrameworkElement;

            if (!(s is FrameworkElement))
            {
                throw new InvalidOperationException("This attached property only supports types derived from Control.");
            }

            // Passing false switches state at once, without animated transitions. The bool result
            // is ignored, so a name that matches no state, or a null value passed as an empty
            // name, leaves the element unchanged.
            VisualStateManager.GoToElementState(element, newValue ?? String.Empty, false);
        }
    }
}
