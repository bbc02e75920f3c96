/*
 * Tests the library pieces the screens build on, without the shared game fixture: edge-triggered
 * pad input, text breaking, frame animation, timed overlays, award progress and cutscene
 * keyframes. Each test builds its objects directly and sets their states by hand. It reads results
 * through public members, or through Peek.Field where a value has no public member. Two helpers
 * build pad input with a chosen last and current frame, and Layer builds a cutscene layer with
 * fixed fade and movement keys so the timing tests can trace exact numbers.
 */
using System;
using System.Collections.Generic;
using CutscenesLibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;
using Xunit;

namespace XnaProject.Tests
{
    /// <summary>
    /// The rules the screens rest on in the library parts: input across frames, text breaking,
    /// animation frames, transitions, awards and cutscene timing.
    /// </summary>
    public class LibraryRuleTests
    {
        /// <summary>
        /// Sticks centred, triggers released, and only the given buttons held.
        /// </summary>
        static GamePadState Pad(params Buttons[] buttons)
        {
            return new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons);
        }

        /// <summary>
        /// An input whose last frame had lastButtons held on pad index and whose current frame has
        /// currentButtons held.
        /// </summary>
        static InputManager Input(int index, Buttons[] lastButtons, Buttons[] currentButtons)
        {
            InputManager input = new InputManager();
            // Both frames are set because a press counts only when a button is down now and was up
            // on the last frame.
            input.LastGamePadStates[index] = Pad(lastButtons);
            input.CurrentGamePadStates[index] = Pad(currentButtons);
            return input;
        }

        #region Input

        [Fact]
        public void AButtonCountsOnTheFrameItGoesDownOnly()
        {
            InputManager down = Input(1, new Buttons[0], new[] { Buttons.A });
            InputManager held = Input(1, new[] { Buttons.A }, new[] { Buttons.A });

            Assert.True(down.IsButtonPressed(1, Buttons.A));
            Assert.True(down.IsActionTriggered(Actions.MenuSelect, 1));
            // A button held on both frames is not a new press, and pad index 0 saw nothing at all.
            Assert.False(held.IsButtonPressed(1, Buttons.A));
            Assert.False(down.IsButtonPressed(0, Buttons.A));

            // A menu open to any player hears pad two and says which pad it was.
            PlayerIndex pressedBy;
            // A null player index lets any pad answer.
            Assert.True(down.IsButtonPressed((PlayerIndex?)null, Buttons.A));
            Assert.True(down.IsMenuSelect(null, out pressedBy));
            Assert.Equal(PlayerIndex.Two, pressedBy);
        }

        #endregion

        #region Text

        [Fact]
        public void LoadingTipIsBrokenIntoAtMostTwoLinesOfFiftyCharacters()
        {
            string tip = "Send the green pterodactyl to a zone where your cavemen are hurt, " +
                         "and it will heal every one of them before the aliens strike again.";

            // The tip is longer than two fifty-character lines can hold, so the test checks only
            // the line count, the length cap and the first line's start.
            string[] lines = Fonts.BreakTextIntoLines(tip, 50, 2).Split('\n');

            Assert.Equal(2, lines.Length);
            Assert.All(lines, line => Assert.True(line.Length <= 50));
            Assert.StartsWith("Send the green", lines[0]);
        }

        #endregion

        #region Animation and transitions

        [Fact]
        public void AnimationStepsAtItsRateAndWrapsAndACopyPlaysOnItsOwn()
        {
            Animation animation = new Animation();
            animation.FrameCount = 3;
            animation.FramesPerSecond = 4;

            // At 4 frames a second each frame lasts 0.25 s: after 0.2 s the animation is still on
            // frame 0, and the next 0.1 s brings the total to 0.3 s, which is frame 1.
            animation.UpdateFrame(0.2f);
            Assert.Equal(0, Peek.Field<int>(animation, "frame"));
            animation.UpdateFrame(0.1f);
            Assert.Equal(1, Peek.Field<int>(animation, "frame"));

            // The copy starts on frame 1. Another 0.5 s advances the original two more frames,
            // from 1 to 3, which wraps to 0 on three frames, while the copy stays on 1.
            Animation copy = new Animation(animation);
            animation.UpdateFrame(0.5f);
            Assert.Equal(0, Peek.Field<int>(animation, "frame"));
            Assert.Equal(1, Peek.Field<int>(copy, "frame"));
        }

