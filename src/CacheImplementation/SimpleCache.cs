using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using log4net;
using Velneto.RISr2.r2Common.Utils;

namespace CacheImplementation
{
    /// <summary>
    /// The client's cache of downloaded files and data, kept on this machine between runs: each
    /// entry is held in memory and written to a file of the cache folder (LocalApplicationData\Velneto\RISr2\Cache\&lt;file schema&gt;).
    /// Strings are stored as text, other serializable values serialized; the rest stay in memory only. A missing entry reads as null.
    /// </summary>
    public class SimpleCache
    {
        private static SimpleCache mInstance;
        private static readonly ILog mStartupLog = Velneto.RISr2.Lib.LogWriter.LogManager.GetCachedLogger("Startup");
        private readonly Dictionary<string, object> mEntries = new Dictionary<string, object>();
        private readonly string mFolder;

        private SimpleCache(string folder)
        {
            mFolder = folder;
        }

        public static SimpleCache getInstance()
        {
            if (mInstance == null)
                mInstance = new SimpleCache(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Velneto", "RISr2", "Cache", FileSchema.ToString()));
            return mInstance;
        }

        /// <summary>The configuration file schema of the logged-in user (-1 before login).</summary>
        public static decimal FileSchema
        {
            get
            {
                UserContext user = UserContext.getInstance();
                return user.userDetail != null && user.userDetail.APPLICATION_USER.Count > 0 && !user.userDetail.APPLICATION_USER[0].IsFILE_SCHEMANull()
                    ? user.userDetail.APPLICATION_USER[0].FILE_SCHEMA : -1;
            }
        }

        /// <summary>Writes the start of the client's startup to the startup log.</summary>
        public static void StartStartupLog()
        {
            mStartupLog.Info("Startup " + DateTime.Now.ToString("o"));
        }

        private string FileOf(string key)
        {
            return Path.Combine(mFolder, string.Join("_", key.Split(Path.GetInvalidFileNameChars())));
        }

        public bool Contains(string key)
        {
            lock (mEntries)
                return mEntries.ContainsKey(key) || File.Exists(FileOf(key)) || File.Exists(FileOf(key) + ".bin");
        }

        public object this[string key]
        {
            get
            {
                lock (mEntries)
                {
                    object value;
                    if (mEntries.TryGetValue(key, out value))
                        return value;
                    string file = FileOf(key);
                    if (File.Exists(file))
                        value = File.ReadAllText(file);
                    else if (File.Exists(file + ".bin"))
                        using (FileStream fs = File.OpenRead(file + ".bin"))
                            value = new BinaryFormatter().Deserialize(fs);
                    else
                        return null;
                    mEntries[key] = value;
                    return value;
                }
            }
            set
            {
                lock (mEntries)
                {
                    mEntries[key] = value;
                    Directory.CreateDirectory(mFolder);
                    string file = FileOf(key);
                    File.Delete(file);
                    File.Delete(file + ".bin");
                    if (value is string)
                        File.WriteAllText(file, (string)value);
                    else if (value != null && value.GetType().IsSerializable)
                        using (FileStream fs = File.Create(file + ".bin"))
                            new BinaryFormatter().Serialize(fs, value);
                }
            }
        }
    }
}
