/*
 * Tests the intro. The intro shows three wake-up lines in order; clicking the diary then hides it,
 * plays the pickup sound once, shows the pickup line and, after the delay, loads Main.
 */
using UnityEngine;
using Xunit;

public class IntroTests : GameTest
{
    [Fact]
    public void IntroPlaysItsLinesAndClickingTheDiaryLoadsMain()
    {
        Intro intro = null;
        EngineHost.Build(() =>
        {
            dialogue = Dialogue();
            intro = Add<Intro>("Intro");
            intro.cam = Add<Camera>("Main Camera");
            intro.dialogueMgr = dialogue;
            intro.diary = Box("Diary", 2, 1);
            intro.getAudioSource = intro.diary.AddComponent<AudioSource>();
            intro.getAudioSource.clip = Clip("pickup");
            intro.delay = 3;
        });
        foreach (string id in new[] { "인트로,눈 뜨면서", "인트로,눈 뜨면서2", "인트로,눈 뜨면서3" })
            Assert.True(Shows(Text(id)), id);
        // The diary's lines wait for the wake-up lines to finish, as a player reading them would.
        Assert.True(EngineHost.RunUntil(() => !dialogue.openCloseAnim.GetBool("IsOpen")));

        EngineHost.Click(intro.diary);
        Assert.False(intro.diary.activeSelf);
        Assert.Equal(1, intro.getAudioSource.playCount);
        Assert.True(Shows(Text("인트로,책을 주우면서")));
        // The load waits for the delay of 3, so Main is absent right after the click and present
        // within 5 s.
        Assert.DoesNotContain("Main", EngineHost.sceneLog);
        Assert.True(EngineHost.RunUntil(() => EngineHost.sceneLog.Contains("Main"), 5));
    }
}
