#if (UNITY_ANDROID || (UNITY_IPHONE && !NO_GPGS))

namespace GooglePlayGames.BasicApi.SavedGame
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Enum describing where to get data from.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Indicates cached data can be returned if available
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Indicates only content from the network can be returned
        /// </summary>
        ReadNetworkOnly
    }

    /// <summary>
    /// Conflict callback.  The resolver should figure out how to merge the original and unmerged data
    /// and commit its resolution via the IConflictResolver.ChooseMetadata function.
    /// </summary>
    public delegate void ConflictCallback(
        IConflictResolver resolver,
        ISavedGameMetadata original,
        byte[] originalData,
        ISavedGameMetadata unmerged,
        byte[] unmergedData);

    /// <summary>
    /// Resolver for a conflicted request.
    /// </summary>
    public interface IConflictResolver
    {
        /// <summary>
        /// Use this metadata as the result of conflict resolution.  This metadata
        /// can be either the original or unmerged value depending on what the
        /// ConflictCallback determines.
        /// </summary>
        /// <param name="chosenMetadata">Chosen metadata.</param>
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }

    public enum ConflictResolutionStrategy
    {
        /// <summary>
        /// Default resolution strategy.  This chooses the saved game with the longest recorded playtime.
        /// </summary>
        UseLongestPlaytime,

        /// <summary>
        /// Select the original data as the conflict resolution
        /// </summary>
        UseOriginal,

        /// <summary>
        /// Select the unmerged data as the conflict resolution
        /// </summary>
        UseUnmerged
    }
}

#endif // (UNITY_ANDROID || UNITY_IPHONE)
