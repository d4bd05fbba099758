// Stand-in for the review viewer's document library: the document and its .bswx file (a zip of XML and attached files).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using AC.Shared.StruCad;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// Extra data written with a document; none is needed here.
    /// </summary>
    public class AdditionalSerialisedData
    {
    }

    /// <summary>
    /// A review document: its models and display settings, written to and read from a review file.
    /// </summary>
    public class StruWalkerDocument
    {
        #region Enums
        public enum FileFormat
        {
            Zip
        }
        #endregion

        #region Fields
        /// <summary>
        /// Name of the zip entry that holds the document XML (see FORMAT.md).
        /// </summary>
        internal static readonly string DocumentEntryName = "Document.xml";
        #endregion

        #region Constructors
        public StruWalkerDocument(byte formatVersion)
        {
            FormatVersion = formatVersion;
            ModelID = string.Empty;
            Models = new List<StruWalkerModel>();
        }
        #endregion

        #region Properties
        public byte FormatVersion { get; private set; }

        public string ModelID { get; set; }

        public Color AmbientColor { get; set; }

        public Color GridColor { get; set; }

        public bool DisplayGrid { get; set; }

        public UnitsOfMeasurement Units { get; set; }

        public List<StruWalkerModel> Models { get; private set; }
        #endregion

        #region Methods
        public void AddModel(StruWalkerModel model)
        {
            model.ParentDocument = this;
            Models.Add(model);
        }

        /// <summary>
        /// Writes the document XML and every model's drawing and CAM files into a zip file.
        /// </summary>
        public void SerializeToFile(string path, FileFormat format, AdditionalSerialisedData additionalData)
        {
            using (ZipArchive zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            {
                using (Stream stream = zip.CreateEntry(DocumentEntryName).Open())
                {
                    DocumentXml.Write(this).Save(stream);
                }
                for (int i = 0; i < Models.Count; i++)
                {
                    WriteFiles(zip, "Model" + i + "/Drawings/", Models[i].DrawingsContainer);
                    WriteFiles(zip, "Model" + i + "/CamFiles/", Models[i].CamFileContainer);
                }
            }
        }

        /// <summary>
        /// Reads a document written by SerializeToFile; throws when the file is missing, not a zip or holds no document.
        /// </summary>
        public static StruWalkerDocument DeserializeFromFile(string path, FileFormat format)
        {
            using (ZipArchive zip = ZipFile.OpenRead(path))
            {
                ZipArchiveEntry entry = zip.GetEntry(DocumentEntryName);
                if (entry == null)
                {
                    throw new InvalidDataException(path + " is not a review file.");
                }
                using (Stream stream = entry.Open())
                {
                    return DocumentXml.Read(XElement.Load(stream));
                }
            }
        }

        private static void WriteFiles(ZipArchive zip, string folder, AttachedFileContainer container)
        {
            foreach (KeyValuePair<string, byte[]> file in container.mFiles)
            {
                using (Stream stream = zip.CreateEntry(folder + file.Key).Open())
                {
                    stream.Write(file.Value, 0, file.Value.Length);
                }
            }
        }
        #endregion
    }
}
