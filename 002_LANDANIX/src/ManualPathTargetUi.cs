using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Screen-space markers for the battle screen. World positions seen by Camera.main are reprojected
/// onto the frontend camera. There is one instance per scene, registered in Awake.
/// </summary>
public class ManualPathTargetUi : MonoBehaviour
{
  // =====================================================================
  // Singleton
  // =====================================================================

  private static ManualPathTargetUi g_instance;
  /// <summary>
  /// Returns null until Awake has run. If several instances wake, the last one wins.
  /// </summary>
  public static ManualPathTargetUi Instance()
  {
    return g_instance;
  }

  // =====================================================================
  // Interface
  // =====================================================================

  // GameObject only Awakes on the first transition to or from the battle
  // screen
  private void Awake()
  {
    g_instance = this;
  }

  // OnStart is called every time the battle screen transitions to or from
  // different screens
  private void OnTransitionToScreenStarted()
  {
    // If our target gets destroyed, we don't want to keep it and snap to
    // wherever it was a split second before destruction
    m_highlightedTarget = null;

    m_frontendCamera = GameObjectUtils.FindComponentInParents<Camera>(transform);

    // The markers are built once and kept as children, so later transitions only hide them again.
    if (m_locationMarker == null)
    {
      // Load assets /////////////////////////
      m_locationMarker = Instantiate((GameObject)Resources.Load("UI/LocationMarker"));
      m_locationMarkerModel = m_locationMarker.transform.FindChild("LocationMarker").gameObject;

      // Setup hold position button ////////////////////////
      UIButtonMessage holdPositionButtonMessage = GameObjectUtils.GetChildComponent<UIButtonMessage>(m_locationMarker.transform, "HoldPositionButton");
      // The existing message is pointed here. The press and release messages added below track
      // whether the button is held down.
      holdPositionButtonMessage.target = gameObject;

      UIButtonMessage pressMessage = holdPositionButtonMessage.gameObject.AddComponent<UIButtonMessage>();
      pressMessage.target = gameObject;
      pressMessage.functionName = "OnPressHoldPosition";
      pressMessage.trigger = UIButtonMessage.Trigger.OnPress;

      UIButtonMessage releaseMessage = holdPositionButtonMessage.gameObject.AddComponent<UIButtonMessage>();
      releaseMessage.target = gameObject;
      releaseMessage.functionName = "OnReleaseHoldPosition";
      releaseMessage.trigger = UIButtonMessage.Trigger.OnRelease;

      m_targetMarker = Instantiate((GameObject)Resources.Load("UI/TargetReticule"));
      // The same prefab is loaded twice, once for confirmed targets and once for the hover
      // highlight, so both can animate together.
      m_targetHighlight = Instantiate((GameObject)Resources.Load("UI/TargetReticule"));
      m_airstrikeConfirm = Instantiate(Resources.Load("UI/ConfirmAirstrike")) as GameObject;
      m_airstrikeAnim = m_airstrikeConfirm.GetComponentInChildren<Animation>();
      AnimationEventSender animEventSender = m_airstrikeConfirm.GetComponent<AnimationEventSender>();
      if (animEventSender)
      {
        // The airstrike animation's events reach OnAnimationEvent through this root.
        animEventSender.m_root = gameObject;
      }

      // And make them children of the script
      m_locationMarker.transform.parent = transform;
      m_targetMarker.transform.parent = transform;
      m_targetHighlight.transform.parent = transform;
      m_airstrikeConfirm.transform.parent = transform;
    }

    // Hide the markers
    m_locationMarker.SetActive(false);
    m_targetMarker.SetActive(false);
    m_targetHighlight.SetActive(false);
    m_airstrikeConfirm.SetActive(false);

    // Start coroutines
    StartCoroutine("UpdateHighlightReticule");
  }

  private void OnTransitionAwayFromScreenStarted()
  {
    // Stopping by name only works because the coroutine was started by the same name.
    StopCoroutine("UpdateHighlightReticule");
  }

  // Set this to null if the unit is no longer alive
  public void HighlightTarget(Transform target)
  {
    // This only records the request. UpdateHighlightReticule notices the change on a later frame
    // and animates the switch.
    m_desiredHighlightedTarget = target;
  }

