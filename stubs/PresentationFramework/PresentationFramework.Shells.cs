// Stand-in type shells of PresentationFramework (WPF) for test runs under Mono, which has no WPF: empty types
// that the program's signatures name, so Mono can load the program's classes. Nothing of WPF runs.
// Generated from the TypeRefs of the program's assemblies; kinds as in the .NET Framework reference assemblies.
namespace System.Windows
{
    public class FrameworkElement { }
}
