/*
 * Drives the library's animators, timers and widgets frame by frame, and checks their values at
 * set times. The first test starts a program with an empty AppController so the clock advances. It
 * then starts several animations together and calls each one's Update after every Harness.Step
 * through Run, so the order of the Update calls decides the order of events that fall on the same
 * frame. The other tests copy poses between transform trees, turn rigidbodies off and back on, and
 * feed pointer and key input straight to the dispatchers and widgets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Braravex.Engine.UI;
using Braravex.Unity.Engine.Animation;
using Braravex.Utility.EventSystems;
using LorriDex.Engine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Braravex.Tests
{
    /// <summary>The animators, timers and widgets of the library, driven as a program drives them: on the frame loop of an AppController.</summary>
    public class AnimationTests
    {
        /// <summary>A program with no systems: its AppController only moves CustomTime once a frame.</summary>
        private class ClockBootstrapper : UnityBootstrapper
        {
            protected override AppController GetAppController()
            {
                return new AppController();
            }
        }

        /// <summary>Runs frames for the given time, calling the owner's per-frame update after each.</summary>
        private static void Run(float seconds, Action update)
        {
            // Frames are counted by adding Harness.Frame until the sum reaches the given time, so
            // a sum that falls just short because of float rounding adds one more frame.
            for (float t = 0; t < seconds; t += Harness.Frame)
            {
                Harness.Step();
                update();
            }
        }

        private static RectTransform Rect(Vector2 anchorMin, Vector2 anchorMax)
        {
            var rect = (RectTransform)new GameObject("Rect", typeof(RectTransform)).transform;
            rect.anchorMin = anchorMin;
            rect.anchorMax = anchorMax;
            return rect;
        }

        [Fact]
        public void AnimatorsAndTimersRunOnTheAppControllersClock()
        {
            Harness.Reset();
            new GameObject("Program").AddComponent<ClockBootstrapper>();
            // Each letter appears 0.08 s after the last; after a punctuation mark the pause is 0.5
            // s.
            var typewriter = ProgramsTests.Add<UITextAnimatorMB>("Typewriter", ("updateInterval", 0.08f), ("updateIntervalAfterPunctuation", 0.5f));
            var typed = Harness.Child(typewriter.transform, "Text", typeof(Text)).GetComponent<Text>();
            var glow = new GameObject("Glow", typeof(SpriteRenderer)).AddComponent<GlowAnimator>();
            (glow.glowMin, glow.glowMax) = (new Color32(0, 0, 0, 255), new Color32(255, 255, 255, 255));
            // One frame runs before any animation starts, so their clocks start from a running
            // program.
            Harness.Step();

            var moved = Rect(Vector2.zero, Vector2.one);
            var popped = Rect(new Vector2(0.2f, 0.4f), new Vector2(0.6f, 0.8f));
            var wiggled = new GameObject("Wiggled").transform;
            var body = new GameObject("Body").AddComponent<Rigidbody>();
            var done = new List<string>();
            var movement = new RectTransformMovementAnimator();
            // Anchors go from (0,0)-(1,1) to (1,0)-(2,1) after a 0.5 s delay, over 1 s; at 1 s it
            // is halfway, with anchorMin at (0.5, 0), and it ends at 1.5 s.
            movement.Play(moved, new Vector2(1, 0), new Vector2(2, 1), 0.5f, 1f, () => done.Add("moved"));
            // The anchors open out from their centre (0.4, 0.6); at 1 s, anchorMin is at (0.26,
            // 0.46), 70% of the way to (0.2, 0.4), which fits a 0.3 s delay and a 1 s run ending
            // at 1.3 s.
            var popup = new RectTransformPopupAnimation(popped, 1f, 0.3f, _ => done.Add("popped"));
            var wiggle = new RectTransformWiggleAnimator(wiggled, 0.1f, 10f);
            wiggle.Play();
            var still = new GameObject("Still").transform; // built with the defaults: stays at its origin
            var stillWiggle = new RectTransformWiggleAnimator(still);
            stillWiggle.Play();
            var bodyMovement = new RigidbodyMovementAnimator();
            // No delay and 1 s to reach (4,0,0), so at 0.5 s the body is at (2,0,0).
            bodyMovement.Play(body, new Vector3(4, 0, 0), 0f, 1f, () => done.Add("body"));
            var timer = new ActionTimer();
            timer.Fire(() => done.Add("timer"), 0.5f, 2);
            var reds = new List<byte>();
            var angles = new List<float>();
            // The body updates before the timer, and the movement before it too, which is why
            // "body" comes before the second "timer" at 1 s, and "moved" before the third "timer"
            // at 1.5 s.
            Action update = () =>
            {
                movement.Update();
                popup.Update();
                wiggle.Update();
                stillWiggle.Update();
                bodyMovement.Update();
                timer.Update();
                // Sorts the glow's red channel into 0 near black, 255 near white and 128 in
                // between, so the asserts can look for both ends.
                reds.Add(glow.GetComponent<SpriteRenderer>().color.r > 0.95f ? (byte)255 : glow.GetComponent<SpriteRenderer>().color.r < 0.05f ? (byte)0 : (byte)128);
                // Euler z runs from 0 to 360, so a turn of 350 is read as -10, and both sides of
                // the swing can be checked.
                angles.Add(wiggled.eulerAngles.z > 180 ? wiggled.eulerAngles.z - 360 : wiggled.eulerAngles.z);
            };
            typewriter.SetText("A. B");

            Assert.Equal(new Vector2(0.4f, 0.6f), popped.anchorMin, new Vector3Comparer()); // the popup starts collapsed to its centre
            Run(0.5f, update);
            // "A" and "." appear within about 0.16 s, and the 0.5 s pause after the full stop
            // still holds at the 0.5 s check.
            Assert.Equal("A.", typed.text); // the pause right after the punctuation
            Assert.Equal(Vector2.zero, moved.anchorMin, new Vector3Comparer()); // still in its delay
            Assert.Equal(new Vector3(2, 0, 0), body.position, new Vector3Comparer());
            Run(0.5f, update);
            Assert.Equal("A. B", typed.text);
            Assert.Equal(new Vector2(0.5f, 0f), moved.anchorMin, new Vector3Comparer());
            Assert.Equal(new Vector2(0.26f, 0.46f), popped.anchorMin, new Vector3Comparer());
            // Runs to 2.2 s, past every end time, so every animation has to be at its target.
            Run(1.2f, update);
            Assert.Equal(new Vector2(1, 0), moved.anchorMin, new Vector3Comparer());
            Assert.Equal(new Vector2(2, 1), moved.anchorMax, new Vector3Comparer());
            Assert.Equal(new Vector2(0.6f, 0.8f), popped.anchorMax, new Vector3Comparer());
            Assert.Equal(new Vector3(4, 0, 0), body.position, new Vector3Comparer());
            Assert.Equal(new[] { "timer", "body", "timer", "popped", "moved", "timer" }, done);
            Assert.Contains((byte)0, reds); // the glow swings between its two colours
            Assert.Contains((byte)255, reds);
            Assert.InRange(angles.Min(), -10f, -9f);
            Assert.InRange(angles.Max(), 9f, 10f);
            Assert.Equal(1f, still.rotation.w); // unturned, not NaN

            // After the pause the last angles read exactly 0, so the wiggle settles at its origin
            // and stays there.
            wiggle.PauseAtOrigin();
            Run(2f, update);
            Assert.Equal(0f, angles.Last());
            Assert.Equal(new[] { 0f, 0f, 0f }, angles.Skip(angles.Count - 3));
        }

        /// <summary>
        /// Vectors count as equal within 0.02; the hash is always 0, so Equals alone decides.
        /// </summary>
        private class Vector3Comparer : IEqualityComparer<Vector3>, IEqualityComparer<Vector2>
        {
            public bool Equals(Vector3 a, Vector3 b) => Vector3.Distance(a, b) < 0.02f;
            public bool Equals(Vector2 a, Vector2 b) => Vector2.Distance(a, b) < 0.02f;
            public int GetHashCode(Vector3 v) => 0;
            public int GetHashCode(Vector2 v) => 0;
        }

        [Fact]
        public void TransformStatesAreCopiedAndRestored()
        {
            Harness.Reset();
            // Builds a root, an Arm and a named child, with rigidbodies on the Arm and the child
            // only.
            GameObject Tree(string name, string child)
            {
                var root = new GameObject(name);
                var arm = new GameObject("Arm", typeof(Rigidbody));
                arm.transform.SetParent(root.transform);
                new GameObject(child, typeof(Rigidbody)).transform.SetParent(arm.transform);
                return root;
            }
            var ragdoll = Tree("Ragdoll", "Hand");
            var pose = Tree("Pose", "Hand");
            var other = Tree("Other", "Claw");
            pose.transform.Find("Arm/Hand").localPosition = new Vector3(1, 2, 3);
            pose.transform.Find("Arm").localRotation = Quaternion.Euler(0, 90, 0);

            // The trees have the same names, so the pose's local position and rotation reach the
            // matching ragdoll parts.
            new TransformSynchronizer(pose.transform).CopyTo(new TransformSynchronizer(ragdoll.transform));
            Assert.Equal(new Vector3(1, 2, 3), ragdoll.transform.Find("Arm/Hand").localPosition);
            Assert.Equal(Quaternion.Euler(0, 90, 0), ragdoll.transform.Find("Arm").localRotation);
            new TransformSynchronizer(pose.transform).CopyTo(new TransformSynchronizer(other.transform)); // trees differ: nothing is copied
            Assert.Equal(Quaternion.identity, other.transform.Find("Arm").localRotation);

            // The root has no rigidbody, so bodies holds the Arm and then the Hand.
            var bodies = ragdoll.GetComponentsInChildren<Rigidbody>();
            bodies[0].isKinematic = true;
            bodies[1].velocity = Vector3.one;
            bodies[1].drag = 2;
            var disabler = new RigidbodyDisabler(ragdoll);
            disabler.Disable();
            Assert.All(bodies, b => Assert.True(b.isKinematic));
            // Enable gives each body back its kinematic flag from before Disable, while the Hand
            // comes back with zero velocity and zero drag, as the asserts check.
            disabler.Enable();
            Assert.Equal(new[] { true, false }, bodies.Select(b => b.isKinematic));
            Assert.Equal(Vector3.zero, bodies[1].velocity);
            Assert.Equal(0f, bodies[1].drag);
        }

        [Fact]
        public void WidgetsAndInputDispatchersReactOnTheFrameLoop()
        {
            Harness.Reset();
            var button = new GameObject("Button", typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
            var dispatcher = button.AddDispatcher();
            var events = new List<string>();
            dispatcher.OnDown += b => events.Add("down");
            dispatcher.OnHeld += b => events.Add("held");
            dispatcher.OnUp += b => events.Add("up");
            var keys = new InputActionHandler();
            keys.AddAction(KeyCode.Space, () => events.Add("space"));
            Harness.Step();
            // Calls every pointer handler on the button directly, in place of an event system.
            void Press(bool down)
            {
                foreach (var handler in button.GetComponents<MonoBehaviour>())
                    if (down && handler is IPointerDownHandler d)
                        d.OnPointerDown(new PointerEventData(null));
                    else if (!down && handler is IPointerUpHandler u)
                        u.OnPointerUp(new PointerEventData(null));
            }
            Press(true);
            // A second down while already held gives no second "down".
            Press(true); // a second touch while held
            // Each frame held adds one "held", so the two steps give two.
            Harness.Step();
            Harness.Step();
            Press(false);
            Harness.Step();
            // With the button not interactable, a press records nothing.
            button.interactable = false;
            Press(true);
            Harness.Step();
            Input.SetKey(KeyCode.Space, true);
            Harness.Step();
            // The handler fires on the frame the key goes down; the next Update, with the key
            // still held, adds nothing.
            keys.Update();
            Harness.Step();
            keys.Update(); // still held: no second action
            Assert.Equal(new[] { "down", "held", "held", "up", "space" }, events);

            var panel = (RectTransform)new GameObject("Burger", typeof(RectTransform)).transform;
            panel.sizeDelta = new Vector2(400, 200);
            // The panel slides toward the top right over 1 s; hidden, it sits at its size, (400,
            // 200).
            var slide = new SlidePanelWidget(panel, SlidePanelWidget.Anchor.TOP_RIGHT, 1f, false);
            slide.OnHideComplete += w => events.Add("hidden");
            slide.OnShowComplete += w => events.Add("shown");
            slide.Hide();
            Harness.Run(0.5f);
            // At 0.5 s, x is around halfway, at 200, and the panel stays active until the slide
            // ends.
            Assert.InRange(panel.anchoredPosition.x, 150f, 250f);
            Assert.True(panel.gameObject.activeSelf);
            Harness.Run(0.6f);
            Assert.Equal(new Vector2(400, 200), panel.anchoredPosition);
            Assert.False(panel.gameObject.activeSelf);
            // Show makes the panel active at once, before it slides back to zero.
            slide.Show();
            Assert.True(panel.gameObject.activeSelf);
            Harness.Run(1.1f);
            Assert.Equal(Vector2.zero, panel.anchoredPosition);
            // The first five entries are the button and key events.
            Assert.Equal(new[] { "hidden", "shown" }, events.Skip(5));

            var logger = new DataLoggerWidget((RectTransform)new GameObject("Logger", typeof(RectTransform)).transform);
            int frames = 0;
            // The getters are read at Tick, so a value set after Register, such as frames = 7, is
            // what shows.
            logger.Register("Frames", () => frames);
            logger.Register("State", () => "SWING");
            frames = 7;
            logger.Tick();
            Assert.Equal(new[] { "Frames: 7", "State: SWING" }, GameObject.Find("Logger").GetComponentsInChildren<Text>().Select(t => t.text));
            logger.Destroy();
            // Object.Destroy takes effect at the end of the frame, so one Step has to pass before
            // the object is gone.
            Harness.Step();
            Assert.Null(GameObject.Find("Logger"));
        }
    }
}
