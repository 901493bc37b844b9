/*
 * Resolves a checklist photo's location from two bound values: a local file name that must parse
 * as a Guid and a photo Id that must already be a Guid. Both are passed to the
 * IChecklistPhotoService obtained from DependencyInjectionService.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

using DriverApp.Services.Interfaces;
using DriverApp.Setup;

namespace DriverApp.Converters
{
    public class ChecklistPhotoUrlConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Missing or wrongly sized input, or a null file name, returns null instead of
            // throwing.
            if (values == null || values.Length != 2 || values[0] == null) 
                return null;
            
            //values is expected to be
            //values[0]: ChecklistPhoto.LocalFileName
            //values[1]: ChecklistPhoto.Id
            
            var lp = values[0] as string;

            // A non-null value that is not a string becomes null through the as cast and fails
            // TryParse, so it throws just as an unparsable string does.
            if (!Guid.TryParse(lp, out var localImageName))
            {
                throw new ArgumentException($"{values[0]} is not a guid", nameof(values));
            }

            Guid id;
            // Unlike the file name, the Id is not parsed, so a string holding a guid, or a null,
            // still throws.
            switch (values[1])
            {
                case Guid value:
                    id = value;
                    break;
                default:
                    throw new ArgumentException($"{values[1]} is not a guid", nameof(values));
            }

            // The service is looked up on every conversion, and its result is returned unchanged.
            var checklistPhotoService = DependencyInjectionService.Get<IChecklistPhotoService>();
            return checklistPhotoService.LocateChecklistPhoto(id, localImageName);
        }
        
        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }


}
