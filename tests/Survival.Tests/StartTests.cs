/*
 * Covers start-up. One test feeds typed commands to Program.Main and checks the echoed log, the
 * error for an unknown path, the elapsed game time and the open window count. The other opens the
 * alert through its open signal and checks its text, its parent and each way to close it.
 */
using System;
using System.IO;
using Acme.Gui;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Game;
using Survival.Windows;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zenject;

namespace Survival.Tests
{
    public class StartTests : EngineTest
    {
        [Fact]
        public void TypedInputStartsTheGameAndRunsFrames()
        {
            // The blank line between commands is not echoed: the expected log shows only the two
            // real commands.
            Console.SetIn(new StringReader("wait 2\n\ntap Nowhere\n"));
            string output = Logged(Program.Main);

            Assert.Contains("> wait 2" + Environment.NewLine + "> tap Nowhere" + Environment.NewLine
                + "Error: Nothing is shown at Nowhere", output);
            // Time.time must read 2.3 to three decimals after the typed wait.
            Assert.Equal(2.3f, Time.time, 3);
            var windows = UnityEngine.Object.FindObjectOfType<SceneContext>().Container.Resolve<WindowsController>();
            // With nothing opened, one window counts as open, and the alert raises that to 2.
            Assert.Equal(1, windows.OpenWindows());
        }

        [Fact]
        public void AlertShowsItsTextUpperCaseAndOkCloseOrBackgroundGoBack()
        {
            DiContainer container = SceneBuilder.Build().Container;
            EngineHost.Step();
            var windows = container.Resolve<WindowsController>();
            OpenSignal<AlertAttentionPopupManager, string> alert = windows.Window<AlertAttentionPopupManager, string>();

            // Each pass reopens the alert and closes it a different way: the OK button, the close
            // button, and a tap on the alert itself.
            foreach (string close in new[] { "HUD/Alert/_ok", "HUD/Alert/_close", "HUD/Alert" })
            {
                alert.Fire("NoInternet");
                EngineHost.Step();
                Assert.Equal(2, windows.OpenWindows());
                // The key "NoInternet" is shown as this upper-case text.
                Assert.Equal("NO INTERNET CONNECTION", EngineHost.Find("HUD/Alert/_description").GetComponent<Text>().text);
                Assert.Same(UnityEngine.Object.FindObjectOfType<UIHudController>().transform, EngineHost.Find("HUD/Alert").transform.parent);
                EngineHost.Tap(close);
                Assert.Equal(1, windows.OpenWindows());
                Assert.Throws<ArgumentException>(() => EngineHost.Find("HUD/Alert"));
            }

            alert.Fire("Storm");
            Assert.Equal("STORM", EngineHost.Find("HUD/Alert/_description").GetComponent<Text>().text);
            // The second back press must not close the base window: the count stays 1 and
            // HUD/Interface stays active.
            container.Resolve<OnBack>().Fire();
            container.Resolve<OnBack>().Fire();
            Assert.Equal(1, windows.OpenWindows());
            Assert.True(EngineHost.Find("HUD/Interface").activeSelf);
        }
    }
}
