/*
 * Static file and cache helpers built on System.IO and PlayerPrefs. Most helpers catch exceptions,
 * log the message and report failure by returning null or false, so callers must check results
 * instead of catching. The write helpers first call makeSureFileFolderExist to create the parent
 * directory. Other helpers search folders, split paths and trim a folder to a fixed number of
 * newest files.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using LuaFramework;

public static class FileUtils
{
    /// <summary>
    /// 判断文件是否存在
    /// </summary>
    public static bool exists(string filename)
    {
        return File.Exists(filename);
    }

    /// <summary>
    /// 读取文本文件
    /// </summary>
    /// <returns>The all text.</returns>
    /// <param name="filename">Filename.</param>
    public static string readAllText(string filename)
    {
        // Returns null when the read fails, for example on a missing file, so a null result can't
        // be told apart by cause.
        try
        {
            return File.ReadAllText(filename, Encoding.UTF8);
        }
        catch (Exception e)
        {
            LogManager.DebugLogError(e.Message);
            return null;
        }
    }

    /// <summary>
    ///写入本地缓存
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void setValue(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
    /// <summary>
    /// 获取本地缓存
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string getValue(string key)
    {
        return PlayerPrefs.GetString(key);
    }
    /// <summary>
    /// 删除文件 
    /// </summary>
    /// <param name="path"></param>
    public static void deleteFile(string path)
    {
        // Checking existence first makes deleting a missing file a silent no-op; other failures
        // are only logged.
        try
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        catch (Exception e)
        {
            LogManager.DebugLogError(e.Message);
        }
    }
    /// <summary>
    /// //删除文件夹
    /// </summary>
    /// <param name="path"></param>
    public static void deleteFolder(string path)
    {
        try
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }
        catch (Exception e)
        {
            LogManager.DebugLogError(e.Message);
        }
    }


    /// <summary>
    /// 删除文件同时保留文件夹
    /// </summary>
    /// <param name="folder"></param>
    public static void deleteAllFile(string folder)
    {
        // An exception stops the loop partway: anything already deleted stays deleted and the rest
        // remain, with only the message logged.
        try
        {
            string[] files = Directory.GetFiles(folder);
            string[] dirs = Directory.GetDirectories(folder);

            for (int i = 0; i < files.Length; i++)
            {

                File.Delete(files[i]);
            }
            for (int i = 0; i < dirs.Length; i++)
            {

                Directory.Delete(dirs[i], true);
            }
        }
        catch (Exception e)
        {
            LogManager.DebugLogError(e.Message);
        }
    }
    
    /// <summary>
    /// 获取文本文件的字节数
    /// </summary>
    /// <returns>The all bytes.</returns>
    /// <param name="filename">Filename.</param>
    public static ByteBuffer readAllBytes(string filename)
    {
        try
        {
            return new ByteBuffer(File.ReadAllBytes(filename));
        }
        catch (Exception e)
        {
            LogManager.DebugLogError(e.Message);
            return null;
        }
    }

    /// <summary>
    /// Wraps an in-memory array rather than reading a file; it returns null only if the ByteBuffer
    /// constructor throws.
    /// </summary>
    public static ByteBuffer readBytes(byte[] bytes)
    {
        try
        {
            return new ByteBuffer(bytes);
        }
        catch (Exception e)
        {
            LogManager.DebugLogError(e.Message);
            return null;
        }
    }

    /// <summary>
    ///  覆盖内容写入文件
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="text"></param>
    public static bool writeAllText(string filename, string text)
    {
        // makeSureFileFolderExist either returns true or throws, so a false result here always
        // means an exception was caught and logged.
        try
        {
            if (makeSureFileFolderExist(filename))
            {
                File.WriteAllText(filename, text);
            }
        }
        catch (Exception e)
        {
            LogManager.DebugLogError(e.Message);
            return false;
        }
        return true;
    }

    /// <summary>
    /// 文件尾部追加内容
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="text"></param>
    public static bool appendAllText(string filename, string text)
    {
        try
        {
            if (makeSureFileFolderExist(filename))
            {
                File.AppendAllText(filename, text);
            }
        }
        catch (Exception e)
        {
            LogManager.DebugLogError(e.Message);
            return false;
        }
        return true;
    }


    /// <summary>
    /// 把字节写入文件
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="data"></param>
    public static bool writeAllBytes(string filename, ByteBuffer data)
    {
        try
        {
            if (makeSureFileFolderExist(filename))
            {
                // data must not be null: ToBytes on null throws, which is caught and turns into a
                // false return.
                File.WriteAllBytes(filename, data.ToBytes());
            }
        }
        catch (Exception e)
        {
            LogManager.DebugLogError(e.Message);
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断文件夹是否存在，如果不存在 创建文件夹
    /// </summary>
    /// <param name="filename"></param>
    public static bool makeSureFileFolderExist(string filename)
    {
        // Only the parent directory of the given file path is created; the file itself is left to
        // the caller.
        string path = Path.GetDirectoryName(filename);
        if (!new DirectoryInfo(path).Exists)
        {
            if (Directory.CreateDirectory(path).Exists == false)
            {
                throw new Exception("CreateDirectory failure");
            }
        }

        return true;
    }

    //文件夹处理
    public static bool makeSurePathExist(string pathname, bool createIfNo)
    {
        // Returns true if the folder exists or was just created, and false if it is missing and
        // createIfNo is false or if an exception was thrown.
        try
        {
            if (new DirectoryInfo(pathname).Exists)
                return true;

            if (createIfNo && Directory.CreateDirectory(pathname).Exists)
                return true;

        }
        catch (Exception e)
        {
            LogManager.DebugLogError(e.Message);
            return false;
        }

        return false;
    }
    public static bool createFile(string absolutePath)
    {
        // Only '/' counts as a separator here; the folder part keeps its trailing slash, so
        // "a/b/c.txt" gives "a/b/".
        int index = absolutePath.LastIndexOf("/");
        string path = absolutePath.Substring(0, index + 1);


        if (makeSurePathExist(path, true))
        {
            // File.Create overwrites an existing file with an empty one; the stream is closed at
            // once so the file isn't left locked.
            FileStream fs = File.Create(absolutePath);
            fs.Close();

            return true;

        }
        return false;

    }

    /// <summary>
    /// 获取路径最后的字符为str的下标
    /// </summary>
    /// <param name="path"></param>
    /// <param name="str"></param>
    /// <returns></returns>
    public static int getLastIndex(string path, string str)
    {
        return path.LastIndexOf(str);

    }

    /// <summary>
    /// 路径下的子文件夹
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static string[] searchFolders(string path)
    {

        return Directory.GetDirectories(path);
    }

    /// <summary>
    /// 文件名
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static string getFolderName(string path)
    {
        return new DirectoryInfo(path).Name;
    }

    /// <summary>
    /// 根据后缀获取文件名
    /// </summary>
    /// <returns></returns>
    public static string getFileName(string path)
    {
        return Path.GetFileName(path);
    }

    /// <summary>
    /// 返回当前路径下的匹配当前后缀的文件名称
    /// </summary>
    /// <param name="path"></param>
    /// <param name="ext"></param>
    /// <returns></returns>
    public static string[] searchFiles(string path, string ext)
    {
        string[] files = null;
        try
        {
            // ext is a search pattern such as "*.json", not a bare extension; only the top folder
            // is searched, and failures are logged and yield null.
            files = Directory.GetFiles(path, ext, SearchOption.TopDirectoryOnly);

        }
        catch (Exception e)
        {
            LogManager.DebugLogError(e.Message);
        }

        return files;
    }

    public static string getAssetBoundlePath(string abName)
    {
        string relativePath = Util.GetRelativePath() + abName;
        LogManager.DebugLogError("................................" + relativePath);
        return relativePath;
    }

    /// <summary>
    /// 返回当前路径［递归遍历子文件夹］下的匹配当前后缀的文件名称
    /// </summary>
    /// <param name="path"></param>
    /// <param name="ext"></param>
    /// <returns></returns>
    public static string[] searchAllFiles(string path, string ext)
    {

        string[] files = null;
        try
        {
            // Same as searchFiles but descends into every subfolder; failures also return null.
            files = Directory.GetFiles(path, ext, SearchOption.AllDirectories);
        }
        catch (Exception e)
        {
            LogManager.DebugLogError(e.Message);
        }

        return files;
    }

    /// <summary>
    /// 获取当前project目录路径
    /// </summary>
    /// <returns></returns>
    public static string getProjectRootPath()
    {
        // Cuts dataPath after its last '/', keeping the slash: "/proj/Assets" becomes "/proj/".
        int index = Application.dataPath.LastIndexOf('/');
        return Application.dataPath.Substring(0, index + 1);
    }
    /// <summary>
    /// 文件路径名
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static string GetDirectoryName(string path)
    {
        return Path.GetDirectoryName(path);
    }

    /// <summary>
    /// 无后缀文件名
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static string GetFileNameWithoutExtension(string path)
    {
        return Path.GetFileNameWithoutExtension(path);
    }

    /// <summary>
    /// 仅保留指定数量的文件并移除旧文件
    /// </summary>
    /// <param name="path"></param>
    /// <param name="limit"></param>
    public static void deleteOverLimitFiles(string path, int limit)
    {
        if (!Directory.Exists(path))
            return;

        DirectoryInfo dir = new DirectoryInfo(path);
        FileInfo[] fileInfos = dir.GetFiles();

        // A count below the limit leaves the folder alone, and a count equal to the limit makes
        // the loop below run zero times.
        if (fileInfos.Length < limit)
            return;

        // Sorts oldest first by last write time, so the files deleted at the start of the array
        // are the oldest: with 7 files and a limit of 5, the two oldest are removed.
        Array.Sort(fileInfos, delegate (FileInfo f1, FileInfo f2) { return f1.LastWriteTime.CompareTo(f2.LastWriteTime); });
        for (int i = 0; i < fileInfos.Length - limit; ++i)
        {
            fileInfos[i].Delete();
        }
    }

    /// <summary>
    /// 重命名
    /// </summary>
    /// <param name="path"></param>
    /// <param name="newName"></param>
    public static void renameFile(string path, string newName)
    {
        // Culture-aware compare of the two full paths; the same path is a no-op.
        if (string.Compare(path, newName) == 0)
            return;

        // A missing source file returns quietly; move failures such as an existing target are
        // logged rather than thrown.
        if (!exists(path))
            return;

        try
        {
            File.Move(path, newName);
        }
        catch (Exception e)
        {
            LogManager.DebugLogError("renameFile exception - " + e.ToString());
        }
    }

    public static bool hasDirectory(string path)
    {
        return Directory.Exists(path);
    }

    public static List<string> GetFileNames(string path)
    {
        var names = new List<string>();

        var dirInfo = new DirectoryInfo(path);
        // Only top-level *.json files are listed, by name without folder; a missing folder makes
        // GetFiles throw, since nothing here catches it.
        var files = dirInfo.GetFiles("*.json");
        foreach (var file in files)
        {
            names.Add(file.Name);
        }

        return names;
    }
}
