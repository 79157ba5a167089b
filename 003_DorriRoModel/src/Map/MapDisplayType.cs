namespace DorriRo.Model.Map
{
    /// <summary>
    /// Which map a page callback belongs to; the page script passes these numbers.
    /// </summary>
    public enum MapDisplayType
    {
        None = 0,
        Open = 1,
        Mini = 2,
        SmallMap = 3,
        Scenes = 4,
        SceneSecondLevel = 5,
        ScenesHL = 6,
        SceneLowL = 7,
        AutoLable = 8,
        Normal = 9
    }
}
