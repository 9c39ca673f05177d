/*
 * Supplies the text writer for file logging, or FSharpOption None when there is none.
 */
using System.IO;
using Microsoft.FSharp.Core;

namespace TechTalk.SpecRun.Framework.Logging
{
    public interface IFileLoggerTextWriterFactory
    {
        FSharpOption<TextWriter> GetTextWriter();
    }
}
