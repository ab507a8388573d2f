#if (UNITY_ANDROID || (UNITY_IPHONE && !NO_GPGS) || NATIVE_CLIENT)

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Delegate for invitation received events.
    /// </summary>
    public delegate void InvitationReceivedDelegate(
        GooglePlayGames.BasicApi.Multiplayer.Invitation invitation,
        bool shouldAutoAccept);
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// Delegate for match events.
    /// </summary>
    public delegate void MatchDelegate(
        TurnBasedMatch match,
        bool shouldAutoLaunch);
}

#endif // (UNITY_ANDROID || UNITY_IPHONE || NATIVE_CLIENT)
