using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace DAL
{
    /// <summary>
    /// An item from json/petItem (clothes and food). The owned count and the active item of each
    /// type live in PlayerPrefs.
    /// </summary>
    public class DALPetItem
    {
        public string ItemId;
        public string ItemTypeId;
        public string ResourceId;
        public string ItemAboutSID;
        public int UnlockCoins;

        static List<DALPetItem> s_list;

        public static List<DALPetItem> AllList()
        {
            if (s_list == null)
            {
                s_list = JsonMapper.ToObject<List<DALPetItem>>(Resources.Load<TextAsset>("json/petItem").text);
            }
            return s_list;
        }

        public static DALPetItem GetObjById(string id)
        {
            return AllList().Find(i => i.ItemId == id);
        }

        /// <summary>
        /// The index after (dir 1) or before (dir -1) index, wrapping; an index outside the list
        /// wraps too. With onlyOwned, items not owned are skipped; -1 when no item qualifies.
        /// </summary>
        public static int FindNextIndex(List<DALPetItem> list, int index, int dir, bool onlyOwned)
        {
            int n = list.Count;
            int next = index;
            for (int k = 0; k < n; k++)
            {
                next = ((next + dir) % n + n) % n;
                if (!onlyOwned || list[next].Count() > 0)
                {
                    return next;
                }
            }
            return -1;
        }

        public string GetResourceId()
        {
            return ResourceId;
        }

        public GameObject GetResourceObj()
        {
            return ResourceMgr.GetPrefabById(ResourceId);
        }

        int Count()
        {
            return PlayerPrefs.GetInt("PetItem_Count_" + ItemId, 0);
        }

        void SetCount(int count)
        {
            PlayerPrefs.SetInt("PetItem_Count_" + ItemId, count);
        }

        string ActiveKey()
        {
            return "PetItem_Active_" + ItemTypeId;
        }

        public string Buy()
        {
            SetCount(Count() + 1);
            return "bought " + ItemId + ", owned " + Count();
        }

        /// <summary>
        /// Uses one owned item and applies its eat event to the statuses.
        /// </summary>
        public string Eat()
        {
            DALEvent e = DALEvent.E_EatItem(ItemId);
            if (e == null)
            {
                return ItemId + " can't be eaten";
            }
            if (Count() <= 0)
            {
                return "no " + ItemId + " owned, nothing eaten";
            }
            SetCount(Count() - 1);
            DALPetStatus.UpdateStatusByEffectDict(e.StatusEffectDict);
            return "ate " + ItemId + ", owned " + Count() + ", effects " + JsonMapper.ToJson(e.StatusEffectDict);
        }

        /// <summary>
        /// Makes this the one active item of its type.
        /// </summary>
        public string Active()
        {
            PlayerPrefs.SetString(ActiveKey(), ItemId);
            return "activated " + ItemId + " as " + ItemTypeId;
        }

        public void UnActive()
        {
            if (IsActive())
            {
                PlayerPrefs.DeleteKey(ActiveKey());
            }
        }

        public bool IsActive()
        {
            return PlayerPrefs.GetString(ActiveKey(), string.Empty) == ItemId;
        }

        public override string ToString()
        {
            return ItemId + " type=" + ItemTypeId + " res=" + ResourceId + " about=" + ItemAboutSID + " coins=" + UnlockCoins
                + " owned=" + Count() + " active=" + IsActive();
        }
    }
}
