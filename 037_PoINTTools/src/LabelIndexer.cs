/*
 * Keeps an index of label files found under configured directories, storing for each full path its
 * preview image, description and last write time. The constructor reads settings from config.xml,
 * then either loads the index file or starts a new table that holds only the machine name.
 * PerformIndexRun reads the extension and directory lists, drops entries that no longer fit them
 * or whose files are gone, walks every directory tree adding new files and refreshing changed
 * ones, and writes the table back only when something changed. All methods share m_indexTable, and
 * the settings object must exist before any path or list is read.
 */
using System;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Collections;
using System.ComponentModel;
using System.Security.Permissions;
using System.Runtime.Serialization;
using System.Collections.Generic;

using PoINT.Tools.Labels;

namespace PoINT.Tools
{
    class LabelIndexer
    {
        /// <summary>
        /// Section and key names passed to the settings object: the extensions and the interval are
        /// read under Config.Settings, and the directory list and the index path under
        /// Config.Paths.
        /// </summary>
        const string ConfigSettings = "Config.Settings";
        const string ConfigPaths = "Config.Paths";
        const string IndexInterval = "Indexer.Interval";
        const string IndexExtensions = "Indexer.Extensions";
        const string IndexPaths = "IndexPaths";
        const string IndexFilePath = "IndexFilePath";

        /// <summary>
        /// Reserved key in the index table whose value is the machine name string rather than a
        /// label entry; every pass over the keys skips it with a case-insensitive compare.
        /// </summary>
        private const string KEY_MACHINE_ID = @"MachineId";

        private const int SECOND = 1000;
        /// <summary>
        /// Milliseconds per minute, used to turn the configured interval from minutes into
        /// milliseconds.
        /// </summary>
        private const int MINUTE = 60000;      

        //путь к файлу индекса
        readonly string m_indexPath;
        /// <summary>
        /// Maps a file's full path to its LabelStruct entry, plus the machine-name entry; it is
        /// loaded from and saved to m_indexPath as one binary-serialized object.
        /// </summary>
        Hashtable m_indexTable;

        /// <summary>
        /// Created first in the constructor, because the index path and both lists are read through
        /// it.
        /// </summary>
        Registry m_registry;
        /// <summary>
        /// Refreshed at the start of each run; ValidateIndex and QueryFiles enumerate it, so it
        /// must be set before either of them runs, or the enumeration throws on null.
        /// </summary>
        string[] m_extensionList;

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public LabelIndexer()
        {
            // Settings must be loaded before the path lookup, which reads an override from them.
            LoadRegistry();
            m_indexPath = GetIndexFilePath();

            // With no index file, a new table is seeded with this machine's name; a damaged file
            // makes LoadIndex throw instead, so construction fails.
            if (!LoadIndex())
            {
                m_indexTable = new Hashtable();
                m_indexTable.Add(KEY_MACHINE_ID, Environment.MachineName);
            }
        }

        /// <summary>
        /// Добавляем в индекс информацию о файле
        /// </summary>
        bool AddToIndex(FileInfo fileInfo)
        {
            bool retValue = false;
            if (fileInfo != null)
            {
                try
                {
                    Image preview = null;
                    string description = null;

                    // A header read failure is swallowed, so an unreadable label is still indexed
                    // with a null preview and description, and it is reread later only when its
                    // write time changes.
                    try
                    {
                        LabelHeader header = new LabelHeader(fileInfo.FullName);
                        preview = header.Preview;
                        description = header.Description;
                    }
                    catch
                    {
                    }

                    LabelStruct labelInfo = new LabelStruct(preview, description,
                        fileInfo.LastWriteTimeUtc);

                    // Hashtable.Add throws on a duplicate key, and the outer catch turns that into
                    // false; QueryFiles calls this method only for paths that are not yet in the
                    // table.
                    m_indexTable.Add(fileInfo.FullName, labelInfo);
                    retValue = true;
                }

                catch (Exception e)
                {
                }
            }

            return retValue;
        }

