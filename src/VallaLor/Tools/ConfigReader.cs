/*
 * Reads the launcher's XML configuration, either from a given path or from launcher_config.xml
 * beside the executable. GetUpdateSource returns only the update address. It falls back to a
 * built-in default when the default file is absent, and to a user input box on any read error.
 * ReadConfigFile fills the static properties instead, with one UpdateInfoFile per child of the
 * files element.
 */
using System.Xml.Linq;
using System.IO;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualBasic;
using System.Windows.Forms;

namespace VallaLor.Tools
{
    public static class ConfigReader
    {
        public static string UpdateSourceAddress { get; private set; }
        public static List<UpdateInfoFile> FullUpdateFileList { get; private set; }

        public static string GetUpdateSource(string pFileName = null)
        {
            try
            {
                if (string.IsNullOrEmpty(pFileName))
                {
                    pFileName = Path.Combine(Application.StartupPath, "launcher_config.xml");
                    // The built-in default applies only when no path was given. An explicit path
                    // that does not exist throws and reaches the input box.
                    if (!File.Exists(pFileName))
                        return "http://203.0.113.10/SyreToClient/";
                }

                using (FileStream fileStream = new FileStream(pFileName, FileMode.Open, FileAccess.Read))
                {
                    return XElement.Load(fileStream).Element("update_soure_address").Value;
                }
            }
            catch
            {
                return Interaction.InputBox("Не удлось считать путь источника обновления. Введите его вручную",
                    "Источник обновления не найден", "http://203.0.113.10/SyreToClient/");
            }
        }

        /// <summary>
        /// This method catches nothing. If the files element is missing, the exception comes after
        /// UpdateSourceAddress has already been replaced.
        /// </summary>
        public static void ReadConfigFile(string pFileName = null)
        {
            if (string.IsNullOrEmpty(pFileName))
                pFileName = Path.Combine(Application.StartupPath, "launcher_config.xml");


            XElement x;
            using (FileStream file = new FileStream(pFileName, FileMode.Open, FileAccess.Read))
            {
                x = XElement.Load(file);
            }

            UpdateSourceAddress = x.Element("update_soure_address").Value;

            FullUpdateFileList = new List<UpdateInfoFile>(x.Element("files").Elements().Count());

            foreach (var element in x.Element("files").Elements())
                FullUpdateFileList.Add(new UpdateInfoFile(element));
        }
    }
}
