namespace DorriRo.Model.Sys
{
    /// <summary>
    /// The rights a user may hold; the data file lists them by name.
    /// </summary>
    public enum emUserRight
    {
        SYSRIGHT_MARK_MANAGE,
        SYSRIGHT_MARK_EDIT,
        手机客户端_历史回放
    }
}
