namespace DriverApp.Resources.Localization {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class AppResource {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResource() {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("DriverApp.Resources.Localization.AppResource", typeof(AppResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The phone number is not valid..
        /// </summary>
        public static string activity_alert_phonedialer_wrongvalue {
            get {
                return ResourceManager.GetString("activity_alert_phonedialer_wrongvalue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Destination.
        /// </summary>
        public static string activity_destination {
            get {
                return ResourceManager.GetString("activity_destination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Destination not know.
        /// </summary>
        public static string activity_destination_unknown {
            get {
                return ResourceManager.GetString("activity_destination_unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Execute before.
        /// </summary>
        public static string activity_execute_before {
            get {
                return ResourceManager.GetString("activity_execute_before", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to House number or K.M. indication.
        /// </summary>
        public static string activity_house_number {
            get {
                return ResourceManager.GetString("activity_house_number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location.
        /// </summary>
        public static string activity_interim_location {
            get {
                return ResourceManager.GetString("activity_interim_location", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location.
        /// </summary>
        public static string activity_location {
            get {
                return ResourceManager.GetString("activity_location", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remarks.
        /// </summary>
        public static string activity_location_remark {
            get {
                return ResourceManager.GetString("activity_location_remark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You will not be able to finish the order before entering a signature. Are you sure you want to continue?.
        /// </summary>
        public static string activity_no_signature_dialog_description {
            get {
                return ResourceManager.GetString("activity_no_signature_dialog_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string activity_no_signature_dialog_no {
            get {
                return ResourceManager.GetString("activity_no_signature_dialog_no", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No signature.
        /// </summary>
        public static string activity_no_signature_dialog_title {
            get {
                return ResourceManager.GetString("activity_no_signature_dialog_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        public static string activity_no_signature_dialog_yes {
            get {
                return ResourceManager.GetString("activity_no_signature_dialog_yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phone numbers.
        /// </summary>
        public static string activity_phone_numbers {
            get {
                return ResourceManager.GetString("activity_phone_numbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Continue with the order at the last driver before?.
        /// </summary>
        public static string activity_report_enroute_text {
            get {
                return ResourceManager.GetString("activity_report_enroute_text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are on your way to the incident location.
        /// </summary>
        public static string activity_report_enroute_title {
            get {
                return ResourceManager.GetString("activity_report_enroute_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reported.
        /// </summary>
        public static string activity_reported {
            get {
                return ResourceManager.GetString("activity_reported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update.
        /// </summary>
        public static string activity_update {
            get {
                return ResourceManager.GetString("activity_update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arrived.
        /// </summary>
        public static string activitydetails_statusbutton_arrived {
            get {
                return ResourceManager.GetString("activitydetails_statusbutton_arrived", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assigned.
        /// </summary>
        public static string activitydetails_statusbutton_assigned {
            get {
                return ResourceManager.GetString("activitydetails_statusbutton_assigned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Everything is clear..
        /// </summary>
        public static string activitydetails_statusbutton_confirmed {
            get {
                return ResourceManager.GetString("activitydetails_statusbutton_confirmed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Done!.
        /// </summary>
        public static string activitydetails_statusbutton_done {
            get {
                return ResourceManager.GetString("activitydetails_statusbutton_done", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to En route.
        /// </summary>
        public static string activitydetails_statusbutton_enroute {
            get {
                return ResourceManager.GetString("activitydetails_statusbutton_enroute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I have arrived on location .
        /// </summary>
        public static string activitydetails_statusbutton_report {
            get {
                return ResourceManager.GetString("activitydetails_statusbutton_report", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Started.
        /// </summary>
        public static string activitydetails_statusbutton_started {
            get {
                return ResourceManager.GetString("activitydetails_statusbutton_started", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unloaded.
        /// </summary>
        public static string activitydetails_statusbutton_unloaded {
            get {
                return ResourceManager.GetString("activitydetails_statusbutton_unloaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add note ...
        /// </summary>
        public static string add_note_placeholder {
            get {
                return ResourceManager.GetString("add_note_placeholder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Addition.
        /// </summary>
        public static string addition {
            get {
                return ResourceManager.GetString("addition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string additonal_damage_option_no {
            get {
                return ResourceManager.GetString("additonal_damage_option_no", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string additonal_damage_option_none {
            get {
                return ResourceManager.GetString("additonal_damage_option_none", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uncontrollable.
        /// </summary>
        public static string additonal_damage_option_uncontrollable {
            get {
                return ResourceManager.GetString("additonal_damage_option_uncontrollable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        public static string additonal_damage_option_yes {
            get {
                return ResourceManager.GetString("additonal_damage_option_yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Address.
        /// </summary>
        public static string address {
            get {
                return ResourceManager.GetString("address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to City.
        /// </summary>
        public static string address_city {
            get {
                return ResourceManager.GetString("address_city", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Country.
        /// </summary>
        public static string address_country {
            get {
                return ResourceManager.GetString("address_country", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Housenumber.
        /// </summary>
        public static string address_housenumber {
            get {
                return ResourceManager.GetString("address_housenumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string address_name {
            get {
                return ResourceManager.GetString("address_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Postal code.
        /// </summary>
        public static string address_postalcode {
            get {
                return ResourceManager.GetString("address_postalcode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Street name.
        /// </summary>
        public static string address_streetname {
            get {
                return ResourceManager.GetString("address_streetname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assigned.
        /// </summary>
        public static string assigned_orders {
            get {
                return ResourceManager.GetString("assigned_orders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Files.
        /// </summary>
        public static string attachment_files {
            get {
                return ResourceManager.GetString("attachment_files", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nothing uploaded yet. Add photo&apos;s via the New button.
        /// </summary>
        public static string attachment_no_files {
            get {
                return ResourceManager.GetString("attachment_no_files", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You don&apos;t have notes yet. Add notes via the New button.
        /// </summary>
        public static string attachment_no_notes {
            get {
                return ResourceManager.GetString("attachment_no_notes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notes.
        /// </summary>
        public static string attachment_notes {
            get {
                return ResourceManager.GetString("attachment_notes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string attachment_sheet_cancel_dialog {
            get {
                return ResourceManager.GetString("attachment_sheet_cancel_dialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are still unsend photos. Some photos couldn&apos;t be uploaded to our server. Wireless connection is needed to resend these photos.
        ///
        ///Touch to send all photos again..
        /// </summary>
        public static string attachment_uploaden_images_error {
            get {
                return ResourceManager.GetString("attachment_uploaden_images_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start sending photos .. (1/{0}).
        /// </summary>
        public static string attachment_uploaden_images_start {
            get {
                return ResourceManager.GetString("attachment_uploaden_images_start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add gallery photo.
        /// </summary>
        public static string attachmentmenu_add_gallery_photo {
            get {
                return ResourceManager.GetString("attachmentmenu_add_gallery_photo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add note.
        /// </summary>
        public static string attachmentmenu_add_note {
            get {
                return ResourceManager.GetString("attachmentmenu_add_note", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string attachmentmenu_note_cancel {
            get {
                return ResourceManager.GetString("attachmentmenu_note_cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string attachmentmenu_note_ok {
            get {
                return ResourceManager.GetString("attachmentmenu_note_ok", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Take photo with camera.
        /// </summary>
        public static string attachmentmenu_take_photo_with_camera {
            get {
                return ResourceManager.GetString("attachmentmenu_take_photo_with_camera", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string boolean_picker_no {
            get {
                return ResourceManager.GetString("boolean_picker_no", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string boolean_picker_unknown {
            get {
                return ResourceManager.GetString("boolean_picker_unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        public static string boolean_picker_yes {
            get {
                return ResourceManager.GetString("boolean_picker_yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cause type.
        /// </summary>
        public static string cause_type {
            get {
                return ResourceManager.GetString("cause_type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The email address is not valid..
        /// </summary>
        public static string checklist_alert_email_wrongvalue {
            get {
                return ResourceManager.GetString("checklist_alert_email_wrongvalue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occured, try agian..
        /// </summary>
        public static string checklist_alert_error_photo {
            get {
                return ResourceManager.GetString("checklist_alert_error_photo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The phone number is not valid..
        /// </summary>
        public static string checklist_alert_phonedialer_wrongvalue {
            get {
                return ResourceManager.GetString("checklist_alert_phonedialer_wrongvalue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checklist edit.
        /// </summary>
        public static string checklist_edit_action {
            get {
                return ResourceManager.GetString("checklist_edit_action", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not all mandatory fields are filled in. Fill in all mandatory fields, indicated by an asterisk (*).
        /// </summary>
        public static string checklist_edit_alert_required_items {
            get {
                return ResourceManager.GetString("checklist_edit_alert_required_items", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string checklist_edit_cancel {
            get {
                return ResourceManager.GetString("checklist_edit_cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Driver data.
        /// </summary>
        public static string checklist_edit_dialog_title {
            get {
                return ResourceManager.GetString("checklist_edit_dialog_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string checklist_edit_ok_button_text {
            get {
                return ResourceManager.GetString("checklist_edit_ok_button_text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data was not saved..
        /// </summary>
        public static string checklist_edit_toast_save_failed {
            get {
                return ResourceManager.GetString("checklist_edit_toast_save_failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data saved..
        /// </summary>
        public static string checklist_edit_toast_save_success {
            get {
                return ResourceManager.GetString("checklist_edit_toast_save_success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to External comments.
        /// </summary>
        public static string comments_external {
            get {
                return ResourceManager.GetString("comments_external", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inside comments(only visable for Dispatchers).
        /// </summary>
        public static string comments_salvor {
            get {
                return ResourceManager.GetString("comments_salvor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no assignments to display. By using the navigation buttons, you can switch between the day and week overview..
        /// </summary>
        public static string completed_assignments_empty_header {
            get {
                return ResourceManager.GetString("completed_assignments_empty_header", resourceCulture);
            }
        }
        
        public static string completed_assignments_empty_text {
            get {
                return ResourceManager.GetString("completed_assignments_empty_text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Empty ride towards start location.
        /// </summary>
        public static string completed_assignments_emptyride {
            get {
                return ResourceManager.GetString("completed_assignments_emptyride", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to EN ROUTE.
        /// </summary>
        public static string completed_assignments_enroute {
            get {
                return ResourceManager.GetString("completed_assignments_enroute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finished assignment.
        /// </summary>
        public static string completed_assignments_finished {
            get {
                return ResourceManager.GetString("completed_assignments_finished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Completed assignment overview.
        /// </summary>
        public static string completed_assignments_title {
            get {
                return ResourceManager.GetString("completed_assignments_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Signature.
        /// </summary>
        public static string consignment_autograph {
            get {
                return ResourceManager.GetString("consignment_autograph", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Autograph driver.
        /// </summary>
        public static string consignment_autograph_driver {
            get {
                return ResourceManager.GetString("consignment_autograph_driver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Signature is not saved..
        /// </summary>
        public static string consignment_autograph_save_failed {
            get {
                return ResourceManager.GetString("consignment_autograph_save_failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Signature saved..
        /// </summary>
        public static string consignment_autograph_save_succeeded {
            get {
                return ResourceManager.GetString("consignment_autograph_save_succeeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Autograph signer.
        /// </summary>
        public static string consignment_autograph_signer {
            get {
                return ResourceManager.GetString("consignment_autograph_signer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Breakage.
        /// </summary>
        public static string consignment_breakage {
            get {
                return ResourceManager.GetString("consignment_breakage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All around.
        /// </summary>
        public static string consignment_damage_all_around {
            get {
                return ResourceManager.GetString("consignment_damage_all_around", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bottom.
        /// </summary>
        public static string consignment_damage_bottom {
            get {
                return ResourceManager.GetString("consignment_damage_bottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string consignment_damage_cancel {
            get {
                return ResourceManager.GetString("consignment_damage_cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type of damage.
        /// </summary>
        public static string consignment_damage_card_title {
            get {
                return ResourceManager.GetString("consignment_damage_card_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Damagefree.
        /// </summary>
        public static string consignment_damage_damage_free {
            get {
                return ResourceManager.GetString("consignment_damage_damage_free", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose a damage type.
        /// </summary>
        public static string consignment_damage_dialog_title {
            get {
                return ResourceManager.GetString("consignment_damage_dialog_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Successfully saved.
        /// </summary>
        public static string consignment_damage_edit_toast_save_success {
            get {
                return ResourceManager.GetString("consignment_damage_edit_toast_save_success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incomplete.
        /// </summary>
        public static string consignment_damage_incomplete {
            get {
                return ResourceManager.GetString("consignment_damage_incomplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interior.
        /// </summary>
        public static string consignment_damage_interior {
            get {
                return ResourceManager.GetString("consignment_damage_interior", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remarks.
        /// </summary>
        public static string consignment_damage_remarks {
            get {
                return ResourceManager.GetString("consignment_damage_remarks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        public static string consignment_damage_save {
            get {
                return ResourceManager.GetString("consignment_damage_save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string consignment_damage_typedamage {
            get {
                return ResourceManager.GetString("consignment_damage_typedamage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dent.
        /// </summary>
        public static string consignment_dent {
            get {
                return ResourceManager.GetString("consignment_dent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to E-mail address.
        /// </summary>
        public static string consignment_email_signer {
            get {
                return ResourceManager.GetString("consignment_email_signer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string consignment_name_signer {
            get {
                return ResourceManager.GetString("consignment_name_signer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reception.
        /// </summary>
        public static string consignment_reception {
            get {
                return ResourceManager.GetString("consignment_reception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scratch.
        /// </summary>
        public static string consignment_scratch {
            get {
                return ResourceManager.GetString("consignment_scratch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        public static string consignment_signature_signer_save {
            get {
                return ResourceManager.GetString("consignment_signature_signer_save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Signature signer.
        /// </summary>
        public static string consignment_signature_signerpage_title {
            get {
                return ResourceManager.GetString("consignment_signature_signerpage_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear.
        /// </summary>
        public static string consignment_signerscreen_clear_button {
            get {
                return ResourceManager.GetString("consignment_signerscreen_clear_button", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to As checked by the customer before unloading from the vehicle transporter.
        /// </summary>
        public static string consignment_text_above_line {
            get {
                return ResourceManager.GetString("consignment_text_above_line", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact information.
        /// </summary>
        public static string contact_information {
            get {
                return ResourceManager.GetString("contact_information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Destination.
        /// </summary>
        public static string destination {
            get {
                return ResourceManager.GetString("destination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string dialog_no {
            get {
                return ResourceManager.GetString("dialog_no", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retry.
        /// </summary>
        public static string dialog_retry {
            get {
                return ResourceManager.GetString("dialog_retry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One moment please .....
        /// </summary>
        public static string dialog_uploading_text {
            get {
                return ResourceManager.GetString("dialog_uploading_text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Photo&apos;s on the way.
        /// </summary>
        public static string dialog_uploading_title {
            get {
                return ResourceManager.GetString("dialog_uploading_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        public static string dialog_yes {
            get {
                return ResourceManager.GetString("dialog_yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Direction.
        /// </summary>
        public static string direction {
            get {
                return ResourceManager.GetString("direction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Driver.
        /// </summary>
        public static string driver {
            get {
                return ResourceManager.GetString("driver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Address.
        /// </summary>
        public static string driver_address {
            get {
                return ResourceManager.GetString("driver_address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cellphone.
        /// </summary>
        public static string driver_cell_phone {
            get {
                return ResourceManager.GetString("driver_cell_phone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change date.
        /// </summary>
        public static string driver_change_date_button {
            get {
                return ResourceManager.GetString("driver_change_date_button", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose a insurance company.
        /// </summary>
        public static string driver_choose_insurance_company {
            get {
                return ResourceManager.GetString("driver_choose_insurance_company", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to City.
        /// </summary>
        public static string driver_city {
            get {
                return ResourceManager.GetString("driver_city", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Country.
        /// </summary>
        public static string driver_country {
            get {
                return ResourceManager.GetString("driver_country", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not insured.
        /// </summary>
        public static string driver_coverage_notinsured {
            get {
                return ResourceManager.GetString("driver_coverage_notinsured", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string driver_coverage_unknown {
            get {
                return ResourceManager.GetString("driver_coverage_unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only liability.
        /// </summary>
        public static string driver_coverage_wa {
            get {
                return ResourceManager.GetString("driver_coverage_wa", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Liability+theft+fire.
        /// </summary>
        public static string driver_coverage_wacasco {
            get {
                return ResourceManager.GetString("driver_coverage_wacasco", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fully comprehensive insurance.
        /// </summary>
        public static string driver_coverage_waplus {
            get {
                return ResourceManager.GetString("driver_coverage_waplus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Details driver.
        /// </summary>
        public static string driver_data {
            get {
                return ResourceManager.GetString("driver_data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Driver data.
        /// </summary>
        public static string driver_edit_dialog_title {
            get {
                return ResourceManager.GetString("driver_edit_dialog_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string driver_edit_ok_button_text {
            get {
                return ResourceManager.GetString("driver_edit_ok_button_text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data was not saved..
        /// </summary>
        public static string driver_edit_toast_save_failed {
            get {
                return ResourceManager.GetString("driver_edit_toast_save_failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data saved..
        /// </summary>
        public static string driver_edit_toast_save_success {
            get {
                return ResourceManager.GetString("driver_edit_toast_save_success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email.
        /// </summary>
        public static string driver_email {
            get {
                return ResourceManager.GetString("driver_email", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firstname.
        /// </summary>
        public static string driver_firstname {
            get {
                return ResourceManager.GetString("driver_firstname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Housenumber.
        /// </summary>
        public static string driver_housenumber {
            get {
                return ResourceManager.GetString("driver_housenumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Policy holder.
        /// </summary>
        public static string driver_insurance_company {
            get {
                return ResourceManager.GetString("driver_insurance_company", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insurance company.
        /// </summary>
        public static string driver_insurance_company_label {
            get {
                return ResourceManager.GetString("driver_insurance_company_label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insurance holder.
        /// </summary>
        public static string driver_insuranceholder {
            get {
                return ResourceManager.GetString("driver_insuranceholder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string driver_name {
            get {
                return ResourceManager.GetString("driver_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No till date.
        /// </summary>
        public static string driver_no_valid_till_date {
            get {
                return ResourceManager.GetString("driver_no_valid_till_date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phone.
        /// </summary>
        public static string driver_phone {
            get {
                return ResourceManager.GetString("driver_phone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Polisnumber.
        /// </summary>
        public static string driver_policy_number {
            get {
                return ResourceManager.GetString("driver_policy_number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Postalcode.
        /// </summary>
        public static string driver_postalcode {
            get {
                return ResourceManager.GetString("driver_postalcode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Same as insurance company.
        /// </summary>
        public static string driver_same_as_insurance {
            get {
                return ResourceManager.GetString("driver_same_as_insurance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type of coverage.
        /// </summary>
        public static string driver_type_of_coverage {
            get {
                return ResourceManager.GetString("driver_type_of_coverage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valid till.
        /// </summary>
        public static string driver_valid_till_date {
            get {
                return ResourceManager.GetString("driver_valid_till_date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email.
        /// </summary>
        public static string email_address {
            get {
                return ResourceManager.GetString("email_address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to confirm an empty ride?.
        /// </summary>
        public static string emptyride_confirmation {
            get {
                return ResourceManager.GetString("emptyride_confirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string emptyride_confirmation_no {
            get {
                return ResourceManager.GetString("emptyride_confirmation_no", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        public static string emptyride_confirmation_yes {
            get {
                return ResourceManager.GetString("emptyride_confirmation_yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Empty ride.
        /// </summary>
        public static string emptyridemenu_title {
            get {
                return ResourceManager.GetString("emptyridemenu_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checklist contains errors. Fill in all mandatory fields and fix incorrect values. Verify whether all fields are present in order activities..
        /// </summary>
        public static string error_checklist_not_valid {
            get {
                return ResourceManager.GetString("error_checklist_not_valid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No application is associated with this file type..
        /// </summary>
        public static string error_no_application_associated_with_this_file_type {
            get {
                return ResourceManager.GetString("error_no_application_associated_with_this_file_type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unfortunately, no file could be found at the user specified location..
        /// </summary>
        public static string error_no_file_location_found_for_given_attachtment {
            get {
                return ResourceManager.GetString("error_no_file_location_found_for_given_attachtment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Touch to retry! Or contact you superviser.
        /// </summary>
        public static string error_upload_image_touch_to_retry {
            get {
                return ResourceManager.GetString("error_upload_image_touch_to_retry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Couldn&apos;t upload at {0} from {1}.
        /// </summary>
        public static string error_upload_image_x_from_y_title {
            get {
                return ResourceManager.GetString("error_upload_image_x_from_y_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string general_dialog_cancel {
            get {
                return ResourceManager.GetString("general_dialog_cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string general_dialog_ok {
            get {
                return ResourceManager.GetString("general_dialog_ok", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        public static string general_dialog_save {
            get {
                return ResourceManager.GetString("general_dialog_save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string general_unknown_placeholder {
            get {
                return ResourceManager.GetString("general_unknown_placeholder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version.
        /// </summary>
        public static string general_version {
            get {
                return ResourceManager.GetString("general_version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The version of the application you are using is no longer supported. Download a new version from the store..
        /// </summary>
        public static string general_version_invalid_dialog_description {
            get {
                return ResourceManager.GetString("general_version_invalid_dialog_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This version is no longer supported.
        /// </summary>
        public static string general_version_invalid_dialog_title {
            get {
                return ResourceManager.GetString("general_version_invalid_dialog_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make sure you have location services enabled..
        /// </summary>
        public static string geolocation_enable_location {
            get {
                return ResourceManager.GetString("geolocation_enable_location", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If you are available for the following question order, you will receive trips.
        /// </summary>
        public static string im_available_info {
            get {
                return ResourceManager.GetString("im_available_info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IM Accident.
        /// </summary>
        public static string im_causetype_accident {
            get {
                return ResourceManager.GetString("im_causetype_accident", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IM Breakdown .
        /// </summary>
        public static string im_causetype_breakdown {
            get {
                return ResourceManager.GetString("im_causetype_breakdown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IM Foreigndriver.
        /// </summary>
        public static string im_causetype_foreignvehicle {
            get {
                return ResourceManager.GetString("im_causetype_foreignvehicle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IM Policesalvage.
        /// </summary>
        public static string im_causetype_policesalvage {
            get {
                return ResourceManager.GetString("im_causetype_policesalvage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IM Security.
        /// </summary>
        public static string im_causetype_security {
            get {
                return ResourceManager.GetString("im_causetype_security", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IM Unattendedvehicle.
        /// </summary>
        public static string im_causetype_unattendedvehicle {
            get {
                return ResourceManager.GetString("im_causetype_unattendedvehicle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IM Unknown.
        /// </summary>
        public static string im_causetype_unknown {
            get {
                return ResourceManager.GetString("im_causetype_unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hi, report to the dispatcher via the IM report.
        /// </summary>
        public static string im_report_situation {
            get {
                return ResourceManager.GetString("im_report_situation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IM update.
        /// </summary>
        public static string im_title {
            get {
                return ResourceManager.GetString("im_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Laat uw werkgever weten dat u beschikbaar bent voor ritten in het kader van int. mobilisatie..
        /// </summary>
        public static string im_waiting_message {
            get {
                return ResourceManager.GetString("im_waiting_message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incident location.
        /// </summary>
        public static string incidentlocation {
            get {
                return ResourceManager.GetString("incidentlocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading or update the insurance companies failed. Try it again!.
        /// </summary>
        public static string insurance_companies_loading_failed_toast {
            get {
                return ResourceManager.GetString("insurance_companies_loading_failed_toast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stopping point.
        /// </summary>
        public static string interimlocation {
            get {
                return ResourceManager.GetString("interimlocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Details could not be loaded. Using the navigation buttons, you can switch between the day and week overview..
        /// </summary>
        public static string load_location_details_error {
            get {
                return ResourceManager.GetString("load_location_details_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logging in..
        /// </summary>
        public static string loading_title {
            get {
                return ResourceManager.GetString("loading_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location is not set or not correctly filled in. Please use the search screen and select a address from the search results..
        /// </summary>
        public static string location_page_fields_not_correctly_filled {
            get {
                return ResourceManager.GetString("location_page_fields_not_correctly_filled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search.
        /// </summary>
        public static string location_search {
            get {
                return ResourceManager.GetString("location_search", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occured while fetching results..
        /// </summary>
        public static string location_search_error {
            get {
                return ResourceManager.GetString("location_search_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Login.
        /// </summary>
        public static string login_button {
            get {
                return ResourceManager.GetString("login_button", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The login details you entered appear to be invalid..
        /// </summary>
        public static string login_error {
            get {
                return ResourceManager.GetString("login_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password.
        /// </summary>
        public static string login_password {
            get {
                return ResourceManager.GetString("login_password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Login screen.
        /// </summary>
        public static string login_title {
            get {
                return ResourceManager.GetString("login_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Username.
        /// </summary>
        public static string login_username {
            get {
                return ResourceManager.GetString("login_username", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ongoing.
        /// </summary>
        public static string logout_no {
            get {
                return ResourceManager.GetString("logout_no", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to log out?.
        /// </summary>
        public static string logout_question {
            get {
                return ResourceManager.GetString("logout_question", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Log out.
        /// </summary>
        public static string logout_title {
            get {
                return ResourceManager.GetString("logout_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Log out.
        /// </summary>
        public static string logout_yes {
            get {
                return ResourceManager.GetString("logout_yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Highway.
        /// </summary>
        public static string main_road {
            get {
                return ResourceManager.GetString("main_road", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No navigation app installed..
        /// </summary>
        public static string maps_no_map_app_installed {
            get {
                return ResourceManager.GetString("maps_no_map_app_installed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location isn&apos;t valid. 
        ///
        ///Please try to find the address of the incident occurred..
        /// </summary>
        public static string maps_no_valid_location {
            get {
                return ResourceManager.GetString("maps_no_valid_location", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kilometer mark.
        /// </summary>
        public static string mile_marker {
            get {
                return ResourceManager.GetString("mile_marker", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notify if you want to receive trips in the IM Confirm module..
        /// </summary>
        public static string night_mode_enabled_manual_acceptance {
            get {
                return ResourceManager.GetString("night_mode_enabled_manual_acceptance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accept assignment.
        /// </summary>
        public static string night_planning_accept_order {
            get {
                return ResourceManager.GetString("night_planning_accept_order", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accepting the assignment failed!.
        /// </summary>
        public static string night_planning_acceptation_failed {
            get {
                return ResourceManager.GetString("night_planning_acceptation_failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assign assignment.
        /// </summary>
        public static string night_planning_assign_job {
            get {
                return ResourceManager.GetString("night_planning_assign_job", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        public static string night_planning_assign_submit {
            get {
                return ResourceManager.GetString("night_planning_assign_submit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assigning the assignment has failed!.
        /// </summary>
        public static string night_planning_assigning_job_failed {
            get {
                return ResourceManager.GetString("night_planning_assigning_job_failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string night_planning_cancel {
            get {
                return ResourceManager.GetString("night_planning_cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create assignment.
        /// </summary>
        public static string night_planning_create_order {
            get {
                return ResourceManager.GetString("night_planning_create_order", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating the assignment has failed..
        /// </summary>
        public static string night_planning_create_order_failed {
            get {
                return ResourceManager.GetString("night_planning_create_order_failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Client.
        /// </summary>
        public static string night_planning_customer {
            get {
                return ResourceManager.GetString("night_planning_customer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose a client.
        /// </summary>
        public static string night_planning_customer_select_placeholder {
            get {
                return ResourceManager.GetString("night_planning_customer_select_placeholder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Receive assignment from IM module.
        /// </summary>
        public static string night_planning_disabled_header {
            get {
                return ResourceManager.GetString("night_planning_disabled_header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If you are registered in the IM module, deactivate it to receive all new assignments on this device..
        /// </summary>
        public static string night_planning_disabled_text {
            get {
                return ResourceManager.GetString("night_planning_disabled_text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no assignments to display at the moment. Go to the options and check whether the IM module has been disabled..
        /// </summary>
        public static string night_planning_empty_text {
            get {
                return ResourceManager.GetString("night_planning_empty_text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to External reference.
        /// </summary>
        public static string night_planning_external_reference {
            get {
                return ResourceManager.GetString("night_planning_external_reference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading orders failed!.
        /// </summary>
        public static string night_planning_loading_failed {
            get {
                return ResourceManager.GetString("night_planning_loading_failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading salvors and towing vehicles failed! Try again..
        /// </summary>
        public static string night_planning_loading_salvors_and_towing_vehicles_failed {
            get {
                return ResourceManager.GetString("night_planning_loading_salvors_and_towing_vehicles_failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open order in Bart.
        /// </summary>
        public static string night_planning_open_order_in_portal {
            get {
                return ResourceManager.GetString("night_planning_open_order_in_portal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order type.
        /// </summary>
        public static string night_planning_order_type {
            get {
                return ResourceManager.GetString("night_planning_order_type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose a order type.
        /// </summary>
        public static string night_planning_order_type_select_placeholder {
            get {
                return ResourceManager.GetString("night_planning_order_type_select_placeholder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reassign assignment.
        /// </summary>
        public static string night_planning_reassign_job {
            get {
                return ResourceManager.GetString("night_planning_reassign_job", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to refresh the list!.
        /// </summary>
        public static string night_planning_reload_failed {
            get {
                return ResourceManager.GetString("night_planning_reload_failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Salvor.
        /// </summary>
        public static string night_planning_salvor {
            get {
                return ResourceManager.GetString("night_planning_salvor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose a salvor.
        /// </summary>
        public static string night_planning_salvor_select_placeholder {
            get {
                return ResourceManager.GetString("night_planning_salvor_select_placeholder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assignments from IM-module.
        /// </summary>
        public static string night_planning_title {
            get {
                return ResourceManager.GetString("night_planning_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licenseplate.
        /// </summary>
        public static string night_planning_vehicle {
            get {
                return ResourceManager.GetString("night_planning_vehicle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose a license plate.
        /// </summary>
        public static string night_planning_vehicle_select_placeholder {
            get {
                return ResourceManager.GetString("night_planning_vehicle_select_placeholder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accept an assignment to the appropriate salvor via the following fields:.
        /// </summary>
        public static string nightplanning_assignment_header_text {
            get {
                return ResourceManager.GetString("nightplanning_assignment_header_text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is at this time no connection to the server. Are you in a blind spot? Then try it again..
        /// </summary>
        public static string no_connection_alert {
            get {
                return ResourceManager.GetString("no_connection_alert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Call driver.
        /// </summary>
        public static string notification_call_driver {
            get {
                return ResourceManager.GetString("notification_call_driver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Normal Notifications.
        /// </summary>
        public static string notification_channel_default_name {
            get {
                return ResourceManager.GetString("notification_channel_default_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tracking Started.
        /// </summary>
        public static string notification_channel_geofence_name {
            get {
                return ResourceManager.GetString("notification_channel_geofence_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Priority Notifications.
        /// </summary>
        public static string notification_channel_priority_name {
            get {
                return ResourceManager.GetString("notification_channel_priority_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        public static string notification_close {
            get {
                return ResourceManager.GetString("notification_close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to We see that you are en route towards your destination. Do you want to start tracking? (Tracking ensures you will be guided more smoothly towards your destination and wont get lost or get in trouble along the way).
        /// </summary>
        public static string notification_enroute {
            get {
                return ResourceManager.GetString("notification_enroute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tracking Started.
        /// </summary>
        public static string notification_geofencing_active {
            get {
                return ResourceManager.GetString("notification_geofencing_active", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New interimnational mobilisatio assigned.
        /// </summary>
        public static string notification_im_assigned {
            get {
                return ResourceManager.GetString("notification_im_assigned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to *New IM Alert* Contractor abcd.
        /// </summary>
        public static string notification_night_mode_planning_new_im_order {
            get {
                return ResourceManager.GetString("notification_night_mode_planning_new_im_order", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to *New Alert* Contractor abcd.
        /// </summary>
        public static string notification_night_mode_planning_new_order {
            get {
                return ResourceManager.GetString("notification_night_mode_planning_new_order", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please press &quot;On location&quot; button, when you are arrived at the location..
        /// </summary>
        public static string notification_report_arrived_body {
            get {
                return ResourceManager.GetString("notification_report_arrived_body", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please report that you are en route towards your destination..
        /// </summary>
        public static string notification_report_en_route {
            get {
                return ResourceManager.GetString("notification_report_en_route", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On Location.
        /// </summary>
        public static string notification_report_on_location {
            get {
                return ResourceManager.GetString("notification_report_on_location", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test default.
        /// </summary>
        public static string notification_test_default {
            get {
                return ResourceManager.GetString("notification_test_default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test default body notification.
        /// </summary>
        public static string notification_test_default_body {
            get {
                return ResourceManager.GetString("notification_test_default_body", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order comment.
        /// </summary>
        public static string order_note {
            get {
                return ResourceManager.GetString("order_note", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assigned.
        /// </summary>
        public static string orderstatus_accepted {
            get {
                return ResourceManager.GetString("orderstatus_accepted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arrived at incident location.
        /// </summary>
        public static string orderstatus_arrived {
            get {
                return ResourceManager.GetString("orderstatus_arrived", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirmed.
        /// </summary>
        public static string orderstatus_assigned {
            get {
                return ResourceManager.GetString("orderstatus_assigned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to En route.
        /// </summary>
        public static string orderstatus_enroute {
            get {
                return ResourceManager.GetString("orderstatus_enroute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loaded.
        /// </summary>
        public static string orderstatus_loaded {
            get {
                return ResourceManager.GetString("orderstatus_loaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New.
        /// </summary>
        public static string orderstatus_new {
            get {
                return ResourceManager.GetString("orderstatus_new", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Abandoned vehicle.
        /// </summary>
        public static string ordertype_abandonedvehicle {
            get {
                return ResourceManager.GetString("ordertype_abandonedvehicle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Breakdown.
        /// </summary>
        public static string ordertype_breakdown {
            get {
                return ResourceManager.GetString("ordertype_breakdown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cleaning.
        /// </summary>
        public static string ordertype_cleaning {
            get {
                return ResourceManager.GetString("ordertype_cleaning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Damage.
        /// </summary>
        public static string ordertype_damage {
            get {
                return ResourceManager.GetString("ordertype_damage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error parked.
        /// </summary>
        public static string ordertype_errorparked {
            get {
                return ResourceManager.GetString("ordertype_errorparked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IM Accident.
        /// </summary>
        public static string ordertype_im___accident {
            get {
                return ResourceManager.GetString("ordertype_im - accident", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IM Breakdown .
        /// </summary>
        public static string ordertype_im___breakdown {
            get {
                return ResourceManager.GetString("ordertype_im - breakdown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IM Foreigndriver.
        /// </summary>
        public static string ordertype_im___foreignvehicle {
            get {
                return ResourceManager.GetString("ordertype_im - foreignvehicle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IM Policesalvage.
        /// </summary>
        public static string ordertype_im___policesalvage {
            get {
                return ResourceManager.GetString("ordertype_im - policesalvage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IM Security.
        /// </summary>
        public static string ordertype_im___security {
            get {
                return ResourceManager.GetString("ordertype_im - security", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IM Unattendedvehicle.
        /// </summary>
        public static string ordertype_im___unattendedvehicle {
            get {
                return ResourceManager.GetString("ordertype_im - unattendedvehicle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IM Unknown.
        /// </summary>
        public static string ordertype_im___unknown {
            get {
                return ResourceManager.GetString("ordertype_im - unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lost cargo.
        /// </summary>
        public static string ordertype_lostcargo {
            get {
                return ResourceManager.GetString("ordertype_lostcargo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Non re-drivable.
        /// </summary>
        public static string ordertype_nonplannabletransportation {
            get {
                return ResourceManager.GetString("ordertype_nonplannabletransportation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Re-drivable.
        /// </summary>
        public static string ordertype_plannabletransportation {
            get {
                return ResourceManager.GetString("ordertype_plannabletransportation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security.
        /// </summary>
        public static string ordertype_security {
            get {
                return ResourceManager.GetString("ordertype_security", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Seizure.
        /// </summary>
        public static string ordertype_seizure {
            get {
                return ResourceManager.GetString("ordertype_seizure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waiting.
        /// </summary>
        public static string ordertype_standby {
            get {
                return ResourceManager.GetString("ordertype_standby", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vehicle storage.
        /// </summary>
        public static string ordertype_vehiclestorage {
            get {
                return ResourceManager.GetString("ordertype_vehiclestorage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This app gathers the location of your phone in the background, this is used to verify assured driving time even when the app isn&apos;t used..
        /// </summary>
        public static string permission_dialog_background_location {
            get {
                return ResourceManager.GetString("permission_dialog_background_location", resourceCulture);
            }
        }
        
        public static string permission_dialog_background_location_title {
            get {
                return ResourceManager.GetString("permission_dialog_background_location_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This app takes photos, cameraaccess is needed.
        ///To take a photo with the app you must permit access to your camera..
        /// </summary>
        public static string permission_use_camera {
            get {
                return ResourceManager.GetString("permission_use_camera", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This app gathers information about errorlogs, so we can send a support ticket automatically to the correlate department. For this access is needed to your files..
        /// </summary>
        public static string permission_use_file_storage {
            get {
                return ResourceManager.GetString("permission_use_file_storage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The phone number can not be called..
        /// </summary>
        public static string phone_dialer_not_supported {
            get {
                return ResourceManager.GetString("phone_dialer_not_supported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The phone number is not valid..
        /// </summary>
        public static string phone_dialer_wrong_number {
            get {
                return ResourceManager.GetString("phone_dialer_wrong_number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Breakdown assistance.
        /// </summary>
        public static string planning_activitytype_breakdownassistance {
            get {
                return ResourceManager.GetString("planning_activitytype_breakdownassistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cleanup.
        /// </summary>
        public static string planning_activitytype_cleanup {
            get {
                return ResourceManager.GetString("planning_activitytype_cleanup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error parked.
        /// </summary>
        public static string planning_activitytype_errorparked {
            get {
                return ResourceManager.GetString("planning_activitytype_errorparked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IM.
        /// </summary>
        public static string planning_activitytype_im {
            get {
                return ResourceManager.GetString("planning_activitytype_im", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading the vehicle.
        /// </summary>
        public static string planning_activitytype_load {
            get {
                return ResourceManager.GetString("planning_activitytype_load", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activity.
        /// </summary>
        public static string planning_activitytype_none {
            get {
                return ResourceManager.GetString("planning_activitytype_none", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removing cargo.
        /// </summary>
        public static string planning_activitytype_removecargo {
            get {
                return ResourceManager.GetString("planning_activitytype_removecargo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Salvage.
        /// </summary>
        public static string planning_activitytype_salvage {
            get {
                return ResourceManager.GetString("planning_activitytype_salvage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security.
        /// </summary>
        public static string planning_activitytype_security {
            get {
                return ResourceManager.GetString("planning_activitytype_security", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Storage.
        /// </summary>
        public static string planning_activitytype_storage {
            get {
                return ResourceManager.GetString("planning_activitytype_storage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unloading the vehicle.
        /// </summary>
        public static string planning_activitytype_unload {
            get {
                return ResourceManager.GetString("planning_activitytype_unload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancelled.
        /// </summary>
        public static string planning_canceled {
            get {
                return ResourceManager.GetString("planning_canceled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No information..
        /// </summary>
        public static string planning_empty_header {
            get {
                return ResourceManager.GetString("planning_empty_header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no assignments to display. By using the navigation buttons, you can switch between the day and week overview..
        /// </summary>
        public static string planning_empty_text {
            get {
                return ResourceManager.GetString("planning_empty_text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Abandoned vehicle.
        /// </summary>
        public static string planning_jobtype_abandonedvehicle {
            get {
                return ResourceManager.GetString("planning_jobtype_abandonedvehicle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Breakdown assistance.
        /// </summary>
        public static string planning_jobtype_breakdownassistance {
            get {
                return ResourceManager.GetString("planning_jobtype_breakdownassistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cleaning.
        /// </summary>
        public static string planning_jobtype_cleaning {
            get {
                return ResourceManager.GetString("planning_jobtype_cleaning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error parked.
        /// </summary>
        public static string planning_jobtype_errorparked {
            get {
                return ResourceManager.GetString("planning_jobtype_errorparked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IM.
        /// </summary>
        public static string planning_jobtype_im {
            get {
                return ResourceManager.GetString("planning_jobtype_im", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to International mobilisation.
        /// </summary>
        public static string planning_jobtype_internaltransport {
            get {
                return ResourceManager.GetString("planning_jobtype_internaltransport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assignment.
        /// </summary>
        public static string planning_jobtype_none {
            get {
                return ResourceManager.GetString("planning_jobtype_none", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Non re-drivable.
        /// </summary>
        public static string planning_jobtype_nonplannabletransport {
            get {
                return ResourceManager.GetString("planning_jobtype_nonplannabletransport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Re-drivable.
        /// </summary>
        public static string planning_jobtype_plannabletransport {
            get {
                return ResourceManager.GetString("planning_jobtype_plannabletransport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Salvage.
        /// </summary>
        public static string planning_jobtype_salvage {
            get {
                return ResourceManager.GetString("planning_jobtype_salvage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security.
        /// </summary>
        public static string planning_jobtype_security {
            get {
                return ResourceManager.GetString("planning_jobtype_security", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Seizure.
        /// </summary>
        public static string planning_jobtype_seizure {
            get {
                return ResourceManager.GetString("planning_jobtype_seizure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transportation, after 1st service.
        /// </summary>
        public static string planning_jobtype_transportafterfirstservice {
            get {
                return ResourceManager.GetString("planning_jobtype_transportafterfirstservice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vehicle storage.
        /// </summary>
        public static string planning_jobtype_vehiclestorage {
            get {
                return ResourceManager.GetString("planning_jobtype_vehiclestorage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to * Location changed *.
        /// </summary>
        public static string planning_location_changed {
            get {
                return ResourceManager.GetString("planning_location_changed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standby shift.
        /// </summary>
        public static string planning_standby_shift {
            get {
                return ResourceManager.GetString("planning_standby_shift", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Take order.
        /// </summary>
        public static string planning_title {
            get {
                return ResourceManager.GetString("planning_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Privacy policy.
        /// </summary>
        public static string privacy_policy_label {
            get {
                return ResourceManager.GetString("privacy_policy_label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back.
        /// </summary>
        public static string questions_back {
            get {
                return ResourceManager.GetString("questions_back", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Depot.
        /// </summary>
        public static string questions_breakdownassistance_depot {
            get {
                return ResourceManager.GetString("questions_breakdownassistance_depot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Final destination.
        /// </summary>
        public static string questions_breakdownassistance_finaldestination {
            get {
                return ResourceManager.GetString("questions_breakdownassistance_finaldestination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Moved.
        /// </summary>
        public static string questions_breakdownassistance_moved {
            get {
                return ResourceManager.GetString("questions_breakdownassistance_moved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result.
        /// </summary>
        public static string questions_breakdownassistance_result {
            get {
                return ResourceManager.GetString("questions_breakdownassistance_result", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Second chauffeur.
        /// </summary>
        public static string questions_breakdownassistance_second_salvor {
            get {
                return ResourceManager.GetString("questions_breakdownassistance_second_salvor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Succesfull.
        /// </summary>
        public static string questions_breakdownassistance_successful {
            get {
                return ResourceManager.GetString("questions_breakdownassistance_successful", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Without repair attempt.
        /// </summary>
        public static string questions_breakdownassistance_without_repair_attempt {
            get {
                return ResourceManager.GetString("questions_breakdownassistance_without_repair_attempt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Carried out activities.
        /// </summary>
        public static string questions_carried_out_activities {
            get {
                return ResourceManager.GetString("questions_carried_out_activities", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cause type.
        /// </summary>
        public static string questions_cause_type {
            get {
                return ResourceManager.GetString("questions_cause_type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accident.
        /// </summary>
        public static string questions_cause_type_accident {
            get {
                return ResourceManager.GetString("questions_cause_type_accident", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Breakdown.
        /// </summary>
        public static string questions_cause_type_breakdown {
            get {
                return ResourceManager.GetString("questions_cause_type_breakdown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Foreign vehicle.
        /// </summary>
        public static string questions_cause_type_foreignvehicle {
            get {
                return ResourceManager.GetString("questions_cause_type_foreignvehicle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose a cause.
        /// </summary>
        public static string questions_cause_type_make_a_choice {
            get {
                return ResourceManager.GetString("questions_cause_type_make_a_choice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Police salvage.
        /// </summary>
        public static string questions_cause_type_policesalvage {
            get {
                return ResourceManager.GetString("questions_cause_type_policesalvage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security.
        /// </summary>
        public static string questions_cause_type_security {
            get {
                return ResourceManager.GetString("questions_cause_type_security", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unattended vehicle.
        /// </summary>
        public static string questions_cause_type_unattendedvehicle {
            get {
                return ResourceManager.GetString("questions_cause_type_unattendedvehicle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comments to the customer.
        /// </summary>
        public static string questions_comments_to_customer {
            get {
                return ResourceManager.GetString("questions_comments_to_customer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inform the customer about certain situations. (for example transport to a different location or transport to the final destination is not possible).
        /// </summary>
        public static string questions_comments_to_customer_required {
            get {
                return ResourceManager.GetString("questions_comments_to_customer_required", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Complete activity.
        /// </summary>
        public static string questions_complete_activity {
            get {
                return ResourceManager.GetString("questions_complete_activity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string questions_completeactivity_cancel {
            get {
                return ResourceManager.GetString("questions_completeactivity_cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finish.
        /// </summary>
        public static string questions_finish {
            get {
                return ResourceManager.GetString("questions_finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Appropriate notes in case of a repair / salvage work.
        /// </summary>
        public static string questions_internal_comments {
            get {
                return ResourceManager.GetString("questions_internal_comments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Has the license plate the same license plate?.
        /// </summary>
        public static string questions_licenseplate_0 {
            get {
                return ResourceManager.GetString("questions_licenseplate_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drive on.
        /// </summary>
        public static string questions_next {
            get {
                return ResourceManager.GetString("questions_next", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cause isn&apos;t applicable.
        /// </summary>
        public static string questions_no_causetype {
            get {
                return ResourceManager.GetString("questions_no_causetype", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The destination is not defined. Is the assignment complete?.
        /// </summary>
        public static string questions_no_destination_dialog_description {
            get {
                return ResourceManager.GetString("questions_no_destination_dialog_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string questions_no_destination_dialog_no {
            get {
                return ResourceManager.GetString("questions_no_destination_dialog_no", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No final destination.
        /// </summary>
        public static string questions_no_destination_dialog_title {
            get {
                return ResourceManager.GetString("questions_no_destination_dialog_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        public static string questions_no_destination_dialog_yes {
            get {
                return ResourceManager.GetString("questions_no_destination_dialog_yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of vehicles involved.
        /// </summary>
        public static string questions_number_of_vehicles_involved {
            get {
                return ResourceManager.GetString("questions_number_of_vehicles_involved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alternative solution.
        /// </summary>
        public static string questions_other_solution {
            get {
                return ResourceManager.GetString("questions_other_solution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Depot.
        /// </summary>
        public static string questions_salvage_depot {
            get {
                return ResourceManager.GetString("questions_salvage_depot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No final destination.
        /// </summary>
        public static string questions_salvage_finaldestination {
            get {
                return ResourceManager.GetString("questions_salvage_finaldestination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Own power.
        /// </summary>
        public static string questions_salvage_own_strength {
            get {
                return ResourceManager.GetString("questions_salvage_own_strength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result.
        /// </summary>
        public static string questions_salvage_result {
            get {
                return ResourceManager.GetString("questions_salvage_result", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cause.
        /// </summary>
        public static string questions_select_cause {
            get {
                return ResourceManager.GetString("questions_select_cause", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Depot.
        /// </summary>
        public static string questions_select_depot {
            get {
                return ResourceManager.GetString("questions_select_depot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose a solution.
        /// </summary>
        public static string questions_select_solution {
            get {
                return ResourceManager.GetString("questions_select_solution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transport to the destination.
        /// </summary>
        public static string questions_transport_to_destination {
            get {
                return ResourceManager.GetString("questions_transport_to_destination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transport to a different location.
        /// </summary>
        public static string questions_transport_to_interim_location {
            get {
                return ResourceManager.GetString("questions_transport_to_interim_location", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unload location.
        /// </summary>
        public static string questions_unload_location {
            get {
                return ResourceManager.GetString("questions_unload_location", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Road name.
        /// </summary>
        public static string road_name {
            get {
                return ResourceManager.GetString("road_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your session has expired, you will be logged out..
        /// </summary>
        public static string session_expired {
            get {
                return ResourceManager.GetString("session_expired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No logfile found..
        /// </summary>
        public static string settings_logfile_not_found {
            get {
                return ResourceManager.GetString("settings_logfile_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notification send..
        /// </summary>
        public static string settings_push_notification_sent {
            get {
                return ResourceManager.GetString("settings_push_notification_sent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Normal Notifications.
        /// </summary>
        public static string settings_send_push_notification_default {
            get {
                return ResourceManager.GetString("settings_send_push_notification_default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose a channel.
        /// </summary>
        public static string settings_send_push_notification_label {
            get {
                return ResourceManager.GetString("settings_send_push_notification_label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Priority Notifications.
        /// </summary>
        public static string settings_send_push_notification_priority {
            get {
                return ResourceManager.GetString("settings_send_push_notification_priority", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Share logfile.
        /// </summary>
        public static string settings_share_logfile {
            get {
                return ResourceManager.GetString("settings_share_logfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings.
        /// </summary>
        public static string settings_title {
            get {
                return ResourceManager.GetString("settings_title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use Default Navigation.
        /// </summary>
        public static string settings_use_default_navigation {
            get {
                return ResourceManager.GetString("settings_use_default_navigation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Activity.
        /// </summary>
        public static string tab_activity {
            get {
                return ResourceManager.GetString("tab_activity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attachments.
        /// </summary>
        public static string tab_attachments {
            get {
                return ResourceManager.GetString("tab_attachments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checklist.
        /// </summary>
        public static string tab_checklist {
            get {
                return ResourceManager.GetString("tab_checklist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Consignmentnote.
        /// </summary>
        public static string tab_consignmentnote {
            get {
                return ResourceManager.GetString("tab_consignmentnote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Driver.
        /// </summary>
        public static string tab_driver {
            get {
                return ResourceManager.GetString("tab_driver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vehicle.
        /// </summary>
        public static string tab_vehicle {
            get {
                return ResourceManager.GetString("tab_vehicle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This activity is not found in current planning. Go back to the planning overview and refresh this page for a load from the server..
        /// </summary>
        public static string toast_activity_not_found_in_planning {
            get {
                return ResourceManager.GetString("toast_activity_not_found_in_planning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This activity is not the latest activity in this assignment..
        /// </summary>
        public static string toast_activity_not_found_warning {
            get {
                return ResourceManager.GetString("toast_activity_not_found_warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arrival is reported..
        /// </summary>
        public static string toast_confirm_arrival_reported {
            get {
                return ResourceManager.GetString("toast_confirm_arrival_reported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to En route is reported..
        /// </summary>
        public static string toast_confirm_enroute_reported {
            get {
                return ResourceManager.GetString("toast_confirm_enroute_reported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to send photo. Try again later, or notify your controller..
        /// </summary>
        public static string toast_failed_to_upload_picture {
            get {
                return ResourceManager.GetString("toast_failed_to_upload_picture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device has no camera or hardware is not found..
        /// </summary>
        public static string toast_takephoto_not_supported_by_device {
            get {
                return ResourceManager.GetString("toast_takephoto_not_supported_by_device", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Photo uploading.
        /// </summary>
        public static string upload_notification_channel_name {
            get {
                return ResourceManager.GetString("upload_notification_channel_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coordinates of destination should not be empty..
        /// </summary>
        public static string validation_coordinates_of_destination_are_empty {
            get {
                return ResourceManager.GetString("validation_coordinates_of_destination_are_empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coordinates of interim location should not be empty..
        /// </summary>
        public static string validation_coordinates_of_interimlocation_are_empty {
            get {
                return ResourceManager.GetString("validation_coordinates_of_interimlocation_are_empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coordinates of start location should not be empty..
        /// </summary>
        public static string validation_coordinates_of_startlocation_are_empty {
            get {
                return ResourceManager.GetString("validation_coordinates_of_startlocation_are_empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accept the order automatically is not filled in..
        /// </summary>
        public static string validation_customer_accept_order_automatically {
            get {
                return ResourceManager.GetString("validation_customer_accept_order_automatically", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer can&apos;t be empty..
        /// </summary>
        public static string validation_customer_cant_be_empty {
            get {
                return ResourceManager.GetString("validation_customer_cant_be_empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer doesn&apos;t have a customer role..
        /// </summary>
        public static string validation_customer_has_no_customer_role {
            get {
                return ResourceManager.GetString("validation_customer_has_no_customer-role", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer is not marked as active..
        /// </summary>
        public static string validation_customer_is_not_active {
            get {
                return ResourceManager.GetString("validation_customer_is_not_active", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incidenttime is not defined off the order..
        /// </summary>
        public static string validation_incident_time_is_not_defined_for_order {
            get {
                return ResourceManager.GetString("validation_incident_time_is_not_defined_for_order", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License plate of the vehicle is not defined..
        /// </summary>
        public static string validation_licenseplate_of_vehicle_is_not_defined {
            get {
                return ResourceManager.GetString("validation_licenseplate_of_vehicle_is_not_defined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No destination is not defined for a transportation order..
        /// </summary>
        public static string validation_no_destination_defined_for_transportation_order {
            get {
                return ResourceManager.GetString("validation_no_destination_defined_for_transportation_order", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No location is defined for order..
        /// </summary>
        public static string validation_no_location_defined_for_order {
            get {
                return ResourceManager.GetString("validation_no_location_defined_for_order", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not all required questions are answered..
        /// </summary>
        public static string validation_not_all_required_questions_are_answered {
            get {
                return ResourceManager.GetString("validation_not_all_required_questions_are_answered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type of order is not defined..
        /// </summary>
        public static string validation_ordertype_is_not_defined {
            get {
                return ResourceManager.GetString("validation_ordertype_is_not_defined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type of the vehicle is not defined in order..
        /// </summary>
        public static string validation_type_of_vehicle_is_not_defined {
            get {
                return ResourceManager.GetString("validation_type_of_vehicle_is_not_defined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vehicle can&apos;t be empty..
        /// </summary>
        public static string validation_vehicle_cant_be_empty {
            get {
                return ResourceManager.GetString("validation_vehicle_cant_be_empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vehicle is not insured..
        /// </summary>
        public static string validation_vehicle_is_not_insured {
            get {
                return ResourceManager.GetString("validation_vehicle_is_not_insured", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bike/moped.
        /// </summary>
        public static string vehicle_bike {
            get {
                return ResourceManager.GetString("vehicle_bike", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chassisnumber.
        /// </summary>
        public static string vehicle_chassisnumber {
            get {
                return ResourceManager.GetString("vehicle_chassisnumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string vehicle_edit_ok_button_text {
            get {
                return ResourceManager.GetString("vehicle_edit_ok_button_text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data was not saved..
        /// </summary>
        public static string vehicle_edit_toast_save_failed {
            get {
                return ResourceManager.GetString("vehicle_edit_toast_save_failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data saved..
        /// </summary>
        public static string vehicle_edit_toast_save_success {
            get {
                return ResourceManager.GetString("vehicle_edit_toast_save_success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vehicle edit.
        /// </summary>
        public static string vehicle_editpage_title {
            get {
                return ResourceManager.GetString("vehicle_editpage_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attachment bike rack.
        /// </summary>
        public static string vehicle_has_bike_carrier {
            get {
                return ResourceManager.GetString("vehicle_has_bike_carrier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Roofbox.
        /// </summary>
        public static string vehicle_has_roof_box {
            get {
                return ResourceManager.GetString("vehicle_has_roof_box", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trailer attached.
        /// </summary>
        public static string vehicle_has_trailer {
            get {
                return ResourceManager.GetString("vehicle_has_trailer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licenseplate retrieved.
        /// </summary>
        public static string vehicle_header_inforetrieved {
            get {
                return ResourceManager.GetString("vehicle_header_inforetrieved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Heavy truck.
        /// </summary>
        public static string vehicle_heavy {
            get {
                return ResourceManager.GetString("vehicle_heavy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trailer.
        /// </summary>
        public static string vehicle_is_trailer {
            get {
                return ResourceManager.GetString("vehicle_is_trailer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leakage.
        /// </summary>
        public static string vehicle_leakage {
            get {
                return ResourceManager.GetString("vehicle_leakage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licensenumber.
        /// </summary>
        public static string vehicle_licenseplate {
            get {
                return ResourceManager.GetString("vehicle_licenseplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Light vehicle.
        /// </summary>
        public static string vehicle_light {
            get {
                return ResourceManager.GetString("vehicle_light", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vehicle located in water.
        /// </summary>
        public static string vehicle_located_in_water {
            get {
                return ResourceManager.GetString("vehicle_located_in_water", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Documents.
        /// </summary>
        public static string vehicle_location_documents {
            get {
                return ResourceManager.GetString("vehicle_location_documents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keys.
        /// </summary>
        public static string vehicle_location_keys {
            get {
                return ResourceManager.GetString("vehicle_location_keys", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Meters to quay.
        /// </summary>
        public static string vehicle_meters_to_quay {
            get {
                return ResourceManager.GetString("vehicle_meters_to_quay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not re-drivable.
        /// </summary>
        public static string vehicle_not_rollable {
            get {
                return ResourceManager.GetString("vehicle_not_rollable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vehicle information.
        /// </summary>
        public static string vehicle_properties {
            get {
                return ResourceManager.GetString("vehicle_properties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to APK expiredate.
        /// </summary>
        public static string vehicle_properties_apkexpiredate {
            get {
                return ResourceManager.GetString("vehicle_properties_apkexpiredate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color.
        /// </summary>
        public static string vehicle_properties_color {
            get {
                return ResourceManager.GetString("vehicle_properties_color", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dimensions.
        /// </summary>
        public static string vehicle_properties_dimensions {
            get {
                return ResourceManager.GetString("vehicle_properties_dimensions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Driveshaft.
        /// </summary>
        public static string vehicle_properties_driveshaft {
            get {
                return ResourceManager.GetString("vehicle_properties_driveshaft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string vehicle_properties_driveshaft_all {
            get {
                return ResourceManager.GetString("vehicle_properties_driveshaft_all", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Front.
        /// </summary>
        public static string vehicle_properties_driveshaft_front {
            get {
                return ResourceManager.GetString("vehicle_properties_driveshaft_front", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a drive.
        /// </summary>
        public static string vehicle_properties_driveshaft_placeholder {
            get {
                return ResourceManager.GetString("vehicle_properties_driveshaft_placeholder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rear.
        /// </summary>
        public static string vehicle_properties_driveshaft_rear {
            get {
                return ResourceManager.GetString("vehicle_properties_driveshaft_rear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string vehicle_properties_driveshaft_unknown {
            get {
                return ResourceManager.GetString("vehicle_properties_driveshaft_unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fuel types.
        /// </summary>
        public static string vehicle_properties_fueltypes {
            get {
                return ResourceManager.GetString("vehicle_properties_fueltypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insurance is verified.
        /// </summary>
        public static string vehicle_properties_hasinsurance {
            get {
                return ResourceManager.GetString("vehicle_properties_hasinsurance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Height.
        /// </summary>
        public static string vehicle_properties_height {
            get {
                return ResourceManager.GetString("vehicle_properties_height", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 4x4.
        /// </summary>
        public static string vehicle_properties_is4x4 {
            get {
                return ResourceManager.GetString("vehicle_properties_is4x4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Electric.
        /// </summary>
        public static string vehicle_properties_iselectric {
            get {
                return ResourceManager.GetString("vehicle_properties_iselectric", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Foreign vehicle.
        /// </summary>
        public static string vehicle_properties_isforeign {
            get {
                return ResourceManager.GetString("vehicle_properties_isforeign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual transmission.
        /// </summary>
        public static string vehicle_properties_ismanualgear {
            get {
                return ResourceManager.GetString("vehicle_properties_ismanualgear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length.
        /// </summary>
        public static string vehicle_properties_length {
            get {
                return ResourceManager.GetString("vehicle_properties_length", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loadcapacity.
        /// </summary>
        public static string vehicle_properties_loadcapacity {
            get {
                return ResourceManager.GetString("vehicle_properties_loadcapacity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make.
        /// </summary>
        public static string vehicle_properties_make {
            get {
                return ResourceManager.GetString("vehicle_properties_make", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model.
        /// </summary>
        public static string vehicle_properties_model {
            get {
                return ResourceManager.GetString("vehicle_properties_model", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string vehicle_properties_no {
            get {
                return ResourceManager.GetString("vehicle_properties_no", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string vehicle_properties_type {
            get {
                return ResourceManager.GetString("vehicle_properties_type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight.
        /// </summary>
        public static string vehicle_properties_weight {
            get {
                return ResourceManager.GetString("vehicle_properties_weight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Width.
        /// </summary>
        public static string vehicle_properties_width {
            get {
                return ResourceManager.GetString("vehicle_properties_width", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manufacture date.
        /// </summary>
        public static string vehicle_properties_yearofmanufacture {
            get {
                return ResourceManager.GetString("vehicle_properties_yearofmanufacture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        public static string vehicle_properties_yes {
            get {
                return ResourceManager.GetString("vehicle_properties_yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Re-drivable.
        /// </summary>
        public static string vehicle_rollable {
            get {
                return ResourceManager.GetString("vehicle_rollable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Moped.
        /// </summary>
        public static string vehicle_scooter {
            get {
                return ResourceManager.GetString("vehicle_scooter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vehicle state.
        /// </summary>
        public static string vehicle_state {
            get {
                return ResourceManager.GetString("vehicle_state", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Steering wheel locked.
        /// </summary>
        public static string vehicle_steering_wheel_locked {
            get {
                return ResourceManager.GetString("vehicle_steering_wheel_locked", resourceCulture);
            }
        }
    }
}
