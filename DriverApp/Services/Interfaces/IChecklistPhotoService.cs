/*
 * Stores a photo temporarily under a document ID, and locates a checklist photo by its order and
 * document IDs.
 */
using System;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace DriverApp.Services.Interfaces
{
    public interface IChecklistPhotoService
    {
        Task StoreInTempStorage(MediaFile mediaFile, Guid documentId);

        string LocateChecklistPhoto(Guid orderId, Guid documentId);
    }
}
