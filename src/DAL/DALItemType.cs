using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace DAL
{
    /// <summary>
    /// An item type from json/itemType: clothes (T_top, T_pants, T_dress) and food pages (F_*).
    /// </summary>
    public class DALItemType
    {
        public string ItemTypeId;
        public int UnlockLevel;

        static List<DALItemType> s_list;

        public static DALItemType GetObjById(string id)
        {
            if (s_list == null)
            {
                s_list = JsonMapper.ToObject<List<DALItemType>>(Resources.Load<TextAsset>("json/itemType").text);
            }
            return s_list.Find(t => t.ItemTypeId == id);
        }

        /// <summary>
        /// The items of this type, in table order.
        /// </summary>
        public List<DALPetItem> GetItemList()
        {
            return DALPetItem.AllList().FindAll(i => i.ItemTypeId == ItemTypeId);
        }
    }
}
