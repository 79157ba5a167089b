// Stand-in for CefSharp (not served here): handler interfaces and the small types their signatures need.
using System.Collections.Generic;

namespace CefSharp
{
    /// <summary>
    /// The native browser behind a control. The stand-in has none, so this is only a marker.
    /// </summary>
    public interface IBrowser
    {
    }

    /// <summary>
    /// A frame inside a page; a marker type for handler signatures.
    /// </summary>
    public interface IFrame
    {
    }

    /// <summary>
    /// What was under the pointer when a context menu was asked for; a marker type.
    /// </summary>
    public interface IContextMenuParams
    {
    }

    /// <summary>
    /// The items of a context menu.
    /// </summary>
    public interface IMenuModel
    {
        /// <summary>
        /// Removes every item, so no menu is shown.
        /// </summary>
        void Clear();
    }

    /// <summary>
    /// Lets a handler that shows its own menu report the chosen command; a marker type.
    /// </summary>
    public interface IRunContextMenuCallback
    {
    }

    /// <summary>
    /// Data carried by a drag into the browser; a marker type.
    /// </summary>
    public interface IDragData
    {
    }

    /// <summary>
    /// Identifies a context-menu command.
    /// </summary>
    public enum CefMenuCommand
    {
        NotFound = -1,
    }

    /// <summary>
    /// Keyboard and mouse modifier flags of an input event.
    /// </summary>
    [System.Flags]
    public enum CefEventFlags
    {
        None = 0,
    }

    /// <summary>
    /// A page region that drags the window (set by CSS in a real browser).
    /// </summary>
    public class DraggableRegion
    {
    }

    /// <summary>
    /// Decides what the browser's right-click menu shows and does.
    /// </summary>
    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);

        bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags);

        void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame);

        bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback);
    }

    /// <summary>
    /// Decides whether drags into the browser are accepted.
    /// </summary>
    public interface IDragHandler
    {
        /// <summary>
        /// Returning true cancels the drag.
        /// </summary>
        bool OnDragEnter(IWebBrowser browserControl, IBrowser browser, IDragData dragData, CefSharp.Enums.DragOperationsMask mask);

        void OnDraggableRegionsChanged(IWebBrowser browserControl, IBrowser browser, IList<DraggableRegion> regions);
    }
}

namespace CefSharp.Enums
{
    /// <summary>
    /// The drag operations a drag source allows.
    /// </summary>
    [System.Flags]
    public enum DragOperationsMask
    {
        None = 0,
    }
}
