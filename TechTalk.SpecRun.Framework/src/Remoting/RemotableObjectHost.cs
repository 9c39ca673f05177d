/*
 * Abstract base for remotable hosts, adding nothing to RemotableObject.
 */
using Newtonsoft.Json;

namespace TechTalk.SpecRun.Framework.Remoting
{
	public abstract class RemotableObjectHost : RemotableObject
	{
	}
}
