// Example host: does the EasyApe Viewer's part for the TTM-Viewer plug-in, and no more.
using System;
using System.Windows;
using System.Windows.Controls;
using DALRITRO.BRIRARA.EasyAPE.Plugins;

namespace PluginHost
{
    public static class Program
    {
        /// <summary>
        /// PluginHost.exe FILE: the plug-in that accepts FILE imports it, and its view model and
        /// buttons are shown in one window.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            var app = new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            var bundle = PluginManager.Instance.GetPluginViewModel(args[0]);

            var buttons = new StackPanel { Orientation = Orientation.Horizontal };
            foreach (var command in bundle.ButtonCommands)
            {
                buttons.Children.Add(new Button { Content = command.CommandName, ToolTip = command.CommandToolTip, Command = command.Command });
            }

            var panel = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Top);
            panel.Children.Add(buttons);
            panel.Children.Add(new ContentControl { Content = bundle.ViewModel });

            var window = new Window { Title = "EasyApe Viewer example", Content = panel };
            window.Closed += (sender, e) => app.Shutdown();
            app.Run(window);
        }
    }
}
