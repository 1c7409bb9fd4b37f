/*
 * Pairs an AiAircraft with an OpenSkyClient so both can be passed as one object.
 */
namespace BellaRia
{
    public class OnlineTypeWorkerObject
    {
        public AiAircraft createAc;
        public OpenSkyClient onlineClient;
    }
}
