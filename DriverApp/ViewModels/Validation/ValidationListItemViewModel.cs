/*
 * Supplies the icon tint for one validation message. A Failed result gets the resource color
 * ValidationErrorTintColor, and any other result gets ValidationWarningTintColor.
 */
using DriverApp.Services.Api.Dto;
using Xamarin.Forms;

namespace DriverApp.ViewModels.Validation
{
    public class ValidationListItemViewModel
    {
		public string MessageKey { get; set; }
        public OrderValidationCheckResultType ResultType { get; set; }

        public Color IconColorName
		{
			get
			{
				if (ResultType == OrderValidationCheckResultType.Failed)
				{
					// Both colors are read from the running application's resource dictionary and
					// cast straight to Color.
					return (Color)Xamarin.Forms.Application.Current.Resources["ValidationErrorTintColor"];
				}

				return (Color)Xamarin.Forms.Application.Current.Resources["ValidationWarningTintColor"];
			}
		}
	}
}
