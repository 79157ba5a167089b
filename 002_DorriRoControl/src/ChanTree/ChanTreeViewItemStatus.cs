/*
 * Declares a callback that returns a point for an input element.
 */
using System.Windows;

namespace DorriRo.Control.ChanTree
{
    public delegate Point GetDragDropPosition(System.Windows.IInputElement theElement);
}
