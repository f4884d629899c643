/*
 * Shows a network failure as a message box, turning the exception into one of the Resources error
 * strings. The text is built by a static method, because it has to run inside the base constructor
 * call, and the button instruction lines are turned off.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework;

namespace RPS_SuperXtremeHDRemix
{
    class NetworkErrorScreen : MessageBoxScreen
    {
        public NetworkErrorScreen(Exception exception) : base(GetErrorMessage(exception), false)
        {
            
        }
        #region Internal Statics

        /// <summary>
        /// Converts an exception into a nice looking string we can render to screen
        /// </summary>
        private static string GetErrorMessage(Exception exception)
        {
            // Writes the whole exception to the trace output before it is reduced to a short
            // message.
            Trace.WriteLine("Network operation threw " + exception);

            // Privilege failures come first; in trial mode they get a separate message.
            if (exception is GamerPrivilegeException)
            {
                if (Guide.IsTrialMode)
                {
                    return Resources.ErrorTrialMode;
                }
                return Resources.ErrorGamerPrivilege;
            }

            // Only three join errors have their own text; any other JoinError drops through to the
            // general checks below.
            NetworkSessionJoinException joinException = exception as NetworkSessionJoinException;
            if (joinException != null)
            {
                switch (joinException.JoinError)
                {
                    case NetworkSessionJoinError.SessionFull: return Resources.ErrorSessionFull;
                    case NetworkSessionJoinError.SessionNotFound: return Resources.ErrorSessionNotFound;
                    case NetworkSessionJoinError.SessionNotJoinable: return Resources.ErrorSessionNotJoinable;
                }
            }

            // Tests run in order and the first match wins, so the broader NetworkException test
            // comes after the more specific one.
            if (exception is NetworkNotAvailableException)
            {
                return Resources.ErrorNetworkNotAvailable;
            }

            if (exception is NetworkException)
            {
                return Resources.ErrorNetwork;
            }
            // Any exception not matched above, including a non-network one, gets the unknown-error
            // text.
            return Resources.ErrorUnknown;
        }

        #endregion
    }
}
