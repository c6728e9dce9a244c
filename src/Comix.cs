/*
 * Plays a comic as a scripted coroutine sequence: each subclass implements StartLevelComix with
 * ShowPage, ShowFrame, ShowBubble and WaitForPage, and every step yields until its latest tweens
 * and any timed wait end. The shared fields tweenPos, tweenAlpha and waitingTime hold only the
 * most recent tweens and the pending wait, and those are what the yield loops and SkipComixStep
 * inspect. A click on any page first completes a running typewriter. Otherwise it collapses the
 * current tweens and the wait, and on the last page it calls Finish, which fades the page out once
 * and then runs the onFinish action.
 */
using System.Collections;
using UnityEngine;
using System;

public abstract class Comix : MonoBehaviour
{
    /// <summary>
    /// Z offset applied to every dialog balloon in Awake.
    /// </summary>
    const int DialogOffsetZ = -30;
    public GameObject[] comixPages;
    public UIWidget[] comixFrames;
    public UIPanel[] comixFramesPanels;
    public GameObject[] dialogBaloons;
    bool lastPage;
    /// <summary>
    /// Set on the first Finish so later calls do nothing.
    /// </summary>
    bool finished;
    TweenPosition tweenPos;
    bool waitingTime = false;

    TweenAlpha tweenAlpha;
    /// <summary>
    /// -1 means no page is shown yet.
    /// </summary>
    int activePage = -1;
    Action onFinish;
    private TypewriterEffect currentTypewriter;

    void Awake()
    {
        lastPage = false;
        foreach (var dialogBaloon in dialogBaloons)
        {
            if (dialogBaloon != null)
            {
                // Null entries are logged and skipped so the other balloons are still set up.
                dialogBaloon.transform.localPosition = dialogBaloon.transform.localPosition + new Vector3(0, 0, DialogOffsetZ);

                dialogBaloon.GetComponent<UIPanel>().enabled = false;

                NGUITools.SetActive(dialogBaloon, false);
            }
            else
            {
                Debug.LogWarning("Null Dialog baloon");
            }
        }
        foreach (var comixFrame in comixFrames)
        {
            if (comixFrame != null)
            {
                comixFrame.enabled = false;
            }
        }
        foreach (var comixFramesPanel in comixFramesPanels)
        {
            if (comixFramesPanel != null)
            {
                comixFramesPanel.enabled = false;
            }
        }
        foreach (var comixPage in comixPages)
        {
            var collider = comixPage.AddComponent<BoxCollider>();
            // Each page gets a collider twice the screen size so that a click anywhere reaches
            // SkipComixStep.
            collider.size = new Vector3(GuiBase.screenWidth, GuiBase.screenHeight) * 2;
            UIEventListener.Get(comixPage.gameObject).onClick = SkipComixStep;
            NGUITools.SetActive(comixPage, false);
        }
    }

    void Start()
    {
        transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        // A level's comic scene starts its own comic, which loads the level when it ends.
        if (onFinish == null) StartComix(() => Session.LoadScene(Session.CurrentLevel.Scene));
    }

    /// <summary>
    /// One place to start from, multiple levels supported.
    /// </summary>
    public void StartComix(Action newOnFinish)
    {
        onFinish = newOnFinish;
        StartLevelComix();
    }

    /// <summary>
    /// Implementation of comixes for each individual level
    /// </summary>
    protected abstract void StartLevelComix();


    internal void SkipComixStep(GameObject go)
    {
        // A click while a typewriter runs only completes its text; the next click skips the
        // tweens.
        if (currentTypewriter!=null)
        {
            CancelTypewriter();
            return;
        }
        if (tweenPos != null && tweenPos.enabled)
        {
            // Resetting with zero delay and a 0.001 duration ends the tween on its next update;
            // the onFinished wait is then skipped because the duration is not above 0.01.
            tweenPos.delay = 0;
            tweenPos.Reset();
            tweenPos.duration = 0.001f;
        }
        if (tweenAlpha != null && tweenAlpha.enabled)
        {
            tweenAlpha.delay = 0;
            tweenAlpha.Reset();
            tweenAlpha.duration = 0.001f;
        }
        waitingTime = false;
        // DisableWaitForPage was started by name, which is what lets it be stopped by name here.
        StopCoroutine("DisableWaitForPage");

        if (lastPage)
        {
            Finish();
        }
    }

    public void Finish()
    {
        StartCoroutine(FinishCoroutine());
    }

    IEnumerator FinishCoroutine()
    {
        if (!finished)
        {
            // The flag is set before the fade, so a Finish called during it starts no second
            // finish.
            finished = true;
            // animated is true, so the last page only fades; -1 removes it without showing another
            // page.
            yield return StartCoroutine(ShowPage(-1, .6f, true));

            if (onFinish != null)
            {
                onFinish();
            }

            // StopAllCoroutines runs after onFinish and stops every coroutine on this component,
            // this one included.
            StopAllCoroutines();
        }
    }

