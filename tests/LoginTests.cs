/*
 * The login tests open the login scene through Play.Login and drive its buttons. They check the
 * SDK's init and AB config logging, the gender and attribute-point choices, the talent limit, the
 * setting and check panels, and the policy links. They also check that starting loads the board
 * only a frame later and that the SDK's callback object reaches the API and stays alive through
 * that load. Each test ends with Play.NoErrors.
 */
using System;
using System.Reflection;
using ByteDance.Union;
using UnityEngine;
using Xunit;

/// <summary>The login screen.</summary>
public class LoginTests
{
    [Fact]
    public void OpeningLogsInitFailureAndShowsSettings()
    {
        Play.Login();
        // In the test run the SDK's init fails, and the error code -1 is logged.
        Assert.True(Play.Logged("Init Fail errCode = -1"));
        // The log service's AB config listener is a private field, so it is read by reflection and
        // called with an empty JSON object, which leads to the default value being logged.
        var listener = (Action<bool, string>)typeof(LGAppLogService)
            .GetField("m_AbConfigListener", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Singeton<LGAppLogService>.Instance);
        listener(true, "{}");
        Assert.True(Play.Logged("AbConfig:defaultValue"));
        Assert.Equal("未实名", Play.Text("txt_realname"));
        Assert.Equal("格子漫游记", Play.Text("txt_gamename"));
        // The game name text shows Application.productName, and the version text shows
        // Application.version.
        Assert.Equal(Application.productName, Play.Text("txt_gamename"));
        Assert.Equal(Application.version, Play.Text("txt_version"));
        Assert.True(Play.Shown("btn_start"));
        Play.NoErrors();
    }

    [Fact]
    public void GenderScalesTheChosenOne()
    {
        Play.Login();
        Play.Click("btn_man");
        // The chosen gender's button is scaled to 1.6 and the other to 0.9, and a second choice
        // swaps them.
        Assert.Equal(1.6f, Play.Node("btn_man").transform.localScale.x);
        Assert.Equal(0.9f, Play.Node("btn_woman").transform.localScale.x);
        Play.Click("btn_woman");
        Assert.Equal(0.9f, Play.Node("btn_man").transform.localScale.y);
        Assert.Equal(1.6f, Play.Node("btn_woman").transform.localScale.y);
        Play.NoErrors();
    }

    [Fact]
    public void TenAttributePointsAndReset()
    {
        Play.Login();
        Play.Click("btn_Circle1");
        Play.Click("btn_Circle2");
        Play.Click("btn_Circle3");
        Play.Click("btn_Circle3");
        // There are 10 points, and each circle click spends one: four clicks leave 10 − 4 = 6.
        Assert.Equal(("1", "1", "2"), (Play.Text("txt_zhihui"), Play.Text("txt_tizhi"), Play.Text("txt_meili")));
        Assert.Equal("潜力分配(6)", Play.Text("txt_title2"));
        for (int i = 0; i < 8; i++) Play.Click("btn_Circle1");
        Play.Click("btn_Circle2");
        // Only six of the eight clicks on circle 1 take effect (1 + 6 = 7), and the click on
        // circle 2 is ignored at 0 points left.
        Assert.Equal(("7", "1", "2"), (Play.Text("txt_zhihui"), Play.Text("txt_tizhi"), Play.Text("txt_meili")));
        Assert.Equal("潜力分配(0)", Play.Text("txt_title2"));
        Play.Click("btn_reset");
        Assert.Equal(("0", "0", "0"), (Play.Text("txt_zhihui"), Play.Text("txt_tizhi"), Play.Text("txt_meili")));
        Assert.Equal("潜力分配(10)", Play.Text("txt_title2"));
        Play.Click("btn_Circle2");
        Assert.Equal("潜力分配(9)", Play.Text("txt_title2"));
        Play.NoErrors();
    }

