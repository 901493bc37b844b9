using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DriverApp.Services.Api.Dto
{
}
