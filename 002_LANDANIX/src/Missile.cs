using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// A shell moved by its own FixedUpdate under a given gravity. m_exploded makes ground hits,
/// trigger hits and intercepts act only once. Call SetTeam and SetTarget before FireInArc or Drop.
/// </summary>
public class Missile : MonoBehaviour
{
  // How fast it goes
  public float speed;

  // Persistent owner
  public TeamObject owner;

  // Optionally clear arisrike markers
  public bool clearAirstrikeMarker = false;

  // Optionally override what explosion to spawn
  public string m_explosionPrefabName;

  // ==================================
  // privates

  private AmmoDefinition m_ammo;
  private float m_damageMultiplier = 1.0f;

  private Vector3 m_targetPosition; //the target I'm going to kamikazeize upon

  private Vector3 m_velocity;
  private float m_gravity;

  private float m_startY;

  // Optional function to determine whether or not we can damage a target
  // Target parameter could be null (e.g. terrain)
  public Func<BattleTarget, bool> m_canDamageTargetFunc;

  private bool m_exploded = false;

  // Debug useful things
  public bool m_debugLog = false;
  private TrailRenderer m_trailRenderer;
  private Transform m_transform;

  private LayerMask m_targetMask;
  private int m_teamIndex;

  // Scale the size by this every frame
  public float m_baseSizeScale = 1.0f;

  // Optional height scaling
  public float m_minHeightForInAirExplosion = 1.0f;
  public float scaleFactorForYPosition = 0.02f;
  public bool m_explodeOnOverlapTargetBuilding = true;
  public bool m_explodeOnOverlapTargetUnit = true;

  public float m_interceptExplosionDelay = 0.25f;

  // ==================================

  // Initialize variables
  void Awake()
  {
    // Cache these for performance
    m_transform = transform;
    m_trailRenderer = GetComponentInChildren<TrailRenderer>();
  }

  public void SetDamageStats(AmmoDefinition ammo, float damageMultiplier)
  {
    m_ammo = ammo;
    m_damageMultiplier = damageMultiplier;
  }

  /// <summary>
  /// Horizontal speed is `speed` toward the target, ignoring height. For example, a target offset
  /// of (30, 40) in x/z with speed 10 gives velocity (6, yVelocity, 8).
  /// </summary>
  public void FireInArc(float yVelocity, float gravity)
  {
    m_exploded = false;
    // Gravity is added to y as given, so a downward pull needs a negative value.
    m_gravity = gravity;

    // Relies on SetTarget having been called for this shot.
    m_velocity = m_targetPosition - m_transform.position;
    m_velocity.y = 0;
    m_velocity.Normalize();
    m_velocity *= speed;
    m_velocity.y = yVelocity;
    m_startY = m_transform.position.y;

    // Set an intial collider just above to capture the case where the missile spawns too close to a missile for OnTriggerEnter to be triggered
    if (yVelocity <= 0)
    {
      // Relies on SetTeam having set the mask.
      Collider[] colliders = Physics.OverlapSphere(m_transform.position, 0.1f, m_targetMask);
      foreach (Collider collider in colliders)
      {
        // Check if this target can be damaged, if we have a check
        bool canDamageTarget = m_canDamageTargetFunc == null || m_canDamageTargetFunc(collider.GetComponent<BattleTarget>());
        if (canDamageTarget)
        {
          StartCoroutine(ExplodeInOneFrame(collider.gameObject, m_transform.position));
          break;
        }
      }
    }
  }

  /// <summary>
  /// Unlike FireInArc, this does no aiming; startVelocity is used as is.
  /// </summary>
  public void Drop(float gravity, Vector3 startVelocity)
  {
    m_exploded = false;
    m_gravity = gravity;
    m_velocity = startVelocity;
    m_startY = m_transform.position.y;
  }

  void FixedUpdate()
  {
    if (!enabled)
      return;

    // Physics
    m_velocity.y += m_gravity * Time.fixedDeltaTime;
    Vector3 movement = m_velocity * Time.fixedDeltaTime;

    // The ground is y = 0, tested on the position after this step. The explosion is placed at
    // m_targetPosition, not at the landing spot.
    if (movement.y + m_transform.position.y <= 0)
    {
      // hit the ground
      if (m_exploded) return;
      m_exploded = true;

      // Probes 0.1 around the target point and takes the first damageable collider. If none is
      // found, the hit counts as terrain with a null target.
      Collider[] colliders = Physics.OverlapSphere(m_targetPosition, 0.1f, m_targetMask);
      GameObject hitObject = null;

      // Find a collider we can damage if we have a check, or just grab the first collider
      foreach (Collider collider in colliders)
      {
        // Check if this target can be damaged, if we have a check
        bool canDamageTarget = m_canDamageTargetFunc == null || m_canDamageTargetFunc(collider.GetComponent<BattleTarget>());
        if (canDamageTarget)
        {
          hitObject = collider.gameObject;
          break;
        }
      }

      // Get the target, if any
      BattleTarget battleTarget = hitObject != null ? hitObject.GetComponent<BattleTarget>() : null;

      // Spawn the explosion
      SpawnExplosion(battleTarget, m_targetPosition);

      // And explode
      Explode(hitObject, m_targetPosition);
    }
    else
    {
      // moving throughout air and change rotation
      m_transform.Translate(m_velocity * Time.fixedDeltaTime, Space.World);
      m_transform.localRotation = Quaternion.LookRotation(m_velocity);

      // Only height above the launch point grows the shell. For example, 50 above with factor 0.02
      // gives 1 + 0.02 * 50 = 2. Dropping below the launch point never shrinks it.
      float heightScaleFactor = 1 + (scaleFactorForYPosition * Mathf.Max(0, m_transform.position.y - m_startY));

      // Scale the object size
      m_transform.localScale = Vector3.one * m_baseSizeScale * heightScaleFactor;

      // Scale the trail renderer
      if (m_trailRenderer)
      {
        // Default value is 3
        m_trailRenderer.startWidth = 3 * m_baseSizeScale * heightScaleFactor;
      }
    }
  }

