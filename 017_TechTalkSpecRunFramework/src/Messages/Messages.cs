// The namespace of the messages exchanged with the executors; SpecFlowCustomizations imports it.
namespace TechTalk.SpecRun.Framework.Messages
{
}
