/*
 * Watches the project folder and its subfolders and turns file system events into two events.
 * StructureChange fires when files appear, disappear or are renamed. CodeChange fires for C#
 * sources outside CodeFolder.Folder. Creation, deletion and rename raise StructureChange first,
 * then CodeChange when it applies, while content changes raise only CodeChange. Handlers run on
 * the watcher's event threads, not necessarily the UI thread.
 */
namespace UrhoSharpEditor.ViewModel
{
    using System;
    using System.IO;
    using Model;

    public class ProjectFolderWatcher : IDisposable
    {
        private readonly ProjectDocument _project;
        private readonly FileSystemWatcher _watcher;

        public ProjectFolderWatcher(ProjectDocument project)
        {
            _project = project;
            _watcher = new FileSystemWatcher(project.ProjectFolder);

            _watcher.IncludeSubdirectories = true;
            _watcher.Changed += HandleChange;
            _watcher.Created += HandleNew;
            _watcher.Deleted += HandleRemoved;
            _watcher.Renamed += HandleRename;

            // Events start only after all handlers are attached.
            _watcher.EnableRaisingEvents = true;
        }
        public void Dispose()
        {
            _watcher.Dispose();
        }

        public event FileSystemEventHandler CodeChange;

        /// <summary>
        /// Either side of a rename counts, so renaming notes.txt to notes.cs, or the reverse,
        /// raises CodeChange.
        /// </summary>
        private void HandleRename(object sender, RenamedEventArgs e)
        {
            RaiseStructureChange(e);
            if (IsCodeChange(e.OldFullPath) || IsCodeChange(e.FullPath))
            {
                RaiseCodeChange(e);
            }
        }
        private void RaiseCodeChange(FileSystemEventArgs args)
        {
            CodeChange?.Invoke(this, args);
        }
        /// <summary>
        /// A path qualifies only if it ends in .cs, in any letter case, and its path relative to
        /// the project does not start with CodeFolder.Folder.
        /// </summary>
        private bool IsCodeChange(string path)
        {
            if (!path.EndsWith(".cs", StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            if (_project.GetRelPath(path).StartsWith(CodeFolder.Folder))
            {
                return false;
            }

            return true;
        }
        private void HandleRemoved(object sender, FileSystemEventArgs e)
        {
            RaiseStructureChange(e);
            if (IsCodeChange(e.FullPath))
            {
                RaiseCodeChange(e);
            }
        }
        private void HandleNew(object sender, FileSystemEventArgs e)
        {
            RaiseStructureChange(e);
            if (IsCodeChange(e.FullPath))
            {
                RaiseCodeChange(e);
            }
        }
        private void HandleChange(object sender, FileSystemEventArgs e)
        {
            if (IsCodeChange(e.FullPath))
            {
                RaiseCodeChange(e);
            }
        }
        private void RaiseStructureChange(FileSystemEventArgs fileSystemEventArgs)
        {
            StructureChange?.Invoke(this, fileSystemEventArgs);
        }

        public event FileSystemEventHandler StructureChange;
    }
}
