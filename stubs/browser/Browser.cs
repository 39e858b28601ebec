// Stand-in for a web browser (none is installed here): it records each address it is asked to open, one a line,
// in the file named by BROWSER_LOG (default: opened-addresses.txt in the user's home folder).
using System;
using System.IO;

static class Browser
{
    static void Main(string[] args)
    {
        string log = Environment.GetEnvironmentVariable("BROWSER_LOG")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "opened-addresses.txt");
        File.AppendAllText(log, string.Join(" ", args) + Environment.NewLine);
    }
}
