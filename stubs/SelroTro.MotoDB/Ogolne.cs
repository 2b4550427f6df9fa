// Stand-in for the maker's database layer (see README.md): the conversions that the service calls.
using System;
using System.Globalization;
using System.Linq;

namespace SelroTro.Ogolne
{
    public static class Rozszerzenia
    {
        static string Tekst(object wartosc)
        {
            return Convert.ToString(wartosc, CultureInfo.InvariantCulture).Trim();
        }

        public static decimal ToDecimal(this object wartosc)
        {
            string s = Tekst(wartosc);
            return s == "" ? 0 : decimal.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public static int ToInt(this object wartosc)
        {
            string s = Tekst(wartosc);
            return s == "" ? 0 : int.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public static DateTime ToDateTime(this object wartosc)
        {
            string s = Tekst(wartosc);
            return s == "" ? DateTime.MinValue : DateTime.Parse(s, CultureInfo.InvariantCulture);
        }

        public static bool ContainsAny(this string tekst, string czesci)
        {
            return czesci.Split('|').Any(tekst.Contains);
        }
    }
}
