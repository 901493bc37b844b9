/*
 * Pairs a string key with a string value; neither is checked.
 */
namespace DriverApp.Services.Api.Dto
{
using System.Collections.Generic;

    public class KeyValuePair
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
