using System;
using System.IO;

using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using UnityEngine;

/// <summary>
/// Zips and unzips content packages with SharpZipLib; every method runs synchronously on the
/// calling thread.
/// </summary>
public class Zipit : MonoBehaviour {



    /// <summary>
    /// Extracts a zip file to a specified directory.
    /// </summary>
    /// <param name="archiveFilenameIn">The zip file to extract from.</param>
    /// <param name="password">The password to decrypt the zip with.</param>
    /// <param name="outFolder">The directory to extract the zip contents to.</param>
    public static void ExtractZipFile(string archiveFilenameIn, string password,string outFolder) {
        // Code page 0 makes entry names decode with the system default code page instead of the
        // library's fixed default.
        ZipConstants.DefaultCodePage = 0;
        ZipFile zf = null;
        try {
            FileStream fs = File.OpenRead(archiveFilenameIn);
            zf = new ZipFile(fs);
            if (!String.IsNullOrEmpty(password)) {
                zf.Password = password;     // AES encrypted entries are handled automatically
            }

            // Entries are written in archive order; a later entry with the same path overwrites
            // the earlier file.
            foreach (ZipEntry zipEntry in zf) {
                if (!zipEntry.IsFile) {
                    continue;           // Ignore directories
                }
                String entryFileName = zipEntry.Name;
              

                byte[] buffer = new byte[4096];     // 4K is optimum
                Stream zipStream = zf.GetInputStream(zipEntry);

                // Manipulate the output filename here as desired.
                String fullZipToPath = Path.Combine(outFolder, entryFileName);
                // Path.Combine keeps "../" segments and an absolute entry name replaces outFolder,
                // so each resolved path is checked before any file is created.
                if (!IsInsideFolder(outFolder, fullZipToPath)) {
                    continue;           // Skip entries that would land outside outFolder
                }
                string directoryName = Path.GetDirectoryName(fullZipToPath);
                // GetDirectoryName can return an empty string for a bare file name, and
                // CreateDirectory rejects an empty path.
                if (directoryName.Length > 0)
                    Directory.CreateDirectory(directoryName);

                using (FileStream streamWriter = File.Create(fullZipToPath)) {
                    StreamUtils.Copy(zipStream, streamWriter, buffer);
                }
            }
        } finally {
            if (zf != null) {
                // The FileStream opened above is only referenced by zf, so closing zf is what
                // releases the archive file.
                zf.IsStreamOwner = true; // Makes close also shut the underlying stream
                zf.Close(); // Ensure we release resources
            }
        }
    }

