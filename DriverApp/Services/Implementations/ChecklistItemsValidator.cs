/*
 * Checks checklist items: an item fails when it is required but has no value, or when it has a
 * value and a validation pattern that the value does not match.
 */
using DriverApp.Services.Api.Dto;
using DriverApp.Services.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace DriverApp.Services.Implementations
{
    public class ChecklistItemsValidator : IChecklistItemsValidator
    {
        public bool AnyNotValidItems(List<ChecklistItem> checklistItems)
        {
            return checklistItems
                .Any(i =>
                    (string.IsNullOrEmpty(i.Value) && (i.IsRequired ?? false))
                    || (i.ValidationRegex != null && !string.IsNullOrEmpty(i.Value) && RegexValidation(i.Value, i.ValidationRegex))
                );
        }

        private static bool RegexValidation(string value, string regex)
        {
            // Returns true on a mismatch, so true here means the item is invalid.
            return !Regex.IsMatch(value, regex);
        }
    }
}