  public void SetTarget(Vector3 target)
  {
    m_targetPosition = target;
  }

  void OnTriggerEnter(Collider col)
  {
    if (!enabled)
      return;

    // We are already at our end position
    if (m_exploded)
      return;

    int colliderLayer = col.gameObject.layer;
    // Tests this collider's layer bit against the enemy mask.
    bool validTargetLayer = (m_targetMask.value & (1 << colliderLayer)) != 0;
    if (!validTargetLayer)
      return;

    // Check if this target can be damaged, if we have a check
    bool canDamageTarget = m_canDamageTargetFunc == null || m_canDamageTargetFunc(col.GetComponent<BattleTarget>());
    if (!canDamageTarget)
      return;

    // Find the impact point
    float distance = col.bounds.extents.x * 10;
    // The ray starts half of `distance` behind the missile along its flight, so it enters the
    // collider from outside. `distance` is ten times the x extent.
    Ray ray = new Ray(m_transform.position - m_velocity.normalized * distance / 2, m_velocity);
    RaycastHit hit;
    col.Raycast(ray, out hit, distance);

    StartCoroutine(ExplodeInOneFrame(col.gameObject, hit.point));
  }

  // Hitting a target sometimes causes us to destroy our rigid body (e.g. spiked mine), and this error us from using the rigid body
  // Give the engine a frame to process, and then explode
  IEnumerator ExplodeInOneFrame(GameObject hitObject, Vector3 targetPos)
  {
    // Set at once, so ground hits and further triggers during the one-frame wait are ignored.
    m_exploded = true;

    // Spawn explosion first, due to the "destroy missile on hit target", so we can optionally do the clear airstrike marker
    // Need to query the target here because after ending the frame, explode may be destroying it
    SpawnExplosion(hitObject.GetComponent<BattleTarget>(), targetPos);

    yield return null;

    // If the missile is disabled during the wait, no damage is dealt.
    if (!enabled)
      yield break;

    Explode(hitObject, targetPos);
  }

  void Explode(GameObject hitObject, Vector3 targetPos)
  {
    if (m_debugLog)
    {
      Debug.Log("Explode " + name, this);
      Debug.Log("due to " + hitObject, hitObject);
    }

    // Pooled missiles go back to the pool instead of being destroyed.
    if (GetComponent<PooledGameObject>())
    {
      GameObjectPoolController.Instance().Destroy(gameObject);
    }
    else
    {
      Destroy(gameObject);
    }

    // Unity's Destroy is deferred to the end of the frame, so this damage call still runs after
    // it.
    BattleUtils.ExplosiveDamage(hitObject, targetPos, m_ammo, m_targetMask, m_damageMultiplier, m_canDamageTargetFunc, owner, m_teamIndex);
  }

  void SpawnExplosion(BattleTarget target, Vector3 targetPos)
  {
    BattleUtils.SpawnExplosion(target, targetPos, m_explosionPrefabName, m_minHeightForInAirExplosion);

    // Clear airstrike marker if set, by whatever is firing us
    if (clearAirstrikeMarker)
    {
      AirstrikeController.Instance().ClearAirstrikeMarker(m_teamIndex);
    }
  }

  #region Utility Methods

  public void SetSizeScale(float scale)
  {
    m_baseSizeScale = scale;
    m_transform.localScale = Vector3.one * scale;
  }

  #endregion

  #region State

  // Cancel on destroy / disable
  void OnDisable()
  {
    StopAllCoroutines();
  }

  // Called on the missile when the aerial intercept has hit it
  void OnAerialIntercept()
  {
    if (m_exploded)
    {
      // Our grace is up, don't mark ourselves as getting intercepted if we're already exploding (due to the awaitframe to record)
      return;
    }

    m_exploded = true;

    // Clear the airstrike since there might be more missiles coming
    if (clearAirstrikeMarker)
    {
      AirstrikeController.Instance().ClearAirstrikeMarker(m_teamIndex);
    }

    StartCoroutine(DoIntercept());

    // Write an event if we're recording
    if (ReplayManager.Instance().Mode == ReplayManager.eMode.RECORD)
    {
      // Current time, no target, teamIndex as parameter
      List<object> parameter = new List<object>();
      parameter.Add(m_teamIndex);
      // The replay event records only the time and the team index.
      ReplayManager.Instance().RecordEvent(BattleController.Instance().GetTimeElapsed(), null, "AerialInterceptMissile", parameter);
    }
  }

  IEnumerator DoIntercept()
  {
    // Delay before removing the missile
    yield return new WaitForSeconds(m_interceptExplosionDelay);

    if (GetComponent<PooledGameObject>())
    {
      GameObjectPoolController.Instance().Destroy(gameObject);
    }
    else
    {
      Destroy(gameObject);
    }
  }

  public void SetTeam(int teamIndex)
  {
    m_teamIndex = teamIndex;
    // The enemy mask drives every hit test, so this must run before firing.
    m_targetMask = TeamObject.GetEnemyLayerMask(m_teamIndex);
  }
  #endregion
}
