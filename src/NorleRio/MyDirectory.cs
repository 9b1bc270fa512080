/*
 * Directory helpers that swallow file system exceptions and report failure as false, an empty
 * array or null. Besides plain exists, delete, list and create wrappers, MakeWriteableDir handles
 * access lists. It creates a new directory with Administrators full control plus Modify for two
 * named accounts, or adds those two Modify rules to an existing directory.
 */
using System;
using System.IO;
using System.Security.AccessControl;

namespace NorleRio
{
    public static class myDirectory
    {
        public static bool Exists(string DirectoryName)
        {
            bool result = false;
            try
            {
                result = Directory.Exists(DirectoryName);
            }
            catch
            {
            }
            return result;
        }
        /// <summary>
        /// Directory.Delete without the recursive flag fails on a non-empty directory, and that
        /// failure, like any other, is ignored.
        /// </summary>
        public static void Delete(string DirectoryName)
        {
            try
            {
                System.IO.Directory.Delete(DirectoryName);
            }
            catch
            {
            }
        }
        public static string[] GetFiles(string path)
        {
            // Starts as an empty array, so a missing or unreadable path returns no files instead
            // of null.
            string[] result = new string[0];
            try
            {
                result = System.IO.Directory.GetFiles(path);
            }
            catch
            {
            }
            return result;
        }
        public static string[] GetFiles(string path, string searchPattern)
        {
            string[] result = new string[0];
            try
            {
                result = System.IO.Directory.GetFiles(path, searchPattern);
            }
            catch
            {
            }
            return result;
        }
        public static DirectoryInfo Create(string DirectoryName)
        {
            DirectoryInfo result = null;
            try
            {
                result = Directory.CreateDirectory(DirectoryName);
            }
            catch
            {
            }
            return result;
        }
        public static DirectoryInfo Create(string DirectoryName, DirectorySecurity di)
        {
            DirectoryInfo result = null;
            try
            {
                result = Directory.CreateDirectory(DirectoryName, di);
            }
            catch
            {
            }
            return result;
        }
        public static DirectoryInfo CreateDirectory(string DirectoryName, DirectorySecurity di)
        {
            return Create(DirectoryName, di);
        }
        public static DirectoryInfo CreateDirectory(string DirectoryName)
        {
            return Create(DirectoryName);
        }
        /// <summary>
        /// Adds Modify rules, inherited by subfolders and files, for 'iusr_' plus the machine name
        /// and for 'iis_wpg'. Each rule has its own try, so a failure on one does not skip the
        /// other.
        /// </summary>
        private static DirectorySecurity addASPNet(DirectorySecurity ds)
        {
            FileSystemRights fsr = FileSystemRights.Modify;
            try
            {
                ds.AddAccessRule(new FileSystemAccessRule("iusr_" + Environment.MachineName, fsr,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.None, AccessControlType.Allow));
            }
            catch
            {
            }
            try
            {
                ds.AddAccessRule(new FileSystemAccessRule("iis_wpg", fsr,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.None, AccessControlType.Allow));
            }
            catch
            {
            }
            return ds;
        }
        public static void addASPNet(string DirectoryName)
        {
            // GetAccessControl sits outside the try, so a missing or inaccessible directory throws
            // to the caller. Only the write-back is silenced.
            DirectorySecurity ds = Directory.GetAccessControl(DirectoryName);
            ds = addASPNet(ds);
            try
            {
                System.IO.Directory.SetAccessControl(DirectoryName, ds);
            }
            catch
            { }
        }
        /// <summary>
        /// Makes the named directory writeable to iusr_machinename and iis_wpg.
        /// Only creates the directory if it does not already exist.
        /// </summary>
        /// <param name="DirectoryName">full path to the folder to create</param>
        /// <returns>DirectoryInfo if created or null if failed. If the directory already exists, its DirectoryInfo is returned.</returns>
        public static DirectoryInfo MakeWriteableDir(string DirectoryName)
        {
            DirectoryInfo result;
            // A new directory gets its full access list at creation, and a failed creation returns
            // null. An existing one keeps its rules and gains the two Modify rules, and it gets a
            // DirectoryInfo back even if writing those rules failed.
            if (!Exists(DirectoryName))
            {
                DirectorySecurity ds = new DirectorySecurity();
                try
                {
                    ds.AddAccessRule(new FileSystemAccessRule("Administrators", FileSystemRights.FullControl,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                    PropagationFlags.None, AccessControlType.Allow));
                }
                catch
                {
                }
                result = CreateDirectory(DirectoryName, addASPNet(ds));
            }
            else
            {
                addASPNet(DirectoryName);
                result = new DirectoryInfo(DirectoryName);
            }
            return result;
        }
    }
}
