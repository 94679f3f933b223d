// Stands in for the Fluent ribbon control library, which cannot be had here.
using System.Windows.Controls;
using System.Windows.Markup;

namespace Fluent
{
    /// <summary>
    /// A group of ribbon controls: a plain group box whose content is a menu bar holding the
    /// controls. A DropDownButton or SplitButton with items is then a top-level menu header, which
    /// opens its items on a click; any other control is shown inside a plain menu entry.
    /// </summary>
    [ContentProperty("Items")]
    public class RibbonGroupBox : GroupBox
    {
        private readonly Menu ItemMenu = new Menu();

        public RibbonGroupBox()
        {
            Content = ItemMenu;
        }

        public ItemCollection Items
        {
            get { return ItemMenu.Items; }
        }
    }
}
