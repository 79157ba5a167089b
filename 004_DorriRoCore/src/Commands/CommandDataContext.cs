namespace DorriRo.Core.Commands
{
    /// <summary>
    /// A command's parameter (the action key) and the control that sent it.
    /// </summary>
    public class CommandDataContext
    {
        public object Parameter { get; set; }

        public object SourceControl { get; set; }
    }
}
