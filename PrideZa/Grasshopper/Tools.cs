/*
 * Helpers shared by the components: serializing an object to an XML string, listing an enum's
 * names and integer values along with a readable summary string, and resolving or checking file
 * paths against the saved Grasshopper document. When no directory is given, the path helpers read
 * the document's FilePath, so the document must have been saved. One directory lookup reports
 * failure by throwing, the other through its return value.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using Rhino.UI;

namespace PrideZa.Grasshopper
{
    internal static class Tools
    {
        public static string SerializeObject<T>(this T toSerialize)
        {
            // Uses the runtime type rather than T, so a derived instance is serialized with its
            // own members; a null argument fails here when GetType is called.
            XmlSerializer xmlSerializer = new XmlSerializer(toSerialize.GetType());
            using (StringWriter textWriter = new StringWriter())
            {
                xmlSerializer.Serialize(textWriter, toSerialize);
                return textWriter.ToString();
            }
        }

        public static string ListEnums(Type enumeration, out string[] names, out int[] indexs)
        {
            string EnumName = enumeration.Name;
            names = Enum.GetNames(enumeration);
            // Enum.GetNames and Enum.GetValues list members in the same order, so names[i] pairs
            // with indexs[i]. The int[] cast holds only for enums backed by int.
            indexs = (int[])Enum.GetValues(enumeration);
            return CreateEnumString(EnumName, names, indexs);
        }

        internal static string CreateEnumString(string typeName, string[] names, int[] index)
        {
            string Value = typeName + ":";

            for (int i = 0; i < names.Length; i++)
            {
                string tmpString = names[i];
                // For an enum Mode with A = 0 and B = 1, this builds "Mode:0-A, 1-B, ", and each
                // pair keeps its trailing comma and space.
                Value += string.Format("{0}-" + tmpString + ", ", index[i]);
            }

            return Value;
        }

        internal static bool checkPathExtension(string Filepath, string extension, bool checkIfExists)
        {
            bool Value = false;
            // The comparison ignores case, and Path.GetExtension includes the dot, so extension
            // must include it too: "b.TXT" matches ".txt" but not "txt".
            Value = string.Compare(extension, Path.GetExtension(Filepath), true) == 0;
            if (Value && checkIfExists)
            {
                Value = Directory.Exists(Filepath);
                if (!Value)
                    Value = System.IO.File.Exists(Filepath);
            }
            return Value;
        }

        internal static string FilepathInDefaultGrasshopperFolder(string path, GH_Document doc, string extension, bool forceExtension)
        {
            string ghPath = doc.FilePath;
            if (string.IsNullOrEmpty(path))
            {
                if (string.IsNullOrEmpty(ghPath))
                    throw new Exception("GH Document not saved, please do so or define file path");
                // With a document saved as D:\proj\beam.gh and extension ".xml", the default path
                // becomes D:\proj\beam.xml.
                path = Path.Combine(
                    Path.GetDirectoryName(ghPath),
                    Path.GetFileNameWithoutExtension(ghPath) + extension);
            }
            else
            {
                if (string.IsNullOrEmpty(Path.GetDirectoryName(path)))
                {
                    if (string.IsNullOrEmpty(ghPath))
                        throw new Exception("GH Document not saved, please do so or define file path");

                    path = Path.Combine(Path.GetDirectoryName(ghPath), path);
                }
            }

            if (forceExtension && !path.EndsWith(extension))
            {
                path += extension;
            }

            return path;
        }

        internal static string GetGhFileDirectory(GH_Component component)
        {
            GH_Document document = component.OnPingDocument();
            if (document != null && !String.IsNullOrEmpty(document.FilePath))
            {
                return Path.GetDirectoryName(document.FilePath);
            }

            throw new InvalidOperationException("Please save the script on disk.");
        }

        internal static bool GetGhFileDirectory(GH_Component component, out string directory)
        {
            // Same lookup as above, reported through the return value instead of an exception.
            GH_Document document = component.OnPingDocument();
            directory = document != null && !String.IsNullOrEmpty(document.FilePath) ? Path.GetDirectoryName(document.FilePath) : "";
            // An empty string marks failure, so callers can test the return value instead of
            // catching an exception.
            return directory != "";
        }
    }
}
