using Prism.Events;

namespace DorriRo.Core.Events
{
    /// <summary>The shell sends to a module (module switches, main window state).</summary>
    public class ContainerToModuleEvent : PubSubEvent<EventDataContext> { }

    /// <summary>A module asks the shell (open a player, show the map, open a window).</summary>
    public class ModuleToContainerEvent : PubSubEvent<EventDataContext> { }

    /// <summary>Module switched in the shell.</summary>
    public class ModuleChangedEvent : PubSubEvent<EventDataContext> { }

    /// <summary>The big map's base map changed.</summary>
    public class MapModelEvent : PubSubEvent<EventDataContext> { }

    /// <summary>Commands to the big map and the mini map.</summary>
    public class MapEvent : PubSubEvent<EventDataContext> { }

    /// <summary>Commands to the mini map.</summary>
    public class EllipseMapEvent : PubSubEvent<EventDataContext> { }

    /// <summary>Messages to the video module.</summary>
    public class VideoModuleEvent : PubSubEvent<EventDataContext> { }

    /// <summary>Messages to the channel tree.</summary>
    public class ChanTreeEvent : PubSubEvent<EventDataContext> { }

    /// <summary>Messages to the patrol tree's owner.</summary>
    public class TurnTreeEvent : PubSubEvent<EventDataContext> { }

    /// <summary>Messages to the pop-up player.</summary>
    public class PopupPlayerEvent : PubSubEvent<EventDataContext> { }

    /// <summary>Messages to a player.</summary>
    public class PlayerEvent : PubSubEvent<EventDataContext> { }

    /// <summary>Messages to the multi-screen windows.</summary>
    public class MutilScreenEvent : PubSubEvent<EventDataContext> { }

    /// <summary>Messages between the marker tools and the players.</summary>
    public class MarkerEvent : PubSubEvent<EventDataContext> { }

    /// <summary>Scene linkage from the map to the main scene view.</summary>
    public class MainLinkageEvent : PubSubEvent<EventDataContext> { }

    /// <summary>Scene linkage of the high-building display.</summary>
    public class HHLinkageEvent : PubSubEvent<EventDataContext> { }

    /// <summary>Scene linkage of the floor display.</summary>
    public class HLLinkageEvent : PubSubEvent<EventDataContext> { }

    /// <summary>Scene linkage of the low-building display.</summary>
    public class LLLinkageEvent : PubSubEvent<EventDataContext> { }

    /// <summary>Auto-labelling map state.</summary>
    public class AutoLableEvent : PubSubEvent<EventDataContext> { }

    /// <summary>Auto-labelling results for the markers.</summary>
    public class AutoLableMarkerEvent : PubSubEvent<EventDataContext> { }

    /// <summary>A notification toast to show or one that was clicked.</summary>
    public class NotificationEvent : PubSubEvent<EventDataContext> { }

    /// <summary>Talk (speech) requests.</summary>
    public class SpeechEvents : PubSubEvent<EventDataContext> { }

    /// <summary>Messages to the record (playback) module.</summary>
    public class RecordEvent : PubSubEvent<EventDataContext> { }

    /// <summary>A face captured by video structuring.</summary>
    public class FaceEvent : PubSubEvent<EventDataContext> { }

    /// <summary>A vehicle captured by video structuring.</summary>
    public class VehicleEvent : PubSubEvent<EventDataContext> { }

    /// <summary>A non-motor vehicle captured by video structuring.</summary>
    public class NonmotorEvent : PubSubEvent<EventDataContext> { }
}
