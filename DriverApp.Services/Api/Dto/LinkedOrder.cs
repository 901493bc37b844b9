/*
 * Maps a linked order's id, number and licence plate between the API and domain shapes, copying
 * the three properties in both directions.
 */
namespace DriverApp.Services.Api.Dto
{
    using System;

    public class LinkedOrder
    {
        public Guid OrderId { get; set; }

        public string OrderNumber { get; set; }

        public string Licenseplate { get; set; }
    }

    public static class LinkedOrderExtensions
    {
        public static Domain.LinkedOrder AsLinkedOrder(this LinkedOrder linkedOrder)
        {
            // A null input passes through as null.
            if (linkedOrder == null)
            {
                return null;
            }

            return new Domain.LinkedOrder
            {
                OrderId = linkedOrder.OrderId,
                OrderNumber = linkedOrder.OrderNumber,
                Licenseplate = linkedOrder.Licenseplate
            };
        }

        /// <summary>
        /// Unlike AsLinkedOrder, this has no null guard, so a null domain order throws a
        /// NullReferenceException.
        /// </summary>
        public static LinkedOrder FromLinkedOrder(Domain.LinkedOrder linkedOrder)
        {
            return new LinkedOrder
                       {
                           OrderId = linkedOrder.OrderId,
                           OrderNumber = linkedOrder.OrderNumber,
                           Licenseplate = linkedOrder.Licenseplate
                       };
        }
    }
}
