// Replacement of StrangeIoC's implementation (absent here): the injection marks. [Inject] on a public property
// (optionally named, e.g. ContextKeys.CONTEXT_VIEW), [PostConstruct] runs after injection, [Deconstruct] when the
// singleton holding the instance is unbound.
using System;

namespace Assets.StrangeIoC.scripts.strange.extensions.injector
{
    [AttributeUsage(AttributeTargets.Property)]
    public class InjectAttribute : Attribute
    {
        public InjectAttribute()
        {
        }

        public InjectAttribute(object name)
        {
            this.name = name;
        }

        public object name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class PostConstructAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class DeconstructAttribute : Attribute
    {
    }
}
