/*
 * Supplies a release date as a DateTime.
 */
using System;

namespace SpecFlow.Plus.Shared.Services
{
    public interface IReleaseDateService
    {
        DateTime Get();
    }
}
