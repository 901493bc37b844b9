/*
 * Picks the editing template for a checklist item from its ChecklistItemType. Seven types
 * (boolean, options, text, number, phone, email, image) each map to their own template property,
 * and any other type falls back to DefaultTextField. Unlike the display selector, it has no
 * separate case for LinkUrl.
 */
using System;
using DriverApp.Domain;
using Xamarin.Forms;

namespace DriverApp.Models.CheckList
{
    public class CheckListEditFieldDataTemplateSelector : DataTemplateSelector
    {

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Every item given to this selector must be a ChecklistItem, because the type is read
            // straight from the cast result.
            var itemType = (item as ChecklistItem).ChecklistItemType;

            switch (itemType)
            {
                case ChecklistItemType.Boolean:
                    return BoolField;
                case ChecklistItemType.Options:
                    return OptionsField;
                case ChecklistItemType.Text:
                    return TextField;
                case ChecklistItemType.Number:
                    return NumberField;
                case ChecklistItemType.Phone:
                    return PhoneField;
                case ChecklistItemType.Email:
                    return EmailField;
                // Image items are edited with the PhotoField template.
                case ChecklistItemType.Image:
                    return PhotoField;
                // Types without a case here, such as LinkUrl, are edited through DefaultTextField.
                default:
                    return DefaultTextField;
            }
        }

        public DataTemplate BoolField { get; set; }

        public DataTemplate DefaultTextField { get; set; }

        public DataTemplate EmailField { get; set; }

        public DataTemplate NumberField { get; set; }

        public DataTemplate OptionsField { get; set; }

        public DataTemplate PhoneField { get; set; }

        public DataTemplate TextField { get; set; }
        public DataTemplate PhotoField { get; set; }
    }
}
