// Stand-in for the I2 Localization plug-in: term texts read from Resources/I2Terms.txt (term=text lines).
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        // The term's text; an unknown term comes back as itself.
        public static string GetTermTranslation(string Term)
        {
            TextAsset terms = Resources.Load<TextAsset>("I2Terms");
            if (terms != null)
            {
                foreach (string line in terms.text.Split('\n'))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0 && line.Substring(0, eq).Trim() == Term)
                        return line.Substring(eq + 1).Trim();
                }
            }
            return Term;
        }
    }
}