    /// <summary>
    /// The trailing separator stops a sibling such as "out2" from matching base "out"; the
    /// comparison is ordinal, so casing must match exactly.
    /// </summary>
    private static bool IsInsideFolder(string baseFolder, string path) {
        string fullBase = Path.GetFullPath(String.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
        if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString())) {
            fullBase += Path.DirectorySeparatorChar;
        }
        string fullPath = Path.GetFullPath(path);
        return fullPath.StartsWith(fullBase, StringComparison.Ordinal);
    }

    /// <summary>
    /// Zips every file under folderName, recursing into subfolders, into outPathname.
    /// </summary>
    public  void CreateSample(string outPathname,string password, string folderName) {
        FileStream fsOut = File.Create(outPathname);
        ZipOutputStream zipStream = new ZipOutputStream(fsOut);
        

        zipStream.SetLevel(3); //0-9, 9 being the highest level of compression
        zipStream.Password = password;  // optional. Null is the same as not setting. Required if using AES.

        // This setting will strip the leading part of the folder path in the entries, to
        // make the entries relative to the starting folder.
        // To include the full path for each entry up to the drive root, assign folderOffset = 0.
        int folderOffset = folderName.Length + (folderName.EndsWith("\\") || folderName.EndsWith("/") ? 0 : 1);

        CompressFolder(folderName, zipStream, folderOffset);

        zipStream.IsStreamOwner = true;
        zipStream.Close();
    }

    /// <summary>
    /// Files in a folder are written before its subfolders are visited; every level strips the same
    /// folderOffset so names stay relative to the starting folder.
    /// </summary>
    private void CompressFolder(string path, ZipOutputStream zipStream, int folderOffset) {
        string[] files = Directory.GetFiles(path);

        foreach (string filename in files) {
            FileInfo fi = new FileInfo(filename);
            string entryName = filename.Substring(folderOffset); // Makes the name in zip based on the folder
          
            ZipEntry newEntry = new ZipEntry(ZipEntry.CleanName(entryName));
            newEntry.DateTime = fi.LastWriteTime; // Note the zip format stores 2 second granularity
            newEntry.Size = fi.Length;
            zipStream.PutNextEntry(newEntry);

            // Zip the file in buffered chunks
            // the "using" will close the stream even if an exception occurs
            byte[] buffer = new byte[4096];
            using (FileStream streamReader = File.OpenRead(filename)) {
                StreamUtils.Copy(streamReader, zipStream, buffer);
            }
            zipStream.CloseEntry();
        }

        string[] folders = Directory.GetDirectories(path);
        foreach (string folder in folders) {
            CompressFolder(folder, zipStream, folderOffset);
        }
    }

    /// <summary>
    /// Stores one file as the only entry of a new archive named by its file name alone.
    /// </summary>
    public static void Zip(string SrcFile, string DstFile) {
       

        // 建立输入流

        FileStream fsSrc = new FileStream(SrcFile, FileMode.Open, FileAccess.Read);


        // 建立Zip输出流

        FileStream fsDst = new FileStream(DstFile, FileMode.Create, FileAccess.Write);

        ZipOutputStream zipOut = new ZipOutputStream(fsDst);

        byte[] buffer = new byte[4096];


        // 建立ZipEntry(Zip中文件记录)

        ZipEntry entry = new ZipEntry(Path.GetFileName(SrcFile));

        zipOut.PutNextEntry(entry);

        int length = 0;

        // The final Read returns 0, and writing 0 bytes leaves the entry unchanged, which ends the
        // loop.
        do
        {

            length = fsSrc.Read(buffer, 0, buffer.Length);

            // 输出
            zipOut.Write(buffer, 0, length);

        }
        while (length > 0);

        // 建立Zip文件内容（最后增加的），
        zipOut.Close();

        // 释放资源！！！
        fsDst.Close();

        // 释放资源！！！
        fsSrc.Close();

    }



    /// <summary>
    /// 解压缩一个 zip 文件。
    /// </summary>
    /// <param name="SrcFile">要解压的 zip 文件。</param>
    /// <param name="DstFile">解压目标文件夹。</param>
    public static void UnZip(string SrcFile, string DstFile)
    {

        // Only the first entry is extracted; an archive with no entries makes entry null and the
        // next line throws.
        ZipConstants.DefaultCodePage = 0;
        FileStream streamSrc = new FileStream(SrcFile, FileMode.Open, FileAccess.Read);
        ZipInputStream zipIn = new ZipInputStream(streamSrc);



        ZipEntry entry = zipIn.GetNextEntry();

        // 输出到 zip 内的第一个文件

        string dstPath = Path.Combine(DstFile, entry.Name);
        // On a rejected path both streams are closed and nothing is written.
        if (!IsInsideFolder(DstFile, dstPath))
        {
            zipIn.Close();
            streamSrc.Close();
            return;
        }

        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(dstPath)));
        FileStream streamDst = new FileStream(dstPath,
            FileMode.Create, FileAccess.Write);

        int length;
        byte[] buffer = new byte[4096];

        // The loop ends when the current entry is exhausted and Read returns 0.
        do
        {

            length = zipIn.Read(buffer, 0, buffer.Length);

            // 输出
            streamDst.Write(buffer, 0, length);
        } while (length > 0);

        zipIn.Close();

        streamDst.Close();



        // 这句是必须要有的，否则文件被锁定
        streamSrc.Close();
    }

}
