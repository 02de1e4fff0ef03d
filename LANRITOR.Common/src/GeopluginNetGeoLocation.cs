/*
 * Serializable geolocation that extends the base record with region, area, DMA, country, continent
 * and currency codes, plus a nullable currency conversion value.
 */
using System;

namespace LANRITOR.Common
{
    [Serializable]
    public class GeopluginNetGeoLocation: Geolocation
    {
        public String Region { get; set; }
        public String AreaCode { get; set; }
        public String DMACode { get; set; }
        public string CountryCode { get; set; }
        public string ContinentCode { get; set; }
        public string RegionCode { get; set; }
        public string CurrencyCode { get; set; }
        public string CurrencySymbol { get; set; }
        public double?  CurrencyConverter { get; set; }
    }
}
