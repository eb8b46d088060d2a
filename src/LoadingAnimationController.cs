/*
 * Plays a 0.7-second two-panel wipe and reports its end to a caller. ShowOpenAnimation or
 * ShowCloseAnimation activates and enables the component, places the Background and Foreground
 * children where the chosen mode starts, resets the timer and stores the listener with its user
 * data. OnUpdate then moves both panels from the elapsed time and, once the time is up, disables
 * itself and calls the listener's finished method with that data. OnAwake publishes the instance
 * in Current and hides it, so nothing is seen until a Show method runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingAnimationController : XMonoObject
{
    //animation mode
    private enum LoadingAnimation
    {
        Open,
        Close,
    }
    /// <summary>
    /// Set in OnAwake to the instance that woke last, so other code can reach it without a
    /// reference.
    /// </summary>
    public static LoadingAnimationController Current = null;
    private LoadingAnimation loadingAnimation;
    private RectTransform rectTransformBackground = null;
    private RectTransform rectTransformForeground = null;

    /// <summary>
    /// Seconds since the last Show call, summed from Time.deltaTime and compared with the duration
    /// in OnUpdate.
    /// </summary>
    private float runTime = 0f;

    //call
    private ILoadingAnimationController listener = null;
    /// <summary>
    /// Handed back unchanged to the listener's finished callback; this and the listener are
    /// replaced by each Show call.
    /// </summary>
    private object listenerUserData = null;

    protected override void OnAwake()
    {
        base.OnAwake();

        Current = this;
        // Starts hidden; only a Show call makes it visible.
        this.Active(false);
        this.rectTransformBackground = this.FindChild("Background").GetComponent<RectTransform>();
        this.rectTransformForeground = this.FindChild("Foreground").GetComponent<RectTransform>();

        // Zero offsets put this rect's edges exactly on its anchors.
        RectTransform rt = this.GetComponent<RectTransform>();
        rt.offsetMin = XVector2Helper.Create(0f);
        rt.offsetMax = XVector2Helper.Create(0f);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        float totalRunTime = 0.7f;

        runTime += Time.deltaTime;
        // Once finished, the listener is told once: Open hides the object, and a finished Close
        // stays active over the screen but stops updating until the next Show.
        if (runTime >= totalRunTime)
        {
            if (loadingAnimation == LoadingAnimation.Open)
            {
                this.Active(false);
            }
            this.enabled = false;

            listener.ILoadingAnimationControllerFinished(listenerUserData);
            return;
        }

        // With progress p = runTime / 0.7, Open moves the background right and the foreground left
        // by p times their widths, so at 0.35 s each is half a width off centre. Close runs the
        // same path backwards: from one width out towards 0, half a width out at 0.35 s.
        switch (loadingAnimation)
        {
            case LoadingAnimation.Open:
                rectTransformBackground.anchoredPosition = XVector2Helper.Create(rectTransformBackground.rect.width * runTime / totalRunTime, 0f);
                rectTransformForeground.anchoredPosition = XVector2Helper.Create(-rectTransformForeground.rect.width * runTime / totalRunTime, 0f);
                break;
            case LoadingAnimation.Close:
                rectTransformBackground.anchoredPosition = XVector2Helper.Create(rectTransformBackground.rect.width * (1f - runTime / totalRunTime), 0f);
                rectTransformForeground.anchoredPosition = XVector2Helper.Create(rectTransformForeground.rect.width * (runTime / totalRunTime - 1f), 0f);
                break;
        }
    }

    public void ShowOpenAnimation(ILoadingAnimationController listener, object listenerUserData)
    {
        this.Active(true);
        this.enabled = true;
        loadingAnimation = LoadingAnimation.Open;
        // Open starts with both panels centred and ends with them a full width apart.
        rectTransformBackground.anchoredPosition = XVector2Helper.Create(0f);
        rectTransformForeground.anchoredPosition = XVector2Helper.Create(0f);
        runTime = 0f;

        this.listener = listener;
        this.listenerUserData = listenerUserData;
    }

    public void ShowCloseAnimation(ILoadingAnimationController listener, object listenerUserData)
    {
        this.Active(true);
        this.enabled = true;
        loadingAnimation = LoadingAnimation.Close;
        // Close starts where Open ends: background one width to the right, foreground one width to
        // the left.
        rectTransformBackground.anchoredPosition = XVector2Helper.Create(rectTransformBackground.rect.width, 0f);
        rectTransformForeground.anchoredPosition = XVector2Helper.Create(-rectTransformForeground.rect.width, 0f);
        runTime = 0f;

        this.listener = listener;
        this.listenerUserData = listenerUserData;
    }
}
