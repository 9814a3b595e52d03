using System.Globalization;
using UnityEngine;

/// <summary>
/// Country flags: the device's country from its regional settings ("unknown" when they name
/// none) and the flag sprite of a country code, Resources "Flags/&lt;code&gt;".
/// </summary>
public class FlagManager : TSingleton<FlagManager>
{
    public string GetMyContryCode()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        if (culture.IsNeutralCulture || string.IsNullOrEmpty(culture.Name))
        {
            return "unknown";
        }
        return new RegionInfo(culture.Name).TwoLetterISORegionName;
    }

    public Sprite GetCountryFlag(string countryCode)
    {
        Sprite flag = Resources.Load<Sprite>("Flags/" + (string.IsNullOrEmpty(countryCode) ? "unknown" : countryCode));
        return flag != null ? flag : Resources.Load<Sprite>("Flags/unknown");
    }
}
