using System;
using System.Collections.Generic;
using System.Linq;

namespace DriverApp.Services.Api.Dto
{
    public class Checklist
    {
        public List<ChecklistItem> ChecklistItems { get; set; } = new List<ChecklistItem>();

        /// <summary>
        /// ToList materialises the items, so later changes to the source sequence do not reach the
        /// checklist. Each Options list object is shared, not copied, and a null items argument
        /// throws.
        /// </summary>
        public static Checklist FromEnumerable(IEnumerable<Domain.ChecklistItem> items)
        {
            return new Checklist
            {
                ChecklistItems = items.Select(x => new ChecklistItem
                {
                    ChecklistItemType = x.ChecklistItemType,
                    Description = x.Description,
                    Id = x.Id,
                    Identifier = x.Identifier,
                    IsRequired = x.IsRequired,
                    Options = x.Options,
                    OrderChecklistId = x.OrderChecklistId,
                    ValidationMessageKey = x.ValidationMessageKey,
                    ValidationRegex = x.ValidationRegex,
                    Value = x.Value
                }).ToList()
            };
        }
    }

    public class ChecklistItem
    {
        public Domain.ChecklistItemType ChecklistItemType { get; set; }

        public string Description { get; set; }

        public int? Id { get; set; }

        public string Identifier { get; set; }

        public bool? IsRequired { get; set; }

        public List<string> Options { get; set; }

        public Guid OrderChecklistId { get; set; }

        public string ValidationMessageKey { get; set; }

        public string ValidationRegex { get; set; }

        public string Value { get; set; }
    }

    public static class ChecklistExtensions
    {
        /// <summary>
        /// A null checklist or a null item list gives an empty sequence. The Select is deferred, so
        /// new domain items are built again on each enumeration.
        /// </summary>
        public static IEnumerable<Domain.ChecklistItem> ToDomainChecklistItem(this Checklist checklist)
        {
            return checklist?.ChecklistItems?.Select(x => new Domain.ChecklistItem
            {
                ChecklistItemType = x.ChecklistItemType,
                Description = x.Description,
                Id = x.Id,
                Identifier = x.Identifier,
                IsRequired = x.IsRequired,
                Options = x.Options,
                OrderChecklistId = x.OrderChecklistId,
                ValidationMessageKey = x.ValidationMessageKey,
                ValidationRegex = x.ValidationRegex,
                Value = x.Value
            }) ?? Enumerable.Empty<Domain.ChecklistItem>();
        }
    }
}