  /// <summary>
  /// Switching from target A to target B takes two passes of the outer loop: the first animates A
  /// out and clears it, the next animates B in. A null request only animates out.
  /// </summary>
  private IEnumerator UpdateHighlightReticule()
  {
    // Get the highlight's animation
    Animation anim = m_targetHighlight.GetComponentsInChildren<Animation>(true)[0];

    while (true)
    {
      // Update the position if the object underneath is animating
      while (m_desiredHighlightedTarget == m_highlightedTarget)
      {
        if (m_highlightedTarget)
        {
          UpdateHighlightPosition();
        }

        yield return null;
      }

      // Animate in/out
      bool animateOut = m_highlightedTarget != null;
      if (animateOut)
      {
        anim.Play("PressOUT");
      }
      else
      {
        m_targetHighlight.SetActive(true);
        // This is set before playing so UpdateHighlightPosition has a target during PressIN.
        m_highlightedTarget = m_desiredHighlightedTarget;
        anim.Play("PressIN");
      }

      // Wait for it to finish
      while (anim.isPlaying)
      {
        UpdateHighlightPosition();
        yield return null;
      }

      // Disable if animated out
      if (animateOut)
      {
        m_targetHighlight.SetActive(false);
        m_highlightedTarget = null;
      }
    }
  }

  /// <summary>
  /// Needs a non-null m_highlightedTarget. The collider's bounds centre is used when present, so
  /// the reticule sits on the body rather than the pivot.
  /// </summary>
  private void UpdateHighlightPosition()
  {
    // Convert the world postion into viewport space
    Vector3 pos = m_highlightedTarget.GetComponent<Collider>() != null ? m_highlightedTarget.GetComponent<Collider>().bounds.center : m_highlightedTarget.transform.position;
    viewportPoint = Camera.main.WorldToViewportPoint(pos);
    viewportPoint.z = 0; // Everything gets transformed onto a plane 5 units in front of the camera, so this shoves it right back where it belongs
    worldPosInFrontendCamera = m_frontendCamera.ViewportToWorldPoint(viewportPoint);
    m_targetHighlight.transform.position = worldPosInFrontendCamera;
  }

  /// <summary>
  /// The endpoint is projected once, so the prompt does not follow later camera moves. This
  /// replaces any earlier hold callback.
  /// </summary>
  public void ShowHoldPrompt(Vector3 endpoint, Action holdPositionCallback)
  {
    HighlightTarget(null);

    m_locationMarker.SetActive(true);
    // Only the button shows here; the marker model is shown by ShowLocationMarker.
    m_locationMarkerModel.SetActive(false);

    // Convert the world postion into viewport space
    viewportPoint = Camera.main.WorldToViewportPoint(endpoint);
    viewportPoint.z = 0; // Everything gets transformed onto a plane 5 units in front of the camera, so this shoves it right back where it belongs
    worldPosInFrontendCamera = m_frontendCamera.ViewportToWorldPoint(viewportPoint);
    m_locationMarker.transform.position = worldPosInFrontendCamera;

    m_holdPositionCallback = holdPositionCallback;
  }

  public void HideHoldPrompt()
  {
    m_locationMarker.SetActive(false);
  }

  /// <summary>
  /// A target takes priority over the endpoint. Each call starts its own coroutine.
  /// </summary>
  public void PathConfirmed(Transform target, Vector3 endpoint, Action holdPositionCallback)
  {
    HighlightTarget(null);

    // Animate in reticule
    if (target)
    {
      StartCoroutine(ShowTargetReticule(target));
    }
    else
    {
      StartCoroutine(ShowLocationMarker(endpoint));
    }

    // Set the hold position callback
    m_holdPositionCallback = holdPositionCallback;
  }

  // Animate the reticule and then hide it
  private IEnumerator ShowTargetReticule(Transform target)
  {
    m_targetMarker.SetActive(true);
    Animation anim = m_targetMarker.GetComponentInChildren<Animation>();
    anim.Play();

    while (anim.isPlaying)
    {
      // Update reticule position
      Vector3 worldPos = target.GetComponent<Collider>() != null ? target.GetComponent<Collider>().bounds.center : target.position;
      viewportPoint = Camera.main.WorldToViewportPoint(worldPos);
      viewportPoint.z = 0; // Everything gets transformed onto a plane 5 units in front of the camera, so this shoves it right back where it belongs
      worldPosInFrontendCamera = m_frontendCamera.ViewportToWorldPoint(viewportPoint);
      m_targetMarker.transform.position = worldPosInFrontendCamera;

      yield return null;
    }

    m_targetMarker.SetActive(false);
  }

