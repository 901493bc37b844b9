/*
 * Backs the attachments tab. When the activity matching the parent's parameter is refreshed, it
 * rebuilds one flat list with a files section and a notes section. Each section has a header and
 * shows a placeholder row when empty. Tapping any row first asks for media permission. It then
 * shows a note's text in an alert, or opens an image or other file through the file opener service
 * using a download URL built from the order and document ids.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.Extensions.Logging;
using DriverApp.Extensions;
using DriverApp.Models.Attachment;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Interfaces;
using DriverApp.Settings;
using DynamicData;
using ReactiveUI;
using Xamarin.Essentials;
using Comment = DriverApp.Domain.Comment;

namespace DriverApp.ViewModels.AttachmentTab
{
    public class AttachmentViewModel : TabViewModel
    {
		private readonly IDriverService _driverService;
		private readonly IFileOpenerService _fileOpenerService;
		private readonly IUserDialogs _userDialogs;
		private readonly ILogger<AttachmentViewModel> _logger;
		private readonly IMediaPermissionsService _mediaPermissionsService;
		/// <summary>
		/// Filled in place on each refresh rather than reassigned, so bound views keep the same
		/// collection instance.
		/// </summary>
		private ObservableCollection<AttachmentListItem> _attachments;

        public ReactiveCommand<AttachmentListItem, Unit> AttachmentItemTab { get; }

        public ObservableCollection<AttachmentListItem> Attachments
        {
            get => _attachments;
            set => this.RaiseAndSetIfChanged(ref _attachments, value);
        }

		public AttachmentViewModel(
			IDriverService driverService,
			IUserDialogs userDialogs,
			IFileOpenerService fileOpenerService,
			ICommandCreator commandCreator,
			ILogger<AttachmentViewModel> logger,
			IMediaPermissionsService mediaPermissionsService)
		{
			_fileOpenerService = fileOpenerService;
			_driverService = driverService;
			_userDialogs = userDialogs;
			_logger = logger;
			_mediaPermissionsService = mediaPermissionsService;

			Attachments = new ObservableCollection<AttachmentListItem>();

            AttachmentItemTab = commandCreator.CreateFromTask<AttachmentListItem>(OnAttachmentItemTab);

            // The subscription lives only while the view is active, and refreshes for other
            // activities are dropped by comparing ActivityId with the parent's parameter.
            this.WhenActivated(d =>
            {
	            _driverService.Events.ActivityDetailsRefreshed
		            .Where(x => x?.ActivityId == ParentViewModel.Parameter.ActivityId)
		            .ObserveOn(RxApp.MainThreadScheduler)
		            .Subscribe(x =>
		            {
			            // A missing activity, attachment list or comment list becomes an empty
			            // array, which later yields the placeholder rows.
			            var activityAttachments = x.Activity?.Attachments?.ToDomainModels() ?? Array.Empty<DriverApp.Domain.Attachment>();
			            var comments = x.Activity?.Comments?.ToDomainModels() ?? Array.Empty<Comment>();
			            CreateUiBindableComponents(activityAttachments, comments);
		            })
		            .DisposeWith(d);
            });
        }

        /// <summary>
        /// For example, two files and no comments give five rows: the files header, the two file
        /// rows sorted by title, the notes header, then the no-notes placeholder.
        /// </summary>
        private void CreateUiBindableComponents(IList<Domain.Attachment> attachments, IList<Comment> comments)
        {
	        var attachmentListItems = new List<AttachmentListItem>();

	        attachmentListItems.Add(new AttachmentListItem {ItemType = AttachmentListItemType.Header, Title = AppResource.attachment_files});
	        
	        if (!attachments.Any())
	        {
		        attachmentListItems.Add(new AttachmentListItem {ItemType = AttachmentListItemType.Default, Title = AppResource.attachment_no_files});
	        }
	        else
	        {
		        var imageListItems = AttachmentsToListItems(attachments, ParentViewModel.Parameter.OrderId);
		        attachmentListItems.AddRange(imageListItems);
	        }
	        
	        attachmentListItems.Add(new AttachmentListItem {ItemType = AttachmentListItemType.Header, Title = AppResource.attachment_notes});
	        
	        if (!comments.Any())
	        {
		        attachmentListItems.Add(new AttachmentListItem {ItemType = AttachmentListItemType.Default, Title = AppResource.attachment_no_notes});
	        }
	        else
	        {
		        attachmentListItems.AddRange(CommentsToListItems(comments));
	        }

	        // The whole list is built first, so the bound collection is touched only once the new
	        // rows are complete.
	        Attachments.Clear();
	        Attachments.AddRange(attachmentListItems);            
        }

        /// <summary>
        /// Photos are titled with their creation time and other documents with their client file
        /// name, and the rows are ordered by that title string. The URL points at the API download
        /// endpoint for the given order and document.
        /// </summary>
        private static IEnumerable<AttachmentListItem> AttachmentsToListItems(IEnumerable<Domain.Attachment> attachments, Guid orderId)
        {
	        return attachments
		        .Select(attachment => new AttachmentListItem
		        {
			        DocumentId = attachment.DocumentId,
			        ItemType = attachment.DocumentType == Domain.DocumentType.Photo ? AttachmentListItemType.Image : AttachmentListItemType.Attachment,
			        Title = (attachment.DocumentType == Domain.DocumentType.Photo ? attachment.CreatedAt.ToString("dd-MM-yyyy HH:mm:ss") : attachment.ClientFileName),
			        SubTitle = attachment.FileSizeInBytes.BytesToString(),
			        Filename = attachment.ClientFileName,
			        ImageUrl = $"{Config.ApiBaseUrl}/api/driver/{orderId}/downloadattachment/{attachment.DocumentId}"
		        })
		        .OrderBy(x => x.Title);
        }

        private static IEnumerable<AttachmentListItem> CommentsToListItems(IEnumerable<Comment> comments)
        {
	        return comments
		        .Select(comment =>
		        {
			        // The resource key is comments_ followed by the lower-cased enum name. If no
			        // such resource exists, the title becomes a space followed by the text.
			        var title = AppResource.ResourceManager.GetString($"comments_{comment.CommentType.ToString().ToLower()}", AppResource.Culture);
			        
			        return new AttachmentListItem
			        {
				        ItemType = AttachmentListItemType.Note,
				        Title = title + ' ' + comment.Text,
				        Note = comment.Text,
				        SubTitle = comment.CreatedAt.ToString("dd-MM-yyyy HH:mm:ss")
			        };
		        });
        }

        private async Task OnAttachmentItemTab(AttachmentListItem obj)
        {
	        // Permission is requested before the item type is checked, so even a note or header
	        // tap triggers the request; any status other than Granted ends the handler here.
	        var status = await RequestMediaPermission();

	        if (status != PermissionStatus.Granted) return;

	        if (obj.ItemType == AttachmentListItemType.Note)
	        {
		        await _userDialogs.AlertAsync(obj.Note, default, AppResource.ResourceManager.GetString("general_dialog_ok"));
		        return;
	        }

	        // Header rows pass this check and match neither open branch below, so tapping them
	        // does nothing. A Default placeholder row has no URL, so it shows the no-file alert.
	        if (string.IsNullOrWhiteSpace(obj.ImageUrl) && obj.ItemType != AttachmentListItemType.Header)
	        {
		        await _userDialogs.AlertAsync(AppResource.error_no_file_location_found_for_given_attachtment);
		        return;
	        }

	        if (obj.ItemType == AttachmentListItemType.Image)
	        {
		        await _fileOpenerService.OpenImage(obj.ImageUrl, obj.Title, obj.Filename);
	        }
	        if (obj.ItemType == AttachmentListItemType.Attachment)
	        {
		        await _fileOpenerService.OpenAttachment(obj.ImageUrl, obj.Title, obj.Filename);
	        }
        }

        private async Task<PermissionStatus> RequestMediaPermission()
        {
	        var mediaPermissions = await _mediaPermissionsService.RequestAsync();

	        // The alert and warning are raised here, so the caller only has to return on a status
	        // other than Granted.
	        if (mediaPermissions != PermissionStatus.Granted)
	        {
		        await _userDialogs.AlertAsync(AppResource.permission_use_file_storage);
		        _logger.LogWarning($"No media permission granted. Expected Granted got '{mediaPermissions:G}'");
	        }

	        return mediaPermissions;
        }
    }
}
