/*
 * Runs the method named by a method reference. It resolves the method at call time, then calls a
 * static method without a target or an instance method on the context's current TestInstance.
 * Arguments are passed as stored. Reflection wraps exceptions in TargetInvocationException; this
 * class rethrows the inner exception with its stack trace kept. Subclasses change behaviour
 * through the virtual Invoke hooks.
 */
using System;
using System.Reflection;
using Newtonsoft.Json;
using TechTalk.SpecRun.Framework.Remoting;

namespace TechTalk.SpecRun.Framework.TaskExecutors
{
    [Serializable]
    public class StaticOrInstanceMethodExecutor : ITaskExecutor
    {
        /// <summary>
        /// Resolved again on every execution; nothing is cached.
        /// </summary>
        public IMethodReference Method { get; private set; }

        public object[] Arguments { get; private set; }

        /// <summary>
        /// Json.NET deserializes through this constructor; the cast picks the IMethodReference
        /// overload.
        /// </summary>
        [JsonConstructor]
        public StaticOrInstanceMethodExecutor(RemoteMethodReference method, object[] arguments) : this((IMethodReference)method, arguments)
        {
        }

        public StaticOrInstanceMethodExecutor(IMethodReference method, object[] arguments = null)
        {
            Method = method;
            Arguments = arguments;
        }

        public void Execute(ITestThreadExecutionContext testThreadExecutionContext)
        {
            // The method's return value is dropped; callers that need it call ExecuteInternal.
            ExecuteInternal(testThreadExecutionContext);            
        }

        public virtual object ExecuteInternal(ITestThreadExecutionContext testThreadExecutionContext)
        {
            try
            {
                var methodInfo = Method.Resolve();
                // The instance branch needs TestInstance to be set beforehand, for example by a
                // TestInstanceInitializer run earlier on the same context.
                if (methodInfo.IsStatic)
                {
                    return InvokeStatic(methodInfo);
                }
                else
                {
                    if (testThreadExecutionContext.TestInstance == null)
                        throw new InvalidOperationException("There is no current test instance");
                    return InvokeInstance(methodInfo, testThreadExecutionContext.TestInstance);
                }
            }
            catch (TargetInvocationException e)
            {
                // Callers see the test method's own exception, not the reflection wrapper; other
                // exceptions pass through untouched.
                throw e.InnerException.PreserveStackTrace();
            }
        }

        /// <summary>
        /// Arguments can be null, which suits parameterless methods only.
        /// </summary>
        protected virtual object InvokeInstance(MethodInfo methodInfo, object instance)
        {
            return methodInfo.Invoke(instance, Arguments);
        }

        protected virtual object InvokeStatic(MethodInfo methodInfo)
        {
            return methodInfo.Invoke(null, Arguments);
        }
    }
}
