/*
 * Supplies today's date and the current moment through an interface.
 */
using System;

namespace SpecFlow.Plus.Shared.Services
{
    public interface ITimeService
    {
        DateTime GetToday();
        DateTime GetNow();
    }
}
