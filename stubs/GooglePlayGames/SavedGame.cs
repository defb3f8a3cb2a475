// Stand-in for Google Play Games saved games: named saves kept in memory while signed in.
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success = 1,
        AuthenticationError = -3
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime = 1
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        public struct Builder
        {
            public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate();
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void Delete(ISavedGameMetadata metadata);
    }

    class SavedGameMetadata : ISavedGameMetadata
    {
        public string Filename { get; set; }
    }

    class SavedGameClient : ISavedGameClient
    {
        static SavedGameRequestStatus Status => PlayGamesPlatform.SignedIn ? SavedGameRequestStatus.Success : SavedGameRequestStatus.AuthenticationError;

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            // The source and conflict strategy are ignored and the callback runs at once, whereas
            // the real client answers asynchronously.
            callback(Status, PlayGamesPlatform.SignedIn ? new SavedGameMetadata { Filename = filename } : null);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (PlayGamesPlatform.SignedIn)
            {
                // Kept in memory only, and updateForMetadata is dropped, whereas the real client
                // also saves that metadata.
                PlayGamesPlatform.SavedGames[metadata.Filename] = updatedBinaryData;
            }
            callback(Status, metadata);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            byte[] data = null;
            if (PlayGamesPlatform.SignedIn && !PlayGamesPlatform.SavedGames.TryGetValue(metadata.Filename, out data))
            {
                data = new byte[0];
            }
            completedCallback(Status, data);
        }

        public void Delete(ISavedGameMetadata metadata)
        {
            if (PlayGamesPlatform.SignedIn)
            {
                PlayGamesPlatform.SavedGames.Remove(metadata.Filename);
            }
        }
    }
}
