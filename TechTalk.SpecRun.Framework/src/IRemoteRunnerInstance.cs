using System;
using SpecFlow.Plus.Shared.ResultModel;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// The executor's connection to the runner that started it.
    /// </summary>
    public interface IRemoteRunnerInstance : IDisposable
    {
        IResult ConnectTo(RemoteRunnerInfo remoteRunnerInfo);
    }
}
