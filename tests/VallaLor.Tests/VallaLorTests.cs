/*
 * Integration tests for the launcher's archiving, config parsing and update unpacking, run with
 * xUnit. Each test gets its own temporary folder, with a "sub" subfolder created in the
 * constructor and everything deleted in Dispose. The first test runs the built VallaLor.exe under
 * mono with the "zip_folder" argument and inspects the update.upd it writes. The second feeds a
 * hand-written launcher_config.xml to ConfigReader. The third builds a zip and checks that
 * Zip.UnpackUpdateZip overwrites files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Ionic.Zip;
using VallaLor;
using VallaLor.Tools;
using Xunit;

namespace VallaLor.Tests
{
    public class VallaLorTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets a unique folder and no
        /// files are shared.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "VallaLorTests_" + Guid.NewGuid().ToString("N"));

        public VallaLorTests()
        {
            // This also creates _folder itself, which every test writes into.
            Directory.CreateDirectory(Path.Combine(_folder, "sub"));
        }

        public void Dispose()
        {
            // Recursive delete also removes outputs such as update.upd and browser.upd.
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void ZipFolder_PacksTheExeFolderWithoutTheLauncher()
        {
            // Both files must already be in the test output directory, so the launcher can run
            // from _folder.
            foreach (var name in new[] { "VallaLor.exe", "DotNetZip.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), Path.Combine(_folder, name));
            File.WriteAllText(Path.Combine(_folder, "a.txt"), "a");
            File.WriteAllText(Path.Combine(_folder, "sub", "b.txt"), "b");

            // Needs mono on the PATH, and update.upd is expected to appear in the working
            // directory.
            var psi = new ProcessStartInfo("mono", "VallaLor.exe zip_folder")
            {
                WorkingDirectory = _folder,
                UseShellExecute = false
            };
            using (var process = Process.Start(psi))
            {
                // The 60-second limit makes a hung launcher fail the test instead of blocking it.
                Assert.True(process.WaitForExit(60000));
                Assert.Equal(0, process.ExitCode);
            }

            using (var zip = ZipFile.Read(Path.Combine(_folder, "update.upd")))
            {
                Assert.Contains("a.txt", zip.EntryFileNames);
                // Nested entries use forward slashes, so sub/b.txt, not a Windows path.
                Assert.Contains("sub/b.txt", zip.EntryFileNames);
                Assert.DoesNotContain("VallaLor.exe", zip.EntryFileNames);
            }
        }

        [Fact]
        public void ConfigReader_ReadsAddressAndFiles()
        {
            var config = Path.Combine(_folder, "launcher_config.xml");
            // Covers an archive type with a four-part version, a two-part version, a custom flag
            // and a bare file, under the update_soure_address element name.
            File.WriteAllText(config,
                "<config><update_soure_address>http://localhost:8000/</update_soure_address><files>" +
                "<file type=\"Archive\" version=\"1.2.3.4\">browser.upd</file>" +
                "<file version=\"2.0\">SyreToClient.exe</file>" +
                "<file custom=\"1\">settings.xml</file>" +
                "<file>readme.txt</file>" +
                "</files></config>");

            // the file can only be read, as in a folder the user cannot write to
            using (new FileStream(config, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                ConfigReader.ReadConfigFile(config);
                Assert.Equal("http://localhost:8000/", ConfigReader.GetUpdateSource(config));
            }

            // These static properties keep what ReadConfigFile loaded after the stream is closed.
            Assert.Equal("http://localhost:8000/", ConfigReader.UpdateSourceAddress);
            var files = ConfigReader.FullUpdateFileList;
            Assert.Equal(new[] { "browser.upd", "SyreToClient.exe", "settings.xml", "readme.txt" }, files.Select(f => f.FileName).ToArray());
            Assert.Equal(new[] { FileUpdateType.Archive, FileUpdateType.PlainFile, FileUpdateType.PlainFile, FileUpdateType.PlainFile },
                files.Select(f => f.FileType).ToArray());
            // A missing version attribute gives null, and "2.0" becomes Version(2, 0).
            Assert.Equal(new[] { new Version(1, 2, 3, 4), new Version(2, 0), null, null }, files.Select(f => f.FileVersion).ToArray());
            Assert.Equal(new[] { false, false, true, false }, files.Select(f => f.IsCustom).ToArray());

            // With no path given, a fixed address is expected instead of the one from the file.
            Assert.Equal("http://203.0.113.10/SyreToClient/", ConfigReader.GetUpdateSource());
        }

        [Fact]
        public void UnpackUpdateZip_ExtractsAndOverwrites()
        {
            var target = Path.Combine(_folder, "sub");
            // Pre-existing content checks that extraction overwrites rather than skipping.
            File.WriteAllText(Path.Combine(target, "old.txt"), "old");
            var zipPath = Path.Combine(_folder, "browser.upd");
            using (var zip = new ZipFile())
            {
                zip.AddEntry("old.txt", "new");
                // The nested entry checks that the missing lib folder is created.
                zip.AddEntry("lib/b.txt", "b");
                zip.Save(zipPath);
            }

            Zip.UnpackUpdateZip(zipPath, target);

            Assert.Equal("new", File.ReadAllText(Path.Combine(target, "old.txt")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(target, "lib", "b.txt")));
        }
    }
}
