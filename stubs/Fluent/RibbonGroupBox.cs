// Stands in for the Fluent ribbon control library, which cannot be had here.
using System.Windows.Controls;
using System.Windows.Markup;

namespace Fluent
{
    /// <summary>
    /// A group of ribbon controls: a plain group box whose content is a row of controls.
    /// </summary>
    [ContentProperty("Items")]
    public class RibbonGroupBox : GroupBox
    {
        private readonly StackPanel ItemPanel = new StackPanel { Orientation = Orientation.Horizontal };

        public RibbonGroupBox()
        {
            Content = ItemPanel;
        }

        public UIElementCollection Items
        {
            get { return ItemPanel.Children; }
        }
    }
}
