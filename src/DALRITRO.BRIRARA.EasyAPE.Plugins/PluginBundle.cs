using System.Collections.Generic;
using TTM.Base.ViewModels;

namespace DALRITRO.BRIRARA.EasyAPE.Plugins
{
    public class PluginBundle
    {
        /// <summary>
        ///     The view model is what will be bound to the view.
        /// </summary>
        public WorkspaceViewModel ViewModel { get; set; }

        /// <summary>
        ///     For plugins that need custom button functionality, here you would
        ///     define how the buttons should be defined in xaml.
        /// </summary>
        public List<CommandModel> ButtonCommands { get; set; }
    }
}
