/*
 * Marker attribute for methods, classes and constructors; it carries no data.
 */
using System;

namespace TechTalk.SpecRun.Framework.Remoting
{
	[AttributeUsage(
		AttributeTargets.Method |
		AttributeTargets.Class |
		AttributeTargets.Constructor
	)]
	public class RunsInTestAssemblyAppDomainAttribute : Attribute
	{
	}
}
