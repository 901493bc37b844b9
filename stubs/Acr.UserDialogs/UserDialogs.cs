// Stand-in for Acr.UserDialogs' UserDialogs: every dialog shown is recorded in Shown; answers come from ConfirmAnswers and ActionSheetChoices (none queued: confirm says no, action sheet is cancelled).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public enum DialogKind
    {
        Alert,
        Confirm,
        ActionSheet,
        Toast
    }

    public class ShownDialog
    {
        public DialogKind Kind { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public IReadOnlyList<string> Buttons { get; set; } = Array.Empty<string>();

        public string Answer { get; set; }
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new UserDialogsImplementation();

        public static object Activity { get; private set; }

        public static List<ShownDialog> Shown { get; } = new List<ShownDialog>();

        public static Queue<bool> ConfirmAnswers { get; } = new Queue<bool>();

        public static Queue<string> ActionSheetChoices { get; } = new Queue<string>();

        public static void Init(object activity)
        {
            Activity = activity;
        }

        internal static void Record(ShownDialog dialog)
        {
            lock (Shown)
            {
                Shown.Add(dialog);
            }
        }

        internal static bool NextConfirmAnswer()
        {
            lock (ConfirmAnswers)
            {
                return ConfirmAnswers.Count > 0 && ConfirmAnswers.Dequeue();
            }
        }

        internal static string NextActionSheetChoice(IReadOnlyList<string> buttons)
        {
            string choice;
            lock (ActionSheetChoices)
            {
                if (ActionSheetChoices.Count == 0)
                {
                    return null;
                }

                choice = ActionSheetChoices.Dequeue();
            }

            if (!buttons.Contains(choice))
            {
                throw new InvalidOperationException($"The action sheet has no option '{choice}'; it offers: {string.Join(", ", buttons)}.");
            }

            return choice;
        }
    }

    public class UserDialogsImplementation : IUserDialogs
    {
        /// <summary>
        /// Completes at once and ignores cancelToken, where the library's alert finishes only when
        /// the user taps the button or the token cancels it.
        /// </summary>
        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
        {
            var ok = okText ?? "Ok";
            UserDialogs.Record(new ShownDialog { Kind = DialogKind.Alert, Title = title, Message = message, Buttons = new[] { ok }, Answer = ok });
            return Task.CompletedTask;
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null)
        {
            return ConfirmAsync(new ConfirmConfig { Message = message, Title = title, OkText = okText ?? "Ok", CancelText = cancelText ?? "Cancel" }, cancelToken);
        }

        public Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null)
        {
            // With no answer queued this gives false, so the confirm resolves at once as if
            // cancelled, unlike the library, which waits for the user to tap OK or Cancel.
            var answer = UserDialogs.NextConfirmAnswer();
            UserDialogs.Record(new ShownDialog
            {
                Kind = DialogKind.Confirm,
                Title = config.Title,
                Message = config.Message,
                Buttons = new[] { config.OkText, config.CancelText },
                Answer = answer ? config.OkText : config.CancelText
            });
            return Task.FromResult(answer);
        }

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            var offered = (buttons ?? Array.Empty<string>()).Append(destructive).Append(cancel).Where(x => x != null).ToList();
            // A queued choice that is not among the offered buttons throws, while the library can
            // only return a button it showed. With no choice queued, the cancel text comes back,
            // as a cancelled sheet in the library does.
            var choice = UserDialogs.NextActionSheetChoice(offered) ?? cancel;
            UserDialogs.Record(new ShownDialog { Kind = DialogKind.ActionSheet, Title = title, Buttons = offered, Answer = choice });
            return Task.FromResult(choice);
        }

        public IDisposable ActionSheet(ActionSheetConfig config)
        {
            var options = config.Options.ToList();
            if (config.Destructive != null)
            {
                options.Add(config.Destructive);
            }

            var offered = options.Select(x => x.Text).ToList();
            var choice = UserDialogs.NextActionSheetChoice(offered);
            UserDialogs.Record(new ShownDialog { Kind = DialogKind.ActionSheet, Title = config.Title, Buttons = offered, Answer = choice });
            options.FirstOrDefault(x => choice != null && x.Text == choice)?.Action?.Invoke();
            // Disposing the returned handle does nothing here, whereas the library's handle closes
            // the sheet that is still shown.
            return Dismissal.Instance;
        }

        public IDisposable Toast(string message, TimeSpan? dismissTimer = null)
        {
            // The dismiss timer is ignored and nothing is displayed, unlike the library, whose
            // toast disappears after that time.
            UserDialogs.Record(new ShownDialog { Kind = DialogKind.Toast, Message = message });
            return Dismissal.Instance;
        }

        private sealed class Dismissal : IDisposable
        {
            public static readonly Dismissal Instance = new Dismissal();

            public void Dispose()
            {
            }
        }
    }
}
