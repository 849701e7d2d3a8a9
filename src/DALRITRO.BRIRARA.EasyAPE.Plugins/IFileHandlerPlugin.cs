/*
 * Contract for plugins that recognize a file by name, open it, and supply resources.
 */
using System;
using System.Windows;

namespace DALRITRO.BRIRARA.EasyAPE.Plugins
{
    public interface IFileHandlerPlugin
    {
        Boolean CanHandleFileType(String filename);
        PluginBundle HandleFile(String path);
        ResourceDictionary GetResourceDictionary();
    }
}
