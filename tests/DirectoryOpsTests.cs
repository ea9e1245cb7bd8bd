/*
 * Checks the folder steps against real folders under the test root: renaming each deletable folder
 * to its backup and back, deleting backups that hold read-only files, and creating root folders
 * for the chosen edition. Each test loads a catalogue first, because the DeletableDir entries
 * whose SourceDir and DestDir the steps act on come from it. Events are counted through handlers
 * that are detached in finally, since the events are static and a leftover subscriber would keep
 * counting in later tests.
 */
using GrapeCity.Installers.WijmoInstaller.Containers;
using GrapeCity.Installers.WijmoInstaller.Variables;
using System;
using System.IO;
using Xunit;

namespace WijmoInstaller.Tests
{
    /// <summary>
    /// The folder steps of an install, as ProgressControl.Install calls them.
    /// </summary>
    public class DirectoryOpsTests : InstallerTestBase
    {
        /// <summary>
        /// Loads a one-entry catalogue, so Globals.DelDirs holds only this folder; with base PgmFls
        /// the folder resolves under the test ProgramFiles, and its backup is the same name plus
        /// .bak beside it.
        /// </summary>
        private DeletableDir AddDelDir(string name, string type)
        {
            LoadCatalogue($"<DelDir base=\"PgmFls\" val=\"{name}\" newval=\"{name}.bak\" type=\"{type}\" />");
            return Globals.DelDirs[0];
        }

        [Fact]
        public void RenameFoldersMovesTheSourceToItsBackupAndRevertPutsItBack()
        {
            DeletableDir dir = AddDelDir("Wijmo", "5");
            WriteFile("ProgramFiles/Wijmo/readme.txt", "old");
            int renamed = 0;
            // The handler is kept in a variable so that the same delegate can be removed again in
            // finally.
            EventHandler counter = (s, e) => renamed++;
            DirectoryOps.DirRenamed += counter;
            try
            {
                Assert.True(DirectoryOps.RenameFolders());
            }
            finally
            {
                DirectoryOps.DirRenamed -= counter;
            }

            // Only one entry was loaded, so exactly one rename event is expected.
            Assert.Equal(1, renamed);
            Assert.False(Directory.Exists(dir.SourceDir));
            Assert.True(File.Exists(Path.Combine(dir.DestDir, "readme.txt")));

            // The revert moves the backup back, so the file returns under SourceDir and no backup
            // folder is left.
            DirectoryOps.RevertRenamedFolders();

            Assert.True(File.Exists(Path.Combine(dir.SourceDir, "readme.txt")));
            Assert.False(Directory.Exists(dir.DestDir));
        }

        [Fact]
        public void DeleteBackUpDirsRemovesABackupHoldingAReadOnlyFile()
        {
            DeletableDir dir = AddDelDir("Wijmo", "5");
            // The read-only file sits one folder down inside the backup; the step is still
            // expected to remove the whole tree and report true.
            string file = WriteFile("ProgramFiles/Wijmo.bak/sub/locked.txt", "x");
            File.SetAttributes(file, FileAttributes.ReadOnly);

            Assert.True(DirectoryOps.DeleteBackUpDirs());

            Assert.False(Directory.Exists(dir.DestDir));
        }

        [Fact]
        public void CreateRootDirectoriesCreatesTypeFiveFoldersOnlyWhileWijmo5IsChosen()
        {
            // Two entries of types 5 and 3; the base leaves InstallWijmo3 true, yet only the type
            // 5 folder may ever be created.
            LoadCatalogue("<DelDir base=\"PgmFls\" val=\"W5\" newval=\"W5.bak\" type=\"5\" />",
                          "<DelDir base=\"PgmFls\" val=\"W3\" newval=\"W3.bak\" type=\"3\" />");
            int created = 0;
            EventHandler counter = (s, e) => created++;
            DirectoryOps.DirCreated += counter;
            try
            {
                Globals.InstallWijmo5 = false;
                // With Wijmo 5 not chosen, the call still reports success but creates nothing.
                Assert.True(DirectoryOps.CreateRootDirectories());
                Assert.False(Directory.Exists(Globals.DelDirs[0].SourceDir));

                Globals.InstallWijmo5 = true;
                Assert.True(DirectoryOps.CreateRootDirectories());
            }
            finally
            {
                DirectoryOps.DirCreated -= counter;
            }

            Assert.True(Directory.Exists(Globals.DelDirs[0].SourceDir));
            Assert.False(Directory.Exists(Globals.DelDirs[1].SourceDir));
            // The count covers both calls, so only the second call created a folder, and it
            // created just one.
            Assert.Equal(1, created);
        }
    }
}
