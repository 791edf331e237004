/*
 * Drives one front-end screen through animated transitions in and out, coordinating every
 * FEScreenTransition beneath it and broadcasting start and finish messages to its children. Each
 * screen keeps a list of layers that begins with itself; screens added as layers are moved in
 * depth relative to this one and take part in its transitions. Transitions run as coroutines that
 * set m_isTransitioning while child transitions play, and IsTransitioning reports true while any
 * layer is busy. A screen deactivates itself after transitioning out unless TransitionToScreen has
 * been called in the meantime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
[RequireComponent(typeof(UIAnchor))]
public class FEScreen : MonoBehaviour
{
    public bool m_isOverlay;

    [Serializable]
    public class ExternalInputReceiver
    {
        public Transform[] m_roots;
        public Camera m_camera;
    }
    public ExternalInputReceiver[] m_externalInputReceivers;

    private UIAnchor m_anchor;
    private UIAnchor[] m_allAnchors;

    bool m_isTransitioning;
    bool m_anchorsNeedInit = true;
    public bool m_switchScreenOffAfterTransitionOut;

    private List<FEScreen> m_layers = new List<FEScreen>();
    public float m_depthOffset = 0;

    public float m_maxTransitionInTime = -1f;

    void Awake()
    {
        m_layers.Add(this);
        m_anchor = gameObject.GetComponent<UIAnchor>();
        Assert.Test(m_anchor != null, string.Empty, null);
        // Passing true includes anchors on inactive children, so they can be forced to update
        // before the screen is first shown.
        m_allAnchors = gameObject.GetComponentsInChildren<UIAnchor>(true);
    }

    void OnDestroy()
    {
        // The manager may already be gone during teardown, so removal only happens when an
        // instance still exists.
        if (FEScreenManager.Instance() != null)
        {
            FEScreenManager.Instance().RemoveScreen(this);
        }
    }

    public Camera GetCamera()
    {
        return m_anchor.uiCamera;
    }

    public void SendMessageToScreen(string message)
    {
        gameObject.BroadcastMessage(message, SendMessageOptions.DontRequireReceiver);
    }

    public bool IsTransitioning()
    {
        // The list holds this screen too, so its own flag is included.
        foreach (FEScreen screen in m_layers)
        {
            if (screen.IsTransitioningSelf() == true)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsTransitioningSelf()
    {
        return m_isTransitioning;
    }

    bool AreAllFinished(FEScreenTransition[] transitions)
    {
        foreach (FEScreenTransition transition in transitions)
        {
            if (transition.IsTransitionFinished() == false)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns false as soon as a finished transition hides the screen, otherwise true while any
    /// transition is still running. For example, running plus finished-invisible gives false,
    /// running plus finished-visible gives true, and an empty array gives false.
    /// </summary>
    bool IsVisiblyTransitioningOut(FEScreenTransition[] transitions)
    {
        bool retVal = false;

        foreach (FEScreenTransition transition in transitions)
        {
            if (transition.IsTransitionFinished() == true)
            {
                if (transition.m_isInvisibleAfterTransitionOut == true)
                {
                    return false;
                }
            }
            else
            {
                retVal = true;
            }
        }

        return retVal;
    }

    public void TransitionAwayFromScreen()
    {
        // Other layers start first and this screen last; each runs its own transition-out
        // coroutine.
        foreach (FEScreen layer in m_layers)
        {
            if (layer != this)
            {
                layer.TransitionAwayFromScreenSelf();
            }
        }
        TransitionAwayFromScreenSelf();
    }

    public void TransitionAwayFromScreenSelf()
    {
    	// Set before starting the coroutine so a later TransitionToScreen can clear it and keep
    	// the screen active at the end.
    	m_switchScreenOffAfterTransitionOut = true;
    	if (m_isTransitioning == true) FEScreenManager.Instance().LogTrackedTransitions(this.name + " already transitioning");
    	StartCoroutine(UpdateTransitionOut());
    }

    private IEnumerator UpdateTransitionOut()
    {
        SendMessageToScreen("OnTransitionAwayFromScreenStarted");
        m_isTransitioning = true;

        FEScreenTransition[] transitions = gameObject.GetComponentsInChildren<FEScreenTransition>();
        foreach (FEScreenTransition transition in transitions)
        {
            transition.TransitionAwayFromScreen();
        }

        // The same deadline also limits the final wait below, so the whole transition-out is held
        // to 5 seconds after the child transitions start.
        float timeout = Time.time + 5.0f;
        while (IsVisiblyTransitioningOut(transitions) == true && Time.time < timeout)
        {
            yield return null;
        }
        // Cleared before waiting on the layers, otherwise IsTransitioning, which checks this
        // screen too, would never become false.
        m_isTransitioning = false;

        while (IsTransitioning() == true)
        {
            yield return null;
        }

        // Clear my layers.
        m_layers.RemoveAll(a => a != this);

        SendMessageToScreen("OnTransitionAwayFromScreenFinished");
        while (AreAllFinished(transitions) == false && Time.time < timeout) yield return null;

        // TransitionToScreen resets this flag, so a screen brought back while it was transitioning
        // out stays active.
        if (m_switchScreenOffAfterTransitionOut == true)
        {
            gameObject.SetActive(false);
        }
    }

    public void SetDepth(float depthOffset)
    {
        // The screen's own m_depthOffset is always added on top of the requested depth.
        depthOffset += m_depthOffset;
        transform.position = new Vector3(transform.position.x, transform.position.y, depthOffset);
    }

    public void TransitionToScreen(float depthOffset)
    {
        m_switchScreenOffAfterTransitionOut = false;
        // Same z placement as SetDepth; for example, a requested 9 with m_depthOffset 0.5 puts the
        // screen at z 9.5.
        depthOffset += m_depthOffset;
        transform.position = new Vector3(transform.position.x, transform.position.y, depthOffset);
        if (m_isTransitioning == true) FEScreenManager.Instance().LogTrackedTransitions(this.name + " already transitioning");

        // Activation must come before the anchor update and the coroutine, which cannot run on an
        // inactive object.
        gameObject.SetActive(true);
        if (m_anchorsNeedInit == true)
        {
            m_anchorsNeedInit = false;

            // Forcibly initialize all anchors under us at least once.  Otherwise Start gets called
            // after the new screen animates in instead of at startup (because screens start off by default).
            foreach (UIAnchor anchor in m_allAnchors)
            {
                anchor.ForceUpdate();
            }
        }

        StartCoroutine(UpdateTransitionIn());
    }

    public void ResumeFromOverlay(string screenName)
    {
        gameObject.BroadcastMessage("OnResumeFromOverlay", screenName, SendMessageOptions.DontRequireReceiver);
    }

    private IEnumerator UpdateTransitionIn()
    {
        SendMessageToScreen("OnTransitionToScreenStarted");
        m_isTransitioning = true;

        FEScreenTransition[] transitions = gameObject.GetComponentsInChildren<FEScreenTransition>();
        foreach (FEScreenTransition transition in transitions)
        {
            transition.TransitionToScreen();
        }

        // A negative m_maxTransitionInTime means no practical limit; a value of 2 ends the wait
        // after at most 2 seconds, even if transitions are unfinished.
        float forceFinishTime = m_maxTransitionInTime < 0f ? Time.time + 10000f : Time.time + m_maxTransitionInTime;

        while (AreAllFinished(transitions) == false && Time.time < forceFinishTime) yield return null;

        m_isTransitioning = false;

        SendMessageToScreen("OnTransitionToScreenFinished");
    }

    public void AddLayer(FEScreen screen, float depthOffset)
    {
        // Added before the layer starts transitioning in, so IsTransitioning sees it right away.
        m_layers.Add(screen);

        // The layer's z is this screen's z plus depthOffset plus its own m_depthOffset: a parent
        // at z 10, offset -1 and layer offset 0.5 give z 9.5.
        screen.TransitionToScreen(transform.position.z + depthOffset);
    }

    public void RemoveLayer(FEScreen screen)
    {
        StartCoroutine(UpdateRemoveLayer(screen));
    }

    private IEnumerator UpdateRemoveLayer(FEScreen screen)
    {
        // Transitions the layer together with all of its own layers, and keeps it in the list
        // until every one of them has finished.
        screen.TransitionAwayFromScreen();

        while (screen.IsTransitioning() == true) yield return null;

        m_layers.Remove(screen);
    }

    public FEScreen GetTopLayer()
    {
        // Awake puts the screen itself first, so with no other layers this returns the screen
        // itself.
        return m_layers[m_layers.Count - 1];
    }

    public List<FEScreen> GetLayers()
    {
        // Returns the live list, so changes made by a caller alter this screen's layers.
        return m_layers;
    }

    public bool ContainsLayer(FEScreen screen)
    {
        return m_layers.Contains(screen);
    }
}
