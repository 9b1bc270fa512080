/*
 * File helpers that ignore exceptions from exists, delete, move and create, with an option on Move
 * to pick a free target name first.
 */
using System.IO;

namespace NorleRio
{
    public static class myFile
    {
        public static bool Exists(string Filename)
        {
            return Exists(Filename, false);
        }
        public static bool Exists(string Filename, bool showMsg)
        {
            bool result = false;
            try
            {
                result = System.IO.File.Exists(Filename);
            }
            catch
            {
            }
            return result;
        }
        public static void Delete(string Filename)
        {
            Delete(Filename, false);
        }
        public static void Delete(string Filename, bool showMsg)
        {
            try
            {
                System.IO.File.Delete(Filename);
            }
            catch
            {
            }
        }
        public static void Move(string fFilename, string tFilename)
        {
            Move(fFilename, tFilename, false);
        }

        /// <summary>
        /// With mkUnique, the base name is taken once from the original target, so suffixes do not
        /// stack: if 'out.txt' and 'out_1.txt' exist, the file goes to 'out_2.txt'. The chosen
        /// target is returned whether or not the move succeeded.
        /// </summary>
        public static string Move(string fFilename, string tFilename, bool mkUnique)
        {
            if (mkUnique)
            {
                int x = 1;
                string fn = Path.GetFileNameWithoutExtension(tFilename);
                while (Exists(tFilename))
                {
                    tFilename = Path.GetDirectoryName(tFilename) + "\\" +
                        fn + "_" + (x++).ToString() + Path.GetExtension(tFilename);
                }
            }
            try
            {
                System.IO.File.Move(fFilename, tFilename);
            }
            catch
            {
            }
            return tFilename;
        }
        /// <summary>
        /// Returns null when the file cannot be created. A returned stream belongs to the caller,
        /// who must close it.
        /// </summary>
        public static FileStream Create(string Filename)
        {
            FileStream result = null;
            try
            {
                result = System.IO.File.Create(Filename);
            }
            catch
            {
            }
            return result;
        }
    }
}
