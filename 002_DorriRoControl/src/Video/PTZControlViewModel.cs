/*
 * Turns button commands carrying a CommandDataContext into PTZ control events published on
 * VideoModuleEvent, but only when this instance is the main PTZ; other arguments and names without
 * "PTZ" are ignored.
 */
using Prism.Commands;
using System;
using System.Windows.Input;
using DorriRo.Core.Commands;
using DorriRo.Core.Events;
using DorriRo.Core.ViewModels;

namespace DorriRo.Control.Video;

public class PTZControlViewModel : ViewModelBase
{
    #region 命令
    public ICommand ButtonCommand { get; }

    public PTZControlViewModel()
    {
        // Can-execute always returns true, so bound buttons are never disabled by this command.
        ButtonCommand = new DelegateCommand<object>(ButtonExecute, (arg) => true);
    }

    private void ButtonExecute(object target)
    {
        if (target is CommandDataContext cmd)
        {
            string name = cmd.Parameter.ToString();
            // This is a case-sensitive substring test: "PTZUp" passes, "ptzUp" does not.
            if (name.IndexOf("PTZ") >= 0)
            {
                EventDataContext eventDataContext = new EventDataContext();
                eventDataContext.Code = Model.Sys.MsgType.PTZControl;
                eventDataContext.Parameter = name;
                eventDataContext.SourceModule = "VideoModule";

                // When IsMainPTZ is false, the event is built but never published.
                if (IsMainPTZ)
                {
                    PublishMsg<VideoModuleEvent, EventDataContext>(eventDataContext);
                }
            }
        }
    }
    #endregion 命令

    #region 是否主从PTZ
    /// <summary>
    /// 是否是主PTZ
    /// </summary>
    public bool IsMainPTZ { get; set; }
    #endregion
}
