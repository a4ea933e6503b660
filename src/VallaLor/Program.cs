/*
 * Entry point of the launcher. It loads referenced assemblies from resources embedded in the
 * executable, then either packs the startup folder into an update archive or opens the updater
 * form.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
using Ionic.Zip;
using VallaLor.Tools;
using Trinet.Core.IO.Ntfs;
using IWshRuntimeLibrary;

namespace VallaLor
{
    static class Program
    {

        #region Dll resolver
        /// <summary>
        /// Registered in the static constructor, so the handler is in place before Main runs. A
        /// request for Ionic.Zip looks up the resource 'VallaLor.libs.Ionic.Zip.dll', and a missing
        /// resource returns null so normal resolution failure follows.
        /// </summary>
        static Program()
        {
            AppDomain.CurrentDomain.AssemblyResolve +=
                (sender, args) =>
                {
                    var resourceName = $"{nameof(VallaLor)}.libs." + new AssemblyName(args.Name).Name + ".dll";
                    using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
                    {
                        if (stream == null)
                        {
                            return null;
                        }
                        var assemblyData = new Byte[stream.Length];
                        stream.Read(assemblyData, 0, assemblyData.Length);
                        return Assembly.Load(assemblyData);
                    }
                };

        }
        #endregion

        [STAThread]
        static void Main(string[] args)
        {
            // Any single argument skips the form, and only 'zip_folder' does work: it packs the
            // startup folder without the launcher into update.upd.
            if (args.Count()==1)
            {
                if (args[0] == "zip_folder")
                {
                    var zip = new ZipFile();
                    zip.AddDirectory(Application.StartupPath);
                    try
                    {
                        zip.RemoveEntry("VallaLor.exe");
                    }
                    catch { }
                    zip.Save("update.upd");
                }
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());            
        }
    }
}
