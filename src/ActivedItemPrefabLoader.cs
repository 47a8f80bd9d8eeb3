using UnityEngine;
using DAL;

/// <summary>
/// Shows the active item of its item type as a child instance of the item's prefab.
/// </summary>
public class ActivedItemPrefabLoader : MonoBehaviour
{
    public string ItemTypeId;
    /// <summary>
    /// The last item loaded; kept after Unload so it can be switched on again.
    /// </summary>
    public string LoadedItemId;
    public DALPetItem LoadedItem;
    GameObject m_LoadedObj;

    public bool IsLoaded
    {
        get { return LoadedItem != null; }
    }

    public void Start()
    {
        LoadActived();
    }

    public string GetItemTypeId()
    {
        return ItemTypeId;
    }

    /// <summary>
    /// Loads the active item of the type; nothing when none is active.
    /// </summary>
    public void Load()
    {
        DALItemType itemType = DALItemType.GetObjById(ItemTypeId);
        DALPetItem item = itemType == null ? null : GLAniController.GetActivedItemByItemType(itemType);
        if (item != null)
        {
            LoadByItem(item);
        }
    }

    /// <summary>
    /// Shows what is active now: unloads, then loads the active item.
    /// </summary>
    public void LoadActived()
    {
        Unload();
        Load();
    }

    public void LoadByItem(DALPetItem item)
    {
        Unload();
        LoadedItem = item;
        LoadedItemId = item.ItemId;
        GameObject prefab = item.GetResourceObj();
        if (prefab != null)
        {
            m_LoadedObj = Instantiate(prefab, transform);
        }
    }

    public void Unload()
    {
        if (m_LoadedObj != null)
        {
            Destroy(m_LoadedObj);
        }
        m_LoadedObj = null;
        LoadedItem = null;
    }
}
