/*
 * Tests the Status model on its own, without a scene. It covers draining over time, damage at
 * zero, pausing, clamping, gradient colour and alert thresholds. Run steps the engine before
 * calling Update, so each Update sees the new frame's time.
 */
using System.Collections.Generic;
using Survival.Models;
using UnityEngine;
using Xunit;

namespace Survival.Tests
{
    public class StatusTests : EngineTest
    {
        /// <summary>
        /// Maximum 100, a drain of 5 every Delay, 7 damage every DelayDamage while at zero, alerts
        /// at 50 and 20, and a gradient from red to green.
        /// </summary>
        private static Status.Settings Settings(bool limit) => new Status.Settings
        {
            Uid = "Hunger", Limit = limit, Maximum = 100, Decreasing = 5, Delay = 1, Damage = 7, DelayDamage = 2,
            Alerts = new[] { 50, 20 },
            Gradient = new Gradient
            {
                colorKeys = new[]
                {
                    new GradientColorKey { color = new Color(1, 0, 0, 1), time = 0 },
                    new GradientColorKey { color = new Color(0, 1, 0, 1), time = 1 }
                }
            }
        };

        private static void Run(Status status, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                EngineHost.Step();
                status.Update();
            }
        }

        [Fact]
        public void DrainsEveryDelayThenDamagesEveryDelayDamageAtZeroAndStandsStillWhilePaused()
        {
            var status = new Status(Settings(true));
            var damage = new List<(string Uid, int Amount, float At)>();
            status.Listen((uid, amount) => damage.Add((uid, amount, Time.time)));
            // Starting at 8, the value holds for 9 frames and is 3 after 11, so the first drain of
            // 5 lands on frame 10 or 11.
            status.SetValue(8);

            Run(status, 9);
            Assert.Equal(8, status.Value);
            Run(status, 2);
            Assert.Equal(3, status.Value);
            // While paused, 30 frames change nothing.
            status.OnPause(true);
            Run(status, 30);
            Assert.Equal(3, status.Value);
            status.OnPause(false);
            // After resuming, the next drain takes 3 down to 0, not −2.
            Run(status, 10);
            Assert.Equal(0, status.Value);
            Run(status, 1);
            Run(status, 25);

            // At zero two damage events arrive, each of 7, and 2 to 2.2 time units apart, which
            // matches DelayDamage.
            Assert.Equal(new[] { "Hunger", "Hunger" }, damage.ConvertAll(d => d.Uid));
            Assert.All(damage, d => Assert.Equal(7, d.Amount));
            Assert.InRange(damage[1].At - damage[0].At, 2f, 2.2f);
        }

        [Fact]
        public void ChangeIsClampedToMaximumOnlyWithLimitAndNeverBelowZero()
        {
            var limited = new Status(Settings(true));
            var open = new Status(Settings(false));
            limited.SetValue(95);
            open.SetValue(95);

            // From 95, adding 10 clamps the limited status to 100, while the open one keeps 105.
            // Normalized then gives 105 / 100 = 1.05, and −500 stops at 0.
            limited.Change(10);
            open.Change(10);

            Assert.Equal(100, limited.Value);
            Assert.Equal(105, open.Value);
            Assert.Equal(1.05f, open.Normalized(), 3);
            open.Change(-500);
            Assert.Equal(0, open.Value);
        }

        [Fact]
        public void ColourFollowsTheGradientAndAlertsArePercentages()
        {
            var status = new Status(Settings(true));
            // A value of 25 of 100 reads the gradient at 0.25, giving (0.75, 0.25, 0, 1) between
            // red and green. Alert step 1 picks Alerts[1] = 20, which normalizes to 0.2.
            status.SetValue(25);
            status.CurrentAlertStep = 1;

            Assert.Equal(new Color(0.75f, 0.25f, 0, 1), status.CurrentColor());
            Assert.Equal(0.2f, status.CurrentAlertNormilized(), 3);
        }
    }
}
