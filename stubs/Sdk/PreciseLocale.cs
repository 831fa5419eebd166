// Stand-in for the Precise Locale plugin (PreciseLocale). It is not the real plugin: it reads the
// machine's culture through System.Globalization instead of the device's native locale. Under the
// invariant culture the language, region and currency code are empty and the symbol is "¤".
using System;
using System.Globalization;

public static class PreciseLocale
{
    /// <summary>
    /// Language and region joined by an underscore, e.g. "ko_KR", or the language alone.
    /// </summary>
    public static string GetLanguageID()
    {
        string language = GetLanguage();
        string region = GetRegion();
        return region.Length == 0 ? language : language + "_" + region;
    }

    public static string GetLanguage()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        return culture.Equals(CultureInfo.InvariantCulture) ? string.Empty : culture.TwoLetterISOLanguageName;
    }

    public static string GetRegion()
    {
        RegionInfo region = GetRegionInfo();
        return region == null ? string.Empty : region.TwoLetterISORegionName;
    }

    public static string GetCurrencyCode()
    {
        RegionInfo region = GetRegionInfo();
        return region == null ? string.Empty : region.ISOCurrencySymbol;
    }

    public static string GetCurrencySymbol()
    {
        RegionInfo region = GetRegionInfo();
        return region == null ? CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol : region.CurrencySymbol;
    }

    /// <summary>
    /// A neutral culture (e.g. "en") takes the region of its usual specific culture; the invariant
    /// culture has none.
    /// </summary>
    private static RegionInfo GetRegionInfo()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        if (culture.Equals(CultureInfo.InvariantCulture))
        {
            return null;
        }
        try
        {
            if (culture.IsNeutralCulture)
            {
                culture = CultureInfo.CreateSpecificCulture(culture.Name);
            }
            return culture.Name.Length == 0 ? null : new RegionInfo(culture.Name);
        }
        catch (ArgumentException)
        {
            return null;
        }
    }
}
