/*
 * Pressing Space switches Translation to French, hides the main menu and starts a coroutine that
 * spawns bonus cards one at a time. The coroutine makes two passes over the bonus database. Each
 * card goes at a random point inside the bounds, scaled toward the centre early on, and is retried
 * until it is far enough from earlier cards. The delay between cards shrinks after each spawn.
 * posList and waitTime are fields, so they keep their values across runs.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BonusTrailer : MonoBehaviour
{
    [SerializeField] float waitTime = 0.75f;
    [SerializeField] float timeMult = 0.95f;
    [SerializeField] GameObject mainmenu;
    [SerializeField] GameObject bonusPrefab;
    [SerializeField] BonusDB bonusDB;
    [SerializeField] Bounds bounds;
    List<Vector3> posList = new List<Vector3>();
    [SerializeField] float minDist = 1;

    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireCube(transform.position, bounds.extents * 2);
    }

    void Update()
    {
        if( Input.GetKeyDown(KeyCode.Space))
        {
            Translation.language = Language.French;
            mainmenu.SetActive(false);
            StartCoroutine(SpawnBonuses());
        }
    }

    IEnumerator SpawnBonuses()
    {
        for (int i = 0; i < bonusDB.numberOfBonuses * 2; i++)
        {
            // The ratio rises from 0 to 1 over the whole run and is clamped to at least 0.3. For
            // example, with 10 bonuses there are 20 cards: card 0 gets 0.3 and card 19 gets 1, so
            // the first cards cluster near the origin.
            float reductionRatio = (float)i / (bonusDB.numberOfBonuses * 2 - 1);
            reductionRatio = Mathf.Max(0.3f, reductionRatio);
            // Z starts at 5 and drops 0.2 per card, so card 10 sits at z = 3.
            float z = i * -0.2f + 5;
            float x = Random.Range(bounds.min.x, bounds.max.x) * reductionRatio;
            float y = Random.Range(bounds.min.y, bounds.max.y) * reductionRatio;

            var retries = 0;
            Vector3 pos = new Vector3();
            pos.x = x;
            pos.y = y;
            // Stops after 50 retries, and the last random point is then used even if it is still
            // too close.
            while (IsTooClose(pos) && retries < 50)
            {
                x = Random.Range(bounds.min.x, bounds.max.x) * reductionRatio;
                y = Random.Range(bounds.min.y, bounds.max.y) * reductionRatio;
                pos.x = x;
                pos.y = y;
                retries++;
            }

            pos.z = z;
            posList.Add(pos);
            Quaternion rotation = Quaternion.Euler(0, 0, Random.Range(-15f, 15f));
            var card = Instantiate(bonusPrefab, transform);
            card.transform.SetPositionAndRotation(pos, rotation);
            card.transform.localScale = Vector3.one * 1.3f;
            card.transform.DOScale(Vector3.one, 0.2f);
            card.GetComponent<BonusItem>().Setup(bonusDB.GetBonusFromIndex(i % bonusDB.numberOfBonuses));
            card.SetActive(true);

            yield return new WaitForSeconds(waitTime);
            // The delay falls geometrically: 0.75, then 0.7125, then about 0.677 with the default
            // 0.95 multiplier.
            waitTime *= timeMult;
        }
    }

    bool IsTooClose(Vector3 v)
    {
        for (int i = 0; i < posList.Count; i++)
        {
            // Compares the squared XY distance with minDist itself, not with minDist squared, and
            // ignores Z.
            if( (v.x - posList[i].x) * (v.x - posList[i].x) + (v.y - posList[i].y) * (v.y - posList[i].y) <= minDist)
            {
                return true;
            }
        }

        return false;
    }
}
