// Stand-in for Acr.UserDialogs' ActionSheetConfig and ActionSheetOption: a sheet of options, each with the action it runs.
using System;
using System.Collections.Generic;

namespace Acr.UserDialogs
{
    public class ActionSheetOption
    {
        public ActionSheetOption(string text, Action action = null)
        {
            Text = text;
            Action = action;
        }

        public string Text { get; }

        public Action Action { get; }
    }

    public class ActionSheetConfig
    {
        public string Title { get; set; }

        public IList<ActionSheetOption> Options { get; } = new List<ActionSheetOption>();

        public ActionSheetOption Destructive { get; set; }

        public ActionSheetConfig SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public ActionSheetConfig Add(string text, Action action = null)
        {
            Options.Add(new ActionSheetOption(text, action));
            return this;
        }

        public ActionSheetConfig SetDestructive(string text = null, Action action = null)
        {
            Destructive = new ActionSheetOption(text, action);
            return this;
        }
    }
}
