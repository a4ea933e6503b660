/*
 * Describes one entry of the update config, read from its XML element.
 */
using System;
using System.Xml.Linq;

namespace VallaLor
{
    public class UpdateInfoFile
    {
        /// <summary>
        /// The element's text is the file name. A missing attribute throws inside its own try,
        /// which leaves PlainFile, a null version or false; only type 'Archive' and custom '1'
        /// change these defaults.
        /// </summary>
        public UpdateInfoFile(XElement data)
        {
            FileName = data.Value;
            try
            {
                FileType = FileUpdateType.PlainFile;
                var ftype = data.Attribute("type").Value;
                if (ftype == "Archive") FileType = FileUpdateType.Archive;
            }
            catch{ }
            try
            {
                FileVersion = new Version(data.Attribute("version").Value);
            }
            catch
            {
                FileVersion = null;
            }

            try
            {
                IsCustom = data.Attribute("custom").Value == "1";
            }
            catch
            {
                IsCustom = false;
            }
        }

       

        
        public string FileName { get; set; }
        public Version FileVersion { get; set; }
        public FileUpdateType FileType { get; set; }
        public bool IsCustom { get; set; }

      
    }
}