        [Fact]
        public void TimedOverlayFadesInStaysForItsTimeThenEnds()
        {
            Transition overlay = new Transition();
            overlay.LoadTextContent(null, "Health found", TimeSpan.FromSeconds(1), Vector2.Zero);
            overlay.CurrentTransition = TransitionState.FadeIn;

            GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.1));
            // Twenty-five frames of 0.1 s (2.5 s) are expected to finish the fade-in. Forty more
            // (4 s) run through the one-second hold and end in Destructor.
            for (int i = 0; i < 25; i++)
                overlay.Update(frame);
            Assert.Equal(TransitionState.Normal, overlay.CurrentTransition);

            for (int i = 0; i < 40; i++)
                overlay.Update(frame);
            Assert.Equal(TransitionState.Destructor, overlay.CurrentTransition);
        }

        #endregion

        #region Awards

        [Fact]
        public void AwardUnlocksAtItsTargetAndNotBefore()
        {
            AwardsComponent awards = new AwardsComponent(null);
            // The award is found by name, so the test follows whatever ProgressNeeded it has. One
            // short of that must leave it locked.
            Award kingOfTheHills = awards.Awards.Find(a => a.Name == "King of the Hills");

            awards.AddAwardProgress("King of the Hills", "Player1", kingOfTheHills.ProgressNeeded - 1);
            Assert.False(kingOfTheHills.IsUnlocked());
            Assert.Equal(0, awards.GetAwardsUnlocked());

            awards.AddAwardProgress("King of the Hills", "Player1", 1);
            Assert.True(kingOfTheHills.IsUnlocked());
            Assert.Equal(1, awards.GetAwardsUnlocked());
            // GetAwardProgress lists progress in the same order as Awards.
            Assert.Equal(kingOfTheHills.ProgressNeeded, awards.GetAwardProgress()[awards.Awards.IndexOf(kingOfTheHills)]);
        }

        #endregion

        #region Cutscenes

        /// <summary>
        /// The fade keys give value 0 at time 0 and 255 at time 2. The first movement key has
        /// position (0, 0) and size (100, 50) at time 0, and each given time adds a key with
        /// position (200, 100) and size (300, 150).
        /// </summary>
        static DisplayEvent Layer(params float[] times)
        {
            DisplayEvent layer = new DisplayEvent();
            layer.textureName = "Textures/Cutscenes/Layer";
            layer.displayEventFade = new DisplayEventFade();
            layer.displayEventMovement = new DisplayEventMovement();
            layer.displayEventFade.AddDisplayEventFadeItem(new DisplayEventFadeItem(0, 0));
            layer.displayEventFade.AddDisplayEventFadeItem(new DisplayEventFadeItem(255, 2));
            layer.displayEventMovement.AddDisplayEventMovementItem(new DisplayEventMovementItem(Vector2.Zero, new Vector2(100, 50), 0, 0));
            foreach (float time in times)
                layer.displayEventMovement.AddDisplayEventMovementItem(
                    new DisplayEventMovementItem(new Vector2(200, 100), new Vector2(300, 150), 1, time));
            return layer;
        }

        [Fact]
        public void LayerFadesAndMovesLinearlyBetweenItsKeysAndHoldsPastThem()
        {
            DisplayEvent layer = Layer(4);

            // Before the first key the fade holds 0. At time 1 it is halfway to 255, so 127.5,
            // which comes out as 127. Past the last key it holds 255.
            Assert.Equal(0, layer.displayEventFade.GetCurrentFade(-1));
            Assert.Equal(127, layer.displayEventFade.GetCurrentFade(1));
            Assert.Equal(255, layer.displayEventFade.GetCurrentFade(9));

            // With keys at 0 and 4, time 2 is halfway: position goes from (0, 0) toward (200, 100)
            // and gives (100, 50), and size goes from (100, 50) toward (300, 150) and gives (200,
            // 100). Time 7 is past the last key, so the layer holds that key's position.
            Assert.Equal(new Vector2(100, 50), layer.displayEventMovement.GetCurrentPosition(2));
            Assert.Equal(new Vector2(200, 100), layer.displayEventMovement.GetCurrentSize(2));
            Assert.Equal(new Vector2(200, 100), layer.displayEventMovement.GetCurrentPosition(7));
        }

        [Fact]
        public void SceneRunsUntilItsLatestKeyAndUnknownScenesAreRefused()
        {
            DisplayIntroSystem system = new DisplayIntroSystem();
            DisplayEventGroup first = new DisplayEventGroup();
            first._eventGroupID = 0;
            first.AddDisplayEvent(Layer(3));
            DisplayEventGroup second = new DisplayEventGroup();
            second._eventGroupID = 1;
            second.AddDisplayEvent(Layer(5));
            second.AddDisplayEvent(Layer(6));
            system.Add(first);
            system.Add(second);

            // Scene 1's layers have their last keys at 5 and 6, so the scene ends at the later
            // one, 6.
            Assert.True(system.SetCurrentScene(1));
            Assert.Equal(6, system.SceneEndTime);
            // With an offset of 10 the scene runs while the time is below 10 + 6 = 16.
            system.SetOffsetTime(10);
            Assert.True(system.IsSceneStillRunning(15.9f));
            Assert.False(system.IsSceneStillRunning(16));

            // No group has ID 7, so the call returns false and the scene chosen before, with its
            // end time, stays.
            Assert.False(system.SetCurrentScene(7));
            Assert.Equal(6, system.SceneEndTime);
        }

        #endregion
    }
}