    protected IEnumerator WaitForPage(float timeToWait, string waitName = "")
    {
        waitingTime = true;
        // The timer only clears waitingTime; a skip clears it earlier and ends the wait at once.
        StartCoroutine("DisableWaitForPage", timeToWait);
        while (waitingTime)
        {
            yield return null;
        }
    }

    IEnumerator DisableWaitForPage(float timeToWait)
    {
        yield return new WaitForSeconds(timeToWait);
        waitingTime = false;
    }

    /// <summary>
    /// The old page slides up to y 2000, unless animated is set, and always fades. A pageNr of -1 only
    /// removes the old page. The method then waits for the latest tweens and any pending wait.
    /// </summary>
    protected IEnumerator ShowPage(int pageNr, float animTime = 0.6f, bool animated = false)
    {
        if (activePage >= 0)
        {
            if (!animated)
            {
                if (tweenPos != null)
                {
                    // Clearing the old callback keeps a replaced tween from starting its
                    // delayAfter wait.
                    tweenPos.onFinished = null;
                }
                tweenPos = TweenPosition.Begin(comixPages[activePage], animTime, new Vector2(0, 2000));
            }
            SetTweenAlpha(comixPages[activePage], animTime);
        }
        if (pageNr >= 0)
        {
            comixPages[pageNr].transform.localPosition = new Vector2(0, 0);
            NGUITools.SetActive(comixPages[pageNr].gameObject, true);

            
        }
        activePage = pageNr;
        // For four pages, pageNr 3 marks the last page and -1 never does.
        lastPage = pageNr == comixPages.Length - 1;
        while ((tweenPos != null && tweenPos.enabled) || (tweenAlpha != null && tweenAlpha.enabled) || waitingTime)
        {
            yield return null;
        }
    }

    void SetTweenAlpha(GameObject comixPage, float animTime)
    {
        var panels = comixPage.GetComponentsInChildren<UIPanel>();
        foreach (var panel in panels)
        {
            // Every panel fades, but tweenAlpha keeps only the last one started, and that is the
            // tween ShowPage waits on.
            tweenAlpha = TweenAlpha.Begin(panel.gameObject, animTime, 0);
            tweenAlpha.method = UITweener.Method.EaseIn;
        }
        var particleSystems = comixPage.GetComponentsInChildren<ParticleSystem>();
        foreach (var particleSystem in particleSystems)
        {
            // A transparent start color affects particles emitted from now on.
            particleSystem.startColor = new Color(0, 0, 0, 0);
        }
    }

    Transform GetFrameTransform(int frameNr)
    {
        // Prefers the frame widget, then the panel at the same index; ShowFrame needs one of them
        // to be set.
        if (comixFrames[frameNr] != null)
        {
            return comixFrames[frameNr].transform;
        }
        else if (comixFramesPanels[frameNr] != null)
        {
            return comixFramesPanels[frameNr].transform;
        }
        return null;
    }


    protected IEnumerator ShowFrame(int frameNr, Vector2 startPosition, bool alpha = false, float delayBefore = 0, float delayAfter = 1, float animTime = 0.6f)
    {
        var frameTransform = GetFrameTransform(frameNr);

        // The frame's current position is its target; only x and y of startPosition are used, and
        // z stays that of the target.
        Vector3 endPosition = frameTransform.localPosition;
        var startPosition3 = new Vector3(startPosition.x, startPosition.y, endPosition.z);

        NGUITools.SetActive(frameTransform.gameObject, true);
        // With alpha, the texture and panel start at zero opacity before being enabled, so they
        // don't appear at full opacity first.
        if (frameTransform.GetComponent<CustomUITexture>() != null)
        {
            if (alpha)
            {
                frameTransform.GetComponent<CustomUITexture>().alpha = 0;
            }
            frameTransform.GetComponent<CustomUITexture>().enabled = true;
        }
        else if (frameTransform.GetComponent<UITexture>() != null)
        {
            if (alpha)
            {
                frameTransform.GetComponent<UITexture>().alpha = 0;
            }
            frameTransform.GetComponent<UITexture>().enabled = true;
        }

        if (frameTransform.GetComponent<UIPanel>() != null)
        {
            if (alpha)
            {
                frameTransform.GetComponent<UIPanel>().alpha = 0;
            }
            frameTransform.GetComponent<UIPanel>().enabled = true;
        }



        // Both modes place the frame at the start position; the alpha mode leaves it there and
        // only fades.
        frameTransform.localPosition = startPosition3;
        if (alpha)
        {
            if (tweenAlpha != null)
            {
                tweenAlpha.onFinished = null;
            }
            tweenAlpha = TweenAlpha.Begin(frameTransform.gameObject, animTime, 1);
            tweenAlpha.delay = delayBefore;
            tweenAlpha.from = 0;
            tweenAlpha.onFinished = a =>
                                        {
                                            // The wait after the tween is skipped when delayAfter
                                            // is zero or the tween was collapsed by a skip.
                                            if (delayAfter > 0 && tweenAlpha.duration > 0.01f)
                                            {
                                                waitingTime = true;
                                                StartCoroutine(WaitForPage(delayAfter, "FarmeAlphaAfter"));
                                            }
                                        };
            // Polls each frame until the fade and any following wait finish.
            while (tweenAlpha.enabled || waitingTime)
            {
                yield return null;
            }
        }
        else
        {
            if (tweenPos != null)
            {
                tweenPos.onFinished = null;
            }
            tweenPos = TweenPosition.Begin(frameTransform.gameObject, animTime, endPosition);
            tweenPos.delay = delayBefore;
            tweenPos.from = startPosition3;
            tweenPos.onFinished = a =>
                                      {
                                          if (delayAfter > 0 && tweenPos.duration > 0.01f)
                                          {
                                              waitingTime = true;
                                              StartCoroutine(WaitForPage(delayAfter, "FarmePosAfter"));
                                          }
                                      };
            while (tweenPos.enabled || waitingTime)
            {
                yield return null;
            }
        }
    }

