/*
 * Carries incident details as received from the API and turns them into the domain ImDetails by
 * copying all six properties unchanged.
 */
namespace DriverApp.Services.Api.Dto
{
    using System;

    using Domain;

    public class ImDetails
    {
        public string CaseReference { get; set; }

        public CauseType CauseType { get; set; }

        public string Description { get; set; }

        public string ExpenditureReference { get; set; }

        public IMType ImType { get; set; }

        public DateTime ReceivedTimestamp { get; set; }
    }

    public static class ImDetailsExtensions
    {
        /// <summary>
        /// There is no null check, so a null receiver throws on the first property read. The enums
        /// and the timestamp are copied as they are, and ReceivedTimestamp keeps its original
        /// DateTime Kind.
        /// </summary>
        public static Domain.ImDetails AsImDetails(this ImDetails imDetails)
        {
            return new Domain.ImDetails
                       {
                           CauseType = imDetails.CauseType,
                           Description = imDetails.Description,
                           ImType = imDetails.ImType,
                           CaseReference = imDetails.CaseReference,
                           ReceivedTimestamp = imDetails.ReceivedTimestamp,
                           ExpenditureReference = imDetails.ExpenditureReference
                       };
        }
    }
}
