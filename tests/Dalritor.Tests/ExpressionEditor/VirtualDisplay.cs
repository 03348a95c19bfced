using System;
using System.Diagnostics;

namespace Dalritor.Tests.ExpressionEditor
{
    /// <summary>
    /// Mono's WinForms needs an X display for every control. Where DISPLAY is not set, a virtual
    /// one is started (Xvfb picks a free display number and writes it out); a shell watching the
    /// test process stops it when the test run ends.
    /// </summary>
    internal static class VirtualDisplay
    {
        private static readonly object Sync = new object();

        public static void EnsureAvailable()
        {
            lock (Sync)
            {
                if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
                    return;

                var testProcess = Process.GetCurrentProcess().Id;
                var script = "Xvfb -displayfd 1 -nolisten tcp -screen 0 1280x1024x24 & xvfb=$!; " +
                             $"while kill -0 {testProcess} 2>/dev/null; do sleep 1; done; kill $xvfb";
                var xvfb = Process.Start(new ProcessStartInfo("/bin/sh", $"-c \"{script}\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                });
                Environment.SetEnvironmentVariable("DISPLAY", ":" + xvfb.StandardOutput.ReadLine());
            }
        }
    }
}
