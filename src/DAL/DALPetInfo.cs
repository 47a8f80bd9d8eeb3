using UnityEngine;

namespace DAL
{
    /// <summary>
    /// The pet's saved scene, shop page and state flags, all kept in PlayerPrefs.
    /// </summary>
    public class DALPetInfo
    {
        const string KeyScene = "PetInfo_Scene";
        const string KeyPage = "PetInfo_CurrentPage";
        const string KeySleeping = "PetInfo_Sleeping";
        const string KeyMoving = "PetInfo_Moving";
        const string KeySitSofa = "PetInfo_SitSofa";
        const string KeyToOtherScene = "PetInfo_ToOtherScene";
        const string KeyCanListen = "PetInfo_CanListen";

        static bool GetFlag(string key)
        {
            return PlayerPrefs.GetInt(key, 0) == 1;
        }

        static void SetFlag(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static void SetCurrentSence(string sceneName)
        {
            PlayerPrefs.SetString(KeyScene, sceneName);
        }

        /// <summary>
        /// The saved scene, empty when none is saved.
        /// </summary>
        public static string GetCurrentSence()
        {
            return PlayerPrefs.GetString(KeyScene, string.Empty);
        }

        /// <summary>
        /// The name of the food shop page to show.
        /// </summary>
        public static string CurrentPage
        {
            get { return PlayerPrefs.GetString(KeyPage, string.Empty); }
            set { PlayerPrefs.SetString(KeyPage, value); }
        }

        /// <summary>
        /// True when the mic listens (talk mode), false when the pet is touched.
        /// </summary>
        public static bool CanListen
        {
            get { return GetFlag(KeyCanListen); }
            set { SetFlag(KeyCanListen, value); }
        }

        public static bool IsSleeping()
        {
            return GetFlag(KeySleeping);
        }

        public static void SetMoving(bool value)
        {
            SetFlag(KeyMoving, value);
        }

        public static bool IsMoving()
        {
            return GetFlag(KeyMoving);
        }

        public static void SetSitSoFa(bool value)
        {
            SetFlag(KeySitSofa, value);
        }

        public static bool IsSitSoFa()
        {
            return GetFlag(KeySitSofa);
        }

        public static void SetIsToOtherScene(bool value)
        {
            SetFlag(KeyToOtherScene, value);
        }

        public static bool IsToOtherScene()
        {
            return GetFlag(KeyToOtherScene);
        }

        public static string GetString()
        {
            return "scene " + GetCurrentSence() + "\npage " + CurrentPage + "\nsleeping " + IsSleeping() + "\nmoving " + IsMoving()
                + "\nsitSofa " + IsSitSoFa() + "\ntoOtherScene " + IsToOtherScene() + "\ncanListen " + CanListen;
        }
    }
}
