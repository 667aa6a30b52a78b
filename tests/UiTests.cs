/*
 * Checks the UI state manager and event manager with two stub states that write to the shared log:
 * NormalState records enter, exit and events, and AnimatedState also records PreExit. Each test
 * changes states or sends events, steps frames, and then compares the log's order with
 * CurrentState, PreState and Enable. Dialog handling is checked on the scene's demo dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UiTests : SceneTest
{
    readonly Scene scene;
    /// <summary>
    /// The stub states get this list through their log field, so one list records the order across
    /// all states.
    /// </summary>
    readonly List<string> log = new List<string>();

    public UiTests()
    {
        scene = Scene.Build();
    }

    class NormalState : UINormalState
    {
        public string name;
        public List<string> log;
        public override void Enter(UIState preState, bool isBack, params object[] objects) { log.Add("enter " + name); }
        public override void Exit(UIState nextState, bool isBack, params object[] objects) { log.Add("exit " + name); }
        public override void HandleEvent(string eventName, int id) { log.Add(name + " got " + eventName); }
    }

    /// <summary>
    /// As a UICoroutineState it gets PreExit before its exit, and animTime sets how long the change
    /// waits.
    /// </summary>
    class AnimatedState : UICoroutineState
    {
        public string name;
        public List<string> log;
        public override void Enter(UIState preState, bool isBack, params object[] objects) { log.Add("enter " + name); }
        public override void Exit(UIState nextState, bool isBack, params object[] objects) { log.Add("exit " + name); }
        public override void PreExit(UIState nextState, bool isBack, params object[] objects) { log.Add("pre-exit " + name); }
        public override void HandleEvent(string eventName, int id) { log.Add(name + " got " + eventName); }
    }

    [Fact]
    public void DialogDismissesBackwardsThenHidesOnceInRealTime()
    {
        int finished = 0;
        Dialog dialog = scene.stateManager.ShowDialog(DialogDemo.DialogName);
        dialog.SetOnFinished(new EventDelegate(delegate () { finished++; }));
        Animation animation = dialog.transform.GetComponentsInChildren<Animation>()[0];
        AnimationState state = animation["open"];
        Assert.Equal(1, state.speed);
        // Slowing game time to 0.1 shows that the dismiss runs on real time, because the dialog
        // still hides after a few frames.
        Time.timeScale = 0.1f;

        Assert.True(scene.Click("ButtonClose"));
        // Closing plays the open animation backwards and drops the dialog from ShownDialogs at
        // once.
        Assert.True(dialog.IsDismissing() && state.speed == -1 && animation.isPlaying);
        Assert.Empty(scene.stateManager.ShownDialogs);
        Host.Frames(5);
        // A second Dismiss during the dismiss must not restart it or fire the finish callback
        // again, so finished stays 1.
        dialog.Dismiss();
        Host.Frames(5);
        Assert.True(dialog.gameObject.activeSelf);
        Host.Frame();
        Assert.False(dialog.gameObject.activeSelf);
        Host.Frames(5);
        Assert.Equal(1, finished);

        scene.stateManager.ShowDialog(DialogDemo.DialogName);
        // Showing the dialog again resets the animation to forward from the start.
        Assert.True(!dialog.IsDismissing() && state.speed == 1 && state.time == 0);
        Assert.Single(scene.stateManager.ShownDialogs);
    }

    [Fact]
    public void NormalStatesChangeAtOnceAndGoingBackKeepsPreStateOneWay()
    {
        var a = new NormalState { name = "a", log = log };
        var b = new NormalState { name = "b", log = log };
        scene.stateManager.ChangeState(a, false);
        scene.stateManager.ChangeState(b, false);
        // Going forward records a as b's PreState; going back to a with isBack true leaves a's
        // PreState null.
        Assert.Same(a, b.PreState);
        scene.stateManager.ChangeState(a, true);
        Assert.Null(a.PreState);
        Assert.Same(a, scene.stateManager.CurrentState);
        Assert.True(a.Enable);
        // Normal states change at once, so each exit comes right before the next enter.
        Assert.Equal(new[] { "enter a", "exit a", "enter b", "exit b", "enter a" }, log);
    }

    [Fact]
    public void CoroutineStatesExitAfterAnimTimeWithInputOffMeanwhile()
    {
        var a = new AnimatedState { name = "a", log = log, animTime = 0.49f };
        var b = new AnimatedState { name = "b", log = log };
        scene.stateManager.ChangeState(a, false);
        UIEventManager.Instance.HandleEvent("tap", 1);
        Host.Frame();
        // The log expects only one "a got tap" from these two taps, as a state is enabled a frame
        // after it becomes current, just as b is below.
        UIEventManager.Instance.HandleEvent("tap", 2);

        scene.stateManager.ChangeState(b, false);
        Host.Frames(29);
        // Tap 3 arrives during the exit delay and must not reach either state.
        UIEventManager.Instance.HandleEvent("tap", 3);
        // After 29 frames a is still current; the 30th makes b current.
        Assert.Same(a, scene.stateManager.CurrentState);
        Host.Frame();
        Assert.Same(b, scene.stateManager.CurrentState);
        Assert.False(b.Enable);
        Host.Frame();
        Assert.True(b.Enable);
        Assert.Same(a, b.PreState);
        // The order shows PreExit runs when the change starts and exit only when the delay ends.
        Assert.Equal(new[] { "enter a", "a got tap", "pre-exit a", "exit a", "enter b" }, log);
    }

    [Fact]
    public void EventManagerCallsEachRegistrationOnceThenTheState()
    {
        scene.stateManager.ChangeState(new NormalState { name = "state", log = log }, false);
        UIEventManager.XEventListener listener = (eventName, id) => log.Add("listener got " + eventName);
        UIEventManager.Instance.RegisterListener(listener);
        // Registering the same listener twice makes it run twice per event.
        UIEventManager.Instance.RegisterListener(listener);
        UIEventManager.Instance.HandleEvent("tap", 1);
        // One UnRegister removes one registration, so the swipe reaches the listener once.
        UIEventManager.Instance.UnRegisterListener(listener);
        UIEventManager.Instance.HandleEvent("swipe", 2);
        // Listeners get each event before the current state does.
        Assert.Equal(new[] { "enter state", "listener got tap", "listener got tap", "state got tap", "listener got swipe", "state got swipe" }, log);
    }
}
