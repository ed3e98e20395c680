/*
 * Tests run the launcher form Form1 end to end against a local HTTP server. Each test rebuilds the
 * .YoutubeDownLoader folder beside the test binaries and copies the downloader executable into it.
 * The HttpListener thread answers requests from the served dictionary. A test writes the local and
 * server cfg, shows the form with Start and may click a button. It then checks files, labels, and
 * whether the downloader wrote its log. Message boxes are closed by a UI timer, and Dispose tears
 * down the timer, form and server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace YoutubeDownloaderStart.Tests
{
    // The tests share the program's folder, so they stay in one class and run one at a time.
    public class Form1Tests : IDisposable
    {
        static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// The folder name is appended to BaseDir directly, with no separator added.
        /// </summary>
        static readonly string Folder = BaseDir + ".YoutubeDownLoader";
        /// <summary>
        /// The downloader appends to this log each time it starts, so the log's existence shows
        /// that the launcher started it.
        /// </summary>
        static readonly string DownloaderLog = Path.Combine(Folder, "YoutubeDownLoader.log");

        readonly HttpListener server = new HttpListener();
        /// <summary>
        /// Keys are request paths without the leading slash and values are response bodies. Tests
        /// fill it before Start, and the Serve thread reads it.
        /// </summary>
        readonly Dictionary<string, string> served = new Dictionary<string, string>();
        readonly string serverUrl;
        Form1 form;
        /// <summary>
        /// A Windows Forms timer ticks on the test thread and only while messages are pumped, such
        /// as inside a modal message box's loop.
        /// </summary>
        readonly System.Windows.Forms.Timer answerer = new System.Windows.Forms.Timer { Interval = 200 };

        public Form1Tests()
        {
            // Deleting and recreating the folder gives each test an empty folder with no cfg or
            // log left from an earlier test.
            if (Directory.Exists(Folder))
            {
                Directory.Delete(Folder, true);
            }
            Directory.CreateDirectory(Folder);
            File.Copy(Path.Combine(BaseDir, "YoutubeDownLoader.exe"), Path.Combine(Folder, "YoutubeDownLoader.exe"));

            // Binding to port 0 lets the system pick a free port. The probe is then stopped so the
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            serverUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server.Prefixes.Add(serverUrl + "/");
            server.Start();
            // As a background thread, a GetContext call still waiting does not keep the test
            // process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (server.IsListening)
            {
                HttpListenerContext context;
                // server.Close in Dispose makes GetContext throw, which is how this loop ends.
                try { context = server.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
                string body;
                // A request for "/new.dat" looks up "new.dat". Unknown paths get a 404 with an
                // empty body, which the failed-download test relies on.
                if (served.TryGetValue(context.Request.Url.AbsolutePath.TrimStart('/'), out body))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            answerer.Dispose();
            if (form != null && !form.IsDisposed)
            {
                form.Dispose();
            }
            server.Close();
        }

        string Cfg(string version)
        {
            return "ServerUrl=" + serverUrl + "\r\nUpdateVer=" + version + "\r\n";
        }

        void LocalCfg(string version)
        {
            File.WriteAllText(Path.Combine(Folder, "YouTube_Update.cfg"), Cfg(version));
        }

        void ServerCfg(string version, string lists = "")
        {
            // Extra lines such as Update_File_ entries are appended after the two Cfg lines.
            served["YouTube_Update.cfg"] = Cfg(version) + lists;
        }

        // as under Application.Run: showing the form runs its Load
        void Start()
        {
            form = new Form1();
            form.Show();
        }

        // closes each message box that the program shows from now on, as a user's OK would
        void AnswerMessageBoxes()
        {
            answerer.Tick += (sender, e) =>
            {
                // The list is copied first because closing a form changes Application.OpenForms
                // during the loop.
                foreach (Form open in new List<Form>(Application.OpenForms.Cast<Form>()))
                {
                    if (!(open is Form1))
                    {
                        open.Close();
                    }
                }
            };
            answerer.Start();
        }

        static bool DownloaderStarted()
        {
            // This waits up to 100 times 100 ms, about ten seconds, since the downloader runs as a
            // separate process.
            for (int i = 0; i < 100 && !File.Exists(DownloaderLog); i++)
            {
                Thread.Sleep(100);
            }
            return File.Exists(DownloaderLog);
        }

        void AssertClosedAndDownloaderStarted()
        {
            // A disposed form shows that Form1 closed itself.
            Assert.True(form.IsDisposed);
            Assert.True(DownloaderStarted());
        }

        [Fact]
        public void NewerServerVersionShowsBothVersions()
        {
            LocalCfg("1.0.0");
            ServerCfg("1.1.0");
            Start();

            Assert.True(form.Visible);
            Assert.Equal("1.0.0", form.Controls["lbl_Value_CurrentVer"].Text);
            Assert.Equal("1.1.0", form.Controls["lbl_Value_LatestVer"].Text);
        }

        [Fact]
        public void NoLocalCfgStartsTheDownloader()
        {
            // With no local cfg written, the form is expected to close and start the downloader.
            Start();
            AssertClosedAndDownloaderStarted();
        }

        [Fact]
        public void ServerVersionNotNewerStartsTheDownloader()
        {
            LocalCfg("1.1.0");
            ServerCfg("1.1.0");
            Start();
            AssertClosedAndDownloaderStarted();
        }

        [Fact]
        public void UpdateReplacesFilesAndCfgThenStartsTheDownloader()
        {
            LocalCfg("1.0.0");
            // The "../x" entries point outside the folder. The test expects the file above the
            // folder to keep "outside" even though "x" is served, while old.dat is deleted and
            // new.dat is downloaded.
            ServerCfg("1.1.0", "Update_File_001=new.dat\r\nUpdate_File_002=../x\r\nDelete_File_001=old.dat\r\nDelete_File_002=../x\r\nHdie_File_001=new.dat\r\n");
            served["new.dat"] = "new bytes";
            served["x"] = "server bytes";
            File.WriteAllText(Path.Combine(Folder, "old.dat"), "old");
            File.WriteAllText(Path.Combine(Folder, "..", "x"), "outside");
            Start();

            ((Button)form.Controls["btnUpdate"]).PerformClick();

            Assert.False(File.Exists(Path.Combine(Folder, "old.dat")));
            Assert.Equal("new bytes", File.ReadAllText(Path.Combine(Folder, "new.dat")));
            Assert.Equal("outside", File.ReadAllText(Path.Combine(Folder, "..", "x")));
            // The local cfg must end up identical to the text the server served.
            Assert.Equal(served["YouTube_Update.cfg"], File.ReadAllText(Path.Combine(Folder, "YouTube_Update.cfg")));
            AssertClosedAndDownloaderStarted();
        }

        [Fact]
        public void MissingServerCfgIsNotReadFromAnEarlierDownload()
        {
            LocalCfg("1.0.0");
            // No server cfg is served, so that request gets a 404. The older 1.1.0 copy in
            // DownLoad must not be taken as the server's answer.
            Directory.CreateDirectory(Path.Combine(Folder, "DownLoad"));
            File.WriteAllText(Path.Combine(Folder, "DownLoad", "YouTube_Update.cfg"), Cfg("1.1.0"));
            // The answerer starts before Start because any box here appears while Show runs Load.
            AnswerMessageBoxes();
            Start();
            AssertClosedAndDownloaderStarted();
        }

        [Fact]
        public void UpdateStopsBeforeTheCfgWhenAFileFailsToDownload()
        {
            LocalCfg("1.0.0");
            ServerCfg("1.1.0", "Update_File_001=missing.dat\r\n");
            Start();
            // Here the box is expected during the click, so the answerer can start after Start.
            AnswerMessageBoxes();

            ((Button)form.Controls["btnUpdate"]).PerformClick();

            // After missing.dat gets a 404, the cfg must still say 1.0.0, the form must stay open
            // with Update enabled, and no downloader log may exist.
            Assert.Equal(Cfg("1.0.0"), File.ReadAllText(Path.Combine(Folder, "YouTube_Update.cfg")));
            Assert.False(form.IsDisposed);
            Assert.True(form.Controls["btnUpdate"].Enabled);
            Assert.False(File.Exists(DownloaderLog));
        }

        [Fact]
        public void SkipStartsTheDownloader()
        {
            LocalCfg("1.0.0");
            ServerCfg("1.1.0");
            Start();

            ((Button)form.Controls["btnSkip"]).PerformClick();

            AssertClosedAndDownloaderStarted();
        }

        [Fact]
        public void CheckVersionIsTrueOnlyForANewerServerVersion()
        {
            // The form is never shown; the test only sets its version fields and calls
            // CheckVersion through reflection.
            var versions = new Form1();
            Func<string, string, bool> newer = (local, web) =>
            {
                typeof(Form1).GetField("Local_Version", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(versions, local);
                typeof(Form1).GetField("Web_Version", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(versions, web);
                return (bool)typeof(Form1).GetMethod("CheckVersion", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(versions, null);
            };

            Assert.True(newer("1.0.9", "1.1.0"));
            Assert.False(newer("1.1.0", "1.0.9"));
            Assert.False(newer("1.1.0", "1.1.0"));
            Assert.True(newer("1.2", "1.2.0.1"));
            Assert.False(newer("1.2.0.1", "1.2"));
            Assert.False(newer("1.2", "1.2.0"));
            Assert.True(newer("", "1.0"));
            Assert.False(newer("1.0", ""));
            Assert.False(newer("1.0", "1.x"));
            versions.Dispose();
        }
    }
}
