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
    public void AStickHeldThenLetGoIsReadThroughItsAdaptersAndPushesThePlayerExample()
    {
        VariableJoystick stick = Stick<VariableJoystick>();
        var h = new JoystickHorizontalAdapter(stick, JoyKeyNames.HorizontalJoy);
        InputMgr.SetMap(h.Name, h);
        var v = new JoystickVerticalAdapter(stick, JoyKeyNames.VerticalJoy);
        InputMgr.SetMap(v.Name, v);
        var player = new GameObject("Player").AddComponent<JoystickPlayerExample>();
        player.variableJoystick = stick;
        player.rb = player.gameObject.AddComponent<Rigidbody>();
        player.speed = 10;
        IButton hori = InputMgr.GetButton(JoyKeyNames.HorizontalJoy);
        IButton vert = InputMgr.GetButton(JoyKeyNames.VerticalJoy);

        // A pull along x alone holds the vertical adapter too: the stick is held, not the axis.
        stick.OnPointerDown(At(25, 0));
        EngineLoop.Frames(1);
        Assert.True(vert.IsHeld());
        Assert.Equal(0.5f, hori.GetCurrentValue(), 4);
        Assert.Equal(0, vert.GetCurrentValue());
        Assert.Equal(0.5f * 10 * Time.fixedDeltaTime, player.rb.velocity.x, 4);

        stick.OnDrag(At(0, -100));
        EngineLoop.Frames(1);
        Assert.Equal(-1, vert.GetCurrentValue(), 4);
        Assert.False(vert.IsUp());

        stick.OnPointerUp(At(0, -100));
        EngineLoop.Frames(1);
        Assert.False(vert.IsHeld());
        Assert.True(vert.IsUp());
        Assert.Equal(0, hori.GetCurrentValue());
        EngineLoop.Frames(1);
        Assert.False(vert.IsUp());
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
    public void DeadZoneZeroesSmallPullsRimClampsAndAxisOptionsDropTheOtherAxis()
    {
        VariableJoystick stick = Stick<VariableJoystick>();
        stick.DeadZone = -0.3f;

        stick.OnPointerDown(At(10, 10));
        Assert.Equal(Vector2.zero, stick.Direction);
        stick.OnDrag(At(30, 0));
        Assert.Equal(new Vector2(0.6f, 0), stick.Direction);
        stick.OnDrag(At(300, 400));
        Assert.Equal(new Vector2(0.6f, 0.8f), stick.Direction);

        stick.AxisOptions = AxisOptions.Horizontal;
        stick.OnDrag(At(30, 40));
        Assert.Equal(new Vector2(0.6f, 0), stick.Direction);
        // The dead zone is judged after the other axis is dropped.
        stick.AxisOptions = AxisOptions.Vertical;
        stick.OnDrag(At(40, 10));
        Assert.Equal(Vector2.zero, stick.Direction);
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
