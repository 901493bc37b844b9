// Stand-in for Acr.UserDialogs' ConfirmConfig: the texts of a yes/no question.
namespace Acr.UserDialogs
{
    public class ConfirmConfig
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public string OkText { get; set; } = "Ok";

        public string CancelText { get; set; } = "Cancel";
    }
}
