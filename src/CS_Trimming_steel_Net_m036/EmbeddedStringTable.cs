using System.Globalization;

namespace CS_Trimming_steel_Net_m036
{
    /// <summary>
    /// Stands in for the plug-in's hidden string table, whose strings stay hidden: each string reads
    /// as its own number.
    /// </summary>
    internal static class EmbeddedStringTable
    {
        public static string GetString(int index) => index.ToString(CultureInfo.InvariantCulture);
    }
}
