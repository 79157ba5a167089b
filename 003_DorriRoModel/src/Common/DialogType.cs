/*
 * Kinds of dialog the program can ask for, by purpose or buttons.
 */
namespace DorriRo.Model.Common
{
    public enum DialogType
    {
        Info,
        Error,
        Question,
        OK,
        YESNO,
        OKCancelMessageBox
    }
}
