/*
 * Turns a transform about its local z axis to follow the compass. PostInitialize subscribes to the
 * compass provider; each bearing update sets the z angle unless rotation is locked or no target is
 * set, and OnTargetRotationUpdated reports the un-inverted value. Switching targets restores the
 * old one's starting rotation, and Reset clears the target the same way.
 */
namespace Braravex.SUG.Map {

  using System;
  
  using UnityEngine;

  using Braravex.Engine;
  using Braravex.Engine.Input;
  using Braravex.Extensions;

  /**
   * Rotates the target according to the compass bearing
   */
  public class RotateTargetWithGPSMarkerSystem : ISystem {

    private const bool DEFAULT_IS_INVERTED = false;

    private Transform target;
    private Quaternion targetInitialRotation;

    private bool lockRotation;
    private bool isInverted;

    public event Action<float> OnTargetRotationUpdated;

    public float TargetRotation { get { return target.transform.localEulerAngles.z; } }
    /// <summary>
    /// Read when a constructor runs, so the main camera must exist at construction.
    /// </summary>
    private static Transform DefaultTarget { get { return Camera.main.transform; } }

    public RotateTargetWithGPSMarkerSystem(Transform target, bool isInverted) {
      this.SetTarget(target);
      this.isInverted = isInverted;
    }

    public RotateTargetWithGPSMarkerSystem() : this(DefaultTarget, DEFAULT_IS_INVERTED) {

    }

    public RotateTargetWithGPSMarkerSystem(bool isInverted) : this(DefaultTarget, isInverted) {
    }

    public RotateTargetWithGPSMarkerSystem(Transform target) : this(target, DEFAULT_IS_INVERTED) {
    }


    public void Tick() {
    }

    public void PostInitialize() {

      var compassSystem = Main.GetSystem<CompassInputProvider>();
      compassSystem.OnBearingUpdated += HandleOnCompassBearingUpdated;

    }

    /// <summary>
    /// Restores the previous target's initial rotation before switching. A null target is allowed;
    /// compass updates are then ignored until a target is set again.
    /// </summary>
    public void SetTarget(Transform target) {
      if (this.target != null) {
        // Puts the outgoing target back to the rotation it had when it was set, so swapping
        // targets leaves no compass rotation behind.
        this.target.localRotation = this.targetInitialRotation;
      }

      this.target = target;
      if (this.target != null) {
        this.targetInitialRotation = this.target.localRotation;
      }
    }

    public void EnableLockRotation(bool enabled) {
      if (this.lockRotation == enabled) {
        return;
      }

      this.lockRotation = enabled;
    }

    public void EnableLockRotation(float lockRotation) {
      // Sets the angle before locking; SetRotation has no null check, so this needs a target.
      this.SetRotation(lockRotation);
      this.EnableLockRotation(true);
    }

    private void HandleOnCompassBearingUpdated(float bearing) {
      if (this.lockRotation || this.target == null) {
        return;
      }

      this.SetRotation(bearing);
    }

    private void SetRotation(float rotation) {

      var euler = target.transform.localEulerAngles;
      // Inverted mode mirrors the angle: a bearing of 90 sets z to 270, while the event still
      // reports 90.
      var newRotation = isInverted ? 360f - rotation : rotation;

      target.transform.localEulerAngles = new Vector3(euler.x, euler.y, newRotation);

      if (this.OnTargetRotationUpdated != null) {
        this.OnTargetRotationUpdated(rotation);
      }
    }

    public void Reset() {
      this.SetTarget(null);
    }


  }
}
