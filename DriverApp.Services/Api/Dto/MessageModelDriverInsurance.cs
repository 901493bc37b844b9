/*
 * Message carrying the driver's personal details and insurance details together in one payload.
 */
namespace DriverApp.Services.Api.Dto
{
    public class MessageModelDriverInsurance : MessageModel<DriverInsuranceModel>
    {
    }

    public class DriverInsuranceModel
    {
        public PersonDetails DriverDetails { get; set; }

        public InsuranceDetails InsuranceDetails { get; set; }
    }
}
