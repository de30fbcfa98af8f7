/*
 * Tests that the input map resolves named buttons to keyboard adapters and reports their held,
 * value and up states frame by frame, and that it answers only for names registered in it. Each
 * test starts from an emptied map, so the demo mappings must be installed before a button is
 * looked up.
 */
using InputVH;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class InputTests : WorldTest
{
    /// <summary>
    /// Clears the map the manager holds statically, so a mapping left by one test cannot answer in
    /// the next.
    /// </summary>
    public InputTests() { InputMgr.Clear(); }

    internal static PointerEventData At(float x, float y) => new PointerEventData(null) { position = new Vector2(x, y) };

    [Fact]
    public void HoldingAndReleasingWIsReadThroughTheInputMap()
    {
        DemoInputMgr.InitialInputManager();
        IButton forward = InputMgr.GetButton(JoyKeyNames.ForwardKey);

        Input.Press(KeyCode.W);
        EngineLoop.Frames(1);
        Assert.True(forward.IsHeld());
        Assert.Equal(1, forward.GetCurrentValue());
        Assert.False(forward.IsUp());

        Input.Release(KeyCode.W);
        EngineLoop.Frames(1);
        Assert.False(forward.IsHeld());
        Assert.True(forward.IsUp());
        // IsUp is true only in the frame after the release, and one more frame clears it.
        EngineLoop.Frames(1);
        Assert.False(forward.IsUp());
        Assert.False(InputMgr.GetButton(JoyKeyNames.BackKey).IsHeld());
    }

    [Fact]
    public void TheMapAnswersOnlyForMappedNamesAndClearDropsAll()
    {
        Assert.False(InputMgr.ContainsMap(JoyKeyNames.VerticalJoy));
        Assert.Null(InputMgr.GetButton(JoyKeyNames.VerticalJoy));

        DemoInputMgr.InitialInputManager();
        Assert.True(InputMgr.ContainsMap(JoyKeyNames.LeftKey));
        var again = new KeyboardAdapter(KeyCode.A, JoyKeyNames.LeftKey);
        InputMgr.SetMap(again.Name, again);
        Assert.Same(again, InputMgr.GetButton(JoyKeyNames.LeftKey));

        InputMgr.Clear();
        Assert.False(InputMgr.ContainsMap(JoyKeyNames.ForwardKey));
    }
}
