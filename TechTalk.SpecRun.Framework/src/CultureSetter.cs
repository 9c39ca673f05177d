using System;
using System.Globalization;
using System.Threading;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// Sets the culture of the current thread until disposed; a null culture leaves it as it is.
    /// </summary>
    public class CultureSetter : IDisposable
    {
        private readonly CultureInfo _previousCulture;

        public CultureSetter(CultureInfo culture)
        {
            _previousCulture = Thread.CurrentThread.CurrentCulture;
            if (culture != null)
                Thread.CurrentThread.CurrentCulture = culture;
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _previousCulture;
        }
    }
}
