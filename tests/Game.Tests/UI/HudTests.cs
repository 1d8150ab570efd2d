/*
 * Builds HUD widgets on bare scene objects and checks them frame by frame: the dragon's and
 * tower's blinking time labels, the flag that shows a hero avatar and shifts its sign, and the
 * loading spinner's moving bright line. Fields that must be set before a component wakes go
 * through Wake.
 */
using System;
using Epic.DataCommon.Types;
using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    public class HudTests : SceneObjects
    {
        private UILabel Label(string name, bool withTween)
        {
            var label = Root(name).AddComponent<UILabel>();
            // The tween runs red to black in ping-pong and starts disabled, so only a blink turns
            // it on.
            if (withTween)
            {
                var tween = label.gameObject.AddComponent<TweenColor>();
                tween.from = Color.red;
                tween.to = Color.black;
                tween.style = UITweener.Style.PingPong;
                tween.enabled = false;
            }
            return label;
        }

        /// <summary>The dragon's and the tower's HUD blocks, each with its time label.</summary>
        private (UILabel label, Action<bool> blink)[] TimeBlocks(bool withTween)
        {
            var dragonLabel = Label("DragonTime", withTween);
            var towerLabel = Label("TowerTime", withTween);
            // Each pair joins a label to its block's BlinkEffect; Wake sets timeLabel before the
            // block wakes.
            return new (UILabel, Action<bool>)[]
            {
                (dragonLabel, Wake<DragonBlock>(Root("Dragon"), b => b.timeLabel = dragonLabel).BlinkEffect),
                (towerLabel, Wake<InfinityTowerBlock>(Root("Tower"), b => b.timeLabel = towerLabel).BlinkEffect),
            };
        }

        [Fact]
        public void BlinkingTimeLabelStopsAtTheTweensStartColour()
        {
            var blocks = TimeBlocks(withTween: true);

            foreach (var (_, blink) in blocks)
            {
                blink(true);
            }
            EngineHost.RunFrames(10);

            foreach (var (label, blink) in blocks)
            {
                Assert.NotEqual(Color.red, label.color);
                blink(false);
                Assert.False(label.GetComponent<TweenColor>().enabled);
                // Stopping disables the tween and resets the colour to its from value, red,
                // wherever the ping-pong stood.
                Assert.Equal(Color.red, label.color);
            }
        }

        [Fact]
        public void TimeLabelWithoutTweenDoesNotBlink()
        {
            foreach (var (label, blink) in TimeBlocks(withTween: false))
            {
                blink(true);
                blink(false);
                // With no tween to run, the label keeps its default white.
                Assert.Equal(Color.white, label.color);
            }
        }

        [Fact]
        public void FlagCentresItsSignWithoutAHeroAndMovesItBack()
        {
            var root = Root("Flag");
            var flag = root.AddComponent<FlagLabel>();
            flag.label = Child(root, "Label").AddComponent<UILabel>();
            flag.signObject = Child(root, "Sign");
            flag.arrowObject = Child(root, "Arrow");
            flag.heroAvatar = Child(root, "Avatar").AddComponent<UISprite>();
            flag.signObject.transform.localPosition = new Vector3(40, 5, 0);

            flag.SetLabel("Castle", true, false, HeroType.Any);

            Assert.Equal("Castle", flag.label.text);
            Assert.False(flag.heroAvatar.gameObject.activeSelf);
            Assert.True(flag.signObject.activeSelf);
            Assert.False(flag.arrowObject.activeSelf);
            // With no hero the sign is centred on x only; y stays 5.
            Assert.Equal(new Vector3(0, 5, 0), flag.signObject.transform.localPosition);

            // With the third argument true and a hero type, the avatar and arrow show and the sign
            // goes back to x 40.
            flag.SetLabel("Castle", true, true, HeroType.Archer);

            Assert.True(flag.heroAvatar.gameObject.activeSelf);
            Assert.Equal("char3", flag.heroAvatar.spriteName);
            Assert.True(flag.arrowObject.activeSelf);
            Assert.Equal(new Vector3(40, 5, 0), flag.signObject.transform.localPosition);
        }

        [Fact]
        public void LoadingSpinnerMovesItsBrightestLineEveryTenthOfASecondUntilStopped()
        {
            var spinner = Root("Spinner").AddComponent<LoadingAnimator>();
            spinner.lines = new UISprite[8];
            for (int i = 0; i < spinner.lines.Length; i++)
            {
                spinner.lines[i] = Child(spinner.gameObject, "Line" + i).AddComponent<UISprite>();
            }
            // Alpha is matched to 1 within 1e-4, since a float alpha may miss 1 exactly.
            Func<int> brightest = () => Array.FindIndex(spinner.lines, l => Math.Abs(l.alpha - 1) < 1e-4f);

            spinner.StartAnimation();

            Assert.Equal(7, brightest());
            Assert.Equal(0.2125f, spinner.lines[0].alpha, 4);

            EngineHost.RunFor(0.12f);
            // 0.12 s is just over one tenth-second step, so the bright line wraps from 7 to 0.
            Assert.Equal(0, brightest());

            spinner.StopAnimation();
            EngineHost.RunFor(0.5f);
            // Half a second would be five more steps, yet once stopped the line stays at 0.
            Assert.Equal(0, brightest());
        }
    }
}
