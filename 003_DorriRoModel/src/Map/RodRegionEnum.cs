namespace DorriRo.Model.Map
{
    /// <summary>
    /// The police-station regions of the poles; the value is the region code that a pole's
    /// parentUid and the first two digits of a pole camera's name carry.
    /// </summary>
    public enum RodRegionEnum
    {
        南头所 = 50,
        南山所 = 51,
        沙河所 = 52,
        粤海所 = 53,
        蛇口所 = 54,
        招商所 = 55,
        西丽所 = 56,
        桃源所 = 57,
        高新所 = 58,
        塘朗所 = 59,
        深湾所 = 60
    }
}
