/*
 * Pairs a ReactiveUI command with an embedded SVG icon resource so a view can draw a tappable
 * button. Callers build instances through the two factory methods, which pass the command through
 * unchanged and fix the icon to either the navigate or the pencil resource.
 */
using ReactiveUI;

namespace DriverApp.Models
{
    public class ActionButton
    {
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Command { get; set; }

        public string IconSource { get; set; }

        /// <summary>
        /// Protected, so code outside the class and its subclasses has to use the factories, which
        /// always set an icon.
        /// </summary>
        protected ActionButton()
        {
        }

        public static ActionButton ForNavigationAction(ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> command)
        {
            return new ActionButton
                   {
                       Command = command,
                       IconSource = "resource://DriverApp.Resources.Icons.ic_navigate.svg"
                   };
        }

        public static ActionButton ForEditAction(ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> command)
        {
            return new ActionButton
                   {
                       Command = command,
                       IconSource = "resource://DriverApp.Resources.Icons.ic_pencil.svg"
                   };
        }
    }
}
