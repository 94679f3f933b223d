// Stands in for the Fluent ribbon control library, which cannot be had here.
using System.Windows.Controls;
using System.Windows.Markup;

namespace Fluent
{
    /// <summary>
    /// One ribbon tab: a plain tab item whose content is a row of groups.
    /// </summary>
    [ContentProperty("Groups")]
    public class RibbonTabItem : TabItem
    {
        private readonly StackPanel GroupPanel = new StackPanel { Orientation = Orientation.Horizontal };

        public RibbonTabItem()
        {
            Content = GroupPanel;
        }

        public UIElementCollection Groups
        {
            get { return GroupPanel.Children; }
        }
    }
}
