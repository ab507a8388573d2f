#if (UNITY_ANDROID || (UNITY_IPHONE && !NO_GPGS))

namespace GooglePlayGames
{
    /// <summary>
    /// Delegate used to report progress towards an achievement.
    /// </summary>
    /// <param name="id">The id of the achievement to update.</param>
    /// <param name="progress">The progress (in % between 0 and 100) made towards
    /// the achievement.</param>
    /// <param name="callback">Called with the result of the update.</param>
    internal delegate void ReportProgress(string id, double progress,
        System.Action<bool> callback);
}

#endif // (UNITY_ANDROID || UNITY_IPHONE)
