using System.Windows.Input;

namespace DALRITRO.BRIRARA.EasyAPE.Plugins
{
    /// <summary>
    ///     Nothing more than that object that will contain the 3 properties
    ///     that describe how a command is created via xaml.
    /// </summary>
    public class CommandModel
    {
        /// <summary>
        /// Stores the three values unchanged; a null command is not rejected here, so the button it
        /// backs would do nothing.
        /// </summary>
        public CommandModel(string commandName, string commandToolTip, ICommand command)
        {
            CommandName = commandName;
            CommandToolTip = commandToolTip;
            Command = command;
        }

        public string CommandName { get; set; }
        public string CommandToolTip { get; set; }
        public ICommand Command { get; set; }
    }
}
