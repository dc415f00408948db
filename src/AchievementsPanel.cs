using System.Collections.Generic;
using UnityEngine;

public class AchievementsPanel : MonoBehaviour
{
    GameManager gm => GameManager.instance;

    [SerializeField] private GameObject prefab;
    [SerializeField] private CustomLayout content1, content2;
    [SerializeField] private ScrollContent scroller;

    private Pool<AchievementsItem> pool;
    private Vector3 scrollerOffset = new Vector3(-5, 1.5f, 0);

    private void Awake()
    {
        // Fifty items are pooled up front under the first column.
        pool = new Pool<AchievementsItem>(prefab, 50, content1.transform, true);
    }
    private void OnEnable()
    {
        // The pool is cleared and reused on every open, so items are rebuilt with current values.
        pool.Clear();

        List<AchievementsSO> achievements =  gm.achievementsManager.GetAchivements();

        GameObject start = null;
        GameObject end = null;

        for(int i=0; i< achievements.Count; i++)
        {
            // The first half goes to column one; e.g. with 7 entries, indices 0–3 go there since
            // each is below 3.5.
            Transform parent = i < achievements.Count * 0.5f ? content1.transform : content2.transform;

            AchievementsItem item = pool.GetFree();
            item.transform.SetParent(parent);
            item.Setup(achievements[i]);
            item.gameObject.SetActive(true);

            end = item.gameObject;


            if(i == 0)start = item.gameObject;
        }
        
        // Start and end need at least one achievement; the scroller's own markers sit at the
        // offsets from the first and last items and follow them, which stay in their slots.
        scroller.start.SetParent(start.transform);
        scroller.start.position = start.transform.position + scrollerOffset;
        scroller.end.SetParent(end.transform);
        scroller.end.position = end.transform.position - scrollerOffset;
    
    }
}
