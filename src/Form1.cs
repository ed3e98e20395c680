/*
 * Checks for updates before starting a separate downloader program kept in the
 * ".YoutubeDownLoader" folder beside this executable. On load it offers to kill another running
 * copy, reads the server address and version from the local update config, downloads the server's
 * config into a DownLoad subfolder and parses it. If the server version is newer, the form stays
 * open with Update, Skip and Cancel. Otherwise, or when no local config exists, it launches the
 * downloader and closes. Update deletes, downloads and hides the files named in the server config,
 * moves the new config into place, then launches the downloader as well.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace YoutubeDownloaderStart
{
    public partial class Form1 : Form
    {

        /// <summary>
        /// Returns milliseconds since system start as an unsigned 32-bit count; MySleep depends on
        /// its unsigned wraparound.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern uint GetTickCount();

        /// <summary>
        /// These keys are matched case-insensitively at the start of each config line; the value is
        /// cut at a fixed offset past the key, not found by searching for a separator.
        /// </summary>
        string cfg_ServerUrl = "ServerUrl";
        string cfg_Version = "UpdateVer";
        string cfg_Update_File = "Update_File";
        string cfg_Delete_File = "Delete_File";
        string cfg_Hdie_File = "Hdie_File";

        /// <summary>
        /// Filled by getLocalServerUrlAndVersion from the installed config; Local_ServerUrl is also
        /// the base address for every file download in btnUpdate_Click.
        /// </summary>
        string Local_ServerUrl = "";
        string Local_Version = "";

        /// <summary>
        /// Filled by ReadWebFile from the config downloaded from the server; they stay empty if
        /// that download fails, which CheckVersion treats as no update.
        /// </summary>
        string Web_ServerUrl = "";
        string Web_Version = "";


        /// <summary>
        /// Hold file names relative to the downloader folder; ReadWebFile fills them without
        /// duplicates and btnUpdate_Click consumes them.
        /// </summary>
        ArrayList arrUpdateList = new ArrayList();
        ArrayList arrDeleteList = new ArrayList();
        ArrayList arrHideList = new ArrayList();

        /// <summary>
        /// Set by FindProcess to the last other process found with this program's name; it is
        /// killed only if the user confirms.
        /// </summary>
        private Process pKillProcess = null;

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns true when any other process shares the current process name; the current process
        /// is excluded by ID, so a single running instance gives false.
        /// </summary>
        private bool FindProcess()
        {
            Process[] myProcesses = Process.GetProcesses();
            Process currentProcess = Process.GetCurrentProcess();

            bool finded = false;

            foreach (Process p in myProcesses)
            {
                if ((p.ProcessName == currentProcess.ProcessName) && (p.Id != currentProcess.Id))
                {
                    pKillProcess = p;
                    finded = true;
                }
            }

            return finded;
        }


        private void Form1_Load(object sender, EventArgs e)
        {
            //二重起動防止
            bool Finded = FindProcess();

            // The default button is No, and answering No kills nothing, so startup continues with
            // both copies running.
            if (Finded == true)
            {

                string kill_prosess_message = "The program is already running.\r\nDo you want to kill the existing process？";

                DialogResult kill_prosess_dialogResult = MessageBox.Show(kill_prosess_message,
                                                                         "Quest",
                                                                         MessageBoxButtons.YesNo,
                                                                         MessageBoxIcon.Question,
                                                                         MessageBoxDefaultButton.Button2);

                if (kill_prosess_dialogResult == DialogResult.Yes)
                {
                    pKillProcess.Kill();
                }

            }

            //ローカルのダウンロードファイル設定を確認
            string filename = "YouTube_Update.cfg";
            // BaseDirectory normally ends with a separator, so this gives the hidden-style
            // ".YoutubeDownLoader" folder directly under the application directory.
            string downloadpath = AppDomain.CurrentDomain.BaseDirectory + ".YoutubeDownLoader";
            string strPath = downloadpath + "\\" + filename;
            if (File.Exists(strPath))
            {

                //コンフィグファイルからサーバーのDownLoadアドレスとUpdateバージョンを取得する
                if (!getLocalServerUrlAndVersion(strPath))
                {
                    // A read failure has already shown the error and requested exit, so no
                    // download or launch follows.
                    return;
                }

                //サーバーのDownLoadアドレス
                String strServerFile = Local_ServerUrl + "/" + filename;

                //ローカルの空きフォルダを作る
                //ローカルのダウンロードファイルパスを作る
                string strDLDir = downloadpath + "\\DownLoad";
                // The server config is downloaded into a separate DownLoad folder so the installed
                // config stays untouched until an update finishes.
                if (!Directory.Exists(strDLDir))
                {
                    Directory.CreateDirectory(strDLDir);
                }
                string strDLFile = strDLDir + "\\" + filename;

                //サーバーのCfgファイルのデータを取得する
                getWebCfgData(strServerFile, strDLFile);

                //ローカルとサーバーのバージョンを比較する
                if (CheckVersion() == true)
                {
                    // An update is available: the form stays visible with both versions and waits
                    // for Update, Skip or Cancel.
                    lbl_Value_CurrentVer.Text = Local_Version;
                    lbl_Value_LatestVer.Text = Web_Version;
                }
                else
                {
                    //プリミティブダウンローダーを起動する
                    this.Hide();

                    // Every branch without an update launches the downloader the same way: no
                    // arguments, no window, and only if the executable exists; the form closes
                    // either way, which ends Application.Run.
                    string strFile = AppDomain.CurrentDomain.BaseDirectory + ".YoutubeDownLoader\\YoutubeDownLoader.exe";

                    if (File.Exists(strFile))
                    {
                        String command = "";

                        ProcessStartInfo run_process_info = new ProcessStartInfo(strFile, command);
                        run_process_info.CreateNoWindow = true;
                        run_process_info.UseShellExecute = false;

                        run_process_info.RedirectStandardError = true;
                        run_process_info.RedirectStandardOutput = true;

                        Process.Start(run_process_info);
                    }

                    Close();
                }
            }
            else
            {
                // Without a local config no version check is made and the downloader starts
                // directly.
                this.Hide();

                string strFile = AppDomain.CurrentDomain.BaseDirectory + ".YoutubeDownLoader\\YoutubeDownLoader.exe";

                if (File.Exists(strFile))
                {
                    String command = "";

                    ProcessStartInfo run_process_info = new ProcessStartInfo(strFile, command);
                    run_process_info.CreateNoWindow = true;
                    run_process_info.UseShellExecute = false;

                    run_process_info.RedirectStandardError = true;
                    run_process_info.RedirectStandardOutput = true;

                    Process.Start(run_process_info);
                }

                Close();
            }
        }

        /// <summary>
        /// Returns false after a failure and true otherwise, even when neither key was found. A
        /// matching line gives everything after the key plus one character, e.g. "UpdateVer=1.2.3"
        /// yields "1.2.3", and later lines overwrite earlier ones. A line holding only the key,
        /// such as "ServerUrl", makes Substring throw and ends in the error path.
        /// </summary>
        private bool getLocalServerUrlAndVersion(string strPath)
        {
            FileStream fs = null;
            StreamReader sr = null;
            try
            {
                fs = new FileStream(strPath, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(fs);
                while (sr.EndOfStream == false)
                {
                    string textLine = sr.ReadLine();
                    if (textLine.Trim().ToLower().StartsWith(cfg_ServerUrl.ToLower()))
                    {
                        int i = cfg_ServerUrl.Length + 1;
                        Local_ServerUrl = textLine.Substring(i, textLine.Length - i);
                    }
                    else if (textLine.Trim().ToLower().StartsWith(cfg_Version.ToLower()))
                    {
                        int i = cfg_Version.Length + 1;
                        Local_Version = textLine.Substring(i, textLine.Length - i);
                    }
                }

                sr.Close();
                fs.Close();
            }
            catch (Exception e)
            {
                if (sr != null)
                {
                    sr.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }

                // Application.Exit returns to this code, so the false result is what makes
                // Form1_Load stop.
                MessageBox.Show(e.ToString(), "ERROR");
                Application.Exit();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the server config only when the download reported success and the file exists;
        /// otherwise Web_Version stays empty, CheckVersion returns false and the downloader is
        /// launched without updating.
        /// </summary>
        private void getWebCfgData(string strServerFile, string strDLFile)
        {
            bool downloaded = DownloadFile(strServerFile, strDLFile, null);
            Thread.Sleep(500);

            if (downloaded && File.Exists(strDLFile))
            {
                ReadWebFile(strDLFile);
            }
        }

        /// <summary>
        /// Parses like getLocalServerUrlAndVersion, plus three list keys whose values begin five
        /// characters after the key and are trimmed; for "Update_File" (11 characters) the value
        /// starts at index 16. Empty values are skipped, and an exact, case-sensitive duplicate is
        /// added only once.
        /// </summary>
        private void ReadWebFile(string strPath)
        {
            FileStream fs = null;
            StreamReader sr = null;
            try
            {
                fs = new FileStream(strPath, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(fs);
                while (sr.EndOfStream == false)
                {
                    string textLine = sr.ReadLine();
                    if (textLine.Trim().ToLower().StartsWith(cfg_ServerUrl.ToLower()))
                    {
                        int i = cfg_ServerUrl.Length + 1;
                        Web_ServerUrl = textLine.Substring(i, textLine.Length - i);
                    }
                    else if (textLine.Trim().ToLower().StartsWith(cfg_Version.ToLower()))
                    {
                        int i = cfg_Version.Length + 1;
                        Web_Version = textLine.Substring(i, textLine.Length - i);
                    }
                    else if (textLine.Trim().ToLower().StartsWith(cfg_Update_File.ToLower()))
                    {
                        int i = cfg_Update_File.Length + 5;
                        string u_file = textLine.Substring(i, textLine.Length - i).Trim();
                        if (!u_file.Equals(""))
                        {
                            if (!arrUpdateList.Contains(u_file))
                            {
                                arrUpdateList.Add(u_file);
                            }
                        }
                    }
                    else if (textLine.Trim().ToLower().StartsWith(cfg_Delete_File.ToLower()))
                    {
                        int i = cfg_Delete_File.Length + 5;
                        string u_file = textLine.Substring(i, textLine.Length - i).Trim();
                        if (!u_file.Equals(""))
                        {
                            if (!arrDeleteList.Contains(u_file))
                            {
                                arrDeleteList.Add(u_file);
                            }
                        }
                    }
                    else if (textLine.Trim().ToLower().StartsWith(cfg_Hdie_File.ToLower()))
                    {
                        int i = cfg_Hdie_File.Length + 5;
                        string u_file = textLine.Substring(i, textLine.Length - i).Trim();
                        if (!u_file.Equals(""))
                        {
                            if (!arrHideList.Contains(u_file))
                            {
                                arrHideList.Add(u_file);
                            }
                        }
                    }
                }

                sr.Close();
                fs.Close();
            }
            catch (Exception e)
            {
                if (sr != null)
                {
                    sr.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }

                // No result is returned here; after an error the versions and lists keep whatever
                // was parsed before the failing line.
                MessageBox.Show(e.ToString(), "ERROR");
                Application.Exit();
            }
        }

        /// <summary>
        /// Streams URL into filename in 1024-byte chunks, overwriting any existing file, and
        /// returns false after showing the error message on any failure; a null prog gives a
        /// download without progress display.
        /// </summary>
        private bool DownloadFile(string URL, string filename, ProgressBar prog)
        {
            System.Net.HttpWebResponse res = null;
            System.IO.Stream sw = null;
            try
            {
                System.Net.HttpWebRequest req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(URL);
                res = (System.Net.HttpWebResponse)req.GetResponse();
                long totalLength = res.ContentLength;

                // ContentLength is -1 when the server sends no length, so the bar and percentage
                // are updated only when the size is known.
                if (prog != null && totalLength >= 0)
                {
                    prog.Maximum = (int)totalLength;
                }

                System.IO.Stream sr = res.GetResponseStream();
                sw = new System.IO.FileStream(filename, System.IO.FileMode.Create);
                long totalReadBufferSize = 0;
                byte[] readBuffer = new byte[1024];
                int readBufferSize = sr.Read(readBuffer, 0, readBuffer.Length);

                while (readBufferSize > 0)
                {

                    totalReadBufferSize += readBufferSize;
                    // Pumps window messages between chunks so the form repaints and the bar moves
                    // while the download runs on the UI thread.
                    System.Windows.Forms.Application.DoEvents();

                    sw.Write(readBuffer, 0, readBufferSize);

                    if (prog != null && totalLength >= 0)
                    {
                        prog.Value = (int)totalReadBufferSize;
                        // Rounded to one decimal place; e.g. 1536 of 4096 bytes shows 37.5%.
                        lbl_persent.Text = Math.Round(totalReadBufferSize * 1.0 / totalLength * 100, 1).ToString() + "%";
                    }

                    readBufferSize = sr.Read(readBuffer, 0, readBuffer.Length);
                }

                sw.Close();
                sr.Close();
            }
            catch (Exception e)
            {
                if (sw != null)
                {
                    sw.Close();
                }
                if (res != null)
                {
                    res.Close();
                }

                MessageBox.Show(e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true only when the server version is newer. An empty server version means no
        /// update, and an empty local version means update. Otherwise the dot-separated parts are
        /// compared numerically, with missing parts counted as 0: "1.2.10" against "1.2.9" is true,
        /// and "1.2" against "1.2.0" is false. A non-numeric part can only throw while all earlier
        /// parts are equal, so the catch leaves false.
        /// </summary>
        private bool CheckVersion()
        {
            bool retVal = false;
            if (!Web_Version.Equals(""))
            {
                if (Local_Version.Equals(""))
                {
                    retVal = true;
                }
                else
                {
                    try
                    {
                        string[] webVer = Web_Version.Split(new char[] { '.' });
                        string[] locVer = Local_Version.Split(new char[] { '.' });
                        int webLen = webVer.Length;
                        int locLen = locVer.Length;

                        int vlen = webLen;
                        if (locLen > vlen)
                        {
                            vlen = locLen;
                        }

                        for (int i = 0; i < vlen; i++)
                        {
                            int cw = i < webLen ? Convert.ToInt32(webVer[i]) : 0;
                            int cl = i < locLen ? Convert.ToInt32(locVer[i]) : 0;

                            // The first differing part decides; equal parts move on to the next.
                            if (cw > cl)
                            {
                                retVal = true;
                                break;
                            }
                            if (cw < cl)
                            {
                                break;
                            }
                        }
                    }
                    catch
                    {

                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Starts the downloader without touching files or the config, so the next start compares
        /// the same local version again.
        /// </summary>
        private void btnSkip_Click(object sender, EventArgs e)
        {
            //プリミティブダウンローダーを起動する
            this.Hide();

            string strFile = AppDomain.CurrentDomain.BaseDirectory + ".YoutubeDownLoader\\YoutubeDownLoader.exe";

            if (File.Exists(strFile))
            {
                String command = "";

                ProcessStartInfo run_process_info = new ProcessStartInfo(strFile, command);
                run_process_info.CreateNoWindow = true;
                run_process_info.UseShellExecute = false;

                run_process_info.RedirectStandardError = true;
                run_process_info.RedirectStandardOutput = true;

                Process.Start(run_process_info);
            }

            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Ends the process immediately with code 0 and never launches the downloader.
            Environment.Exit(0);
        }

        /// <summary>
        /// Runs deletions, then downloads, then hiding (so new files can be hidden), then config
        /// replacement, then launch. If a download fails, the buttons are re-enabled and the method
        /// returns; earlier deletions and downloads stay, and the old config remains installed, so
        /// the next run still sees the old local version.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            //削除ファイル


            //Update File
            string strDownloadPath = AppDomain.CurrentDomain.BaseDirectory + ".YoutubeDownLoader";

            if (arrDeleteList.Count > 0)
            {
                for (int i = 0; i < arrDeleteList.Count; i++)
                {
                    // Every listed path must pass IsInsideFolder, so a name such as "..\x" cannot
                    // reach outside the downloader folder.
                    string strTargeFile = strDownloadPath + "\\" + arrDeleteList[i].ToString();
                    if (IsInsideFolder(strDownloadPath, strTargeFile) && File.Exists(strTargeFile))
                    {
                        // Clearing all attributes first lets File.Delete remove files marked
                        // read-only.
                        File.SetAttributes(strTargeFile, (FileAttributes)0);

                        File.Delete(strTargeFile);
                    }
                }
            }

            if (arrUpdateList.Count > 0)
            {
                // Disabled so a click during DoEvents pumping cannot start a second pass; Cancel
                // stays active.
                btnUpdate.Enabled = false;
                btnSkip.Enabled = false;

                for (int i = 0; i < arrUpdateList.Count; i++)
                {
                    string strTargeFile = arrUpdateList[i].ToString();
                    // Files are fetched from the local config's server address; e.g. "a/b.dll"
                    // comes from Local_ServerUrl + "/a/b.dll".
                    string strServerFile = Local_ServerUrl + "/" + strTargeFile;
                    string strDownloadFile = strDownloadPath + "\\" + strTargeFile;
                    if (!IsInsideFolder(strDownloadPath, strDownloadFile))
                    {
                        continue;
                    }

                    // Shows a 1-based counter, e.g. "(2/5):name".
                    lbl_Message.Text = "(" + (i + 1).ToString() + "/" + arrUpdateList.Count.ToString() + "):" + strTargeFile;
                    lbl_Message.Visible = true;
                    progressBar1.Visible = true;
                    lbl_persent.Visible = true;

                    if (!DownloadFile(strServerFile, strDownloadFile, progressBar1))
                    {
                        btnUpdate.Enabled = true;
                        btnSkip.Enabled = true;
                        return;
                    }
                    MySleep(500);
                    Application.DoEvents();
                }
            }


            if (arrHideList.Count > 0)
            {
                for (int i = 0; i < arrHideList.Count; i++)
                {
                    string strTargeFile = strDownloadPath + "\\" + arrHideList[i].ToString();
                    if (IsInsideFolder(strDownloadPath, strTargeFile) && File.Exists(strTargeFile))
                    {
                        // Sets Hidden as the only attribute, replacing any others on the file.
                        File.SetAttributes(strTargeFile, FileAttributes.Hidden);
                    }
                }
            }


            //古いコンフィグファイルを削除して、新しいコンフィグファイルに入れ替える
            string filename = "YouTube_Update.cfg";
            string downloadpath = AppDomain.CurrentDomain.BaseDirectory + ".YoutubeDownLoader";
            string strPath = downloadpath + "\\" + filename;
            string strDLDir = downloadpath + "\\DownLoad";
            string strDLFile = strDLDir + "\\" + filename;
            // The new config is moved in only if it was downloaded; the old one is deleted first
            // because File.Move fails when the target exists.
            if (File.Exists(strDLFile))
            {
                if (File.Exists(strPath))
                {
                    File.SetAttributes(strPath, (FileAttributes)0);
                    File.Delete(strPath);
                }

                MySleep(500);
                File.Move(strDLFile, strPath);
            }

            //プリミティブダウンローダーを起動する

            MySleep(500);
            this.Hide();

            string strFile = AppDomain.CurrentDomain.BaseDirectory + ".YoutubeDownLoader\\YoutubeDownLoader.exe";

            if (File.Exists(strFile))
            {
                String command = "";

                ProcessStartInfo run_process_info = new ProcessStartInfo(strFile, command);
                run_process_info.CreateNoWindow = true;
                run_process_info.UseShellExecute = false;

                run_process_info.RedirectStandardError = true;
                run_process_info.RedirectStandardOutput = true;

                Process.Start(run_process_info);
            }

            Close();
        }

        /// <summary>
        /// Returns true when path resolves below baseDir. GetFullPath resolves ".." segments, and
        /// the trailing separator on root stops a sibling such as ".YoutubeDownLoaderX" from
        /// matching by prefix; case is ignored. A path that cannot be resolved returns false.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string path)
        {
            try
            {
                string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string full = Path.GetFullPath(path);
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Busy-waits ms milliseconds while pumping messages so the form stays responsive; the
        /// unsigned subtraction keeps the elapsed time correct across a GetTickCount wraparound.
        /// </summary>
        private static void MySleep(uint ms)
        {
            uint start = GetTickCount();
            while (GetTickCount() - start < ms)
            {
                Application.DoEvents();
            }
        }
    }
}
