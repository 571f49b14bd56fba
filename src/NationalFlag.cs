using System.Globalization;

/// <summary>
/// 국가 코드 (PVP 국기 표시)
/// </summary>
public static class NationalFlag
{
    public static string GetCountryCode()
    {
        return RegionInfo.CurrentRegion.TwoLetterISORegionName.ToLower();
    }
}
