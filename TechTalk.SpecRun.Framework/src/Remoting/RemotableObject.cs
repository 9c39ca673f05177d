/*
 * Remoted objects whose null lease keeps them alive indefinitely.
 */
using System;

namespace TechTalk.SpecRun.Framework.Remoting
{
	public abstract class RemotableObject : MarshalByRefObject
	{
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
