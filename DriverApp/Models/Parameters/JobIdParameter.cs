/*
 * Navigation argument holding job, order and Im order ids as strings, not Guids.
 */
namespace DriverApp.Models.Parameters
{
    public sealed class JobIdParameter
    {
        public string JobId { get; set; }

        public string OrderId { get; set; }

        public string ImOrderId { get; set; }
    }
}
