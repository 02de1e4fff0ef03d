/*
 * Maps culture names to numeric codes that match Windows locale identifiers, so a value can be
 * passed to the integer constructor of CultureInfo. Members are declared out of numeric order,
 * with EnglishBelize at 10249 before FinnishFinland at 1035, so code should use the names and not
 * rely on ordering or on gaps between values.
 */
namespace IXTADOR.Common.Common
{
    public enum MWCultureCode
    {
        ArabicSaudiArabia = 1025,
        BulgarianBulgaria = 1026,
        ChineseChina = 2052,
        CzechCzechRepublic = 1029,
        DanishDenmark = 1030,
        DutchTheNetherlands = 1043,
        /// <summary>
        /// The neutral English code with no region, and the only English entry without a country;
        /// no United States entry is listed.
        /// </summary>
        English = 9,
        EnglishUnitedKingdom = 2057,
        EnglishCanada = 4105,
        EnglishAustralia = 3081,
        EnglishNewZealand = 5129,
        EnglishBelize = 10249,
        FinnishFinland = 1035,
        FrenchCanada = 3084,
        FrenchFrance = 1036,
        GermanGermany = 1031,
        GreekGreece = 1032,
        HindiIndia = 1081,
        ItalianItaly = 1040,
        JapaneseJapan = 1041,
        KoreanKorea = 1042,
        MalayMalaysia = 1086,
        MarathiIndia = 1102,
        NorwegianNorway = 2068,
        PolishPoland = 1045,
        PortugueseBrazil = 1046,
        PortuguesePortugal = 2070,
        PunjabiIndia = 1094,
        SpanishMexico = 2058,
        SpanishArgentina = 11274,
        SpanishSpain = 3082,
        RussianRussia = 1049,
        SwedishSweden = 1053,
        ThaiThailand = 1054,
        TurkishTurkey = 1055,
        UkrainianUkraine = 1058,
        UrduPakistan = 1056,
        VietnameseVietnam = 1066
    }
}
