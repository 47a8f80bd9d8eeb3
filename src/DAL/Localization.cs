/*
 * Returns a bracketed debug string that echoes the key instead of translated text.
 */
using LitJson;
using UnityEngine;

namespace DAL
{
    public class Localization
    {

        public static string Get(string sid)
        {
            return "Localization.Get [" + sid + "]";
        }
    }
}
