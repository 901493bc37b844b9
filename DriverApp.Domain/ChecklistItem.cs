/*
 * Holds one checklist entry that a view binds to: its type, text, identifier, required flag,
 * choice options, validation pattern and message key, and the entered value. Each property setter
 * goes through ReactiveUI's RaiseAndSetIfChanged. That call stores the new value and raises change
 * events only when the value differs from the old one under the type's default equality. Setting a
 * property to its current value therefore sends no notification.
 */
using System;
using System.Collections.Generic;
using ReactiveUI;

namespace DriverApp.Domain
{
    public class ChecklistItem : ReactiveObject
    {
        private ChecklistItemType _checklistItemType;
        private string _description;
        private int? _id;
        private string _identifier;
        private bool? _isRequired;
        /// <summary>
        /// Lists compare by reference. Assigning a new list notifies bound views, but adding to or
        /// removing from the current list does not.
        /// </summary>
        private List<string> _options;
        private Guid _orderChecklistId;
        private string _validationMessageKey;
        /// <summary>
        /// The pattern is only stored here; nothing in this class checks Value against it.
        /// </summary>
        private string _validationRegex;
        /// <summary>
        /// The answer is kept as text whatever the ChecklistItemType, and is null until set.
        /// </summary>
        private string _value;

        public ChecklistItemType ChecklistItemType
        {
            get => _checklistItemType;
            set => this.RaiseAndSetIfChanged(ref _checklistItemType, value);
        }

        public string Description
        {
            get => _description;
            set => this.RaiseAndSetIfChanged(ref _description, value);
        }

        public int? Id
        {
            get => _id;
            set => this.RaiseAndSetIfChanged(ref _id, value);
        }

        public string Identifier
        {
            get => _identifier;
            set => this.RaiseAndSetIfChanged(ref _identifier, value);
        }

        public bool? IsRequired
        {
            get => _isRequired;
            set => this.RaiseAndSetIfChanged(ref _isRequired, value);
        }

        public List<string> Options
        {
            get => _options;
            set => this.RaiseAndSetIfChanged(ref _options, value);
        }

        public Guid OrderChecklistId
        {
            get => _orderChecklistId;
            set => this.RaiseAndSetIfChanged(ref _orderChecklistId, value);
        }

        public string ValidationMessageKey
        {
            get => _validationMessageKey;
            set => this.RaiseAndSetIfChanged(ref _validationMessageKey, value);
        }

        public string ValidationRegex
        {
            get => _validationRegex;
            set => this.RaiseAndSetIfChanged(ref _validationRegex, value);
        }

        public string Value
        {
            get => _value;
            set => this.RaiseAndSetIfChanged(ref _value, value);
        }
    }
}
