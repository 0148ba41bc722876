using LitJson;
using UnityEngine;
using Xunit;
using static Game.Tests.TestSetup;

namespace Game.Tests
{
    public class LayoutHelperTests
    {
        static T Child<T>(Transform parent, string name) where T : Component
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            return go.AddComponent<T>();
        }

        [Fact]
        public void GridAutoCenterShiftsByPivot()
        {
            Fresh();
            GameObject go = new GameObject("grid");
            go.AddComponent<UIGrid>().cellWidth = 100;
            GridAutoCenter center = go.AddComponent<GridAutoCenter>();
            for (int i = 0; i < 5; i++)
            {
                Child<UILabel>(go.transform, "row" + i);
            }
            // Five cells 100 wide lie at x 0 to 400. Centring moves the grid by -200 so the middle
            // cell sits at 0, while the children keep their own positions.
            center.RefreshPosition();
            Assert.Equal(-200f, go.transform.localPosition.x);
            Assert.Equal(400f, go.transform.GetChild(4).localPosition.x);
            // The right pivot moves the grid by -400, so the last cell sits at 0.
            center.m_ePivot = GridAutoCenter.GridPivot.Right;
            center.RefreshPosition();
            Assert.Equal(-400f, go.transform.localPosition.x);
        }

        [Fact]
        public void AutoSizeCtrlLetterboxesOutsideTheAspectRange()
        {
            Fresh();
            Camera camera = new GameObject("Camera").AddComponent<Camera>();
            Screen.SetResolution(1024, 768, true);
            new GameObject("ui").AddComponent<AutoSizeCtrl>();
            // At 1024x768 the camera is cut to 0.81 of the height and centred: y = (1 - 0.81) / 2
            // = 0.095.
            Assert.Equal(0.81f, camera.rect.height, 3);
            Assert.Equal(0.095f, camera.rect.y, 3);

            // Reset so the check sees only what the 1136x640 case does, not the letterbox left
            // from above.
            camera.rect = new Rect(0, 0, 1, 1);
            Screen.SetResolution(1136, 640, true);
            new GameObject("ui").AddComponent<AutoSizeCtrl>();
            Assert.Equal(new Rect(0, 0, 1, 1).ToString(), camera.rect.ToString());

            Screen.SetResolution(2000, 640, true);
            new GameObject("ui").AddComponent<AutoSizeCtrl>();
            // At 2000x640 the width is cut so the shown aspect is at most 1.78.
            Assert.True(camera.rect.width < 1 && 2000 * camera.rect.width / 640 <= 1.78f);
            // Put back to 960x640 for the tests that follow.
            Screen.SetResolution(960, 640, true);
        }

        [Fact]
        public void PanelClipAutoSizeFitsTheScreenAspect()
        {
            Fresh();
            GameObject go = new GameObject("panel");
            go.AddComponent<UIPanel>().clipRange = new Vector4(0, 0, 960, 640);
            PanelClipAutoSize fit = go.AddComponent<PanelClipAutoSize>();
            fit.m_eAlgin = PanelClipAutoSize.Algin.Left;
            Screen.SetResolution(1136, 640, true);
            Engine.Step(0.1f);
            // With Left alignment the 1136-wide clip is centred at 568, half its width, so its
            // left edge stays at 0.
            Assert.Equal(1136f, go.GetComponent<UIPanel>().clipRange.z, 1);
            Assert.Equal(568f, go.GetComponent<UIPanel>().clipRange.x, 1);
            Screen.SetResolution(960, 640, true);
        }

        [Fact]
        public void DynamisObjRebindsItsTenRowsAsThePanelScrolls()
        {
            Fresh();
            GameObject panel = new GameObject("panel");
            panel.AddComponent<UIPanel>();
            panel.AddComponent<UIDraggablePanel>();
            UIGrid grid = Child<UIGrid>(panel.transform, "grid");
            grid.arrangement = UIGrid.Arrangement.Vertical;
            grid.cellHeight = 100;
            GameObject template = new GameObject("row");
            template.AddComponent<UILabel>();
            template.SetActive(false);

            DynamisObj list = new GameObject("list").AddComponent<DynamisObj>();
            list.m_objGrids = grid;
            list.m_objTarget = template;
            list.m_CreateObjCallback = (row, data) => { row.SetActive(true); row.GetComponent<UILabel>().text = data.ToString(); };
            JsonData items = JsonMapper.ToObject("[" + string.Join(",", System.Linq.Enumerable.Range(0, 30)) + "]");
            list.Init(items);
            // Thirty items but only ten rows, named 000 to 009.
            Assert.Equal(10, grid.transform.childCount);
            Assert.Equal("0", grid.transform.Find("000").GetComponent<UILabel>().text);

            panel.GetComponent<UIDraggablePanel>().MoveRelative(new Vector3(0, 500, 0));
            Engine.Step(0.02f);
            // Scrolling 500, which is five rows of 100, rebinds row 002 to item 12, ten on from
            // its first item. It sits at 12 * -100 = -1200.
            Assert.Equal("12", grid.transform.Find("002").GetComponent<UILabel>().text);
            Assert.Equal(-1200f, grid.transform.Find("002").localPosition.y);
        }
    }
}
