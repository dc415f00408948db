/*
 * Pressing Space switches the language to English, hides the main menu and starts a coroutine. The
 * coroutine streams random letter objects from the left side of bounds toward its right edge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LettersTransitions : MonoBehaviour
{
    [SerializeField] GameObject mainmenu;
    [SerializeField] GameObject letterPrefab;
    [SerializeField] AnimationCurve spawnCurve;
    [SerializeField] Bounds bounds;

    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireCube(transform.position, bounds.extents * 2);
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            Translation.language = Language.English;
            mainmenu.SetActive(false);
            StartCoroutine(SpawnLetter());
        }
    }

    IEnumerator SpawnLetter()
    {
        float t = 0;
        while(t < 1)
        {
            // The curve maps progress t to a rounded count of letters spawned in this step. t
            // grows by 0.01 per step, and each step waits at least 0.01 s.
            int nextLetters = Mathf.RoundToInt(spawnCurve.Evaluate(t));

            for (int i = 0; i < nextLetters; i++)
            {
                // Subtracting a range from -4.5 to 0 puts x between bounds.min.x and 4.5 units to
                // its right.
                Vector3 pos = new Vector3(bounds.min.x - Random.Range(-4.5f, 0f), Random.Range(bounds.min.y, bounds.max.y));
                GameObject letterGo = Instantiate(letterPrefab, pos, Quaternion.identity, transform);

                LetterScripts letterScript = letterGo.GetComponent<LetterScripts>();
                // Random.Range with ints excludes the upper bound, so the values run from 0 to 24
                // and from 1 to 9.
                LetterData ld = new LetterData(Random.Range(0, 25), Random.Range(1, 10));
                letterScript.Setup(ld);

                letterGo.transform.DOLocalMoveX(bounds.max.x, Random.Range(0.2f, 0.3f));
            }

            yield return new WaitForSeconds(0.01f);
            t += 0.01f;
        }

    }

}
