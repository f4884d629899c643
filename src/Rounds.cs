using System;
using System.Collections.Generic;

namespace RPS_SuperXtremeHDRemix
{
    /// <summary>A hand; Null while none is picked. Its name is what goes over the network.</summary>
    enum RPS
    {
        Rock = 0,
        Paper,
        Scissors,
        Null
    }

    /// <summary>
    /// The settings and history of a match: how many rounds it has, who won each decided round, and the
    /// flags that tell the round picker's progress.
    /// </summary>
    class Rounds
    {
        public Int16 NumberRounds = 3;

        /// <summary>True until a number of rounds is chosen.</summary>
        public bool selectrounds = true;

        /// <summary>True while the picker is open and nothing is chosen yet.</summary>
        public bool pickingnow;

        /// <summary>True while the host picks, so the other side waits.</summary>
        public bool donepicking;

        /// <summary>1 or 2 for each decided round, in order.</summary>
        public List<int> winner = new List<int>();

        /// <summary>Both hands of every round played, draws included.</summary>
        public List<RPS[]> history = new List<RPS[]>();

        public void addtolist(RPS player1, RPS player2)
        {
            history.Add(new RPS[] { player1, player2 });
        }

        public void resetlist()
        {
            history.Clear();
        }
    }
}
