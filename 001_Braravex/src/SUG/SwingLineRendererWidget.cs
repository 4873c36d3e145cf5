/*
 * Draws a swing result as a Vectrosity line of 15 points that grows across a reference panel from
 * its left edge. The points near the line's end wiggle up and down, and a perfect swing adds an
 * expanding circle effect. The constructor defers setup by a frame; setup reads the panel's world
 * corners, builds the line and saves copies of its starting points and segment colours. Animate
 * turns the swing data into a wiggle intensity, a fill amount and a perfect flag, and Tween builds
 * DOTween sequences that write into the point and colour lists. Those writes reach the screen only
 * when Update pushes colours and redraws.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Collections.Generic;

using Vectrosity;
using Braravex.Extensions;

using DG.Tweening;

namespace Braravex.SUG
{
    namespace UI
    {
        public class SwingLineRendererWidget : UIWidget
        {
            // Variables
            // ------ -------------------------------------------------
            readonly UnityEngine.Color32 positiveStartColor = new Color32(50, 50, 255, 50);
            readonly UnityEngine.Color32 positiveEndColor = new Color32(0, 0, 255, 255);

            readonly UnityEngine.Color32 negativeStartColor = new Color32(100, 100, 255, 50);
            readonly UnityEngine.Color32 negativeEndColor = new Color32(231, 20, 133, 255);

            /// <summary>
            /// Point count of the line; a continuous line of 15 points has 14 segments, which is
            /// why setup drops one colour.
            /// </summary>
            const int LINE_SEGMENTS = 15;

            readonly System.Random rnd;

            readonly RectTransform pnlLineDrawer;
            Image imgPerfectCircle;

            /// <summary>
            /// Null until the deferred setup runs. Update checks for this, but Clear, Animate and
            /// Tween use it directly, so they need setup to have run.
            /// </summary>
            VectorLine vectorLine;

            List<Vector3> vectorLineStartingState;
            List<Color32> colorStartingState;

            /// <summary>
            /// Set by Animate and cleared only when the wiggle sequence completes; while it is set,
            /// further Animate calls are ignored.
            /// </summary>
            bool isAnimating;

            /// <summary>
            /// Live per-segment colours that the colour tweens write into and that Update hands to
            /// the line each frame; Clear replaces this list with a copy of colorStartingState.
            /// </summary>
            List<Color32> colorReference;

            float xMin;
            float xMax;

            float yMin;
            float yMax;

            float deltaHeight;

            const int NUM_WIGGLE_LOOPS_MIN = 5;
            const int NUM_WIGGLE_LOOPS_MAX = 7;

            const float ANIMATION_DURATION_BASE = 1.7f;
            const float COLOR_ANIMATION_DURATION = 0.5f;

            /// <summary>
            /// Scales the base width by screen height over the canvas reference height, so when the
            /// screen matches the reference height the width is 30.
            /// </summary>
            float LineWidth { get { return LINE_WIDTH_BASE * (UnityEngine.Screen.height / Main.GetSystem<CanvasSetupSystem>().ReferenceHeight); } }
            const float LINE_WIDTH_BASE = 30f;

            const float WIGGLE_START_PERCENTAGE = 0.75f;
            const float WIGGLE_END_PERCENTAGE = 1f;

            const int PERFECT_SWING_ANIMATION_ANIM_LOOPS = 3;

            // ------ -------------------------------------------------

            // Initialization
            // ------ -------------------------------------------------
            public SwingLineRendererWidget(RectTransform rootInstance) : base(rootInstance)
            {
                this.rnd = new System.Random();
                this.pnlLineDrawer = rootInstance.FindComponent<RectTransform>("PnlReference");
                this.imgPerfectCircle = this.Root.FindComponent<Image>("ImgPerfectCircle");

                // The panel's corner positions are read in the deferred handler, and the line does
                // not exist until that handler runs.
                SlaveMB.Self.ExecuteNextFrame(this.HandleOnTransformValuesInitialized);
            }
            // ------ -------------------------------------------------
            void HandleOnTransformValuesInitialized()
            {
                Vector3[] reference = new Vector3[4];

                // Unity fills the corners as bottom-left, top-left, top-right, bottom-right, so
                // corners 0 and 1 form the left edge and corners 2 and 3 the right edge.
                this.pnlLineDrawer.GetWorldCorners(reference);

                // 3 ------ 2   ^   3 ------- 2
                // |        |       |         |
                // |    4   |       |         |
                // |        |       |         |
                // 0 ------ 1       0 ------- 1

                Vector3 xMin = Vector3.Lerp(reference[0], reference[1], 0.5f);
                Vector3 xMax = Vector3.Lerp(reference[2], reference[3], 0.5f);

                // Only x is kept from the two edge midpoints. The local xMin, which is the
                // mid-height point of the left edge, is also the starting position of every line
                // point.
                this.xMin = xMin.x;
                this.xMax = xMax.x;

                // With Unity's corner order, yMin is the panel's bottom, yMax its top, and
                // deltaHeight its height.
                this.yMin = reference[0].y;
                this.yMax = reference[1].y;

                this.deltaHeight = Mathf.Abs(reference[0].y - reference[1].y);

                List<Vector3> mediumPoints = new List<Vector3>();
                List<Color32> colors = new List<Color32>();

                for (int i = 0; i < LINE_SEGMENTS; i++)
                {
                    float percentage = i / (float)LINE_SEGMENTS;

                    // All points start stacked at the same spot, so the line begins with zero
                    // length.
                    mediumPoints.Add(xMin);

                    Color32 color = Color32.Lerp(
                        this.positiveStartColor,
                        this.positiveEndColor,
                        percentage
                    );

                    colors.Add(color);
                }

                colors.RemoveAt(0); // Remove item at zero since should only be necessary in line drawing
                // Fourteen colours remain, one per segment of the 15-point line. colorReference is
                // the live list, and colorStartingState is a separate copy that Clear restores
                // from.
                this.colorReference = colors;

                this.colorStartingState = new List<Color32>(colors);

                mediumPoints = mediumPoints.Select(vector => new Vector3(vector.x, vector.y, 10)).ToList();

                // Copied before the list is handed to the line, so tweens that write into the
                // line's points leave this saved state unchanged.
                this.vectorLineStartingState = new List<Vector3>(mediumPoints);

                VectorLine vectorLine = new VectorLine(
                    "SwingLineRenderer",
                    mediumPoints,
                    this.LineWidth
                    );

     
                vectorLine.lineType = LineType.Continuous;
                vectorLine.joins = Joins.Weld;
                vectorLine.smoothColor = true;

                this.vectorLine = vectorLine;

                vectorLine.Draw3D();
                this.Clear();
            }
            // ------ -------------------------------------------------
            public void Animate(SwingEvaluationData data)
            {
                // A second call while the animation is running is dropped; OnCompleteAnimation
                // clears isAnimating.
                if (isAnimating)
                {
                    return;
                }

                this.isAnimating = true;

                // Deviation is normalised between the club's minimum and maximum: min 2, max 10
                // and deviation 4 give 0.25. Anything below the minimum gives 0, and anything
                // above the maximum gives 1.
                float wiggleIntensity = Mathf.Clamp01((data.Deviation - data.Club.MinDeviation) / (data.Club.MaxDeviation - data.Club.MinDeviation));
                // Power from 0.9 to 1.1 counts as exactly 1, and other values are kept. fillAmount
                // then caps at 1.05, so a power of 1.3 fills to 1.05 and 0.5 fills to 0.5.
                float normalizedPower = data.NormalizedPower.IsInRange(0.9f, 1.1f, true) ? 1f : data.NormalizedPower;
                float fillAmount = Mathf.Clamp(normalizedPower, 0, 1.05f);

                // A perfect swing needs the deviation exactly at the club minimum and the power
                // snapped to 1.
                bool isPerfect = data.Deviation == data.Club.MinDeviation && normalizedPower == 1f;

                this.Tween(wiggleIntensity, fillAmount, isPerfect);


            }
            // ------ -------------------------------------------------
            void Tween(float wiggleIntensity, float fillAmount, bool isPerfect)
            {
                // Points and colours restart from the saved state before the new tweens are built.
                this.Clear();

                Sequence sequenceFillAmount = DOTween.Sequence();
                Sequence sequenceWiggle = DOTween.Sequence();
                Sequence sequenceColorAnimation = DOTween.Sequence();

                sequenceWiggle.OnComplete(OnCompleteAnimation); // Wiggle animation will take longer in either case

                bool leftStartWiggle = UnityEngine.Random.value < 0.5f;
                Ease wiggleMainEase = Ease.InOutCubic;
                // Random.Next excludes its upper bound, so numLoops is 5 or 6; either way
                // halfLoops below comes out as 3.
                int numLoops = rnd.Next(NUM_WIGGLE_LOOPS_MIN, NUM_WIGGLE_LOOPS_MAX);

                // After Clear the line holds 15 points, so i runs from 0 to 14.
                for (int i = 0; i < vectorLine.points3.Count; i++)
                {
                    // Dividing by 14 gives the last point a percentage of 1, so it reaches the
                    // fill end.
                    float percentage = i / (float)(LINE_SEGMENTS - 1);

                    float xSpan = this.xMax - this.xMin;

                    float amountXOfWidth = xSpan * fillAmount;

                    // Example: xMin 0, xMax 100, fillAmount 0.5 and i = 7 give a percentage of 0.5
                    // and a target x of 25.
                    float endValue = Mathf.Lerp(this.xMin, this.xMin + amountXOfWidth, percentage);

                    // Copy of the loop counter so each tween's lambdas keep their own point index.
                    // Every x tween starts at time 0 and runs 1.7 seconds. Its setter rebuilds the
                    // vector from the live y and z, so it can run alongside the same point's y
                    // wiggle.
                    int index = i;

                    /// X_AXIS
                    sequenceFillAmount.Insert(0, DOTween.To(
                        () => this.vectorLine.points3[index].x,
                        value => this.vectorLine.points3[index] = new Vector3(
                            value,
                            this.vectorLine.points3[index].y,
                            this.vectorLine.points3[index].z
                        ),
                        endValue,
                        ANIMATION_DURATION_BASE
                    ));

                    /// WIGGLE
                    float startingNormalHeight = this.deltaHeight / 2;
                    float startingYValue = this.yMin + startingNormalHeight;
                    float wigglePercentage = 0;

                    // Only points from 75% of the line onward wiggle, which is i = 11 to 14. For i
                    // = 11 the factor maps to about 0.14, or about 0.02 once squared; for i = 14
                    // it maps to 1.
                    if (percentage >= WIGGLE_START_PERCENTAGE && percentage <= WIGGLE_END_PERCENTAGE)
                    {
                        wigglePercentage = (percentage - WIGGLE_START_PERCENTAGE) / (WIGGLE_END_PERCENTAGE - WIGGLE_START_PERCENTAGE);
                    }

                    wigglePercentage = Mathf.Pow(wigglePercentage, 2);

                    // Zero intensity gives no wiggle, and any other intensity is raised to at
                    // least 0.35. Example: deltaHeight 200, intensity 0.25 and i = 14 give 1 * 100
                    // * 0.35 = 35.
                    float deltaY = wiggleIntensity == 0 ? 0 : wigglePercentage * startingNormalHeight * Mathf.Max(wiggleIntensity, 0.35f);

                    float mainDuration = 0.3f;
                    float timeRemainingUntilNormalValue = (1 - wigglePercentage) * 0.3f;

                    // Segments exist only for indices 0 to 13, so the last point has no colour
                    // tween. With any wiggle at all, every segment recolours to its place on the
                    // negative gradient.
                    if(wiggleIntensity > 0 && index < colorReference.Count)
                    {
                        Color32 normalColor = Color32.Lerp(
                            this.positiveStartColor,
                            this.positiveEndColor,
                            percentage
                        );

                        Color32 extremeColor = Color32.Lerp(
                            this.negativeStartColor,
                            this.negativeEndColor,
                            percentage
                        );

                        // Colour tweens start at 1.7 * 0.75 = 1.275 seconds and last 0.5 seconds.
                        // DOTween tweens a Color here, so the stored Color32 is converted in both
                        // directions.
                        sequenceColorAnimation.Insert(ANIMATION_DURATION_BASE * WIGGLE_START_PERCENTAGE, DOTween.To(
                            () => (Color)this.colorReference[index],
                            color => this.colorReference[index] = (Color32)color,
                            extremeColor,
                            COLOR_ANIMATION_DURATION
                        ));
                    }

                    Sequence mediumValueSequence = DOTween.Sequence();
                    int halfLoops = Mathf.CeilToInt(numLoops / 2f);

                    bool isNativeCount = true;

                    // With halfLoops at 3, f is 1, 2/3 and 1/3, giving amplitude factors of 1,
                    // 0.833 and 0.667 and durations of 0.3, 0.22 and 0.14 seconds.
                    for (int j = 0; j < halfLoops; j++)
                    {
                        // Fade out mod factor. One on the first run of the wiggle animation, shrinking on each further run
                        float f = 1f - (float)j / (halfLoops);
                        float wiggleModFactor = 0.5f + (f * 0.5f);
                        wiggleModFactor = leftStartWiggle ? wiggleModFactor * -1 : wiggleModFactor;
                        float currentDuration = mainDuration * 0.2f + (mainDuration * 0.8f) * f;

                        mediumValueSequence.Append(DOTween.To(() => this.vectorLine.points3[index].y, value => 
                            this.vectorLine.points3[index] = new Vector3(this.vectorLine.points3[index].x, value, this.vectorLine.points3[index].z)
                            , vectorLineStartingState[index].y + deltaY * wiggleModFactor, currentDuration).SetEase(wiggleMainEase) 
                        );

                        // isNativeCount is always true here, so the return swing is skipped only
                        // on the last loop. The targets are +1, -1, +0.833, -0.833 and +0.667
                        // times deltaY around the starting y, with the signs flipped when
                        // leftStartWiggle is set.
                        if(j < halfLoops - 1 || !isNativeCount)
                        {
                            mediumValueSequence.Append(DOTween.To(() => this.vectorLine.points3[index].y, value =>
                            this.vectorLine.points3[index] = new Vector3(this.vectorLine.points3[index].x, value, this.vectorLine.points3[index].z)
                            , vectorLineStartingState[index].y - deltaY * wiggleModFactor, currentDuration).SetEase(wiggleMainEase)
                            );
                        }
                    }

                    // Each point's wiggle starts at 1.275 seconds, and its five tweens add up to
                    // 1.18 seconds.
                    sequenceWiggle.Insert(ANIMATION_DURATION_BASE * WIGGLE_START_PERCENTAGE, mediumValueSequence);
                }

                /// PERFECT SWING
                if (isPerfect)
                {
                    // For a perfect swing, the circle pops in at 1.7 - 0.15 = 1.55 seconds with a
                    // bouncing scale up to 1 over one second.
                    Sequence seq = DOTween.Sequence();

                    float circleAppearTime = ANIMATION_DURATION_BASE - 0.15f;

                    RectTransform perfectCircleRt = this.imgPerfectCircle.GetComponent<RectTransform>();
                    perfectCircleRt.localScale = Vector3.zero;

                    seq.Insert(circleAppearTime, perfectCircleRt.DOScale(Vector3.one, 1f).SetEase(Ease.OutBounce));

                    List<GameObject> instances = new List<GameObject>();

                    Transform parentTransform = perfectCircleRt.parent;
                    GameObject originalImageObject = this.imgPerfectCircle.gameObject;

                    for (int i = 0; i < PERFECT_SWING_ANIMATION_ANIM_LOOPS; i++)
                    {
                        GameObject instance = UnityEngine.Object.Instantiate(originalImageObject) as GameObject;
                        instances.Add(instance);

                        instance.transform.SetParent(parentTransform, false);
                        // Clones become first siblings so they draw behind the other children of
                        // the circle's parent.
                        instance.transform.SetAsFirstSibling();

                        RectTransform rectTransform = instance.GetComponent<RectTransform>();
                        Image image = instance.GetComponent<Image>();

                        rectTransform.localScale = Vector3.zero;

                        // Clone i grows to scale 1.5 from 1.55 + 0.3i seconds, starting at alpha
                        // 0.4. It fades to 0 over 0.5 seconds from 1.75 + 0.3i.
                        seq.Insert(circleAppearTime + i * 0.3f, rectTransform.DOScale(1.5f, 1).SetEase(Ease.OutCubic));
                        image.color = new Color(image.color.r, image.color.g, image.color.b, 0.4f);
                        seq.Insert(circleAppearTime + 0.2f + i * 0.3f, image.DOFade(0, 0.5f).SetEase(Ease.Linear));
                    }

                    // The perfect sequence is nested in the fill sequence, and the fill sequence's
                    // completion destroys the clones.
                    sequenceFillAmount.Insert(0, seq);

                    sequenceFillAmount.OnComplete(() =>
                    {
                        foreach (GameObject instance in instances)
                        {
                            UnityEngine.Object.Destroy(instance);
                        }

                        instances.Clear();
                    });
                }
                /// ------------------

                sequenceWiggle.Play();
                // The three sequences are started together, so their insert times all count from
                // the same moment.
                sequenceFillAmount.Play();
                sequenceColorAnimation.Play();
                
            }
            // ------ -------------------------------------------------
            public void Clear()
            {
                // New lists are built from the saved state, so tweens writing into the live lists
                // never change the saved copies.
                this.vectorLine.points3 = new List<Vector3>(vectorLineStartingState);
                this.colorReference = new List<Color32>(this.colorStartingState);
                this.imgPerfectCircle.GetComponent<RectTransform>().localScale = Vector3.zero;
                this.vectorLine.Draw();
            }
            // ------ -------------------------------------------------
            public void Update()
            {
                // Update can run before the deferred setup has created the line.
                if (vectorLine == null)
                {
                    return;
                }

                // Tweens only change colorReference and points3; these two calls push both to the
                // line each frame.
                this.vectorLine.SetColors(this.colorReference);
                this.vectorLine.Draw3D();
            }
            // ------ -------------------------------------------------
            void OnCompleteAnimation()
            {
                this.isAnimating = false;
            }
            // ------ -------------------------------------------------
        }
    }
}
