/*
 * Backs the settings screen: a persisted map preference, sharing of log files and sending test
 * push notifications. The map flag is read from the settings service once at construction. While
 * activated, every change is written back to that service. Sharing logs zips the cache "logs"
 * directory into one archive and hands that file to the share service.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Services.Interfaces;
using ReactiveUI;

namespace DriverApp.ViewModels
{
    public class SettingsViewModel : BaseViewModel
    {
        private readonly ISettingsService _settingsService;
        private readonly IDriverService _driverService;
        private readonly IFileSystemService _fileSystemService;
        private readonly IShareService _shareService;
        private readonly IUserDialogs _userDialogs;
        private bool _defaultNativeMap;

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ShareLogfile { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> SendTestPushNotificationDefault { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> SendTestPushNotificationPriority { get; }

        public bool DefaultNativeMap
        {
            get => _defaultNativeMap;
            set => this.RaiseAndSetIfChanged(ref _defaultNativeMap, value);
        }

        public SettingsViewModel(ISettingsService settingsService, IDriverService driverService, IFileSystemService fileSystemService, IShareService shareService, IUserDialogs userDialogs, ICommandCreator commandCreator)
        {
            _settingsService = settingsService;
            _driverService = driverService;
            _fileSystemService = fileSystemService;
            _shareService = shareService;
            _userDialogs = userDialogs;

            // Set before the activation subscription exists. On activation, WhenAnyValue emits
            // this value first, which writes the same value back once.
            DefaultNativeMap = _settingsService.DefaultNativeMap;

            ShareLogfile = commandCreator.CreateFromTask(OnShareLogfile);
            SendTestPushNotificationDefault = commandCreator.CreateFromTask(OnSendTestPushNotificationDefault);
            SendTestPushNotificationPriority = commandCreator.CreateFromTask(OnSendTestPushNotificationPriority);

            this.WhenActivated(d =>
            {
                this.WhenAnyValue(x => x.DefaultNativeMap)
                    .Subscribe(value => { _settingsService.DefaultNativeMap = value; })
                    .DisposeWith(d);
            });
        }

        /// <summary>
        /// Builds cache/logs.zip from every file in cache/logs and shares it. With no log files it
        /// shows an alert and creates no archive.
        /// </summary>
        private async Task OnShareLogfile()
        {
            var cacheDirectory = _fileSystemService.CacheDirectory;
            var logDirectory = _fileSystemService.Combine(cacheDirectory, "logs");
            var zipFile = _fileSystemService.Combine(cacheDirectory, "logs.zip");
            
            var files = _fileSystemService.GetFiles(logDirectory).ToList();
            if (!files.Any())
            {
                await _userDialogs.AlertAsync(AppResource.settings_logfile_not_found);
                return;
            }
            
            // FileMode.Create overwrites any archive from an earlier share, so the zip holds only
            // the current logs.
            using (var zip = _fileSystemService.FileStream(zipFile, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                // leaveOpen is true, so disposing the archive writes its central directory without
                // closing the outer stream. The outer using closes that stream afterwards.
                using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
                {
                    foreach (var file in files)
                    {
                        // Entries use only the file name, so the archive is flat. Two files with
                        // the same name in nested folders would become two entries with equal
                        // names.
                        var entry = archive.CreateEntry(Path.GetFileName(file));
                        // FileShare.ReadWrite lets a log file be read while another writer still
                        // has it open.
                        using (var source = _fileSystemService.FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            using (var target = entry.Open())
                            {
                                await source.CopyToAsync(target);
                            }
                        }
                    }
                }
            }
            // Runs after both usings have ended, so the archive is complete on disk before it is
            // shared.
            await _shareService.ShareFile(AppResource.settings_share_logfile, zipFile);
        }
        
        private async Task OnSendTestPushNotificationDefault()
        {
            // false asks the driver service for the non-priority test notification; the priority
            // variant below passes true.
            await _driverService.PostPushNotificationTest(false);
            _userDialogs.Toast(AppResource.settings_push_notification_sent);
        }

        private async Task OnSendTestPushNotificationPriority()
        {
            await _driverService.PostPushNotificationTest(true);
            _userDialogs.Toast(AppResource.settings_push_notification_sent);
        }
    }
}