  // Animate the location marker and then hide it
  private IEnumerator ShowLocationMarker(Vector3 pos)
  {
    // Show the location marker + play the effect
    m_locationMarker.SetActive(true);
    m_locationMarkerModel.SetActive(true);
    // This is reset so a press left over from an earlier prompt cannot keep the marker up.
    m_holdPositionButtonPressed = false;
    Animation anim = m_locationMarker.GetComponentInChildren<Animation>();
    anim.Play();

    while (anim.isPlaying)
    {
      // Update reticule position
      viewportPoint = Camera.main.WorldToViewportPoint(pos);
      viewportPoint.z = 0; // Everything gets transformed onto a plane 5 units in front of the camera, so this shoves it right back where it belongs
      worldPosInFrontendCamera = m_frontendCamera.ViewportToWorldPoint(viewportPoint);
      m_locationMarker.transform.position = worldPosInFrontendCamera;

      yield return null;
    }

    // After the animation ends, the marker stays up as long as the hold button is held.
    while (m_holdPositionButtonPressed)
    {
      yield return null;
    }

    m_locationMarker.SetActive(false);
  }

  public bool IsHoldPositionButtonPressed()
  {
    return m_holdPositionButtonPressed;
  }

  private void OnPressHoldPosition(GameObject go)
  {
    m_holdPositionButtonPressed = true;
  }

  private void OnReleaseHoldPosition(GameObject go)
  {
    m_holdPositionButtonPressed = false;
  }

  public void ShowAirstrikeMarker()
  {
    // This is cleared by the "TriggerAirstrike" animation event, or by CancelAirstrikeMarker.
    m_waitForAnim = true;
    m_airstrikeConfirm.SetActive(true);

    Vector3 mousePosition = FEScreenManagerInput.Instance().GetActionPosition();
    worldPosInFrontendCamera = m_frontendCamera.ScreenToWorldPoint(mousePosition);
    m_airstrikeConfirm.transform.position = worldPosInFrontendCamera;

    m_airstrikeAnim.Play();
  }

  public void CancelAirstrikeMarker()
  {
    m_waitForAnim = false;
    m_airstrikeConfirm.SetActive(false);
  }

  public bool IsAirstrikeMarkerAnimating()
  {
    return m_waitForAnim;
  }

  void OnAnimationEvent(string eventName)
  {
    if (eventName == "TriggerAirstrike")
    {
      m_waitForAnim = false;
    }
  }

  private void Update()
  {
    // While shown, the confirm marker follows the pointer and hides itself once its animation
    // stops.
    if (m_airstrikeConfirm.activeSelf)
    {
      Vector3 mousePosition = FEScreenManagerInput.Instance().GetActionPosition();
      worldPosInFrontendCamera = m_frontendCamera.ScreenToWorldPoint(mousePosition);
      m_airstrikeConfirm.transform.position = worldPosInFrontendCamera;

      if (m_airstrikeAnim.isPlaying == false)
      {
        m_airstrikeConfirm.SetActive(false);
      }
    }
  }

  // Called by the hold position button
  private void OnHoldPosition(GameObject go)
  {
    // This uses the callback from the latest ShowHoldPrompt or PathConfirmed call.
    m_holdPositionCallback();
  }

  // =====================================================================
  // Private data
  // =====================================================================

  private GameObject m_locationMarker;
  private GameObject m_locationMarkerModel;
  private GameObject m_targetMarker;
  private GameObject m_targetHighlight;
  private GameObject m_airstrikeConfirm;
  private Animation m_airstrikeAnim;
  private Camera m_frontendCamera;
  private Action m_holdPositionCallback;

  private Vector3 viewportPoint;
  private Vector3 worldPosInFrontendCamera;
  private Transform m_highlightedTarget;
  private Transform m_desiredHighlightedTarget;
  private bool m_holdPositionButtonPressed;
  private bool m_waitForAnim;
}