    protected IEnumerator ShowBubble(string localizationKey, int bubbleNr, bool tweenBubble = true, float delayBefore = 0, float delayAfter = 4, float animTime = 0.6f)
    {
        GameObject dialogBaloon = dialogBaloons[bubbleNr];
        if (dialogBaloon != null)
        {
            var endPosition = dialogBaloon.transform.localPosition;
            var startPosition = dialogBaloon.transform.localPosition;
            if (tweenBubble)
            {
                // With tweenBubble the balloon rises 50 units into place; otherwise start and end
                // match and only the fade shows.
                startPosition = dialogBaloon.transform.localPosition + new Vector3(0, -50);
            }
            var bubbleLabel = dialogBaloon.transform.FindChild("Label");
            bubbleLabel.GetComponent<UILabel>().text = Localization.Localize(localizationKey);
            // Each call shifts the label a further 5 units along negative z.
            bubbleLabel.localPosition += new Vector3(0, 0, -5);
            // A label with a typewriter becomes the current one, replacing any earlier one;
            // without one, a running typewriter is completed.
            if (bubbleLabel.GetComponent<TypewriterEffect>() != null)
            {
                SetTypewriter(bubbleLabel.GetComponent<TypewriterEffect>());
            }
            else
            {
                CancelTypewriter();
            }

            dialogBaloon.GetComponent<UIPanel>().alpha = 0;
            tweenAlpha = TweenAlpha.Begin(dialogBaloon, animTime, 1);
            tweenAlpha.from = 0;
            tweenAlpha.delay = delayBefore;
            dialogBaloon.transform.localPosition = startPosition;
            if (tweenPos != null)
            {
                tweenPos.onFinished = null;
            }
            tweenPos = TweenPosition.Begin(dialogBaloon, animTime, endPosition);
            tweenPos.from = startPosition;
            tweenPos.delay = delayBefore;
            tweenPos.onFinished = a =>
                                      {
                                          if (delayAfter > 0 && tweenPos.duration > 0.01f)
                                          {
                                              waitingTime = true;
                                              StartCoroutine(WaitForPage(delayAfter, "BubbleAfter"));
                                          }
                                      };
            dialogBaloon.GetComponent<UIPanel>().enabled = true;
            NGUITools.SetActive(dialogBaloon, true);
            // The wait tracks the position tween and its delayAfter wait, not the fade, which runs
            // with the same time and delay.
            while (tweenPos.enabled || waitingTime)
            {
                yield return null;
            }
        }
        else
        {
            Debug.LogWarning("Null dialogBaloons index:" + bubbleNr);
        }
    }

    void SetTypewriter(TypewriterEffect typewriterEffect)
    {
        if (currentTypewriter != null)
        {
            CancelTypewriter();
        }
        currentTypewriter = typewriterEffect;
    }

    void CancelTypewriter()
    {
        if (currentTypewriter != null)
        {
            currentTypewriter.enabled = false;
            // The full text from mText is written before the component is destroyed, so a cancel
            // leaves the whole line visible.
            currentTypewriter.GetComponent<UILabel>().text = currentTypewriter.mText;
            Destroy(currentTypewriter);
            currentTypewriter = null;
        }
    }
}
