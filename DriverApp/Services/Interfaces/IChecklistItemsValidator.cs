/*
 * Checks checklist items and returns true when any item is not valid.
 */
using System.Collections.Generic;
using DriverApp.Services.Api.Dto;

namespace DriverApp.Services.Interfaces
{
    public interface IChecklistItemsValidator
    {
        bool AnyNotValidItems(List<ChecklistItem> checklistItems);
    }
}
