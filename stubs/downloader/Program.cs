// Stand-in for the downloader program (.YoutubeDownLoader\YoutubeDownLoader.exe) that the launcher starts:
// it only appends the time to YoutubeDownLoader.log in its own folder, so that a start can be seen.
using System;
using System.IO;

static class Program
{
    static void Main()
    {
        string dir = Path.GetDirectoryName(typeof(Program).Assembly.Location);
        File.AppendAllText(Path.Combine(dir, "YoutubeDownLoader.log"), DateTime.Now.ToString("o") + Environment.NewLine);
    }
}
