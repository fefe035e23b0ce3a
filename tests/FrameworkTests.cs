using System;
using System.Collections.Generic;
using System.Linq;
using QFramework;
using UnityEngine;
using Xunit;

/// <summary>Jobs 21 to 28: the game's own framework.</summary>
public class FrameworkTests
{
    // Job 25
    [Fact]
    public void TypeEventsRegisterSendAndUnRegister()
    {
        var events = new TypeEventSystem();
        var got = new List<string>();
        IUnRegister first = events.Register<EventType.TipsEvent>(e => got.Add("a" + e.txt));
        events.Register<EventType.TipsEvent>(e => got.Add("b" + e.txt));
        events.Send(new EventType.GameOver("not listened"));
        events.Send(new EventType.TipsEvent("1", 0));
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
        UnityEngine.Object.Destroy(go);
        Engine.Step();
        TypeEventSystem.Global.Send(new EventType.ClickAtk());
        Assert.Equal(1, count);
    }

    // Job 27
    private class Item : IPoolable
    {
        public int resets;
        public bool IsRecycled { get; set; }
        public void OnRecycled() => resets++;
    }

    [Fact]
    public void PoolsHandBackWhatWasRecycled()
    {
        var simple = new SimpleObjectPool<List<int>>(l => l.Clear(), 2);
        Assert.Equal(2, simple.Count);
        List<int> list = simple.Allocate();
        list.Add(1);
        simple.Recycle(list);
        Assert.Empty(simple.Allocate());

        var safe = new SafeObjectPool<Item>();
        Item item = safe.Allocate();
        Assert.True(safe.Recycle(item));
        Assert.False(safe.Recycle(item));
        Assert.Equal(1, item.resets);
        Assert.Same(item, safe.Allocate());
        Assert.False(item.IsRecycled);

        List<int> pooled = ListPool<int>.Get();
        pooled.Add(5);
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
        Assert.Equal(new[] { 1, 2, 4, 3, 7 }, seen);
        Assert.Throws<ArgumentException>(() => Enumerable.Range(0, 1).ForEach(null));

        var a = new Dictionary<int, string> { [1] = "a" };
        Assert.Equal(2, a.Merge(new Dictionary<int, string> { [1] = "a", [2] = "b" }).Count);
        Assert.Throws<ArgumentException>(() => a.Merge(new Dictionary<int, string> { [1] = "x" }));
        a.AddRange(new Dictionary<int, string> { [1] = "z", [3] = "c" });
        Assert.Equal("a", a[1]);
        a.AddRange(new Dictionary<int, string> { [1] = "z" }, true);
        Assert.Equal("z", a[1]);

        Func<int> none = null;
        Action nothing = null;
        int calls = 0;
        Assert.Equal(0, none.InvokeGracefully());
        Assert.False(nothing.InvokeGracefully());
        Assert.True(((Action<int>)(x => calls += x)).InvokeGracefully(2));
        Assert.True(((Delegate)(Action<int, int>)((x, y) => calls += x * y)).InvokeGracefully(3, 4));
        Assert.Equal(14, calls);
        Assert.Equal("EventType.ClickDice", GenericUtil.GetTypeName<EventType.ClickDice>());
    }
}
