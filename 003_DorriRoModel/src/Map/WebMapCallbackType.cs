namespace DorriRo.Model.Map
{
    /// <summary>
    /// The callbacks that the page script raises through csharpObj.mapAction; the numbering is the
    /// script's contract.
    /// </summary>
    public enum WebMapCallbackType
    {
        MapLoadSuccess = 0,
        GetMapLevelAndCenterPoint = 1,
        PlayVideo = 2,
        BuildingClick = 3,
        LineChoose = 4,
        PolygonChoose = 5,
        RectangleChoose = 6,
        SelectedBuildingPlan = 7,
        RadarSearchPoints = 8
    }
}
