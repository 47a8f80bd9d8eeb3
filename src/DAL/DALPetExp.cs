using LitJson;
using UnityEngine;

namespace DAL
{
    /// <summary>
    /// The pet's coins and experience (in PlayerPrefs); the level follows from the experience
    /// thresholds of json/petExp.
    /// </summary>
    public class DALPetExp
    {
        public int StartCoins;
        /// <summary>
        /// The experience each level starts at, level 1 first.
        /// </summary>
        public int[] LevelExp;

        const string KeyCoins = "PetExp_Coins";
        const string KeyExp = "PetExp_Exp";
        static DALPetExp s_data;

        static DALPetExp Data()
        {
            if (s_data == null)
            {
                s_data = JsonMapper.ToObject<DALPetExp>(Resources.Load<TextAsset>("json/petExp").text);
            }
            return s_data;
        }

        /// <summary>
        /// Gives a new pet its starting coins.
        /// </summary>
        public static void Load()
        {
            if (!PlayerPrefs.HasKey(KeyCoins))
            {
                PlayerPrefs.SetInt(KeyCoins, Data().StartCoins);
            }
        }

        public static int GetCoinCount()
        {
            return PlayerPrefs.GetInt(KeyCoins, Data().StartCoins);
        }

        public static void AddCoin(int count)
        {
            PlayerPrefs.SetInt(KeyCoins, GetCoinCount() + count);
        }

        public static void SubCoin(int count)
        {
            AddCoin(-count);
        }

        static int GetExp()
        {
            return PlayerPrefs.GetInt(KeyExp, 0);
        }

        public static int GetCurrentLevel()
        {
            int level = 0;
            foreach (int exp in Data().LevelExp)
            {
                if (GetExp() >= exp)
                {
                    level++;
                }
            }
            return level;
        }

        public static string GetString()
        {
            return "coins " + GetCoinCount() + "\nexp " + GetExp() + "\nlevel " + GetCurrentLevel();
        }
    }
}