    [Fact]
    public void AtMostThreeTalents()
    {
        Play.Login();
        foreach (int i in new[] { 1, 2, 3, 4 }) Play.Click("layout_tags/btn_" + i);
        // A fourth talent is refused at 3/3, and deselecting talent 2 frees a slot that talent 4
        // then takes.
        Assert.Equal("天赋选择(3/3)", Play.Text("txt_title3"));
        Assert.False(Play.Shown("btn_4/selected"));
        Play.Click("layout_tags/btn_2");
        Assert.False(Play.Shown("btn_2/selected"));
        Assert.Equal("天赋选择(2/3)", Play.Text("txt_title3"));
        Play.Click("layout_tags/btn_4");
        Assert.True(Play.Shown("btn_4/selected") && Play.Shown("btn_1/selected") && Play.Shown("btn_3/selected"));
        Assert.Equal("天赋选择(3/3)", Play.Text("txt_title3"));
        Play.NoErrors();
    }

    [Fact]
    public void SettingAndCheckPanelsOpenAndClose()
    {
        Play.Login();
        // Each panel is opened once for each of its two closers, so both the close button and the
        // background are shown to close it.
        foreach (var (open, block, closers) in new[] { ("btn_setting", "Block_4", new[] { "btn_close4", "btn_bg4" }),
                                                      ("btn_check", "Block_5", new[] { "btn_close5", "btn_bg5" }) })
        {
            foreach (string close in closers)
            {
                Play.Click(open);
                Assert.True(Play.Shown(block));
                Play.Click(close);
                Assert.False(Play.Shown(block));
            }
        }
        Play.NoErrors();
    }

    [Fact]
    public void PolicyLinksOpenTheirUrls()
    {
        Play.Login();
        foreach (string b in new[] { "btn_privacy", "btn_user", "btn_thirdpart", "btn_system", "btn_personal" })
        {
            int before = Engine.Logs.Count;
            Play.Click(b);
            // Each link logs exactly one OpenURL call, and its address uses https.
            Assert.StartsWith("Application.OpenURL: https://", Assert.Single(Engine.Logs.GetRange(before, Engine.Logs.Count - before)));
        }
        // The two policy pages are checked by their logged file names.
        Assert.True(Play.Logged("529b5cda-af8b-4c21-ae49-948e49055765.html"));
        Assert.True(Play.Logged("56e9dc55-cca4-4057-ae95-40b7b2e2ba5b.html"));
        Play.NoErrors();
    }

    [Fact]
    public void StartLoadsTheBoardAtTheEndOfTheFrame()
    {
        Play.Login();
        Play.Click("btn_start");
        Assert.True(Play.Logged("AudioSource.Play: node_clickBgm"));
        // The click sound plays at once, but the login view stays until the frame ends.
        Assert.NotNull(Camera.main.GetComponent<LoginView>());
        Engine.Step();
        // After one step the login UI is gone and MainIniter is on the camera.
        Assert.Null(Play.Node("btn_start"));
        Assert.NotNull(Camera.main.GetComponent<MainIniter>());
        Play.NoErrors();
    }

    [Fact]
    public void SdkCallbackReachesTheApiAndSurvivesTheLoad()
    {
        Play.Login();
        GameObject sdk = Play.Node("SDAD_GameObject");
        const string json = "{\"errCode\":7,\"errMsg\":\"失败\",\"logExtra\":\"x\",\"request\":\"r\",\"response\":\"s\",\"data\":\"d\"}";
        // The JSON sent to the SDK object's login callback reaches the API, with each field passed
        // through in order.
        Assert.StartsWith("sent", Engine.Send("SDAD_GameObject", "AndroidLoginCallBack", json));
        Assert.True(Play.Logged("LGSDKAPI.DelegateForLogin(errCode=7, errMsg=失败, logExtra=x, request=r, response=s, data=d)"));
        Play.Click("btn_start");
        Engine.Wait(0.1f);
        // The SDK object is the same one after the board loads, and its logout callback still
        // reaches the API.
        Assert.Same(sdk, Play.Node("SDAD_GameObject"));
        Assert.StartsWith("sent", Engine.Send("SDAD_GameObject", "AndroidLogOutCallBack", "{\"errCode\":0,\"errMsg\":\"ok\"}"));
        Assert.True(Play.Logged("LGSDKAPI.DelegateForLogout(errCode=0, errMsg=ok)"));
        Play.NoErrors();
    }
}
