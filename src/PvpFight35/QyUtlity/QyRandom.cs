using System;

namespace PvpFight35.QyUtlity
{
    /// <summary>
    /// Seeded random source of a fight: the same seed gives the same draws, so a fight can be
    /// replayed.
    /// </summary>
    public class QyRandom
    {
        private readonly Random random;

        public QyRandom(int seed)
        {
            random = new Random(seed);
        }

        /// <summary>
        /// A value from min up to, but not including, max. Gives min when max equals min.
        /// </summary>
        public int Next(int min, int max)
        {
            return random.Next(min, max);
        }
    }
}
