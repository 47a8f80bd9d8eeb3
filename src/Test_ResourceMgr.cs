/*
 * Provides an IMGUI test bench for swapping scene models and item prefabs. On the first Update
 * after ReStart is set, LoadAll gathers every ActivedItemPrefabLoader, sorts them by item type id
 * and starts any that have not loaded. OnGUI draws a scene switcher that shows one child of the
 * "/ScenesFbxHolder" object at a time, then a row for each loader with previous and next buttons
 * and an On/Off toggle. ChangeItem unloads every loader, reloads those of other types, and then
 * moves the chosen loader to the neighbouring item in its type's list.
 */
using DAL;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 测试场景资源的加载和替换
/// </summary>
public class Test_ResourceMgr : MonoBehaviour
{
    public int LoadedResourcesCount;
    public ActivedItemPrefabLoader[] Loaders;
    public GLIptController iptCtl;
    /// <summary>
    /// Setting this to true in the Inspector makes the next Update run LoadAll once.
    /// </summary>
    public bool ReStart = true;

    public bool ShowClothUI = true;
    public bool ShowSceneUI = true;

    public string currentSceneName = string.Empty;

    /// <summary>
    /// Holds the loaders under the scene model shown now, refreshed by ChangeScene.
    /// </summary>
    public ActivedItemPrefabLoader[] FurnitureLoaders = new ActivedItemPrefabLoader[] { };

    public void LoadAll()
    {
        Loaders = GameObject.FindObjectsOfType<ActivedItemPrefabLoader>();
        // An in-place bubble sort that puts loaders in ascending order by item type id, using
        // string CompareTo, so the GUI rows appear in that order.
        for (int i = 0; i < Loaders.Length; i++)
        {
            for (int j = Loaders.Length - 1; j > i; j--)
            {
                if (Loaders[j].GetItemTypeId().CompareTo(Loaders[j - 1].GetItemTypeId()) < 0)
                {
                    ActivedItemPrefabLoader temp = Loaders[j];
                    Loaders[j] = Loaders[j - 1];
                    Loaders[j - 1] = temp;
                }
            }
        }
        foreach (ActivedItemPrefabLoader loader in Loaders)
        {
            if (!loader.IsLoaded)
            {
                // Start is called directly only on loaders that report they are not loaded yet.
                loader.Start();
            }
        }
    }

    void Start()
    {
        DALPetExp.Load();
        DALEvent.TestData();
    }

    void Update()
    {
        LoadedResourcesCount = ResourceMgr.LoadedResourcesCount();
        if (ReStart)
        {
            ReStart = false;
            LoadAll();
        }
    }

    void OnGUI()
    {
        if (ShowSceneUI)
        {
            ChangeSceneUI();
        }
        if (ShowClothUI)
        {
            foreach (ActivedItemPrefabLoader loader in Loaders)
            {
                GUIChangeItem(loader);
            }
        }
    }

    void ChangeSceneUI()
    {
        // On the first draw, no child matches the empty name, so ChangeScene(0) wraps to the first
        // child. If it throws, for example because "/ScenesFbxHolder" is missing, the name becomes
        // "notFound" and this setup is not tried again.
        if (currentSceneName == string.Empty)
        {
            try
            {
                ChangeScene(0);
            }
            catch
            {
                currentSceneName = "notFound";
            }
        }
        GUILayout.BeginHorizontal();
        GUILayout.Label("场景资源测试：");
        if (GUILayout.Button("<"))
        {
            ChangeScene(-1);
        }
        GUILayout.Label(currentSceneName);
        if (GUILayout.Button(">"))
        {
            ChangeScene(1);
        }
        GUILayout.EndHorizontal();

        foreach (ActivedItemPrefabLoader loader in FurnitureLoaders)
        {
            GUIChangeItem(loader);
        }
    }

    private void ChangeScene(int dir)
    {
        Transform t = GameObject.Find("/ScenesFbxHolder").transform;
        int n = t.childCount;
        int idx = 0;
        foreach (Transform child in t)
        {
            if (child.name == currentSceneName)
            {
                child.gameObject.SetActive(false);
                break;
            }
            idx++;
        }

        // The index wraps in both directions; with 3 children, going back from index 0 gives (0 -
        // 1 + 3) % 3 = 2.
        idx = (idx + dir + n) % n;
        Transform nextChild = t.GetChild(idx);
        currentSceneName = nextChild.name;
        // The previous scene was hidden in the search loop above, so only the new child is active.
        nextChild.gameObject.SetActive(true);
        FurnitureLoaders = nextChild.GetComponentsInChildren<ActivedItemPrefabLoader>();
    }

    void GUIChangeItem(ActivedItemPrefabLoader loader)
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label(loader.GetItemTypeId());
        if (GUILayout.Button("<"))
        {
            ChangeItem(loader, -1);
        }
        // Shows the loaded item id, followed by its resource id and ItemAboutSID when an item is
        // loaded.
        GUILayout.Label(loader.LoadedItemId + (loader.LoadedItem == null ? string.Empty : ((" " + loader.LoadedItem.GetResourceId()) + (" " + loader.LoadedItem.ItemAboutSID))));
        if (GUILayout.Button(">"))
        {
            ChangeItem(loader, 1);
        }
        if (loader.LoadedItem != null && loader.LoadedItem.IsActive())
        {
            if (GUILayout.Button("Off"))
            {
                // After the item is deactivated, every loader of another type reloads its active
                // item first, and then this loader does.
                DALPetItem.GetObjById(loader.LoadedItemId).UnActive();
                foreach (ActivedItemPrefabLoader orth in Loaders)
                {
                    if (loader.GetItemTypeId() != orth.GetItemTypeId())
                    {
                        orth.LoadActived();
                    }
                }
                loader.LoadActived();
            }
        }
        else
        {
            if (GUILayout.Button("On"))
            {
                // Switching on only changes the item's active state; the loaders are not reloaded
                // here.
                DALPetItem.GetObjById(loader.LoadedItemId).Active();
            }
        }
        GUILayout.EndHorizontal();
    }

    public void ChangeItem(ActivedItemPrefabLoader loader, int dir = 1)
    {
        DALItemType t = DALItemType.GetObjById(loader.GetItemTypeId());
        if (t == null)
        {
            return;
        }
        List<DALPetItem> petItemList = t.GetItemList();
        if (petItemList.Count == 0)
        {
            return;
        }
        int index = 0;
        // If the loaded item is not in the list, index ends at Count before FindNextIndex is asked
        // for the neighbouring entry.
        for (index = 0; index < petItemList.Count; index++)
        {
            if (petItemList[index].ItemId == loader.LoadedItemId)
            {
                break;
            }
        }

        // Choosing a top or pants item first activates the first item of the "T_dress" type.
        if (loader.ItemTypeId == "T_top" || loader.ItemTypeId == "T_pants")
        {
            DALItemType.GetObjById("T_dress").GetItemList()[0].Active();
        }

        // Every loader is unloaded and those of other types are loaded again before the chosen
        // loader loads its new item, so that loader alone ends up on a different item.
        foreach (ActivedItemPrefabLoader loader1 in Loaders)
        {
            loader1.Unload();
        }

        foreach (ActivedItemPrefabLoader orth in Loaders)
        {
            if (loader.GetItemTypeId() != orth.GetItemTypeId())
            {
                orth.Load();
            }
        }

        int anotherIndex = DALPetItem.FindNextIndex(petItemList, index, dir, false);
        loader.LoadByItem(petItemList[anotherIndex]);
    }
}
