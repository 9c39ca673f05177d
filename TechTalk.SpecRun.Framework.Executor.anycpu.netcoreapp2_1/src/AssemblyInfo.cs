[assembly: System.Reflection.AssemblyFileVersion("3.9.7.50762")]
