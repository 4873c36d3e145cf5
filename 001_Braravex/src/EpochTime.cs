using System;

namespace Braravex
{
    /// <summary>
    /// Milliseconds since the Unix epoch (1970-01-01 UTC), the time unit of the game server.
    /// </summary>
    public static class EpochTime
    {
        private static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static long CurrentMilliseconds
        {
            get { return (long)(DateTime.UtcNow - EPOCH).TotalMilliseconds; }
        }

        public static DateTime DateTimeFromMilliseconds(long milliseconds)
        {
            return EPOCH.AddMilliseconds(milliseconds);
        }

        public static long MillisecondsFromDateTime(DateTime dateTime)
        {
            return (long)(dateTime.ToUniversalTime() - EPOCH).TotalMilliseconds;
        }
    }
}
