/*
 * Dialog result that also carries the answers given when completing an activity; Answers starts
 * out null.
 */
using System.Collections.Generic;

using DriverApp.Services.Api.Dto;

namespace DriverApp.Models.Results
{
    public class CompleteActivityDialogResult : DialogResult
    {
        public IReadOnlyCollection<Answer> Answers { get; set; } = null;
    }
}
