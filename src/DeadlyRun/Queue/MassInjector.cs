using System;
using System.Collections.Generic;
using System.Reflection;

namespace DeadlyRun.Queue
{
    /// <summary>
    /// Hands shared objects to commands: every empty field whose type has a bound object gets that object.
    /// </summary>
    public class MassInjector
    {
        private readonly Dictionary<Type, object> bound = new Dictionary<Type, object>();

        public void Bind<T>(T value)
        {
            bound[typeof(T)] = value;
        }

        public void Inject(object target)
        {
            foreach (var field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.GetValue(target) == null && bound.TryGetValue(field.FieldType, out var value))
                {
                    field.SetValue(target, value);
                }
            }
        }
    }
}
