/*
 * Finds and loads file-handler plugins, then routes files to the first plugin that accepts them.
 * On first use of Instance, the constructor looks two folders above the entry assembly for folders
 * whose names start with the prefix, and picks the one with the highest version. It then loads
 * each .exe in that folder's bin subfolder and keeps every exported type implementing the plugin
 * interface. Each plugin's resource dictionary is merged into the application's resources.
 * AddPlugin appends to the same list, and GetPluginViewModel asks plugins in list order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace DALRITRO.BRIRARA.EasyAPE.Plugins
{
    public sealed class PluginManager
    {
        private const string Bin = "application";
        private const string PluginPath = @"..\..\";
        private const string PluginPrefix = "com.brirara.tb.legacy.easyapeextttm";
        private readonly List<IFileHandlerPlugin> _fileHandlerPlugins;

        private static PluginManager _manager;

        private PluginManager()
        {
            _fileHandlerPlugins = new List<IFileHandlerPlugin>();
            LoadTTMPlugin();
        }

        public static PluginManager Instance
        {
            // The plugin scan runs only when the instance is first created; later reads return the
            // same object.
            get { return _manager ?? (_manager = new PluginManager()); }
        }

        private void LoadTTMPlugin()
        {
            var basePath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            basePath = Path.Combine(basePath, PluginPath);
            var dirInfo = new DirectoryInfo(basePath);

            var directories = dirInfo.GetDirectories()
                .Where(x => x.Name.StartsWith(PluginPrefix));
            var version = GetHighestVersion(directories);

            // With no matching folder or no parsable version, no plugins are loaded and the list
            // stays empty.
            if (string.IsNullOrEmpty(version)) return;

            // The first folder whose own version, read as in GetHighestVersion, is the highest.
            var versionDirInfo = directories
                .First(x => GetHighestVersion(new[] { x }) == version);
            var binDirInfo = versionDirInfo.GetDirectories().SingleOrDefault(x => x.Name == Bin);

            if (binDirInfo == null) return;
            foreach (var fileInfo in binDirInfo.GetFiles("*.exe"))
            {
                var assembly = Assembly.LoadFile(fileInfo.FullName);
                foreach (var t in assembly.ExportedTypes)
                {
                    var type = t.GetInterface("IFileHandlerPlugin");
                    if (type == null) continue;
                    // The type is matched by interface name, then created through its public
                    // parameterless constructor; the cast filters out anything that does not
                    // really implement the interface.
                    var item = assembly.CreateInstance(t.FullName);
                    var plugin = item as IFileHandlerPlugin;
                    if (plugin == null) continue;
                    _fileHandlerPlugins.Add(plugin);
                    var dictionary = plugin.GetResourceDictionary();
                    if (dictionary != null) Application.Current.Resources.MergedDictionaries.Add(dictionary);
                }
            }
        }

        private string GetHighestVersion(IEnumerable<DirectoryInfo> directories)
        {
            Version maxVersion = null;
            foreach (var directory in directories)
            {
                var versionParts = directory.Name.Split('_')[1].Split('.');
                var version = versionParts[0] + "." + versionParts[1] + "." + versionParts[2];

                if (!Version.TryParse(version, out var parsedVersion)) continue;
                if (maxVersion == null || parsedVersion > maxVersion)
                    maxVersion = parsedVersion;
            }

            return maxVersion?.ToString();
        }

        public void AddPlugin(IFileHandlerPlugin plugin)
        {
            _fileHandlerPlugins.Add(plugin);
        }

        public PluginBundle GetPluginViewModel(string path)
        {
            foreach (var plugin in _fileHandlerPlugins)
            {
                // Only the file name goes to CanHandleFileType, while HandleFile gets the full
                // path.
                var fileInfo = new FileInfo(path);

                if (plugin.CanHandleFileType(fileInfo.Name))
                    return plugin.HandleFile(path);
            }
            // Returns null when no plugin accepts the file.
            return null;
        }
    }
}
