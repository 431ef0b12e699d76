/*
 * Finds a DLL file by assembly name on disk and returns its full path, or loads it as an Assembly.
 * Caller-given directories, or one named by an environment variable, are searched first. If none
 * holds the file, the GAC_MSIL folders under the system root are tried, the Microsoft.NET one
 * before the other. Every name comparison lowercases both sides, and each search descends
 * depth-first through subfolders.
 */
using System;
using System.IO;
using System.Reflection;

namespace jp.dip.cynomex.Common
{
    /// <summary>
    /// GACを検索して、DLLのパスを返す
    /// </summary>
    public class GACload
    {
        /// <summary>
        /// GACを検索して、DLLのパスを返す
        /// </summary>
        public static string GACPathWithEnvironment(string name, string enviromnemtName)
        {
            string[] hako = null;
            // The environment variable is used only when it names an existing directory; otherwise
            // hako stays null and only the system folders are searched.
            if (!CommonFunction.IsStringNull(enviromnemtName))
            {
                string path = Environment.GetEnvironmentVariable(enviromnemtName);
                if ((!CommonFunction.IsStringNull(path))&&System.IO.Directory.Exists(path))
                {
                    hako = new string[] { path };
                }
            }
            return GACPathWithDirectoryPath(name, hako);
        }
        /// <summary>
        /// Returns null when no file is found; LoadFile needs an absolute path, which the
        /// FileInfo.FullName from GetDLLPath supplies.
        /// </summary>
        public static Assembly GACPathLoadAssembly(string name)
        {
            Assembly result = null;
            string path = GACPath(name);
            if (!CommonFunction.IsStringNull(path))
            {
                result = Assembly.LoadFile(path);
            }
            return result;
        }
        /// <summary>
        /// 基本になるのがパスであって…。
        /// </summary>
        public static string GACPath(string name)
        {
            return GACPathWithDirectoryPath(name, null);
        }

        public static string GACPathWithDirectoryPath(string name,string[] directoryPathHako)
        {
            string result = null;
            string systemRoot;
            if (directoryPathHako != null)
            {
                // The directories are searched in order, and the first one that holds the DLL
                // wins.
                for (int i = 0; i < directoryPathHako.Length && CommonFunction.IsStringNull(result); i++)
                {
                    // Null, empty or missing entries are skipped rather than failing the search.
                    if ((!CommonFunction.IsStringNull(directoryPathHako[i]))
                        &&System.IO.Directory.Exists(directoryPathHako[i]))
                    {
                        DirectoryInfo searchDirectory = new DirectoryInfo(directoryPathHako[i]);
                        result = GetDLLPath(name, searchDirectory);
                    }
                }
            }
            if (CommonFunction.IsStringNull(result))
            {
                // Both folder paths are built from the systemroot variable, and a folder that does
                // not exist is skipped for the next one.
                systemRoot = Environment.GetEnvironmentVariable("systemroot");
                DirectoryInfo gacDirectory;
                string gacPath = systemRoot + @"\Microsoft.NET\assembly\GAC_MSIL";
                if (Directory.Exists(gacPath))
                {
                    gacDirectory = new DirectoryInfo(gacPath);
                    result = GetGACPath(name, gacDirectory);
               }

                if (CommonFunction.IsStringNull(result))
                {
                    gacPath = systemRoot + @"\assembly\GAC_MSIL";
                    if (Directory.Exists(gacPath))
                    {
                        gacDirectory = new DirectoryInfo(gacPath);
                        result = GetGACPath(name, gacDirectory);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Only immediate subfolders named like the assembly, ignoring case, are considered, and
        /// only the first of them is searched; the DLL may sit anywhere below it.
        /// </summary>
        public static string GetGACPath(string name, DirectoryInfo directoryInfo)
        {
            string result = null;
            DirectoryInfo[] hako=directoryInfo.GetDirectories();
            if ((hako!=null)&&(hako.Length>0))
            {
                for (int i = 0; i < hako.Length; i++)
                {
                    if (hako[i].Name.ToLower() == name.ToLower())
                    {
                        result = GetDLLPath(name, hako[i]);
                        break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Checks this folder's files for name plus .dll before descending, then walks children in
        /// the order GetDirectories returns them and stops at the first hit. Exceptions from
        /// GetFiles or GetDirectories, such as for an unreadable folder, are not caught here and
        /// end the whole search.
        /// </summary>
        public static string GetDLLPath(string name, DirectoryInfo directoryInfo)
        {
            string result = null;
            FileInfo[] files = directoryInfo.GetFiles();
            if ((files != null) && (files.Length > 0))
            {
                for (int i = 0; i < files.Length; i++)
                {
                    if (files[i].Name.ToLower() == (name + ".dll").ToLower())
                    {
                        result = files[i].FullName;
                        break;
                    }
                }
            }
            if (CommonFunction.IsStringNull(result))
            {
                DirectoryInfo[] children = directoryInfo.GetDirectories();
                if ((children != null) && (children.Length > 0))
                {
                    for (int i = 0; i < children.Length; i++)
                    {
                        result = GetDLLPath(name, children[i]);
                        if (!CommonFunction.IsStringNull(result))
                        {
                            break;
                        }
                    }
                }
            }
            return result;
        }
    }
}