        /// <summary>
        /// Обрабатываем строку расширений
        /// </summary>
        /// <returns>Массив строк с расширениями файлов</returns>
        string[] GetExtensionList()
        {
            List<string> list = new List<string>();

            try
            {
                // Default used when the settings give no extension list.
                string baseList = ".plf";
                string[] temp = null;

                baseList = m_registry.GetProfileString(ConfigSettings, IndexExtensions,
                    baseList);

                // Example: " .plf ; .lbl ;" splits into " .plf " and " .lbl ", and the empty tail
                // is dropped. Entries must keep the leading dot, because Path.GetExtension returns
                // it and matching compares the whole string.
                temp = baseList.Split(new char[] { ';' },
                    StringSplitOptions.RemoveEmptyEntries);

                for (int x = 0; x < temp.Length; x++)
                {
                    // Trimming can leave a piece empty, for example one made only of spaces, so
                    // the check is repeated after it.
                    temp[x] = temp[x].Trim();
                    if (!string.IsNullOrEmpty(temp[x]))
                    {
                        list.Add(temp[x]);
                    }
                }
            }

            catch (Exception e)
            {
            }

            // On a settings failure the list is empty, so the run indexes nothing and
            // ValidateIndex removes every file entry.
            return list.ToArray();
        }

        /// <summary>
        /// Обрабатываем и получаем расположение файла индекса
        /// </summary>
        /// <returns>Полный путь к файлу индекса</returns>
        private string GetIndexFilePath()
        {
            string indexPath = null;
            try
            {
                // The default location is ApplicationData\PoINT\PoINT Publisher\l_index.db, beside
                // config.xml; the IndexFilePath setting under Config.Paths replaces it.
                indexPath = Environment.GetFolderPath(
                    Environment.SpecialFolder.ApplicationData);

                indexPath = Path.Combine(indexPath, @"PoINT");
                indexPath = Path.Combine(indexPath, @"PoINT Publisher");
                indexPath = Path.Combine(indexPath, @"l_index.db");

                indexPath = m_registry.GetProfileString(ConfigPaths, IndexFilePath,
                    indexPath);
            }

            catch (Exception e)
            {
            }

            // If the folder lookup throws, the result is null; if only the settings lookup throws,
            // the default path is kept.
            return indexPath;
        }

        /// <summary>
        /// Получаем интервал между индексациями
        /// </summary>
        /// <returns>Число миллисекунд</returns>
        private int GetUpdateInterval()
        {
            // The interval is in minutes with a default of 30; 30 * MINUTE gives 1,800,000
            // milliseconds.
            int interval = 30;
            try
            {
                interval = m_registry.GetProfileInt(ConfigSettings, IndexInterval, interval);
            }

            catch
            {
            }

            return interval * MINUTE;
        }

        /// <summary>
        /// Обрабатывает и получаем список каталогов для индексации
        /// </summary>
        /// <returns>Список с именами</returns>
        string[] GetPathList()
        {
            List<string> list = new List<string>();

            try
            {
                string indexPaths = string.Empty;
                string[] temp = null;

                // With no configured directories the result is an empty array, and ValidateIndex
                // then removes every file entry because no directory can contain them.
                indexPaths = m_registry.GetProfileString(ConfigPaths, IndexPaths, string.Empty);

                if (string.IsNullOrEmpty(indexPaths))
                {
                    temp = new string[0];
                }

                else
                {
                    temp = indexPaths.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                }

                for (int x = 0; x < temp.Length; x++)
                {
                    temp[x] = temp[x].Trim();
                    if (!string.IsNullOrEmpty(temp[x]))
                    {
                        list.Add(temp[x]);
                    }
                }
            }

            catch (Exception e)
            {
            }

            return list.ToArray();
        }

