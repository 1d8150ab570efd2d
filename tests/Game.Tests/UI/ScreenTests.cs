/*
 * Checks three screen helpers on hand-built objects: the stabilizer that sets UIRoot's manual
 * height from the screen's shape, a slot pool that parks and reuses slots, and the bug-report
 * button that places its report in depth beside an info panel. Screen size is static and shared,
 * so the stabilizer test restores it in a finally block.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    public class ScreenTests : SceneObjects
    {
        /// <summary>A pool of slots as the program's slot screens keep them: each slot sits on a child of the prefab's copy.</summary>
        private class Slots : GenericSlotContainer<UISprite>
        {
            public void Init() { slots = new List<UISprite>(); }
            public UISprite Get(int row) { return GetSlot(row); }
            public void Clear() { ClearSlots(); }
            public void Remove(UISprite slot) { RemoveSlot(slot); }
            public int Active { get { return activeSlots; } }
            public override void Filter(System.Enum type) { }
        }

        [Fact]
        public void StabilizerGrowsTheUiHeightOnScreensTallerThanTwoThirds()
        {
            var root = Root("UI Root").AddComponent<UIRoot>();
            root.manualHeight = 640;
            try
            {
                Screen.width = 1024;
                Screen.height = 768;
                Wake<UIStabilizer>(Root("Stabilizer"), s => s.targetRoot = root);
                // 768 of 1024 is 0.75, above two thirds, so the 640 height grows to 720.
                Assert.Equal(720, root.manualHeight);

                Screen.width = 1280;
                Screen.height = 720;
                Wake<UIStabilizer>(Root("Stabilizer"), s => s.targetRoot = root);
                // At 720 of 1280, 0.5625, a new stabilizer leaves the already grown 720 in place.
                Assert.Equal(720, root.manualHeight);
            }
            finally
            {
                // Puts the shared screen size back to 1280 by 720 even when an assertion fails.
                Screen.width = 1280;
                Screen.height = 720;
            }
        }

        [Fact]
        public void SlotPoolReusesHiddenSlotsByRow()
        {
            var prefab = Root("SlotPrefab");
            Child(prefab, "Icon").AddComponent<UISprite>();
            var container = Root("Container").AddComponent<Slots>();
            container.backpack = Child(container.gameObject, "Grid").AddComponent<UIGrid>();
            container.prefab = prefab;
            container.Init();

            var first = container.Get(0);
            var second = container.Get(1);

            Assert.Equal(2, container.backpack.transform.childCount);
            // Each slot sits under a copy of the prefab named by its row, zero-padded to three
            // digits.
            Assert.Equal("000", first.transform.parent.name);
            Assert.Equal("001", second.transform.parent.name);
            Assert.Equal(2, container.Active);

            container.Clear();
            // Clear then Remove hides the copy rather than destroying it: the grid still holds 2
            // children afterwards.
            container.Remove(first);

            Assert.Equal(0, container.Active);
            Assert.False(first.transform.parent.gameObject.activeSelf);

            // Row 0 hands back the same hidden sprite, reactivated, so no third copy is made and
            // one slot is active.
            Assert.Same(first, container.Get(0));
            Assert.True(first.transform.parent.gameObject.activeSelf);
            Assert.Equal(2, container.backpack.transform.childCount);
            Assert.Equal(1, container.Active);
        }

        [Fact]
        public void ReportBugOpensTheReportBesideTheInfoPanel()
        {
            EngineHost.AddResource("BugReport", () =>
            {
                var report = new GameObject("BugReport");
                report.transform.localPosition = new Vector3(0, 0, -2);
                return report;
            });
            var screen = Root("Screen");
            var info = Child(screen, "InfoPanel");
            info.transform.localPosition = new Vector3(0, 0, -20);
            var button = Child(screen, "ReportButton").AddComponent<ReportBug>();
            button.InfoPanel = info;

            button.SendMessage("OnClick");

            // The clone is parented under the screen, so it is looked up there by its (Clone)
            // name.
            var report = screen.transform.Find("BugReport(Clone)");
            Assert.NotNull(report);
            // The report's z is set beside the info panel's -20, not left at the prefab's own -2.
            Assert.Equal(-27, report.localPosition.z);
        }
    }
}
