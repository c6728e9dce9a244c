/*
 * Plays the opening comic as one chain of nested coroutines. For pages 0 to 8 it shows the page
 * animated, then that page's frame, then the bubble keyed InitialComix0 to InitialComix8. Each
 * step is yielded, so it finishes before the next one starts. After the last bubble comes one more
 * three-second page wait, and then Finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InitialComix : Comix
{
    /// <summary>
    /// Only launches the sequence, so the override returns at once and the comic runs over the
    /// following frames.
    /// </summary>
    protected override void StartLevelComix()
    {
        StartCoroutine(StartInitialComix());
    }
    IEnumerator StartInitialComix()
    {
        yield return StartCoroutine(ShowPage(0, animated: true));
        yield return StartCoroutine(ShowFrame(0, Vector3.zero, true));
        // The last argument is 10 here, 15 on page 1 and 20 from page 2 on; the other bubble
        // arguments stay the same for every page.
        yield return StartCoroutine(ShowBubble("InitialComix0", 0, false, 0, 10));

        yield return StartCoroutine(ShowPage(1, animated: true));
        yield return StartCoroutine(ShowFrame(1, Vector3.zero, true));
        yield return StartCoroutine(ShowBubble("InitialComix1", 1, false, 0, 15));

        yield return StartCoroutine(ShowPage(2, animated: true));
        yield return StartCoroutine(ShowFrame(2, Vector3.zero, true));
        yield return StartCoroutine(ShowBubble("InitialComix2", 2, false, 0, 20));

        yield return StartCoroutine(ShowPage(3, animated: true));
        yield return StartCoroutine(ShowFrame(3, Vector3.zero, true));
        yield return StartCoroutine(ShowBubble("InitialComix3", 3, false, 0, 20));
        
        yield return StartCoroutine(ShowPage(4, animated: true));
        yield return StartCoroutine(ShowFrame(4, Vector3.zero, true));
        yield return StartCoroutine(ShowBubble("InitialComix4", 4, false, 0, 20));

        yield return StartCoroutine(ShowPage(5, animated: true));
        yield return StartCoroutine(ShowFrame(5, Vector3.zero, true));
        yield return StartCoroutine(ShowBubble("InitialComix5", 5, false, 0, 20));

        yield return StartCoroutine(ShowPage(6, animated: true));
        yield return StartCoroutine(ShowFrame(6, Vector3.zero, true));
        yield return StartCoroutine(ShowBubble("InitialComix6", 6, false, 0, 20));

        yield return StartCoroutine(ShowPage(7, animated: true));
        yield return StartCoroutine(ShowFrame(7, Vector3.zero, true));
        yield return StartCoroutine(ShowBubble("InitialComix7", 7, false, 0, 20));

        yield return StartCoroutine(ShowPage(8, animated: true));
        yield return StartCoroutine(ShowFrame(8, Vector3.zero, true));
        yield return StartCoroutine(ShowBubble("InitialComix8", 8, false, 0, 20));

        // This final wait keeps page 8 on screen before the comic is closed.
        yield return StartCoroutine(WaitForPage(3f, "lastWait"));

        // Reached only after every page, frame and bubble has completed, because each step above
        // was yielded in turn.
        Finish();
    }
}
