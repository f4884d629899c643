namespace RPS_SuperXtremeHDRemix
{
    /// <summary>
    /// The popup that tells who won the match; any player closes it.
    /// </summary>
    class MessageBoxMatchOver : MessageBoxScreen
    {
        public MessageBoxMatchOver(string message, bool includeUsageText)
            : base(message, includeUsageText)
        {
        }
    }
}
