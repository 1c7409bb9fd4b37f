/*
 * Starts a tree of traffic states whose root holds TRAFFICSTATE.NONE. Each node stores its own
 * state and a list of child state values, which starts empty.
 */
using System.Collections.Generic;

namespace BellaRia
{
    public class TrafficStateHandler
    {
        TrafficStateNode root;

        public TrafficStateHandler()
        {
            root = new TrafficStateNode(TRAFFICSTATE.NONE);
        }
    }

    internal class TrafficStateNode
    {
        TRAFFICSTATE state;
        List<TRAFFICSTATE> children;
        public TrafficStateNode(TRAFFICSTATE root)
        {
            this.state = root;
            children = new List<TRAFFICSTATE>();
        }
    }
}
