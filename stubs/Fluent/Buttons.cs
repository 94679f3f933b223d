// Stands in for the Fluent ribbon control library, which cannot be had here.

namespace Fluent
{
    /// <summary>
    /// A ribbon button: a plain button that takes no keyboard focus, so a click leaves the focus
    /// where it was and the menu bar of its RibbonGroupBox does not enter menu mode.
    /// </summary>
    public class Button : System.Windows.Controls.Button
    {
        public Button()
        {
            Focusable = false;
        }
    }

    /// <summary>
    /// A menu entry of a drop-down or split button: a plain menu item.
    /// </summary>
    public class MenuItem : System.Windows.Controls.MenuItem
    {
    }

    /// <summary>
    /// A button that opens its items as a menu: a plain menu item with a submenu, which its
    /// RibbonGroupBox hosts in a menu bar as a top-level header.
    /// </summary>
    public class DropDownButton : System.Windows.Controls.MenuItem
    {
    }

    /// <summary>
    /// A button with a command of its own and a menu of further items: a plain menu item, which
    /// its RibbonGroupBox hosts in a menu bar. With items a click opens them as a submenu;
    /// without, a click runs its command.
    /// </summary>
    public class SplitButton : System.Windows.Controls.MenuItem
    {
    }
}
