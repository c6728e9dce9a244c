/*
 * Plays the level-one comic as one coroutine that shows three pages in turn, slides frames in and
 * pops speech bubbles on each page, and finally calls Finish. Every step is awaited with yield
 * return StartCoroutine, so each page, frame or bubble starts only after the previous one's
 * coroutine has completed.
 */
using UnityEngine;
using System.Collections;

public class Level01Comixx : Comix
{
	/// <summary>
	/// Starts the sequence and returns at once, and the comic then runs over later frames.
	/// </summary>
	protected override void StartLevelComix()
	{
		StartCoroutine(StartLevel01Comix());
	}

	IEnumerator StartLevel01Comix()
	{
		yield return StartCoroutine(ShowPage(0, 0.6f));

		yield return StartCoroutine(ShowFrame(0, new Vector2(-2000, 775), false, 0, 1, 0.6f));
		yield return StartCoroutine(ShowFrame(1, new Vector2(2263, 775), false, 0, 1, 0.6f));
		yield return StartCoroutine(ShowFrame(2, new Vector2(-1031, -1882), false, 0, 1, 0.6f));

		yield return StartCoroutine(ShowBubble("level01Comix0", 0, true, 0, 4, 0.6f));
		// Page 1 is shown only after the WaitForPage(3) coroutine has completed.
		yield return StartCoroutine(WaitForPage(3));

		yield return StartCoroutine(ShowPage(1, 0.6f));

		yield return StartCoroutine(ShowFrame(3, new Vector2(-2000, 775), false, 0, 1, 0.6f));

		yield return StartCoroutine(ShowBubble("level01Comix1", 1, true, 0, 4, 0.6f));
		yield return StartCoroutine(ShowBubble("level01Comix2", 2, true, 0, 4, 0.6f));

		// Frame 6 and bubble 9 come between frames 3 and 4, so the indices do not follow display
		// order.
		yield return StartCoroutine(ShowFrame(6, new Vector2(-1024, -1670), false, 0, 1, 0.6f));

		yield return StartCoroutine(ShowBubble("level01Comix9", 9, true, 0, 4, 0.6f));

		yield return StartCoroutine(ShowFrame(4, new Vector2(2263, 775), false, 0, 1, 0.6f));

		yield return StartCoroutine(ShowBubble("level01Comix3", 3, true, 0, 4, 0.6f));
		yield return StartCoroutine(ShowBubble("level01Comix4", 4, true, 0, 4, 0.6f));

		yield return StartCoroutine(ShowFrame(5, new Vector2(-1031, -1882), false, 0, 1, 0.6f));

		yield return StartCoroutine(ShowBubble("level01Comix5", 5, true, 0, 4, 0.6f));
		yield return StartCoroutine(ShowBubble("level01Comix6", 6, true, 0, 4, 0.6f));

		yield return StartCoroutine(ShowPage(2, 0.6f));

		yield return StartCoroutine(ShowFrame(7, new Vector2(-1600, -17), false, 0, 1, 0.6f));

		yield return StartCoroutine(ShowBubble("level01Comix8", 8, true, 0, 4, 0.6f));

		yield return StartCoroutine(WaitForPage(0));

		// Finish is reached only after every earlier step has completed.
		Finish();

		yield break;
	}
}
