/*
 * Drives IInputService and IMappedInputService as bound in the game scene, or built directly over
 * a wrapper that reports the mouse as over a GUI. Key and mouse tests log every event in order;
 * the mapping tests add InputMappings through Watch and record the Pressed and Released states of
 * the GenerateImpulse control. Press and Release set a key and then run one frame, so each change
 * is seen before the next step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalneRel;
using UniRx;
using UnityEngine;
using Xunit;

// Framework input, as the game's scene binds it. Update streams start a frame after subscribing.
public class InputTests
{
    static void Press(KeyCode key) { Input.Press(key); Engine.Frame(); }
    static void Release(KeyCode key) { Input.Release(key); Engine.Frame(); }

    [Fact]
    public void KeyEventsComeOnDownAndUpAndOneInnerStreamPerHold()
    {
        var input = GameScene.Load().Resolve<IInputService>();
        var log = new List<string>();
        input.KeyDownEvents(KeyCode.A).Subscribe(k => log.Add("down " + k));
        input.KeyUpEvents(KeyCode.A).Subscribe(k => log.Add("up " + k));
        var holds = 0;
        // Each hold yields its own inner stream; n numbers the holds so the log shows which inner
        // stream emitted.
        input.KeyHeldEvents(KeyCode.A).Select(held => (held, n: ++holds))
            .Subscribe(h => h.held.Subscribe(k => log.Add("held " + k + h.n), () => log.Add("end" + h.n)));
        // A frame after subscribing, so the update streams are running before the first press.
        Engine.Frame();

        for (var i = 0; i < 2; i++)
        {
            Press(KeyCode.A);
            Engine.Frames(3);
            Release(KeyCode.A);
        }

        // Every hold logs down, then held twice from its own inner stream, then up, and only after
        // that does the inner stream complete.
        Assert.Equal(new[] { "down A", "held A1", "held A1", "up A", "end1", "down A", "held A2", "held A2", "up A", "end2" }, log);
    }

    [Fact]
    public void MouseEventsCarryThePositionAndDragsLastWhileHeld()
    {
        var input = GameScene.Load().Resolve<IInputService>();
        var log = new List<string>();
        input.MouseDownEvents(0).Subscribe(p => log.Add("down " + p.x));
        input.MouseUpEvents(0).Subscribe(p => log.Add("up " + p.x));
        input.MouseDragEvents(0).Subscribe(p => log.Add("drag " + p.x));
        input.MouseDragObservables(0).Subscribe(drag => drag.Subscribe(p => log.Add("inner " + p.x), () => log.Add("inner end")));
        input.MouseDownEvents(1).Subscribe(p => log.Add("right down"));
        var moves = new List<Vector3>();
        input.MouseMovements.Subscribe(moves.Add);
        Engine.Frame();

        // The button goes down without a frame, so the first frame already sees position 10, and
        // down is reported at 10.
        Input.Press(KeyCode.Mouse0);
        foreach (var x in new[] { 10, 20, 30 })
        {
            Input.SetMousePosition(new Vector3(x, 5, 0));
            Engine.Frame();
        }
        Release(KeyCode.Mouse0);
        Engine.Frame();

        // One inner drag stream covers the whole hold, emitting only at 30 and ending after up;
        // the right-button subscription never fires.
        Assert.Equal(new[] { "down 10", "drag 10", "drag 20", "drag 30", "inner 30", "up 30", "inner end" }, log);
        Assert.Equal(new[] { new Vector3(10, 0, 0), new Vector3(10, 0, 0) }, moves);
    }

    /// <summary>The engine's Input through UnityInputWrapper, with a GUI under the mouse (the stand-in has no GUI).</summary>
    class InputOverGui : UnityInputWrapper, IInputWrapper
    {
        public bool Over = true;
        /// <summary>
        /// Re-listing IInputWrapper on this class makes interface calls map to this hiding member
        /// instead of the base one.
        /// </summary>
        public new bool IsMouseOverGUI => Over;
    }

    [Fact]
    public void EventsOverTheGuiAreDroppedUnlessIncluded()
    {
        GameScene.Load();
        var (gui, log) = (new InputOverGui(), new List<string>());
        // Built by hand over this wrapper and per-frame updates, so GUI filtering can be toggled
        // through Over.
        var input = new InputService(gui, Observable.EveryUpdate());
        input.IsMouseOverGUI.Subscribe(over => log.Add("over " + over));
        input.KeyDownEvents(KeyCode.A).Subscribe(_ => log.Add("down"));
        input.KeyDownEvents(KeyCode.A, true).Subscribe(_ => log.Add("down over ui"));
        input.KeyUpEvents(KeyCode.A).Subscribe(_ => log.Add("up"));
        input.MouseDownEvents(0).Subscribe(_ => log.Add("click"));
        input.MouseUpEvents(0, true).Subscribe(_ => log.Add("unclick over ui"));
        input.MouseDragObservables(0).Subscribe(_ => log.Add("drag"));
        Engine.Frame();

        Input.Press(KeyCode.Mouse0);
        Press(KeyCode.A);
        // Sorted so that order is ignored; while the mouse is over the GUI, the plain key down and
        // click are dropped, and only streams told to include GUI events, plus drags, pass.
        Assert.Equal(new[] { "down over ui", "drag", "over True" }, log.OrderBy(e => e));
        log.Clear();
        gui.Over = false;
        Input.Release(KeyCode.Mouse0);
        Release(KeyCode.A);
        // Once Over is false, the plain key up passes again, and the mouse up that includes GUI
        // events fires as well.
        Assert.Equal(new[] { "over False", "unclick over ui", "up" }, log.OrderBy(e => e));
    }

    /// <summary>
    /// Adds the mappings, records each GenerateImpulse state, and runs a frame so the subscription
    /// is live.
    /// </summary>
    static (IMappedInputService, List<ControlState>) Watch(params InputMapping[] mappings)
    {
        var mapped = GameScene.Load().Resolve<IMappedInputService>();
        foreach (var mapping in mappings) mapped.InputMappings.Add(mapping);
        var states = new List<ControlState>();
        mapped.GetControlState(Control.GenerateImpulse).Subscribe(states.Add);
        Engine.Frame();
        return (mapped, states);
    }

    [Fact]
    public void MappedInputsOnOneControlActAsOneButton()
    {
        var pad = KeyCode.Joystick2Button0 + 5;
        var (_, states) = Watch(new InputMapping(new KeyboardControl(KeyCode.A), Control.GenerateImpulse),
            new InputMapping(InputControl.GetFromKeyCode(pad), Control.GenerateImpulse));

        Press(KeyCode.A);
        Press(pad);
        Release(KeyCode.A);
        // Two inputs on one control act as one button: Pressed once, with no Released while the
        // joystick button is still held.
        Assert.Equal(new[] { ControlState.Pressed }, states);
        Release(pad);
        Assert.Equal(new[] { ControlState.Pressed, ControlState.Released }, states);
    }

    [Fact]
    public void GateOffAndRemovalReleaseAHeldControlAndAMappingIsAddedOnce()
    {
        var gate = new ReactiveProperty<bool>(true);
        var gated = new InputMapping(new KeyboardControl(KeyCode.A), Control.GenerateImpulse, true, gate);
        var plain = new InputMapping(new KeyboardControl(KeyCode.B), Control.GenerateImpulse);
        var (mapped, states) = Watch(gated, plain);

        Press(KeyCode.A);
        gate.Value = false;
        // Turning the gate off while A is held releases the control without a key release.
        Assert.Equal(new[] { ControlState.Pressed, ControlState.Released }, states);
        Release(KeyCode.A);
        Press(KeyCode.B);
        // Removing the mapping that is holding the control releases it.
        mapped.InputMappings.Remove(plain);
        Release(KeyCode.B);
        Assert.Equal(new[] { ControlState.Pressed, ControlState.Released, ControlState.Pressed, ControlState.Released }, states);

        // Adding a mapping that is already present throws.
        Assert.Throws<Exception>(() => mapped.InputMappings.Add(gated));
    }

    [Fact]
    public void ClearingOrReplacingMappingsEndsTheOldOnes()
    {
        var a = new InputMapping(new KeyboardControl(KeyCode.A), Control.GenerateImpulse);
        var (mapped, states) = Watch(a);

        Press(KeyCode.A);
        // Clearing while A is held releases the control, and A presses afterwards count for
        // nothing.
        mapped.InputMappings.Clear();
        Release(KeyCode.A);
        Press(KeyCode.A);
        Release(KeyCode.A);
        mapped.InputMappings.Add(a);
        // Replacing index 0 drops A's mapping, so only the later B press adds a state.
        mapped.InputMappings[0] = new InputMapping(new KeyboardControl(KeyCode.B), Control.GenerateImpulse);
        Press(KeyCode.A);
        Release(KeyCode.A);
        Press(KeyCode.B);

        Assert.Equal(new[] { ControlState.Pressed, ControlState.Released, ControlState.Pressed }, states);
    }

    [Fact]
    public void GetFromKeyCodeGivesTheControlOfEachKindOfCode()
    {
        var pad = (JoystickControl)InputControl.GetFromKeyCode(KeyCode.Joystick8Button19);

        Assert.IsType<KeyboardControl>(InputControl.GetFromKeyCode(KeyCode.Space));
        Assert.Equal(MouseButton.MiddleButton, ((MouseControl)InputControl.GetFromKeyCode(KeyCode.Mouse2)).Button);
        // A code offset from JoystickButton0 belongs to no particular joystick.
        Assert.Equal(Joystick.AnyJoystick, ((JoystickControl)InputControl.GetFromKeyCode(KeyCode.JoystickButton0 + 3)).Joystick);
        Assert.Equal((Joystick.Joystick8, JoystickButton.Button19), (pad.Joystick, pad.Button));
        // Every kind of code maps back to the key code it came from.
        foreach (var code in new[] { KeyCode.Space, KeyCode.Mouse2, KeyCode.JoystickButton0 + 3, KeyCode.Joystick8Button19 })
            Assert.Equal(code, InputControl.GetFromKeyCode(code).KeyCode);
    }
}
