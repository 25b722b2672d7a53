namespace RennoRio
{
    using System.Linq;
    using MercatorApi;

    public partial class _Divers
    {
        /// <summary>The text for the language, the texts in the order French, English, German, Dutch (see Api.Iif_langue).</summary>
        public static string Iif_langue(ApiLangues langue, params string[] texts)
        {
            return Api.Iif_langue(langue, texts);
        }

        /// <summary>The resource text for the language, the text numbers in the same order as the texts.</summary>
        public static string Iif_langue(ApiLangues langue, int n1, int n2, params int[] more)
        {
            return Api.Iif_langue(langue, n1, n2, more);
        }

        /// <summary>The value for the language, the values in the same order as the texts.</summary>
        public static T Iif_langue<T>(ApiLangues langue, params T[] values)
        {
            if (values == null || values.Length == 0) return default(T);
            return values[int.Parse(Api.Iif_langue(langue, Enumerable.Range(0, values.Length).Select(i => i.ToString()).ToArray()))];
        }

        /// <summary>Same, the language given by its code (F, E, D, N ...).</summary>
        public static string Iif_langue(string langue, params string[] texts)
        {
            return Api.Iif_langue(Api.ApiLangueParse(langue), texts);
        }
    }
}
