/*
 * Shows a tutorial hint in one of four corner panels on the "TutorialOverlay" screen layer, and
 * decides when that layer is removed. The static Show adds the layer if it is absent and passes
 * the message to Init. Init resets the timers and flags and chooses which screens still receive
 * input. Update then counts down in real time and, when the skip delay ends, switches input to the
 * arrow target. It also turns taps, clicks or Escape into an exit request, which Exit carries out.
 */
using UnityEngine;

public class TutorialMessageScreen : MonoBehaviour
{
	public string[] m_randomAudioClipIDs;

	/// <summary>
	/// -1 means no talk sound has been started yet. Otherwise it holds the source handle returned
	/// by AudioManager2D, which is checked so that clips don't overlap.
	/// </summary>
	private int m_lastAudioSource = -1;

	private GameObject m_closeButton;

	private GameObject m_arrowObject;

	/// <summary>
	/// Seconds during which taps are ignored, counted down in Update. When it crosses zero, input
	/// is redirected to the arrow target.
	/// </summary>
	private float m_timeBeforeSkipAllowed;

	/// <summary>
	/// Seconds until the message exits by itself. Zero or less disables auto-skip.
	/// </summary>
	private float m_autoSkipTime;

	/// <summary>
	/// Set by CloseScreen, a tap or auto-skip. It stays set, so Update keeps calling Exit until the
	/// layer is actually removed.
	/// </summary>
	private bool m_exitRequested;

	/// <summary>
	/// True once Exit has removed the layer. HideAll clears it.
	/// </summary>
	private bool m_isExiting;

	private TutorialArrow m_tutorialArrow;

	private GameObject[] m_gameobjects = new GameObject[4];

	private UILabel[] m_labels = new UILabel[4];

	private FEScreen m_screen;

	private bool m_reminderMode;

	/// <summary>
	/// When non-empty, Update never turns input into an exit request, and IsPersistant reports true
	/// while the object is active.
	/// </summary>
	private string m_persistWhileAtScreen;

	/// <summary>
	/// Real-time stamp of the previous Update, so the countdowns ignore Time.timeScale.
	/// </summary>
	private float m_timeAtLastFrame;

	private void Awake()
	{
		// Panel order must match the integer values of TutorialMessage.eAlign, because Init
		// indexes both arrays with the alignment.
		m_gameobjects[0] = GameObjectUtils.FindChildGameObject(transform, "TopLeft");
		m_gameobjects[1] = GameObjectUtils.FindChildGameObject(transform, "TopRight");
		m_gameobjects[2] = GameObjectUtils.FindChildGameObject(transform, "BottomLeft");
		m_gameobjects[3] = GameObjectUtils.FindChildGameObject(transform, "BottomRight");
		m_closeButton = GameObjectUtils.FindChildGameObject(transform, "Button");
		m_arrowObject = GameObjectUtils.FindChildGameObject(transform, "TutorialArrow");
		m_screen = gameObject.GetComponent<FEScreen>();
		m_labels[0] = GameObjectUtils.GetComponentInChildren<UILabel>(m_gameobjects[0], true);
		m_labels[1] = GameObjectUtils.GetComponentInChildren<UILabel>(m_gameobjects[1], true);
		m_labels[2] = GameObjectUtils.GetComponentInChildren<UILabel>(m_gameobjects[2], true);
		m_labels[3] = GameObjectUtils.GetComponentInChildren<UILabel>(m_gameobjects[3], true);
		HideAll();
	}

	/// <summary>
	/// An overlay that is already on the stack is reused and re-initialised, which replaces its
	/// current message.
	/// </summary>
	public static void Show(string message, float time, float autoSkipTime, TutorialMessage.eAlign align, TutorialArrow arrow, bool isReminder, string persistWhileAtScreen = null)
	{
		if (!FEScreenManager.Instance().IsScreenOnStack("TutorialOverlay"))
		{
			FEScreenManager.Instance().AddScreenLayer("TutorialOverlay");
		}
		TutorialMessageScreen messageScreen = FEScreenManager.Instance().FindScreen("TutorialOverlay").GetComponent<TutorialMessageScreen>();
		messageScreen.Init(message, time, autoSkipTime, align, arrow, isReminder, persistWhileAtScreen);
	}

	public void Init(string message, float time, float autoSkipTime, TutorialMessage.eAlign align, TutorialArrow arrow, bool isReminder, string persistWhileAtScreen = null)
	{
		HideAll();
		// A null or empty message leaves all panels hidden, so only the arrow (if any) and the
		// timers take effect.
		if (message != null && message.Length > 0)
		{
			m_labels[(int)align].text = message;
			m_gameobjects[(int)align].SetActive(true);
		}
		m_reminderMode = isReminder;
		m_timeBeforeSkipAllowed = time;
		m_autoSkipTime = autoSkipTime;
		m_persistWhileAtScreen = persistWhileAtScreen;
		m_exitRequested = false;
		m_isExiting = false;
		// Reminders have no close button; they are dismissed by tapping or by auto-skip.
		m_closeButton.SetActive(!m_reminderMode);
		m_tutorialArrow = arrow;
		if (m_tutorialArrow != null)
		{
			m_tutorialArrow.SetupArrow(m_arrowObject, GetComponent<FEScreen>().GetCamera());
		}
		// Reminder mode lets input reach the screen beneath. The current screen's receivers are
		// copied, and one more is appended that covers its whole transform using its camera. For
		// example, with 2 existing receivers the new array has 3: slots 0 and 1 are copied and
		// slot 2 is new.
		if (m_reminderMode)
		{
			FEScreen currentScreen = FEScreenManager.Instance().GetCurrentScreen();
			m_screen.m_externalInputReceivers = new FEScreen.ExternalInputReceiver[currentScreen.m_externalInputReceivers.Length + 1];
			for (int i = 0; i < currentScreen.m_externalInputReceivers.Length; i++)
			{
				m_screen.m_externalInputReceivers[i] = currentScreen.m_externalInputReceivers[i];
			}
			m_screen.m_externalInputReceivers[currentScreen.m_externalInputReceivers.Length] = new FEScreen.ExternalInputReceiver();
			m_screen.m_externalInputReceivers[currentScreen.m_externalInputReceivers.Length].m_roots = new Transform[1];
			m_screen.m_externalInputReceivers[currentScreen.m_externalInputReceivers.Length].m_roots[0] = currentScreen.transform;
			m_screen.m_externalInputReceivers[currentScreen.m_externalInputReceivers.Length].m_camera = currentScreen.GetCamera();
		}
		else
		{
			// An empty array blocks input to other screens while the message is shown.
			m_screen.m_externalInputReceivers = new FEScreen.ExternalInputReceiver[0];
		}
	}

