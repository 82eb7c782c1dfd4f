/*
 * Shows or hides the hot-games panel, and on its first opening builds one HotItemController per
 * General.listApp entry. If the list is empty then, no items are built on later openings either.
 */
using UnityEngine;

public class HotGamesController : MonoBehaviour
{
    public HotItemController prefabHotItem;
    public Transform contentHotGames;
    public GameObject panel_hg;
    bool isCreate = false;

    private void Start()
    {
        isCreate = false;
    }

    void CreateHotGames()
    {
        isCreate = true;
        for (int i = 0; i < General.listApp.Count; i++)
        {
            var item = Instantiate(prefabHotItem, contentHotGames);
            item.SetInfo(i);
            item.GetComponent<RectTransform>().SetAsLastSibling();
        }
    }

    public void HotGamesSetActive(bool active)
    {
        panel_hg.SetActive(active);
        if(active && !isCreate)
        {
            CreateHotGames();
        }
    }
}
