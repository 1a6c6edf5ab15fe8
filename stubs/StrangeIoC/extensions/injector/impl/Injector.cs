// Replacement of StrangeIoC's implementation (absent here): fills an instance's [Inject] properties from a binder,
// then runs its [PostConstruct] methods. A payload (the values of a dispatched signal, or a mediator's view) is
// injected by exact type into unnamed properties of that instance only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Assets.StrangeIoC.scripts.strange.extensions.injector.impl
{
    internal static class Injector
    {
        private class Plan
        {
            public PropertyInfo[] Properties;
            public object[] Names;
            public MethodInfo[] PostConstructs;
            public MethodInfo[] Deconstructs;
        }

        private static readonly Dictionary<Type, Plan> Plans = new Dictionary<Type, Plan>();

        internal static void Inject(object target, CrossContextInjectionBinder binder, IDictionary<Type, object> payload)
        {
            var plan = PlanOf(target.GetType());
            for (var i = 0; i < plan.Properties.Length; i++)
            {
                var property = plan.Properties[i];
                object value;
                if (payload == null || plan.Names[i] != null || !payload.TryGetValue(property.PropertyType, out value))
                {
                    value = binder.GetInstance(property.PropertyType, plan.Names[i], target);
                }

                property.SetValue(target, value);
            }

            Call(plan.PostConstructs, target);
        }

        internal static void Deconstruct(object target)
        {
            Call(PlanOf(target.GetType()).Deconstructs, target);
        }

        private static void Call(MethodInfo[] methods, object target)
        {
            foreach (var method in methods)
            {
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        private static Plan PlanOf(Type type)
        {
            Plan plan;
            if (Plans.TryGetValue(type, out plan))
            {
                return plan;
            }

            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.IsDefined(typeof(InjectAttribute), true)).ToArray();
            // Post-construct methods run in the order reflection lists them. StrangeIoC sorts them
            // by the priority given in [PostConstruct].
            var methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance);
            plan = new Plan
            {
                Properties = properties,
                Names = properties.Select(p => p.GetCustomAttribute<InjectAttribute>(true).name).ToArray(),
                PostConstructs = methods.Where(m => m.IsDefined(typeof(PostConstructAttribute), true)).ToArray(),
                Deconstructs = methods.Where(m => m.IsDefined(typeof(DeconstructAttribute), true)).ToArray()
            };
            Plans[type] = plan;
            return plan;
        }
    }
}
