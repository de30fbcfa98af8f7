using System.Reflection;
using InputVH;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class InputTests : WorldTest
{
    public InputTests() { InputMgr.Clear(); }

    /// <summary>A stick of the given kind inside a canvas, its background (radius 50) at the origin, started.</summary>
    internal static T Stick<T>() where T : Joystick
    {
        var canvas = new GameObject("Canvas", typeof(Canvas));
        var go = new GameObject("Stick");
        go.transform.SetParent(canvas.transform, false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(400, 400);
        var bg = new GameObject("Background");
        bg.transform.SetParent(go.transform, false);
        T stick = go.AddComponent<T>();
        typeof(Joystick).GetField("background", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(stick, bg.transform);
        EngineLoop.Frames(1);
        return stick;
    }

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

    [Fact]
    public void FloatingAndDynamicSticksShowAtThePressAndOnlyDynamicFollowsThePull()
    {
        DynamicJoystick dynamic = Stick<DynamicJoystick>();
        RectTransform bg = (RectTransform)dynamic.transform.Find("Background");
        Assert.False(bg.gameObject.activeSelf);

        dynamic.OnPointerDown(At(60, 40));
        Assert.True(bg.gameObject.activeSelf);
        Assert.Equal(new Vector2(60, 40), bg.anchoredPosition);
        // Pulled 1.5 radii right: the background follows the 0.5 past the threshold.
        dynamic.OnDrag(At(135, 40));
        Assert.Equal(new Vector2(85, 40), bg.anchoredPosition);
        Assert.Equal(new Vector2(1, 0), dynamic.Direction);
        dynamic.OnPointerUp(At(135, 40));
        Assert.False(bg.gameObject.activeSelf);

        FloatingJoystick floating = Stick<FloatingJoystick>();
        RectTransform fbg = (RectTransform)floating.transform.Find("Background");
        floating.OnPointerDown(At(60, 40));
        floating.OnDrag(At(135, 40));
        Assert.Equal(new Vector2(60, 40), fbg.anchoredPosition);
        Assert.Equal(new Vector2(1, 0), floating.Direction);
    }
}
