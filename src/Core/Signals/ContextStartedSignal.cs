using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Core.Signals
{
    /// <summary>
    /// Dispatched once when a context starts; each context has its own.
    /// </summary>
    public class ContextStartedSignal : Signal { }
}
