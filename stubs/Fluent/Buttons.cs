// Stands in for the Fluent ribbon control library, which cannot be had here.

namespace Fluent
{
    /// <summary>
    /// A ribbon button: a plain button.
    /// </summary>
    public class Button : System.Windows.Controls.Button
    {
    }

    /// <summary>
    /// A menu entry of a drop-down or split button: a plain menu item.
    /// </summary>
    public class MenuItem : System.Windows.Controls.MenuItem
    {
    }

    /// <summary>
    /// A button that opens its items as a menu: a plain menu item with a submenu.
    /// </summary>
    public class DropDownButton : System.Windows.Controls.MenuItem
    {
    }

    /// <summary>
    /// A button with a command of its own and a menu of further items: a plain menu item. With
    /// items a click opens them as a submenu; without, a click runs its command.
    /// </summary>
    public class SplitButton : System.Windows.Controls.MenuItem
    {
    }
}
