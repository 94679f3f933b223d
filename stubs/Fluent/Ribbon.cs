// Stands in for the Fluent ribbon control library, which cannot be had here.
using System.Windows.Controls;

namespace Fluent
{
    /// <summary>
    /// The ribbon: a plain tab control whose tabs are RibbonTabItems.
    /// </summary>
    public class Ribbon : TabControl
    {
        /// <summary>
        /// The stand-in shows no key tips, so this is always false.
        /// </summary>
        public bool AreAnyKeyTipsVisible
        {
            get { return false; }
        }
    }
}
