/*
 * The framework tests check the QFramework pieces the game builds on: typed events, object pools,
 * collection and delegate helpers, the Director's sequences, the Schedule, the state machine,
 * singletons and the message-routing managers. Tests that need Unity objects start the LoginView
 * scene first and step frames through Engine, because destruction, state transfers and scheduled
 * tasks only take effect on later frames. TestFSM, Idle, Moving, Counted, CountingIniter, Receiver
 * and Sender are small subclasses made only for these tests. Idle.Log is static, so its test
 * clears it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QFramework;
using UnityEngine;
using Xunit;

/// <summary>The game's own framework.</summary>
public class FrameworkTests
{
    [Fact]
    public void TypeEventsRegisterSendAndUnRegister()
    {
        var events = new TypeEventSystem();
        var got = new List<string>();
        IUnRegister first = events.Register<EventType.TipsEvent>(e => got.Add("a" + e.txt));
        events.Register<EventType.TipsEvent>(e => got.Add("b" + e.txt));
        // Sending an event type with no listener does nothing.
        events.Send(new EventType.GameOver("not listened"));
        events.Send(new EventType.TipsEvent("1", 0));
        // Once first is unregistered only the b handler hears "2", and after UnRegisterAll nothing
        // hears "3", giving a1, b1, b2.
        first.UnRegister();
        events.Send(new EventType.TipsEvent("2", 0));
        events.UnRegisterAll();
        events.Send(new EventType.TipsEvent("3", 0));
        Assert.Equal(new[] { "a1", "b1", "b2" }, got);
        Assert.Empty(events.UnregisterList);
    }

    [Fact]
    public void UnRegisterWhenGameObjectDestroyed()
    {
        Engine.Start("LoginView");
        int count = 0;
        var go = new GameObject("listener");
        TypeEventSystem.Global.Register<EventType.ClickAtk>(e => count++).UnRegisterWhenGameObjectDestroyed(go);
        TypeEventSystem.Global.Send(new EventType.ClickAtk());
        // Unity destroys objects at the end of the frame, so a step passes before the second send
        // finds the handler gone.
        UnityEngine.Object.Destroy(go);
        Engine.Step();
        TypeEventSystem.Global.Send(new EventType.ClickAtk());
        Assert.Equal(1, count);
    }

    /// <summary>
    /// Item counts OnRecycled calls so the test can see whether a refused recycle reset it.
    /// </summary>
    private class Item : IPoolable
    {
        public int resets;
        public bool IsRecycled { get; set; }
        public void OnRecycled() => resets++;
    }

    [Fact]
    public void PoolsHandBackWhatWasRecycled()
    {
        // The pool starts filled with 2 lists, and its reset action clears a list when it is
        // recycled, so the list handed out again is empty.
        var simple = new SimpleObjectPool<List<int>>(l => l.Clear(), 2);
        Assert.Equal(2, simple.Count);
        List<int> list = simple.Allocate();
        list.Add(1);
        simple.Recycle(list);
        Assert.Empty(simple.Allocate());

        var safe = new SafeObjectPool<Item>();
        Item item = safe.Allocate();
        Assert.True(safe.Recycle(item));
        // Recycling an item that is already recycled returns false and does not reset it a second
        // time, so resets stays at 1.
        Assert.False(safe.Recycle(item));
        Assert.Equal(1, item.resets);
        // The pool hands back the same item and marks it as no longer recycled.
        Assert.Same(item, safe.Allocate());
        Assert.False(item.IsRecycled);

        List<int> pooled = ListPool<int>.Get();
        pooled.Add(5);
        // Release2Pool puts the list back, and the next Get returns that same list, emptied.
        pooled.Release2Pool();
        Assert.Same(pooled, ListPool<int>.Get());
        Assert.Empty(pooled);
    }

    [Fact]
    public void CollectionAndDelegateHelpers()
    {
        var seen = new List<int>();
        new[] { 1, 2 }.ForEach(i => seen.Add(i));
        new List<int> { 3, 4 }.ForEachReverse(i => seen.Add(i));
        new List<int> { 7 }.ForEach((i, v) => seen.Add(i * 10 + v));
        // ForEachReverse visits 4 then 3, and the indexed ForEach passes index 0 and value 7,
        // giving 0 × 10 + 7 = 7.
        Assert.Equal(new[] { 1, 2, 4, 3, 7 }, seen);
        Assert.Throws<ArgumentException>(() => Enumerable.Range(0, 1).ForEach(null));

        var a = new Dictionary<int, string> { [1] = "a" };
        // Merging a repeated key with the same value is accepted and gives two entries, while a
        // conflicting value for key 1 throws ArgumentException.
        Assert.Equal(2, a.Merge(new Dictionary<int, string> { [1] = "a", [2] = "b" }).Count);
        Assert.Throws<ArgumentException>(() => a.Merge(new Dictionary<int, string> { [1] = "x" }));
        // AddRange keeps the existing value for a key it already has unless its last argument is
        // true, which then replaces "a" with "z".
        a.AddRange(new Dictionary<int, string> { [1] = "z", [3] = "c" });
        Assert.Equal("a", a[1]);
        a.AddRange(new Dictionary<int, string> { [1] = "z" }, true);
        Assert.Equal("z", a[1]);

        Func<int> none = null;
        Action nothing = null;
        int calls = 0;
        // A null Func gives its default of 0 and a null Action returns false; the two real calls
        // add 2 and 3 × 4, giving calls = 14.
        Assert.Equal(0, none.InvokeGracefully());
        Assert.False(nothing.InvokeGracefully());
        Assert.True(((Action<int>)(x => calls += x)).InvokeGracefully(2));
        Assert.True(((Delegate)(Action<int, int>)((x, y) => calls += x * y)).InvokeGracefully(3, 4));
        Assert.Equal(14, calls);
        Assert.Equal("EventType.ClickDice", GenericUtil.GetTypeName<EventType.ClickDice>());
    }
    [Fact]
    public void DirectorPlaysOneSequenceAtATime()
    {
        Engine.Start("LoginView");
        new GameObject("director").AddComponent<Director>();
        var log = new List<string>();
        // The sequence stops after the "wait" step until ContinueSequence(-1) lets it go on; steps
        // whose flag is false never log.
        var seq = new QSequence().Then(() => log.Add("then")).Wait(() => log.Add("wait"), 0.1f)
            .WaitOrNot(false, () => log.Add("skipped")).ThenOrNot(false, () => log.Add("skipped"))
            .ThenOrNot(true, () => log.Add("or")).WaitOrNot(true, () => log.Add("end"));
        seq.Play();
        // A second sequence cannot play while one is running.
        Assert.Throws<Exception>(() => new QSequence().Play());
        Engine.Wait(0.2f);
        Assert.Equal(new[] { "then", "wait" }, log);
        Director.Instance.ContinueSequence(-1);
        Engine.Step();
        Assert.Equal(new[] { "then", "wait", "or", "end" }, log);
        Engine.Step();
        // One more step disposes the finished sequence, after which a new one can play and its
        // Then step runs at once.
        Assert.True(seq.Disposed);
        new QSequence().Then(() => log.Add("next")).Play();
        Assert.Equal("next", log.Last());
    }

    [Fact]
    public void ScheduleRunsTasksInFixedSteps()
    {
        Engine.Start("LoginView");
        Schedule schedule = new GameObject("schedule").AddComponent<Schedule>();
        var log = new List<string>();
        schedule.Invoke(() => log.Add("a"), 0.1f);
        schedule.Invoke(() => log.Add("b"), 0.1f);
        // Invoke returns an id that CancelInvoke takes; cancelling that id again later finds
        // nothing and logs a message with the id.
        int cancelled = schedule.Invoke(() => log.Add("cancelled"), 0.1f);
        schedule.Invoke(() => log.Add("later"), 0.2f);
        schedule.CancelInvoke(cancelled);
        Engine.Step(); Engine.Step(); Engine.Step();
        // Tasks due in 0.1 s have not run after three fixed steps and run on the fourth; tasks due
        // on the same step run with the later-added one first, so b comes before a.
        Assert.Empty(log);
        Engine.Step();
        Assert.Equal(new[] { "b", "a" }, log);
        Engine.Wait(0.2f);
        Assert.Equal(new[] { "b", "a", "later" }, log);
        schedule.CancelInvoke(cancelled);
        Assert.Contains(Engine.Logs, l => l.Contains("不存在 ID" + cancelled));

        // A task for the current step, added by a task running on its own due step, runs at the next step.
        schedule.Invoke(() => schedule.Invoke(() => log.Add("nested"), 0), schedule.OneStepTransToSecond);
        Engine.Wait(0.2f);
        Assert.Equal("nested", log.Last());
    }

    /// <summary>
    /// The test machine starts in Idle with the scene's LoginView as its view.
    /// </summary>
    private class TestFSM : QGameFSM
    {
        protected override Type DefaultState => typeof(Idle);
        protected override BaseView DefaultView => FindObjectOfType(typeof(LoginView)) as LoginView;
    }

    public class Idle : BaseState
    {
        public static List<string> Log = new List<string>();
        public override void Start(object[] param = null)
        {
            Log.Add("idle " + (param == null ? "-" : string.Join(",", param)) + " " + View?.GetType().Name);
            // The first ClickDice asks for Moving with 3 and gets true; a second request in the
            // same handler gets false, and binding the same event type again returns false.
            Bind<EventType.ClickDice>(e => Log.Add("first " + TransferTo<Moving>(3) + " " + TransferTo<Idle>()));
            Log.Add("bound twice " + Bind<EventType.ClickDice>(e => { }));
        }
    }

    public class Moving : BaseState
    {
        public override void Start(object[] param = null)
        {
            Idle.Log.Add("moving " + param[0]);
            Bind<EventType.ClickAtk>(e =>
            {
                // TransferToOverride replaces the pending transfer to Moving, so the machine goes
                // to Idle with "override" as its parameter.
                TransferTo<Moving>();
                TransferToOverride<Idle>("override");
            });
        }
    }

    [Fact]
    public void StateMachineTransfersOnItsNextUpdate()
    {
        Engine.Start("LoginView");
        Idle.Log.Clear();
        TestFSM fsm = new GameObject("fsm").AddComponent<TestFSM>();
        Engine.Step();
        // Excute returns true only when the current state handles the event: the second ClickDice
        // gets false before the next update, and ClickAtk has no handler in Idle.
        Assert.True(fsm.Excute(new EventType.ClickDice()));
        Assert.False(fsm.Excute(new EventType.ClickDice()));
        Assert.False(fsm.Excute(new EventType.ClickAtk()));
        Engine.Step();
        Assert.True(fsm.Excute(new EventType.ClickAtk()));
        Engine.Step();
        // Idle starts twice, so "bound twice False" appears twice, and its second start gets the
        // "override" parameter.
        Assert.Equal(new[] { "idle - LoginView", "bound twice False", "first True False", "moving 3", "idle override LoginView", "bound twice False" }, Idle.Log);
    }

    [Fact]
    public void SingletonsAreMadeOnceAndFoundAgainAfterAReload()
    {
        Assert.Same(B.Instance, B.Instance);
        B first = B.Instance;
        // After Dispose, the next Instance call makes a fresh object.
        QSingleton<B>.Dispose();
        Assert.NotSame(first, B.Instance);

        Engine.Start("LoginView");
        A a = new GameObject("a").AddComponent<A>();
        Assert.Same(a, A.Instance);

        Counted.Awakes = 0;
        GameObject camera = GameObject.Find("Main Camera");
        // Two initers on the same object produce one Counted: Awakes is 1 and the component is
        // found on the camera.
        camera.AddComponent<CountingIniter>();
        camera.AddComponent<CountingIniter>();
        Assert.Equal(1, Counted.Awakes);
        Assert.NotNull(camera.GetComponent<Counted>());

        Engine.Start("MainView");
        Director director = Director.Instance;
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainView");
        Engine.Step();
        // Reloading MainView destroys the old Director, Instance finds the new one, and A.Instance
        // throws because the new scene holds no A.
        Assert.True(director == null);
        Assert.NotNull(Director.Instance);
        Assert.NotSame(director, Director.Instance);
        Assert.Throws<Exception>(() => A.Instance);
    }

    public class Counted : MonoBehaviour
    {
        public static int Awakes;
        private void Awake() => Awakes++;
    }

    private class CountingIniter : BaseIniter
    {
        public Counted counted;
    }

    /// <summary>
    /// Receiver registers under ID 100 when initialised, unregisters at End, and records the event
    /// id of each message it is given.
    /// </summary>
    private class Receiver : BaseManager
    {
        public List<int> Got = new List<int>();
        public override int ID => 100;
        public override void Init() => EnumEventSystem.Global.RegisterManager(ID, this);
        public override void End() => EnumEventSystem.Global.UnRegisterManager(ID);
        protected override void ProcessMsg(int eventId, QMsg msg) => Got.Add(eventId);
    }

    private class Sender : BaseManager
    {
        public override int ID => 1;
        public override void Init() { }
        public override void End() { }
    }

    [Fact]
    public void ManagersRouteMessagesByDestination()
    {
        Engine.Start("LoginView");
        var go = new GameObject("managers");
        Receiver receiver = go.AddComponent<Receiver>();
        Sender sender = go.AddComponent<Sender>();
        Engine.Step();
        var msg = new ExampleMsg();
        sender.Send(msg);
        // A message sent by the Sender reaches the Receiver, which records 1, and the message is
        // marked Processed; the Receiver can also send to itself.
        Assert.Equal(new[] { 1 }, receiver.Got);
        Assert.True(msg.Processed);
        receiver.Send(new ExampleMsg());
        Assert.Equal(2, receiver.Got.Count);
        UnityEngine.Object.Destroy(go);
        Engine.Step();
        var lost = new ExampleMsg();
        sender.Send(lost);
        // Once the managers' object is destroyed, the Receiver is no longer registered and a new
        // message goes unprocessed.
        Assert.False(lost.Processed);
    }
}
