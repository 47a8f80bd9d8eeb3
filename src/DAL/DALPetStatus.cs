using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace DAL
{
    /// <summary>
    /// A pet status from json/petStatus (S_Health, S_hunger, S_sleep, S_happy): a value 0..100 kept
    /// in PlayerPrefs, starting at StartValue and decaying by DecayPerMinute.
    /// </summary>
    public class DALPetStatus
    {
        public string StatusId;
        public double StartValue;
        public double DecayPerMinute;
        /// <summary>
        /// The value from which the status counts as almost full.
        /// </summary>
        public double AlmostFullValue;

        static List<DALPetStatus> s_list;

        static List<DALPetStatus> AllList()
        {
            if (s_list == null)
            {
                s_list = JsonMapper.ToObject<List<DALPetStatus>>(Resources.Load<TextAsset>("json/petStatus").text);
            }
            return s_list;
        }

        /// <summary>
        /// The status of that id, or null when unknown.
        /// </summary>
        public static DALPetStatus GetStatusObj(string statusId)
        {
            return AllList().Find(s => s.StatusId == statusId);
        }

        public static DALPetStatus GetStatusObj_Sleep()
        {
            return GetStatusObj("S_sleep");
        }

        public static DALPetStatus GetStatusObj_Happy()
        {
            return GetStatusObj("S_happy");
        }

        /// <summary>
        /// Decays the statuses by their rate times minutes: every status, or with onlyThis just the
        /// status statusId.
        /// </summary>
        public static void UpdateStatusByMinutes(float minutes, bool onlyThis, string statusId)
        {
            foreach (DALPetStatus s in AllList())
            {
                if (!onlyThis || s.StatusId == statusId)
                {
                    s.AddValue(-(float)(s.DecayPerMinute * minutes));
                }
            }
        }

        /// <summary>
        /// Adds each value to the status it names; unknown ids are skipped.
        /// </summary>
        public static void UpdateStatusByEffectDict(Dictionary<string, double> effectDict)
        {
            foreach (KeyValuePair<string, double> pair in effectDict)
            {
                DALPetStatus s = GetStatusObj(pair.Key);
                if (s != null)
                {
                    s.AddValue((float)pair.Value);
                }
            }
        }

        public static string GetString()
        {
            string result = string.Empty;
            foreach (DALPetStatus s in AllList())
            {
                result += s.StatusId + " " + s.GetValue() + " (-" + s.DecayPerMinute + "/min)\n";
            }
            return result.TrimEnd('\n');
        }

        public float GetValue()
        {
            return PlayerPrefs.GetFloat("PetStatus_" + StatusId, (float)StartValue);
        }

        /// <summary>
        /// Adds to the value, kept within 0..100.
        /// </summary>
        public void AddValue(float value)
        {
            PlayerPrefs.SetFloat("PetStatus_" + StatusId, Mathf.Clamp(GetValue() + value, 0f, 100f));
        }

        public bool IsAlmostFull()
        {
            return GetValue() >= AlmostFullValue;
        }
    }
}
