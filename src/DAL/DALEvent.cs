using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace DAL
{
    /// <summary>
    /// An event from json/event: what happens to the statuses when an item is used.
    /// </summary>
    public class DALEvent
    {
        public string EventId;
        public string ItemId;
        public Dictionary<string, double> StatusEffectDict;

        static List<DALEvent> s_list;

        static List<DALEvent> AllList()
        {
            if (s_list == null)
            {
                s_list = JsonMapper.ToObject<List<DALEvent>>(Resources.Load<TextAsset>("json/event").text);
            }
            return s_list;
        }

        /// <summary>
        /// The eat event of the item, or null when it has none.
        /// </summary>
        public static DALEvent E_EatItem(string itemId)
        {
            return AllList().Find(e => e.EventId == "E_EatItem" && e.ItemId == itemId);
        }

        /// <summary>
        /// Loads the event table and logs each event.
        /// </summary>
        public static void TestData()
        {
            Debug.Log("DALEvent.TestData: " + AllList().Count + " events");
            foreach (DALEvent e in AllList())
            {
                Debug.Log(e.EventId + " " + e.ItemId + " " + JsonMapper.ToJson(e.StatusEffectDict));
            }
        }
    }
}
