// Stand-in for SeventyOneSquared.PDUnity (the Particle Designer emitter plugin, absent here): a component that
// draws nothing, so restarting its emission has nothing to do.
using UnityEngine;

namespace SeventyOneSquared
{
    public class PDUnity : MonoBehaviour
    {
        public void reset()
        {
        }
    }
}