        /// <summary>
        /// Загружаем индекс
        /// </summary>
        /// <returns>Успехб если все OK и файл индекса существует</returns>
        bool LoadIndex()
        {
            bool retValue = false;
            // A missing file returns false, so the constructor builds a new table.
            if (File.Exists(m_indexPath))
            {
                try
                {
                    using (FileStream inStream = new FileStream(m_indexPath, FileMode.Open, FileAccess.Read,
                        FileShare.Read))
                    {
                        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter
                            = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                        // The whole table, including the machine-name entry, comes back as one
                        // object; a file whose content is not a Hashtable fails the cast and
                        // reaches the general catch.
                        m_indexTable = (Hashtable)formatter.Deserialize(inStream);
                        retValue = true;
                    }
                }

                catch (SerializationException e)
                {
                    // A file that cannot be read back is deleted before the rethrow, so the next
                    // start finds no file and begins a new index.
                    SafeDelete(m_indexPath);
                    throw;
                }

                catch (Exception e)
                {
                    SafeDelete(m_indexPath);
                    throw;
                }
            }

            if (m_indexTable != null)
            {
                int count = m_indexTable.Count;

                if (count > 0 && m_indexTable.ContainsKey(KEY_MACHINE_ID))
                {
                    count--;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Удаляет файл, если он существует, без проверки исключений
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        private void SafeDelete(string fileName)
        {
            // Errors are swallowed so that cleanup inside LoadIndex's catch blocks cannot replace
            // the exception being rethrown.
            try
            {
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
            }

            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Загружаем файл настроек
        /// </summary>
        void LoadRegistry()
        {
            try
            {
                string confPath = Environment.GetFolderPath(
                                      Environment.SpecialFolder.ApplicationData);

                confPath = Path.Combine(confPath, @"PoINT");
                confPath = Path.Combine(confPath, @"PoINT Publisher");
                confPath = Path.Combine(confPath, @"config.xml");

                // A failure here is rethrown, aborts the constructor and reaches Main, which then
                // returns 1.
                m_registry = new Registry(confPath);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Главная функция
        /// </summary>
        public void PerformIndexRun()
        {
            bool changed = false;

            // Extensions are read before ValidateIndex because it compares every key against them.
            m_extensionList = GetExtensionList();
            string[] pathList = GetPathList();

            // Validation runs first, so stale entries are dropped even when no directory can be
            // scanned; its result seeds the changed flag.
            changed = ValidateIndex(pathList);

            System.IO.DirectoryInfo currentDir;

            // An unreadable root is absorbed by the catch, so the remaining roots are still
            // scanned.
            foreach (string currentLocation in pathList)
            {
                if (string.IsNullOrEmpty(currentLocation)) continue;

                try
                {
                    currentDir = new DirectoryInfo(currentLocation);
                    changed |= QueryFiles(currentDir);
                }

                catch (Exception e)
                {
                }
            }

            // The index file is rewritten only when an entry was added, refreshed or removed.
            if (changed)
            {
                SaveIndex();
            }
        }

        /// <summary>
        /// Обрабатываем информацию о текущем каталоге
        /// </summary>
        bool QueryFiles(DirectoryInfo directoryInfo)
        {
            bool retValue = false;
            if (directoryInfo != null)
            {
                try
                {
                    string ext;

                    // Extensions are matched case-insensitively, so Box.PLF matches .plf. A new
                    // path is added, and a known one is refreshed only if its write time differs.
                    // If an extension is listed twice, the second match finds the entry already
                    // present with an equal time and changes nothing.
                    foreach (FileInfo currentFile in directoryInfo.GetFiles())
                    {
                        ext = Path.GetExtension(currentFile.Name);
                        foreach (string targetExt in m_extensionList)
                        {
                            if (string.Compare(ext, targetExt, true) == 0)
                            {
                                if (!m_indexTable.ContainsKey(currentFile.FullName))
                                {
                                    retValue |= AddToIndex(currentFile);
                                }

                                else
                                {
                                    retValue |= UpdateIndex(currentFile);
                                }
                            }
                        }
                    }
                }

                catch (Exception e)
                {
                }

                // Subdirectories are walked in a separate try, so a failure listing this folder's
                // files does not stop the recursion; each subtree's change flag is ORed into the
                // result.
                try
                {
                    foreach (DirectoryInfo currentDir in directoryInfo.GetDirectories())
                    {
                        retValue |= QueryFiles(currentDir);
                    }
                }

                catch (Exception e)
                {
                }
            }

            return retValue;
        }

        /// <summary>
        /// Делаем противному маленькому дебуггеру показать нам сообщение в консоли.
        /// Писать таким образом предлагали на StackOverflow для того, чтобы
        /// ненужный код удалялся сразу же средствами компилятора.
        /// </summary>
        [Conditional(@"DEBUG")]
        private static void DebugPrint(ConsoleColor color, string message, params object[] args)
        {
            // The console color is saved and restored so that later output keeps its old color;
            // because of the Conditional attribute, calls are dropped from builds where DEBUG is
            // not defined.
            ConsoleColor oldColor = Console.ForegroundColor;

            Console.ForegroundColor = color;
            Console.WriteLine(string.Format(message, args));
            Console.ForegroundColor = oldColor;
        }

        /// <summary>
        /// Обновляем запись в таблице. Если дата изменения файла на диске новее,
        /// чем была при индексации, обновляем данные о файле из файла
        /// </summary>
        bool UpdateIndex(FileInfo fileInfo)
        {
            bool retValue = false;
            if (fileInfo != null)
            {
                LabelStruct labelInfo = (LabelStruct)m_indexTable[fileInfo.FullName];

                // Any difference in write time, earlier or later, triggers a reread; a failed
                // header read clears the preview and description rather than keeping the old ones.
                if (labelInfo != null && labelInfo.ModificationTime != fileInfo.LastWriteTimeUtc)
                {
                    try
                    {
                        LabelHeader header = new LabelHeader(fileInfo.FullName);
                        labelInfo.Preview = header.Preview;
                        labelInfo.Description = header.Description;
                    }

                    catch
                    {
                        labelInfo.Preview = null;
                        labelInfo.Description = null;
                    }

                    // The new time is stored even after a failed read, so an unchanged file is not
                    // retried on the next run; returning true marks the index for saving.
                    labelInfo.ModificationTime = fileInfo.LastWriteTimeUtc;
                    retValue = true;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Сохраняем индекс в файл
        /// </summary>
        void SaveIndex()
        {
            string tempName = null;

            // Переименуем старый файл, если он существует,
            // получим полное имя временного файла
            try
            {
                // Example: l_index.db is moved to l_index.tmp, replacing any old l_index.tmp, so
                // the previous index survives until the new one is written.
                if (File.Exists(m_indexPath))
                {
                    tempName = Path.ChangeExtension(m_indexPath, @".tmp");
                    if (File.Exists(tempName))
                    {
                        File.Delete(tempName);
                    }

                    File.Move(m_indexPath, tempName);
                }

                using (FileStream stream = new FileStream(m_indexPath, FileMode.Create))
                {
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter
                        = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                    formatter.Serialize(stream, m_indexTable);
                }
            }

            catch
            {
                // On any failure the old file is moved back and the exception goes on to the
                // caller.
                try
                {
                    if (!string.IsNullOrEmpty(tempName))
                    {
                        File.Move(tempName, m_indexPath);
                        tempName = null;
                    }
                }

                catch
                {
                }

                throw;
            }


            // В этом месте все отлично прошло, можно удалять временный файл
            // из-за предыдущего подхода он мог не существовать, так что проверка нужна
            try
            {
                // tempName stays null when there was no previous index file, and then nothing is
                // deleted.
                if (!string.IsNullOrEmpty(tempName) && File.Exists(tempName))
                {
                    File.Delete(tempName);
                }
            }

            catch
            {
            }

            // Делаем файл индекса скрытым
            if (File.Exists(m_indexPath))
            {
                // File.SetAttributes replaces the whole attribute set, so the file ends with
                // Hidden as its only attribute.
                File.SetAttributes(m_indexPath, FileAttributes.Hidden);
            }
        }

        /// <summary>
        /// Проверяет, являются ли оба пути частями одной иерархии
        /// </summary>
        /// <param name="path1">Путь, к которому либо присоединяем,
        /// либо присоединяются</param>
        /// <param name="path2">Путь, который либо присоединяем, либо
        /// присоединяется</param>
        /// <returns>True, если один путь является подкаталогом другого,
        /// иначе false</returns>
        static bool IsSubDir(string path1, string path2)
        {
            // Returns true when every segment of path1 equals, ignoring case, the segment at the
            // same position in path2, that is, when path1 is path2 itself or one of its ancestors.
            bool retValue = true;

            if (!Path.IsPathRooted(path1))
            {
                path1 = Path.GetFullPath(path1);
            }

            if (!Path.IsPathRooted(path2))
            {
                path2 = Path.GetFullPath(path2);
            }

            // A path with an extension is treated as a file and reduced to its directory, so an
            // indexed file is compared through the folder that holds it.
            if (Path.HasExtension(path1))
            {
                path1 = Path.GetDirectoryName(path1);
            }

            if (Path.HasExtension(path2))
            {
                path2 = Path.GetDirectoryName(path2);
            }

            string[] path1sep = path1.Split(new char[] { Path.DirectorySeparatorChar },
                StringSplitOptions.RemoveEmptyEntries);
            string[] path2sep = path2.Split(new char[] { Path.DirectorySeparatorChar },
                StringSplitOptions.RemoveEmptyEntries);

            // Example: path1 C:\Labels and path2 C:\Labels\Sub\a.plf, reduced to C:\Labels\Sub,
            // give segments C:, Labels against C:, Labels, Sub. Both match, so the result is true,
            // while a path2 of C:\Other fails at Labels versus Other.
            for (int i = 0; i < path1sep.Length; i++)
            {
                //второй путь короче первого
                if (i >= path2sep.Length)
                {
                    retValue = false;
                    break;
                }

                //если элементы пути не совпали
                if (string.Compare(path1sep[i], path2sep[i], true) != 0)
                {
                    retValue = false;
                    break;
                }
            }
            return retValue;
        }

        /// <summary>
        /// Проверяем индекс на корректность и удаляем лишние файлы
        /// </summary>
        /// <returns>True, если были найдены и удалены некорректные
        /// записи, false в противном случае</returns>
        bool ValidateIndex(string[] pathList)
        {
            // Keys to drop are collected first and removed after the loops, because removing from
            // a Hashtable while enumerating its Keys throws.
            List<string> removeList = new List<string>();
            int deleteCounter = 0;

            bool isSubdir;

            if (pathList != null)
            {
                // First pass: an entry survives only if some configured directory contains it, so
                // with an empty pathList no entry survives.
                foreach (string path1 in m_indexTable.Keys)
                {
                    if (string.Compare(path1, KEY_MACHINE_ID, true) != 0)
                    {
                        isSubdir = false;
                        foreach (string path2 in pathList)
                        {
                            if (IsSubDir(path2, path1))
                            {
                                isSubdir = true;
                                break;
                            }
                        }

                        if (!isSubdir)
                        {
                            removeList.Add(path1);
                        }
                    }
                }
            }

            bool match;

            // The second pass drops files whose extension is no longer listed; a key may be
            // collected by more than one pass.
            foreach (string fileName in m_indexTable.Keys)
            {
                if (string.Compare(fileName, KEY_MACHINE_ID, true) != 0)
                {
                    match = false;
                    foreach (string ext in m_extensionList)
                    {
                        if (string.Compare(ext, Path.GetExtension(fileName), true) == 0)
                        {
                            match = true;
                            break;
                        }
                    }

                    if (!match)
                    {
                        removeList.Add(fileName);
                    }
                }
            }

            // The third pass drops entries whose file no longer exists on disk.
            foreach (string fileName in m_indexTable.Keys)
            {
                if (string.Compare(fileName, KEY_MACHINE_ID, true) != 0 && !File.Exists(fileName))
                {
                    removeList.Add(fileName);
                }
            }

            foreach (string removeName in removeList)
            {
                // The ContainsKey check skips keys that an earlier pass already listed and that
                // were removed once.
                if (m_indexTable.ContainsKey(removeName))
                {
                    m_indexTable.Remove(removeName);
                    deleteCounter++;
                }
            }

            // Returns true whenever any key was listed, which tells PerformIndexRun to save.
            return removeList.Count > 0;
        }
    }
}
