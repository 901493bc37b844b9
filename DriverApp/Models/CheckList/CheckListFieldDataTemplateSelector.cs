/*
 * Picks a display template for a checklist item from its ChecklistItemType. Email, link, phone,
 * boolean and image items get their own templates. Options, Text and Number have no case here and
 * all share DefaultTextField, unlike the editing selector, which gives them separate templates.
 */
using System;
using DriverApp.Domain;
using Xamarin.Forms;


namespace DriverApp.Models.CheckList
{
    public class CheckListFieldDataTemplateSelector : DataTemplateSelector
    {

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Every item given to this selector must be a ChecklistItem, because the type is read
            // straight from the cast result.
            var itemType = (item as ChecklistItem).ChecklistItemType;

            switch (itemType)
            {

                case ChecklistItemType.Email:
                    return EmailField;

                case ChecklistItemType.LinkUrl:
                    return UrlField;

                case ChecklistItemType.Phone:
                    return PhoneField;

                case ChecklistItemType.Boolean:
                    return BoolField;
                case ChecklistItemType.Image:
                    return PhotoField;
                // Text, Number, Options and any other type without a case above are shown with
                // DefaultTextField.
                default:
                    return DefaultTextField;
            }
        }

        public DataTemplate DefaultTextField { get; set; }

        public DataTemplate EmailField { get; set; }

        public DataTemplate PhoneField { get; set; }

        public DataTemplate UrlField { get; set; }

        public DataTemplate BoolField { get; set; }
        public DataTemplate PhotoField { get; set; }
    }
}
