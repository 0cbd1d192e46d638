using System;

namespace ModelBuilder.Utils
{
    public static class BeeperUtils
    {
        /// <summary>
        /// Sounds aCount beeps of aFrequency Hz, each aDuration milliseconds long.
        /// </summary>
        public static void Beep(int aFrequency, int aDuration, int aCount)
        {
            for (int i = 0; i < aCount; i++)
            {
                Console.Beep(aFrequency, aDuration);
            }
        }
    }
}
