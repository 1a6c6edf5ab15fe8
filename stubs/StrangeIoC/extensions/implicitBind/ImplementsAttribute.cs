// Replacement of StrangeIoC's implementation (absent here): the [Implements] mark; nothing scans for it, explicit
// bindings do the work.
using System;
using Assets.StrangeIoC.scripts.strange.extensions.injector.api;

namespace Assets.StrangeIoC.scripts.strange.extensions.implicitBind
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ImplementsAttribute : Attribute
    {
        public ImplementsAttribute(Type defaultInterface, InjectionBindingScope scope)
        {
        }
    }
}
