using System.Xml.Linq;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GrapeCity.Installers.WijmoInstaller.Containers;
using GrapeCity.Installers.WijmoInstaller.Operations;

using GrapeCity.Installers.WijmoInstaller.Variables;
using GrapeCity.Installers.WijmoInstaller.Enums;
using GrapeCity.Installers.WijmoInstaller.Properties;
using System.Xml;
using GrapeCity.Installers.WijmoInstaller.Pages;

/// <summary>
/// Static helpers for the directory side of install and uninstall: temp folder creation, backup
/// renames, parallel deletion and rollback of renames.
/// </summary>
internal static class DirectoryOps
{
    //Recursive method: specify full path for destination directory
    internal static bool DeleteDirectory(string dir, XElement pelem = null)
    {
        // Relative paths are skipped and reported as success, so a bad "base" value never resolves
        // against the working directory.
        if (!Path.IsPathRooted(dir))
            return true;

        if (!Directory.Exists(dir))
            return true;

        try
        {
            // Every file and subfolder is renamed to a short numbered name first; if any rename
            // or listing fails the folder is left in place and false is returned.
            if (!RenameDirectoryForDelete(dir))
            {
                GlobalOps.AddToLog("Delete directory " + dir, "false", pelem);
                return false;
            }
            Directory.Delete(dir, true);
            GlobalOps.AddToLog("Delete directory " + dir, "true", pelem);
            return true;
        }
        catch (Exception Ex)
        {
            GlobalOps.AddToLog("Delete directory " + dir, "false", pelem);
            GlobalOps.AddToLog("Exception ", Ex.Message, pelem);
            return false;
        }
    }
    //Recursive method: Renames the given directory(first param) and all its subcontents
    private static bool RenameDirectoryForDelete(string dir, System.Xml.Linq.XElement pelem = null)
    {
        int count = 0;
        // Files become "0.fl", "1.fl" and so on in listing order; read-only is cleared first, so a
        // file that stays read-only stops the whole delete.
        string[] files = Directory.GetFiles(dir, "*.*", SearchOption.TopDirectoryOnly);
        foreach (string file in files)
        {
            if (!FileOps.RemoveReadOnly(file, pelem))
                return false;
            try
            {
                File.Move(file, Path.Combine(dir, (count.ToString() + ".fl")));
            }
            catch (Exception ex)
            {
                GlobalOps.AddToLog("Moving File from " + file + " to " + count.ToString() + ".fl", "false", pelem);
                GlobalOps.AddToLog("Exception", ex.Message, pelem);
                return false;
            }
            ++count;
        }
        // Subfolder numbering restarts at 0; files end in ".fl" and folders have no extension, so
        // "0.fl" and "0" can sit side by side.
        count = 0;
        string[] dirs = Directory.GetDirectories(dir, "*.*", SearchOption.TopDirectoryOnly);
        foreach (string directory in dirs)
        {
            try
            {
                Directory.Move(directory, Path.Combine(dir, count.ToString()));
            }
            catch (Exception ex)
            {
                GlobalOps.AddToLog("Moving Directory from " + directory + " to " + count.ToString(), "false", pelem);
                GlobalOps.AddToLog("Exception", ex.Message, pelem);
                return false;
            }
            ++count;
        }
        // The folders are listed again because the loop above moved them; the old paths in dirs no
        // longer exist.
        foreach (string directory in Directory.GetDirectories(dir, "*.*", SearchOption.TopDirectoryOnly))
            if (!DirectoryOps.RenameDirectoryForDelete(directory))
                return false;
        return true;
    }
    internal static bool CreateTempDirectory(out string tempdir)
    {
        string attemptedDir = string.Empty;
        try
        {
            // A new GUID name keeps each run's temp folder apart from earlier runs and other
            // processes.
            tempdir = Path.Combine(Environment.GetEnvironmentVariable("temp"), Guid.NewGuid().ToString());
            attemptedDir = tempdir;
            Directory.CreateDirectory(tempdir);
            Globals.TempDir = tempdir;
            GlobalOps.AddToLog("Temp dir created @" + tempdir, "true");
            return true;
        }
        catch (Exception Ex)
        {
            // attemptedDir holds the path that was attempted so the failure log still names it; it
            // stays empty if building the path itself threw.
            GlobalOps.AddToLog("Temp dir created @" + attemptedDir, "false");
            GlobalOps.AddToLog("Exception", Ex.Message);
            tempdir = string.Empty;
            return false;
        }
    }
    internal static void PopulateDeletableDirs(System.Collections.Generic.List<System.Xml.Linq.XElement> delDirNodes)
    {
        foreach (System.Xml.Linq.XElement node in delDirNodes)
        {
            string dirBase = Misc.GetDecodedBase(node.Attribute("base").Value);
            // Each node must carry base, val, newval and type attributes; a missing one throws
            // before anything is added to Globals.DelDirs.
            DeletableDir d = new DeletableDir { SourceDir = Path.Combine(dirBase, node.Attribute("val").Value), DestDir = Path.Combine(dirBase, node.Attribute("newval").Value), Type = node.Attribute("type").Value };
            Globals.DelDirs.Add(d);
        }
    }
    // Deleting existing dirs.
    internal static bool DeleteBackUpDirs()
    {
        //It is observed that deletion of files/folders is a time consuming process.
        //For this reason we will be multi threading the deletion process for our deletable directorie  
        Dictionary<string, bool> deleteResults = new Dictionary<string, bool>();
        List<Task> deleteTasks = new List<Task>();

        foreach (DeletableDir d in Globals.DelDirs)
        {
            //Initializing our "thread result" variable to true, meaning that the deletion is a succes.
            // Tasks already started may write to the map, so each access until WaitAll takes its lock.
            lock (deleteResults) deleteResults.Add(d.DestDir, true);

            try
            {
                //We can try using a method which performs some neccessary operations before deleting a folder's content.
                deleteTasks.Add(Task.Factory.StartNew(() =>
                    {
                        // Tasks only overwrite values of keys that already exist; the loop may
                        // still be adding keys, so the write takes the map's lock.
                        if (!DirectoryOps.DeleteDirectory(d.DestDir))
                            lock (deleteResults) deleteResults[d.DestDir] = false; 
                    }));
            }
            catch
            {
                lock (deleteResults) deleteResults[d.DestDir] = false;
            }
        }
        // Waits for every deletion so the result reflects all folders; an exception thrown inside
        // a task is rethrown here as an AggregateException.
        Task.WaitAll(deleteTasks.ToArray());

        if (deleteResults.Values.Any(p => p == false))
            return false;

        return true;
    }
    internal static bool RenameFolders()
    {
        foreach (DeletableDir d in Globals.DelDirs)
        {
            // Source folders that are not there are skipped; the first failed move stops the loop,
            // leaving earlier moves for RevertRenamedFolders to undo.
            if (Directory.Exists(d.SourceDir))
            {
                try
                {
                    Directory.Move(d.SourceDir, d.DestDir);
                    DirRenamed(null, System.EventArgs.Empty);
                    GlobalOps.AddToLog("Renaming folder " + d.SourceDir, "true");
                }
                catch (Exception ex)
                {
                    GlobalOps.AddToLog("Renaming folder " + d.SourceDir, "false");
                    GlobalOps.AddToLog("Exception ", ex.Message);
                    return false;
                }
            }
        }
        return true;
    }
    internal static void RevertRenamedFolders()
    {
        foreach (DeletableDir d in Globals.DelDirs)
        {
            // A folder is moved back only when the original path is free and the backup still
            // exists, so restored or never-renamed entries are left alone.
            if (!System.IO.Directory.Exists(d.SourceDir) && System.IO.Directory.Exists(d.DestDir))
            {
                try
                {
                    System.IO.Directory.Move(d.DestDir, d.SourceDir);
                }
                catch (Exception ex)
                {
                    GlobalOps.AddToLog("Reverting folder " + d.SourceDir, "false");
                    GlobalOps.AddToLog("Exception ", ex.Message);
                }
            }
        }
    }
    internal static bool CreateRootDirectories()
    {
        foreach (DeletableDir d in Globals.DelDirs)
        {
            // In MODIFY mode only entries flagged Create are rebuilt; a failure is logged but the
            // method still returns true.
            if (Globals.InstallationMode != InstallMode.MODIFY || d.Create)
            {
                if (Path.IsPathRooted(d.SourceDir))
                {
                    try
                    {
                        if (Globals.InstallWijmo5 && d.Type == "5")
                        {
                            Directory.CreateDirectory(d.SourceDir);
                            GlobalOps.AddToLog("Directory created " + d.SourceDir, "true");
                            DirCreated(null, System.EventArgs.Empty);
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalOps.AddToLog("Directory created " + d.SourceDir, "false");
                        GlobalOps.AddToLog("Exception", ex.Message);
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Empty default handlers let the events be raised without null checks when nothing has
    /// subscribed.
    /// </summary>
    internal static event System.EventHandler DirDeleted = delegate { };
    internal static event System.EventHandler DirRenamed = delegate { };
    internal static event System.EventHandler DirCreated = delegate { };
}
