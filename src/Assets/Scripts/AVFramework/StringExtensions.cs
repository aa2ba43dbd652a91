using System.Globalization;

namespace AVExtensions
{
    public static class StringExtensions
    {
        // Reads a number written with a point or a comma for its decimals; an empty text is 0.
        public static float FloatForeignCharacterParse(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0f;
            }
            return float.Parse(text.Replace(',', '.'), CultureInfo.InvariantCulture);
        }
    }
}
