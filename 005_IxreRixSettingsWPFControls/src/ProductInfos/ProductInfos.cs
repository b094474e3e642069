/*
 * Holds compile-time string constants for assembly naming and versions, two braced GUID strings, a
 * list of hardware id patterns and a theme entry. Being const, each value is copied into every use
 * at compile time, so a change takes effect only where the using code is rebuilt.
 */
namespace ProductInfos
{
    internal static class ProductAssemblyInfos
    {
        public const string g_sAssemblyProduct = "ObnenexVR";
        public const string g_sAssemblyDisplayProductName = "Obnenex VR";
        public const string g_sAssemblyCompany = "Obnenex";
        public const string g_sAssemblyWebSite = ""; 
        public const string g_sAssemblyVersionMajor = "1";
        public const string g_sAssemblyVersionMinor = "0";
        public const string g_sAssemblyVersionPatch = "19";
        /// <summary>
        /// Joins the three parts with dots, so "1", "0" and "19" give "1.0.19". The short version
        /// is built the same way and equals it.
        /// </summary>
        public const string g_sAssemblyVersion = g_sAssemblyVersionMajor + "." + g_sAssemblyVersionMinor + "." + g_sAssemblyVersionPatch;
        public const string g_sAssemblyShortVersion = g_sAssemblyVersionMajor + "." + g_sAssemblyVersionMinor + "." + g_sAssemblyVersionPatch;
        public const string g_sAssemblyTrademark = "";
        /// <summary>
        /// C# \x escapes take one to four hex digits, so keeping the escape at the end of its own
        /// literal stops following hex-like characters from being read into it.
        /// </summary>
        public const string g_sAssemblyCopyright = "Copyright Obnenex" + "\xA9" + " 2016"; // Copyright symbol hexadecimal value is 00A9
        /// <summary>
        /// Appends a fourth dotted part, giving "1.0.19.43486".
        /// </summary>
        public const string g_sAssemblyFileVersion = g_sAssemblyVersion + ".43486";
        /// <summary>
        /// Joins company and product with a dot, giving Obnenex.ObnenexVR.
        /// </summary>
        public const string g_sAssemblyAppUserModelID = g_sAssemblyCompany + "." + g_sAssemblyProduct;

        public const string g_sAWSSequenceID = "<SEQUENCE_ID>";
        public const string g_sAWSProgKey = "<PROG_KEY>";
    }

    internal static class APO
    {
        /// <summary>
        /// The two GUID strings differ only in the last digit of their first group, and both
        /// include the braces.
        /// </summary>
        public const string g_sAPO_LFX = "{C10F9441-C4E5-4F58-B02E-73893A873C8F}";
        public const string g_sAPO_GFX = "{C10F9442-C4E5-4F58-B02E-73893A873C8F}";
    }

    internal static class Device
    {
        /// <summary>
        /// Entries are separated by '|'. Prefixes appear in both upper and lower case, and one
        /// entry uses a VID_&amp;PID_ form, so a case-sensitive match would treat the two spellings
        /// as different.
        /// </summary>
        public const string g_sHWIDList = "SUBSYS_146211DC|SUBSYS_1462B906|SUBSYS_1462B907|SUBSYS_1462B908|SUBSYS_1462B909|SUBSYS_1462DA66|SUBSYS_1462B912|SUBSYS_14621123|SUBSYS_10438602|SUBSYS_1462DA12|SUBSYS_10438601|SUBSYS_1043859D|SUBSYS_1462D917|SUBSYS_1462D883|VID_1462&PID_D966|SUBSYS_1462D968|SUBSYS_1462D976|SUBSYS_1462D977|SUBSYS_1462D978|SUBSYS_1462D992|SUBSYS_1462DA11|SUBSYS_1462DA12|SUBSYS_1462DA16|SUBSYS_1462DA20|SUBSYS_1462DA21|SUBSYS_1462DA57|SUBSYS_1462DA58|SUBSYS_1462DA59|SUBSYS_1462DA62|SUBSYS_1462DA63|SUBSYS_1462DA64|SUBSYS_1462DA66|SUBSYS_1462DA78|SUBSYS_1462DA31|SUBSYS_1462DA35|SUBSYS_1462DA32|SUBSYS_1462DB00|SUBSYS_1462DA33|SUBSYS_1462DA34|subsys_146211F7|subsys_146211F9|subsys_146211FB|subsys_14621201|subsys_14621202|subsys_14621205|subsys_1462DA40|subsys_1462DB08|subsys_146211C7|subsys_146211D5|subsys_146211D7|subsys_146211DD|subsys_146211DE|subsys_146211E5|subsys_1462B090|subsys_1462CA90|subsys_1462CA95|subsys_1462CB05|subsys_1462DB36|subsys_1462FA70|subsys_1462FA82|subsys_1462CA91|subsys_1462CA92|subsys_1462CB06|subsys_146211C8|subsys_146211E7|subsys_14621207|subsys_1462B916|subsys_1462B917|subsys_1462CB09|subsys_146211D6|subsys_1462CA98|subsys_1462CB43|subsys_1462CB45|subsys_1462CB46|subsys_1462CB58|subsys_1462CB61|subsys_1462EB44|subsys_1462EB54|subsys_1462B918|subsys_1462B919|subsys_1462B920|subsys_1462CB54|subsys_1462DA74|subsys_1462CB10|subsys_1462CB12|subsys_1462CB15|subsys_1462CB16|subsys_1462CB17|subsys_1462CB19|subsys_1462CB21|subsys_1462CB22|subsys_1462CB23|subsys_1462CB24|subsys_1462CB28|subsys_1462CB31|subsys_1462CB50|subsys_1462CB53|subsys_1462CB77|subsys_1462CB78|subsys_1462CB79|subsys_1462CB85|subsys_1462CB86|subsys_1462CB87|subsys_1462CB89|subsys_1462CB90|subsys_1462CB91";
    }

    internal static class SonicRadarInfos
    {
        /// <summary>
        /// Set to null rather than text, so any reader must handle a null theme.
        /// </summary>
        public const string g_sSonicRadarTheme = null;
    }
}
