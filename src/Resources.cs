/*
 * Text shown when a network operation fails, kept as constants, so each use compiles the string
 * into the calling code.
 */
namespace RPS_SuperXtremeHDRemix
{
    /// <summary>
    /// The messages that NetworkErrorScreen shows for a failed network operation.
    /// </summary>
    static class Resources
    {
        public const string ErrorGamerPrivilege = "This gamer profile is not allowed to play over the network.";
        public const string ErrorTrialMode = "Network play needs the full version of the game.";
        /// <summary>
        /// The stub host refuses a join with SessionFull once its gamer count reaches maxGamers.
        /// </summary>
        public const string ErrorSessionFull = "That session is already full.";
        public const string ErrorSessionNotFound = "No session was found to join.";
        /// <summary>
        /// The stub host refuses a join with SessionNotJoinable whenever its state is not Lobby.
        /// </summary>
        public const string ErrorSessionNotJoinable = "That session is in a game and can't be joined now.";
        public const string ErrorNetworkNotAvailable = "The network is not available.";
        public const string ErrorNetwork = "A network error has stopped the session.";
        public const string ErrorUnknown = "Something went wrong with the network session.";
    }
}
