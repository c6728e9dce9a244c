/*
 * Plays the level 4 comic as one coroutine: page 0, then four frames at set offsets with six
 * bubbles, each step started and awaited before the next. After a 3 s page wait it calls Finish.
 */
using System.Collections;
using UnityEngine;

public class Level04Comix : Comix
{
    protected override void StartLevelComix()
    {
        StartCoroutine(StartLevel04Comix());
    }

    private IEnumerator StartLevel04Comix()
    {
        yield return StartCoroutine(ShowPage(0));
        yield return StartCoroutine(ShowFrame(0, new Vector2(-2000f, 775f)));
        yield return StartCoroutine(ShowBubble("level04Comix0", 0, true));
        yield return StartCoroutine(ShowBubble("level04Comix1", 1, true));
        yield return StartCoroutine(ShowFrame(1, new Vector2(2263f, 775f)));
        yield return StartCoroutine(ShowBubble("level04Comix2", 2, true));
        yield return StartCoroutine(ShowBubble("level04Comix3", 3, true));
        yield return StartCoroutine(ShowFrame(2, new Vector2(-1031f, -1882f)));
        yield return StartCoroutine(ShowBubble("level04Comix4", 4, true));
        // Frame 3 reuses frame 0's offset.
        yield return StartCoroutine(ShowFrame(3, new Vector2(-2000f, 775f)));
        yield return StartCoroutine(ShowBubble("level04Comix5", 5, true));
        yield return StartCoroutine(WaitForPage(3f));
        Finish();
    }
}
