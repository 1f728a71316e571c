using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

internal static class Programs
{
    /// <summary>
    /// Runs a built program under mono as its user would, with no input, and returns its lines.
    /// A person's streets may come in any order, so the two after the first name are sorted.
    /// </summary>
    public static string[] Run(string exe)
    {
        var root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../..");
        var start = new ProcessStartInfo("mono", Path.Combine(root, exe)) { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
        using (var process = Process.Start(start))
        {
            process.StandardInput.Close();
            var lines = process.StandardOutput.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
            return lines.Take(1).Concat(lines.Skip(1).Take(2).OrderBy(l => l)).Concat(lines.Skip(3)).ToArray();
        }
    }

    public static readonly string[] Listing = { "Ann Lee", "\t1 Oak St", "\t2 Elm St", "Bob Ray", "\t3 Pine St" };
}
