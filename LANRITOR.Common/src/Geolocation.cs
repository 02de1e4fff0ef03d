/*
 * Serializable location record with place names; latitude and longitude are nullable, so either
 * can be absent.
 */
using System;

namespace LANRITOR.Common
{
    [Serializable]
    public class Geolocation
    {
        public String City { get; set; }
        public String CountryName { get; set; }
        public String RegionName { get; set; }
        public double? Latitutde { get; set; }
        public double? Longitude { get; set; }
    }
}
