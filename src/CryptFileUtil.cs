/*
 * Stores byte arrays as encrypted .dat files at the path JsonExporter.GetFilePath builds from a
 * bare name, so HasDataFile, WriteDataFile and ReadDataFile all resolve a given name to one file.
 * Bytes are encrypted on write and decrypted on read with the key passed in, which defaults to
 * DEFAULT_KEY. A file written with another key must be read back with that same key.
 */
using UnityEngine;
using System.IO;
using System.Security.Cryptography;

public class CryptFileUtil
{
    internal const string DEFAULT_KEY = "YOUR_DATA_FILE_KEY";

    public CryptFileUtil()
    {
    }

    public static bool HasDataFile(string filename)
    {
        bool ret = File.Exists(JsonExporter.GetFilePath(filename));
        return ret;
    }

    public static void WriteDataFile(byte[] data, string filename, string key = DEFAULT_KEY)
    {
        string filePath = JsonExporter.GetFilePath(filename);

        byte[] encrypted = Beltelio.Util.EncryptUtil.AESEncryptBytes(data, key);

        // FileMode.Create truncates any existing file, and FileShare.None keeps other opens out
        // until the write finishes.
        using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
        {
            fs.Write(encrypted, 0, encrypted.Length);
        }
    }

    public static byte[] ReadDataFile(string filename, string key = DEFAULT_KEY)
    {
        byte[] data = new byte[0];
        using (FileStream fs = new FileStream(JsonExporter.GetFilePath(filename), FileMode.Open, FileAccess.Read))
        {
            using (BinaryReader br = new BinaryReader(fs))
            {
                int ret;
                using (MemoryStream temp = new MemoryStream())
                {
                    byte[] buff = new byte[65536];
                    // Reads 64 KiB chunks until Read returns 0 at end of file; a missing file
                    // makes the FileStream constructor throw FileNotFoundException.
                    while ((ret = br.Read(buff, 0, buff.Length)) != 0)
                    {
                        temp.Write(buff, 0, ret);
                    }
                    data = temp.ToArray();
                }
            }
        }
        byte[] unencrypted = Beltelio.Util.EncryptUtil.AESDecryptBytes(data, key);

        return unencrypted;
    }

    public static void DeleteDataFile(string filename)
    {
        Beltelio.Util.TextFileUtil.DeleteDocumentDirectoryFile(filename);
    }
}
