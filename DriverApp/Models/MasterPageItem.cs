/*
 * One entry of the master page menu: an icon, a title and the ReactiveUI command run when the
 * entry is chosen.
 */
using System.Reactive;

using ReactiveUI;

namespace DriverApp.Models
{
    public class MasterPageItem
    {
        public string IconSource { get; set; }
        
        public string Title { get; set; }
        
        public ReactiveCommand<Unit, Unit> Command { get; set; }
    }
}