	public void CloseScreen()
	{
		m_exitRequested = true;
		// An inactive object gets no Update, so the exit is attempted at once instead of on a
		// later frame.
		if (!gameObject.activeSelf)
		{
			Exit();
		}
	}

	public bool IsPersistant()
	{
		return gameObject.activeSelf && !string.IsNullOrEmpty(m_persistWhileAtScreen);
	}

	public void HideArrow()
	{
		m_arrowObject.SetActive(false);
	}

	private void OnTransitionAwayFromScreenFinished()
	{
		HideAll();
	}

	private void HideAll()
	{
		foreach (GameObject panel in m_gameobjects)
		{
			panel.SetActive(false);
		}
		HideArrow();
		m_isExiting = false;
	}

	private void OnEnable()
	{
		m_timeAtLastFrame = Time.realtimeSinceStartup;
	}

	private void Update()
	{
		// Exit may refuse while a state switch is in progress. Because m_isExiting stays false
		// then, this retries every frame.
		if (m_exitRequested && !m_isExiting)
		{
			Exit();
		}
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		float elapsed = realtimeSinceStartup - m_timeAtLastFrame;
		m_timeAtLastFrame = realtimeSinceStartup;
		// Auto-skip is checked before the skip delay and returns early, so it can end the message
		// even while taps are still blocked.
		if (m_autoSkipTime > 0f)
		{
			m_autoSkipTime -= elapsed;
			if (m_autoSkipTime <= 0f)
			{
				m_exitRequested = true;
				Exit();
				return;
			}
		}
		// While the delay runs, the frame returns here and taps are not read. On the frame it
		// expires, input is narrowed to a single receiver rooted on the arrow target, or null when
		// there is no arrow. A delay that starts at zero never takes this path, so the receivers
		// set by Init stay.
		if (m_timeBeforeSkipAllowed > 0f)
		{
			m_timeBeforeSkipAllowed -= elapsed;
			if (m_timeBeforeSkipAllowed <= 0f)
			{
				m_closeButton.SetActive(false);
				m_screen.m_externalInputReceivers = new FEScreen.ExternalInputReceiver[1];
				m_screen.m_externalInputReceivers[0] = new FEScreen.ExternalInputReceiver();
				m_screen.m_externalInputReceivers[0].m_roots = new Transform[1];
				m_screen.m_externalInputReceivers[0].m_roots[0] = (m_tutorialArrow != null) ? m_tutorialArrow.GetTarget() : null;
				if (m_tutorialArrow != null)
				{
					// UI-type targets are reached through the overlay's own camera; every other
					// target type goes through the map camera.
					if (m_tutorialArrow.GetTargetType() == TutorialArrow.eType.BATTLE_UI || m_tutorialArrow.GetTargetType() == TutorialArrow.eType.FARMING_UI)
					{
						m_screen.m_externalInputReceivers[0].m_camera = m_screen.GetCamera();
					}
					else
					{
						m_screen.m_externalInputReceivers[0].m_camera = BaseMapCamera.Instance().GetComponent<Camera>();
					}
				}
			}
			return;
		}
		// Persistent messages ignore taps and Escape; they end only through CloseScreen or
		// auto-skip.
		if (!string.IsNullOrEmpty(m_persistWhileAtScreen))
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			m_exitRequested = true;
		}
		// Only a single touch that has just begun counts, so multi-touch gestures don't dismiss
		// the message.
		if (Input.touchCount == 1)
		{
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began)
			{
				m_exitRequested = true;
			}
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			m_exitRequested = true;
		}
	}

	private void Exit()
	{
		// Removal is skipped while the game state is switching. The callers' flags decide whether
		// it is tried again.
		if (FEScreenManager.Instance().IsScreenOnStack("TutorialOverlay") && !GameStateController.Instance().IsStateSwitchInProgress())
		{
			FEScreenManager.Instance().RemoveScreenLayer("TutorialOverlay");
			m_isExiting = true;
		}
	}

	private void Close()
	{
	}

	private void OnAnimationEvent(string eventID)
	{
		if (eventID == "Talk")
		{
			// A new talk sound starts only once the previous one has finished, so repeated Talk
			// events don't stack clips.
			if (m_lastAudioSource >= 0 && AudioManager2D.Instance().IsSourcePlaying(m_lastAudioSource))
			{
				return;
			}
			string trackID = null;
			if (m_randomAudioClipIDs.Length > 0)
			{
				// The int overload of Random.Range excludes the upper bound, so the index always
				// lies within the array.
				int index = Random.Range(0, m_randomAudioClipIDs.Length);
				trackID = m_randomAudioClipIDs[index];
			}
			if (trackID != null)
			{
				m_lastAudioSource = AudioManager2D.Instance().CreateSource(trackID, null, false);
			}
		}
	}
}
