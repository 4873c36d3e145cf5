/*
 * Tracks the phone during swing mode. Each Tick compares the compass bearing with the reference
 * bearing set by Start, and turns gyro tilt (the horizontal axis in the editor) into a pivot
 * offset around 0.5. The property setters raise their events only when a value changes. The pivot
 * setter also reports ball contact when the offset crosses the ball area in the direction of the
 * player's hand. Named rotation locks freeze the bearing delta and validity, and Tick keeps its
 * own lock set until the pivot has stayed in the ball area for over half a second.
 */
using Braravex.Core;
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dalvavio.Tools.Data;

namespace Braravex.SUG {

    public class SwingModeOffsetCalculationSystem : ISystem {

        public event Action<float> OnPivotUpdated;
        public event Action<float> OnRotationUpdated;
        public event Action<bool> OnValidationUpdated;
        public event Action<bool> OnBallContact;

        /// <summary>
        /// A fraction of 180 degrees, so headings within 22.5 degrees of the reference count as
        /// valid.
        /// </summary>
        private const float VALID_DIRECTION_PERCENTAGE_THRESHOLD = 0.125f;
        private const float PIVOT_OFFSET_X_BALL_AREA_DELTA_FROM_CENTER = 0.05f; // 5% left or right
        /// <summary>
        /// Seconds the pivot must stay inside the ball area before the neutral-position lock is
        /// released.
        /// </summary>
        private const float PIVOT_OFFSET_FOR_UNLOCKED_ROTATION_STATE_MIN_DURATION = 0.5f;

        private const float PIVOT_OFFSET_X_REST = 0.5f;
        private const float PIVOT_OFFSET_X_RANGE = 1f;

        private SimpleMovingAverage compassMovingAverage;
        private float referenceBearing;
        private float pivotOffsetX;
        private float deltaToReferenceBearing;
        private bool isValid;

        /// <summary>
        /// Keyed by caller name. Rotation is locked while any entry is true, and an empty
        /// dictionary means unlocked.
        /// </summary>
        private readonly Dictionary<string, bool> rotationLocks;
        private float validPivotOffsetForUnlockedRotationStateDuration;
        private CompassInputProvider compassInputProvider;

        public float PivotOffsetX {
            get { return pivotOffsetX; }
            private set {
                if (pivotOffsetX == value) {
                    return;
                }

                // Contact fires only on the tick the offset crosses the far edge of the ball area
                // in the swing direction. Right-handed, that is from below 0.55 to 0.55 or more;
                // left-handed, from above 0.45 to 0.45 or less. It is raised before the new value
                // is stored and before OnPivotUpdated.
                if ((IsRightHanded && (pivotOffsetX < PIVOT_OFFSET_X_REST + PIVOT_OFFSET_X_BALL_AREA_DELTA_FROM_CENTER && value >= PIVOT_OFFSET_X_REST + PIVOT_OFFSET_X_BALL_AREA_DELTA_FROM_CENTER))
                 || (!IsRightHanded && (pivotOffsetX > PIVOT_OFFSET_X_REST - PIVOT_OFFSET_X_BALL_AREA_DELTA_FROM_CENTER && value <= PIVOT_OFFSET_X_REST - PIVOT_OFFSET_X_BALL_AREA_DELTA_FROM_CENTER))
                ) {
                    if (OnBallContact != null) {
                        // Contact while the recorder is not recording is reported as not a real
                        // hit.
                        bool isRealHit = Main.GetSystem<SwingRecorderSystem>().IsRecording;
                        OnBallContact(isRealHit);
                    }
                }

                pivotOffsetX = value;
                if (OnPivotUpdated != null) {
                    OnPivotUpdated(pivotOffsetX);
                }
            }
        }

        public float DeltaToReferenceBearing {
            get { return deltaToReferenceBearing; }
            private set {
                if (deltaToReferenceBearing == value) {
                    return;
                }

                deltaToReferenceBearing = value;
                if (OnRotationUpdated != null) {
                    OnRotationUpdated(deltaToReferenceBearing);
                }
            }
        }

        public bool IsValid {
            get { return isValid; }
            private set {
                if (isValid == value) {
                    return;
                }

                isValid = value;
                if (OnValidationUpdated != null) {
                    OnValidationUpdated(isValid);
                }
            }
        }

        public float ReferenceBearing {
            get { return referenceBearing; }
        }

        /// <summary>
        /// Read from persistent settings on every access, so a handedness change applies at once.
        /// </summary>
        private bool IsRightHanded {
            get {
                return !Main.GetSystem<SUGPersistentDataSystem>().GetData().PlayerSettings.isLeftHanded;
            }
        }

        private bool IsRotationLocked {
            get {
                return rotationLocks.Any(x => x.Value);
            }
        }

        public SwingModeOffsetCalculationSystem() {

            compassMovingAverage = new SimpleMovingAverage(2);
            compassMovingAverage.InitializeSamples(0f);
            // Resolved in the constructor, so CompassInputProvider must be registered before this
            // system is created.
            compassInputProvider = Main.GetSystem<CompassInputProvider>();

            rotationLocks = new Dictionary<string, bool>();
        }

