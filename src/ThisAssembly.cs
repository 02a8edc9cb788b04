namespace Ixdalin.OSSSO.Configurator
{
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    [GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.4.220.64166")]
    internal static class ThisAssembly
    {
        internal const string AssemblyConfiguration = "Release";
        internal const string AssemblyFileVersion = "4.0.71.52331";
        internal const string AssemblyInformationalVersion = "4.0.71+6bcc1e8442";
        internal const string AssemblyName = "Ixdalin.OSS-SO.Configurator";
        internal const string AssemblyTitle = "Ixdalin.OSS-SO.Configurator";
        internal const string AssemblyVersion = "4.0.71.52331";
        internal const string GitCommitId = "6bcc1e8442a193a770118ff51bc99b36f9bdce3c";
        internal static readonly System.DateTime GitCommitDate = new System.DateTime(637745579440000000L, System.DateTimeKind.Utc);
        internal const bool IsPrerelease = false;
        internal const bool IsPublicRelease = false;
        internal const string RootNamespace = "Ixdalin.OSSSO.Configurator";
    }
}
