/*
 * Input for the damage canvas: the activity, remarks, an SVG image held as a string, and a map
 * from each additional damage type to its chosen option.
 */
using System.Collections.Generic;

using DriverApp.Domain;
using DriverApp.Services.Api.Dto;

namespace DriverApp.Models.Parameters
{
    public class DamageCanvasParameters
    {
        public ActivityIdParameter Parameter { get; set; }

        public string Remarks { get; set; }

        public string SvgImage { get; set; }

        public Dictionary<AdditionalDamageTypes, AdditionalDamageOptionTypes> AdditionalDamage { get; set; }
    }
}