        /// <summary>
        /// Each caller name owns one flag, which it releases only by setting it to false.
        /// </summary>
        public void EnableLockRotation(string lockCaller, bool isLockEnabled) {
            if (!rotationLocks.ContainsKey(lockCaller)) {
                rotationLocks.Add(lockCaller, isLockEnabled);
            } else {
                rotationLocks[lockCaller] = isLockEnabled;
            }
        }

        private void Test(float[] referenceBearings, float[] effectiveBearings) {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Test@SwingModeVisualizer, Results:");

            for (int i = 0; i < referenceBearings.Length; i++) {
                float referenceBearing = referenceBearings[i];
                for (int j = 0; j < effectiveBearings.Length; j++) {
                    float effectiveBearing = effectiveBearings[j];

                    float delta = CalculateDeltaToReferenceBearing(referenceBearing, effectiveBearing);

                    sb.Append("Ref:");
                    sb.Append(Mathf.RoundToInt(referenceBearing));
                    sb.Append(", Eff:");
                    sb.Append(Mathf.RoundToInt(effectiveBearing));
                    sb.Append(", Delta:");
                    sb.Append(Mathf.RoundToInt(delta));
                    sb.AppendLine();
                }
            }

            Debug.Log(sb.ToString());
        }

        public void Tick () {

            float correctedBearing = compassInputProvider.Bearing; //disable smoothing for test

            // While locked, DeltaToReferenceBearing and IsValid keep their last values. The pivot
            // offset below is still updated on every tick.
            if (!IsRotationLocked) {
                float deltaToReferenceBearing = CalculateDeltaToReferenceBearing(referenceBearing, correctedBearing);
                DeltaToReferenceBearing = deltaToReferenceBearing;

                // For example, a delta of 20 gives 0.11 and is valid, while -30 gives 0.17 and is
                // not.
                float normalizedDeltaToReferenceBearing = Mathf.Abs(deltaToReferenceBearing / 180f); //0f .. 1f
                IsValid = (normalizedDeltaToReferenceBearing <= VALID_DIRECTION_PERCENTAGE_THRESHOLD);

            }

            PivotOffsetX = CalculatePivotOffsetX();

            bool isInNeutralPosition = !IsOffsetInsideBallArea(pivotOffsetX);

            if (isInNeutralPosition) {
                validPivotOffsetForUnlockedRotationStateDuration = 0f;
            } else {
                validPivotOffsetForUnlockedRotationStateDuration += Time.deltaTime;
            }

            // The lock holds while the pivot is outside the ball area and for the first 0.5
            // seconds inside it. The lock is checked at the top of Tick, so a change takes effect
            // on the next tick.
            bool stayInLock = (validPivotOffsetForUnlockedRotationStateDuration <= PIVOT_OFFSET_FOR_UNLOCKED_ROTATION_STATE_MIN_DURATION);
            EnableLockRotation("NeutralPositionLock", stayInLock);
        }

        public void PostInitialize() {}

        public void Reset() {}

        public void Start(double referenceBearing) {
            this.referenceBearing = (float) referenceBearing;

            // The gyro runs only between Start and End; on device, CalculatePivotOffsetX reads its
            // attitude.
            Input.gyro.enabled = true;
        }

        public void End() {
            Input.gyro.enabled = false;
        }

        /// <summary>
        /// Returns the signed shortest angle from reference to current, in -180..180, positive when
        /// current lies clockwise of the reference. For example, with reference 350 and current 10
        /// the distances are 340 and 20; the shorter, wrap-around one gives -20, which is inverted
        /// to 20.
        /// </summary>
        private float CalculateDeltaToReferenceBearing(float referenceBearing, float currentBearing) {

            float smaller = referenceBearing < currentBearing ? referenceBearing : currentBearing;
            float bigger = referenceBearing > currentBearing ? referenceBearing : currentBearing;

            bool invert = referenceBearing > currentBearing;

            float distanceRound1 = bigger - smaller;
            float distanceRound2 = smaller + 360f - bigger;

            float range = distanceRound1 < distanceRound2 ? distanceRound1 : distanceRound2;
            bool isDistanceRound1 = distanceRound1 < distanceRound2;

            float delta = isDistanceRound1 ? range : -range;
            delta = !invert ? delta : -delta;

            return delta;
        }

        private float CalculatePivotOffsetX() {
            float attitudeY = 0f;

            if (Application.isEditor) {
                attitudeY = Input.GetAxis("Horizontal");
            } else {
                attitudeY = Input.gyro.attitude.y;
            }

            // A tilt of 0 gives the rest offset 0.5, and each unit of tilt moves the offset half a
            // unit the other way. For example, editor axis 1 gives 0, -1 gives 1, and a gyro y of
            // 0.2 gives 0.4.
            float pivotOffset = (PIVOT_OFFSET_X_REST - (attitudeY * PIVOT_OFFSET_X_RANGE * 0.5f));
            return pivotOffset;
        }

        /// <summary>
        /// The bounds are strict, so exactly 0.45 or 0.55 counts as outside, which matches the
        /// inclusive crossing test in the PivotOffsetX setter.
        /// </summary>
        private bool IsOffsetInsideBallArea(float value) {
            return value > PIVOT_OFFSET_X_REST - PIVOT_OFFSET_X_BALL_AREA_DELTA_FROM_CENTER && value < PIVOT_OFFSET_X_REST + PIVOT_OFFSET_X_BALL_AREA_DELTA_FROM_CENTER; // e.g. (0.45 .. 0.55f)
        }

    }

}
