/*
 * Holds one named order validation check with its result and a message key. All setters are
 * private, so the values are set once through the constructor.
 */
namespace DriverApp.Services.Api.Dto
{
    public class OrderValidationCheckResult
    {
        public OrderValidationCheckResult(string name, OrderValidationCheckResultType result, string messageKey)
        {
            this.Name = name;
            this.Result = result;
            this.MessageKey = messageKey;
        }

        public string Name { get; private set; }

        public OrderValidationCheckResultType Result { get; private set; }

        public string MessageKey { get; private set; }
    }
}
