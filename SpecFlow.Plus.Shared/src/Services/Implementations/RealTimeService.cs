/*
 * Supplies the local system clock; GetToday returns the current date at midnight.
 */
using System;

namespace SpecFlow.Plus.Shared.Services.Implementations
{
    public class RealTimeService : ITimeService
    {
        public DateTime GetToday()
        {
            return DateTime.Today;
        }

        public DateTime GetNow()
        {
            return DateTime.Now;
        }
    }
}
