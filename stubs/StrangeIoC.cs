// Stand-in for the parts of StrangeIoC that the SDK calls: View, the Inject attribute and a small
// injector that fills [Inject] fields from the values bound to their types.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace strange.extensions.mediation.impl
{
    public class View : MonoBehaviour
    {
    }
}

namespace strange.extensions.injector.api
{
    [AttributeUsage(AttributeTargets.Field)]
    public class Inject : Attribute
    {
    }
}

namespace strange.extensions.injector.impl
{
    public class Injector
    {
        private readonly Dictionary<Type, object> bindings = new Dictionary<Type, object>();

        public Injector Bind<T>(T value)
        {
            bindings[typeof(T)] = value;
            return this;
        }

        public T Inject<T>(T target)
        {
            foreach (var field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.IsDefined(typeof(api.Inject)) && bindings.TryGetValue(field.FieldType, out var value))
                {
                    field.SetValue(target, value);
                }
            }
            return target;
        }
    }
}
