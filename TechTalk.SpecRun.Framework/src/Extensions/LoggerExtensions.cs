/*
 * Logs a failed result and throws for it; any result that is not a failure, null included, matches
 * no case and returns with no effect.
 */
using System;
using SpecFlow.Plus.Shared.ResultModel;
using SpecFlow.Plus.Shared.Services.Logging;

namespace TechTalk.SpecRun.Framework.Extensions
{
    public static class LoggerExtensions
    {
        public static void HandleFailure(this ILogger logger, IResult result, string fallbackErrorMessage)
        {
            switch (result)
            {
                // Matched first, so a failure that carries an exception logs its full text and
                // rethrows that same exception.
                case ExceptionFailure e:
                    logger.Error(e.Exception.ToString());
                    throw e.Exception;
                case IFailure other:
                    {
                        logger.Error(fallbackErrorMessage);
                        throw new InvalidOperationException($"{fallbackErrorMessage}; {other}");
                    }
            }
        }
    }
}
