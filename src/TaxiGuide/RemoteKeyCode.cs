/*
 * Parses a colon-separated request of exactly three parts into two integers; any other count
 * leaves both zero, and non-numeric parts make int.Parse throw.
 */
using System;

namespace BellaRia.TaxiGuide
{
    public class RemoteKeyCode
    {
        public int actionCode;
        public int availableIndex;

        public RemoteKeyCode(String request)
        {
            String[] splits = request.Split(':');
            if (splits.Length == 3)
            {
                actionCode = int.Parse(splits[1]);
                availableIndex = int.Parse(splits[2]);
            }
        }
    }
}
