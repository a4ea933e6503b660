/*
 * Updates and then starts a desktop application. When first shown, the form relaunches itself from
 * a fixed folder under Program Files. Once it runs from there, a worker task downloads the update
 * config, compares the local file versions against it and fills a queue of files to fetch. Files
 * then download one at a time: each finished download unpacks archives and starts the next, and an
 * empty queue starts the main program. Flags set during preparation decide whether downloading
 * begins, and a lock with _isAppLauched keeps the main program from starting twice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using VallaLor.Tools;
using Trinet.Core.IO.Ntfs;
using IWshRuntimeLibrary;
using File = System.IO.File;

namespace VallaLor
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// One client serves every file, and its progress and completion handlers are attached once
        /// in Form1_Shown, so only one download may run at a time.
        /// </summary>
        private readonly WebClient _webClient = new WebClient();
        /// <summary>
        /// Times only the current file: DownLoadFiles starts it and the completion handler stops
        /// and resets it, and the progress handler turns it into a speed.
        /// </summary>
        private readonly Stopwatch _sw = new Stopwatch();

        /// <summary>
        /// Files still to fetch, filled by DownloadConfigFileAndPrepare and reduced by one on each
        /// DownLoadFiles call.
        /// </summary>
        private readonly Queue<UpdateInfoFile> _files4Download =
            new Queue<UpdateInfoFile>(3);

        private readonly string _mainAppName = "SyreToClient.exe";
        private readonly string _launcherAppName = "VallaLor.exe";
        private readonly string _cefDll = "CefSharp.dll";
        private readonly object _lockLaunch = 0;

        /// <summary>
        /// Set only when preparation finishes without error or refusal; it decides whether
        /// downloading begins.
        /// </summary>
        private bool _allowRun;
        /// <summary>
        /// Set when the user declines to close the running main program; the worker task then exits
        /// the application.
        /// </summary>
        private bool _closeAuto;
        private bool _isAppLauched;
        /// <summary>
        /// File names are appended to this base directly, so the base must end with its own path
        /// separator.
        /// </summary>
        private string _updateSourceUrl;

        /// <summary>
        /// The completion handler reads this file's name and type after the download ends.
        /// </summary>
        private UpdateInfoFile _currentDownloadFile;

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Shown(object sender, EventArgs e)
        {
            _webClient.DownloadProgressChanged += WebClient_DownloadProgressChanged;
            _webClient.DownloadFileCompleted += WebClient_DownloadFileCompleted;


            // Fixed install folder; a launcher running from anywhere else hands over to a copy
            // there and exits.
            var linkpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                "SyreToClient");
              if (Application.StartupPath != linkpath)
              {
                  if (!Directory.Exists(linkpath))
                  {
                      // The new folder gets a rule giving the current user full control, inherited
                      // by subfolders and files, so later updates can write there.
                      var sec = new DirectorySecurity();
                      var securityIdentifier = WindowsIdentity.GetCurrent().User;
                      var account = (NTAccount)securityIdentifier.Translate(typeof(NTAccount));
                      var accessRule = new FileSystemAccessRule(account.Value, FileSystemRights.FullControl,
                          InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None,
                          AccessControlType.Allow);
                      sec.AddAccessRule(accessRule);
                      Directory.CreateDirectory(linkpath, sec)
                          .SetAccessControl(sec);
                  }
                  
                  var runFile = Path.Combine(linkpath, _launcherAppName);
                  // An existing copy is started as it is, without copying over it.
                  if (File.Exists(runFile))
                  {
                      RemoveAds(runFile);
                      // The working directory matters because the config, the main program and the
                      // downloads are all addressed by relative paths.
                      Process.Start(new ProcessStartInfo { FileName = runFile, WorkingDirectory = linkpath });
                      Application.Exit();
                      return;
                  }

                  // This copy does not overwrite; reaching this line means the target was absent.
                  File.Copy(Path.Combine(Application.StartupPath, _launcherAppName), runFile);
                  RemoveAds(runFile);

                    var psi = new ProcessStartInfo
                  {
                      FileName = runFile,
                      WorkingDirectory = linkpath
                  };

                  Process.Start(psi);
                  Application.Exit();
                  return;
              }

            // Preparation and downloads run on a worker thread, and every UI change goes through
            // InvokeIfNeeded.
            _updateSourceUrl = ConfigReader.GetUpdateSource();
            Task.Run(() =>
            {
                DownloadConfigFileAndPrepare();
                this.InvokeIfNeeded(() => { pnlSearchUpdate.Visible = false; });
                if (_closeAuto)
                {
                    Application.Exit();
                }
                if (_allowRun)
                {
                    DownLoadFiles();
                }
            });
        }

        /// <summary>
        /// Deletes the file's Zone.Identifier alternate data stream if it has one; a file without
        /// that stream is left as it is.
        /// </summary>
        private void RemoveAds(string filePath)
        {
            var fi = new FileInfo(filePath);
            if (!FileSystem.AlternateDataStreamExists(fi, "Zone.Identifier"))
            {
                return;
            }

            var zoneIdentifier = FileSystem.GetAlternateDataStream(fi, "Zone.Identifier", FileMode.Open);
            zoneIdentifier.Delete();
        }

        /// <summary>
        /// Starts the main program at most once per run, and only when the queue is empty; if its
        /// file is missing, the user is told to run the launcher again.
        /// </summary>
        private void LaunchMainApp()
        {
            lock (_lockLaunch)
            {
                if (_isAppLauched)
                {
                    return;
                }

                _isAppLauched = true;

                if (_files4Download.Count == 0)
                {
                    if (File.Exists(_mainAppName))
                    {
                        CreateLinkIfNotExists();

                        // The relative name resolves against the working directory, which is the
                        // install folder after the relaunch.
                        Process.Start(_mainAppName, "launcher321");
                        Application.Exit();
                    }
                    else
                    {
                        MessageBox.Show(@"Не удалось найти файл основной программы! Запустите лаунчер еще раз");
                    }
                }
                
            }
        }

        /// <summary>
        /// Recreates the desktop shortcut on every launch: any old one is deleted, and the new one
        /// points at the launcher in the startup folder.
        /// </summary>
        private void CreateLinkIfNotExists()
        {
            // Creates the COM object from the class id and uses it through the WshShell interface.
            var shell = Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8"))) as WshShell;
            var path = (string)shell.SpecialFolders.Item("Desktop") + "\\SyreToClient.lnk";

            if (File.Exists(path))
            {
                File.Delete(path);
            }

            var shortcut = shell.CreateShortcut(path) as IWshShortcut;
            shortcut.Description = @"SyreTo";
            shortcut.TargetPath = Path.Combine(Application.StartupPath, _launcherAppName); //exe
            shortcut.WorkingDirectory = Application.StartupPath;
            shortcut.Save();
        }

        /// <summary>
        /// Takes the next queued file and starts its asynchronous download. The completion handler
        /// calls this method again, so files download in sequence, and the chain ends in
        /// LaunchMainApp once the queue is empty.
        /// </summary>
        private void DownLoadFiles()
        {
            if (_files4Download.Count == 0)
            {
                LaunchMainApp();
                return;
            }

            _currentDownloadFile = _files4Download.Dequeue();

            var destFilePath = _currentDownloadFile.FileName;
            // The running launcher's own file is in use, so its new version is saved next to it
            // with the suffix '_new'.
            if (_currentDownloadFile.FileName == _launcherAppName)
            {
                destFilePath += "_new";
            }

            ControlExtentions.InvokeIfNeeded(txtFileName, () => { txtFileName.Text = _currentDownloadFile.FileName; });
            var address = new Uri(_updateSourceUrl + _currentDownloadFile.FileName);

            ControlExtentions.InvokeIfNeeded(pbDownload, () => { pbDownload.Value = 0; });
            _sw.Start();

            // The destination path also goes in as user state, so the completion handler can
            // delete a partial file on error.
            _webClient.DownloadFileAsync(address, destFilePath, destFilePath);
        }

        private void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // The bar is set to full even when the download failed.
            ControlExtentions.InvokeIfNeeded(pbDownload, () => { pbDownload.Value = 100; });

            _sw.Stop();
            _sw.Reset();

            // On error the partial file is deleted and the chain stops: no further files are
            // fetched and the main program is not started.
            if (e.Error != null)
            {
                try
                {
                    File.Delete((string)e.UserState);
                }
                catch {}
                MessageBox.Show($"Ошибка загрузки файла {_currentDownloadFile.FileName} : {e.Error.Message}");
                return;
            }

            // Archives are unpacked in place and then deleted; if unpacking reports failure, the
            // chain stops and the archive stays on disk.
            if (_currentDownloadFile.FileType == FileUpdateType.Archive)
            {
                if (!Zip.UnpackUpdateZip(_currentDownloadFile.FileName))
                {
                    return;
                }
                File.Delete(_currentDownloadFile.FileName);
            }

            DownLoadFiles();
        }

        /// <summary>
        /// Fetches the update config and turns it into the download queue. The config is first
        /// saved under a temporary name and replaces the old one only after a complete download, so
        /// a failed download keeps the previous config. On failure the error controls appear with
        /// the current address filled in for a manual retry, and _allowRun stays unset.
        /// </summary>
        private void DownloadConfigFileAndPrepare()
        {
            var wc = new WebClient();
            try
            {
                if (File.Exists("launcher_config_new.xml"))
                {
                    File.Delete("launcher_config_new.xml");
                }

                wc.DownloadFile(_updateSourceUrl + "launcher_config.xml", "launcher_config_new.xml");
              
                if (File.Exists("launcher_config.xml") && File.Exists("launcher_config_new.xml"))
                {
                    File.Delete("launcher_config.xml");
                }
                if (File.Exists("launcher_config_new.xml"))
                {
                    File.Move("launcher_config_new.xml", "launcher_config.xml");
                }
               
            }
            catch (Exception e)
            {
                ControlExtentions.InvokeIfNeeded(lblUpdate, () => { lblUpdate.Visible = true; });
                ControlExtentions.InvokeIfNeeded(txtUpdateFolder, () =>
                {
                    txtUpdateFolder.Visible = true;
                    txtUpdateFolder.Text = _updateSourceUrl;
                });
                ControlExtentions.InvokeIfNeeded(txtConnectError, () => { txtConnectError.Visible = true; });
                ControlExtentions.InvokeIfNeeded(lblConnectError, () => { lblConnectError.Visible = true; });
                ControlExtentions.InvokeIfNeeded(btnManualConnect, () => { btnManualConnect.Visible = true; });
                ControlExtentions.InvokeIfNeeded(txtConnectError, () => { txtConnectError.Text = e.Message; });
                if (File.Exists(_mainAppName))
                {
                    // Starting the current version is offered only when its file exists locally.
                    ControlExtentions.InvokeIfNeeded(btnErrorStart, () => { btnErrorStart.Visible = true; });
                }
                return;
            }
            finally
            {
                wc.Dispose();
            }

            ConfigReader.ReadConfigFile();

            var filelist = ConfigReader.FullUpdateFileList;
            // First throws if the config has no entry with this name; the same holds for the
            // browser entry below.
            var mainAppFile = filelist.First(i => i.FileName == _mainAppName);
            if (File.Exists(_mainAppName))
            {
                if (new Version(FileVersionInfo.GetVersionInfo(_mainAppName).FileVersion) != mainAppFile.FileVersion)
                {
                    Thread.Sleep(2000);
                    if (Process.GetProcessesByName(_mainAppName.Replace(".exe", "")).ToList().Count > 0)
                    {
                        if (MessageBox.Show(@"Для продолжения обновления необходимо закрыть программу. Закрыть ее автоматически?",
                                @"Необходимо закрыть программу",
                                MessageBoxButtons.YesNo) ==
                            DialogResult.Yes)
                        {
                            Process.GetProcessesByName(_mainAppName.Replace(".exe", "")).ToList().ForEach(p => p.Kill());
                        }
                        else
                        {
                            // Declining stops preparation before _allowRun is set, and the worker
                            // task then exits the application.
                            _closeAuto = true;
                            return;
                        }
                    }
                    
                }
                else
                {
                    filelist.Remove(mainAppFile);
                }
            }

            // check browser lib
            var browserLibFile = filelist.First(i => i.FileName == "browser.upd");
            // The browser package stays queued when the library is missing or its version differs
            // from the config's.
            var needUpdateCef = false;
            if (File.Exists(_cefDll))
            {
                if (browserLibFile.FileVersion != new Version(FileVersionInfo.GetVersionInfo(_cefDll).FileVersion))
                {
                    needUpdateCef = true;
                }
            } 
            else {needUpdateCef = true; }

            if (!needUpdateCef)
            {
                filelist.Remove(browserLibFile);
            }

            
            // A non-custom entry whose local version equals the config's is dropped. Any exception
            // here, such as a missing file, a file with no version resource or an unparseable
            // version, is swallowed and leaves the entry queued. Custom entries always stay.
            var needDelete = filelist.Where(i => i.IsCustom == false).ToList();
            foreach (var file in needDelete)
            {
                try
                {
                    if (file.FileVersion == new Version(FileVersionInfo.GetVersionInfo(file.FileName).FileVersion))
                    {
                        filelist.Remove(file);
                    }
                }
                catch {}
            }

            // Only names that resolve inside the working folder are queued; the others are skipped
            // without notice.
            filelist.Where(i => IsInsideWorkingFolder(i.FileName)).ToList().ForEach(i => _files4Download.Enqueue(i));
            _allowRun = true;
        }

        /// <summary>
        /// Checks that a name stays inside the working folder. The base gets a trailing separator,
        /// so a sibling folder like C:\AppX does not pass as inside C:\App. With base C:\App\,
        /// 'sub\a.dll' gives C:\App\sub\a.dll and passes, while '..\a.dll' gives C:\a.dll and
        /// fails; a name that makes GetFullPath throw also fails.
        /// </summary>
        private static bool IsInsideWorkingFolder(string fileName)
        {
            var baseDir = Path.GetFullPath(Directory.GetCurrentDirectory())
                              .TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath;
            try
            {
                fullPath = Path.GetFullPath(Path.Combine(baseDir, fileName));
            }
            catch
            {
                return false;
            }

            return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// After a failed connection, starts whatever main program is installed, with the same
        /// argument the normal launch passes.
        /// </summary>
        private void BtnErrorStart_Click(object sender, EventArgs e)
        {
           Process.Start(_mainAppName, "launcher321");
            Application.Exit();
        }

        /// <summary>
        /// Retries with the address the user typed; unlike the first attempt, this runs on the UI
        /// thread.
        /// </summary>
        private void BtnManualConnect_Click(object sender, EventArgs e)
        {
            txtConnectError.Text = "";
            _updateSourceUrl = txtUpdateFolder.Text;
            DownloadConfigFileAndPrepare();
            if (_allowRun)
            {
                DownLoadFiles();
            }
        }

        /// <summary>
        /// Speed is the bytes of the current file divided by its elapsed seconds: 512000 bytes
        /// after 2 s shows 250.00 КБ/с.
        /// </summary>
        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            try
            {
                var speed = (Convert.ToDouble(e.BytesReceived)/1024/_sw.Elapsed.TotalSeconds).ToString("0.00") + " КБ/с";
                if (txtSpeed.Text != speed)
                {
                    ControlExtentions.InvokeIfNeeded(txtSpeed,
                        () =>
                        {
                            txtSpeed.Text = speed;
                        });
                }

                // Writing only changed values avoids needless cross-thread invokes.
                if (pbDownload.Value != e.ProgressPercentage)
                {
                    ControlExtentions.InvokeIfNeeded(pbDownload, () => { pbDownload.Value = e.ProgressPercentage; });
                }

                // For example, 1048576 of 2097152 bytes shows '1024.00 КБ  /  2048.00 КБ'.
                ControlExtentions.InvokeIfNeeded(txtKb,
                    () =>
                    {
                        txtKb.Text = (Convert.ToDouble(e.BytesReceived)/1024).ToString("0.00") + @" КБ  /  " +
                                     (Convert.ToDouble(e.TotalBytesToReceive)/1024).ToString("0.00") + @" КБ";
                    });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
