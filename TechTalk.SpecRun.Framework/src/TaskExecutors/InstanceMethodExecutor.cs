/*
 * A method executor that accepts only instance methods. It inherits resolution and instance
 * invocation from StaticOrInstanceMethodExecutor and makes the static path throw. Equality and
 * hashing depend only on Method, so Arguments never affect comparison.
 */
using System;
using Newtonsoft.Json;
using TechTalk.SpecRun.Framework.Remoting;

namespace TechTalk.SpecRun.Framework.TaskExecutors
{
    [Serializable]
    public class InstanceMethodExecutor : StaticOrInstanceMethodExecutor
    {
        /// <summary>
        /// Json.NET uses this constructor, binding the JSON fields "method" and "arguments".
        /// </summary>
        [JsonConstructor]
        public InstanceMethodExecutor(RemoteMethodReference method, object[] arguments) : base(method, arguments)
        {
        }

        /// <summary>
        /// Leaves Arguments null, which MethodInfo.Invoke accepts only for parameterless methods.
        /// </summary>
        public InstanceMethodExecutor(IMethodReference method) : base(method)
        {
        }

        protected override object InvokeStatic(System.Reflection.MethodInfo methodInfo)
        {
            // Reached when Method resolves to a static method; the message includes the method's
            // signature.
            throw new SpecRunException("The method should be an instance method: " + methodInfo);
        }



        public bool Equals(InstanceMethodExecutor other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Arguments are ignored, so two executors with the same method but different arguments
            // count as equal.
            return Equals(other.Method, Method);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact type, so a subclass instance never equals an
            // InstanceMethodExecutor.
            if (obj.GetType() != typeof(InstanceMethodExecutor))
            {
                return false;
            }

            return Equals((InstanceMethodExecutor)obj);
        }

        public override int GetHashCode()
        {
            if (Method == null)
            {
                // A null Method gives 0, which matches Equals treating two null methods as equal.
                return 0;
            }

            return Method.GetHashCode();
        }
    }
}
