using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The shortest start: the Intro scene's objects as the scene holds them, run on the engine
// stand-in. The wake-up lines play, the diary is clicked, and Main loads after the delay.
EngineHost.Reset("Intro");
Intro intro = null;
Text line = null;
EngineHost.Build(() =>
{
    var dialogueBox = new GameObject("DialogueMgr");
    DialogueMgr dialogueMgr = dialogueBox.AddComponent<DialogueMgr>();
    dialogueMgr.openCloseAnim = dialogueBox.AddComponent<Animator>();
    dialogueMgr.nameText = new GameObject("NameText").AddComponent<Text>();
    dialogueMgr.DialogueText = line = new GameObject("DialogueText").AddComponent<Text>();
    dialogueMgr.textSpeed = 0.05f;
    dialogueMgr.dialogueWaitTime = 1.5f;

    var diary = new GameObject("Diary", typeof(BoxCollider2D));
    diary.transform.position = new Vector3(3, -1, 0);

    intro = new GameObject("Intro").AddComponent<Intro>();
    intro.cam = new GameObject("Main Camera").AddComponent<Camera>();
    intro.dialogueMgr = dialogueMgr;
    intro.diary = diary;
    intro.getAudioSource = diary.AddComponent<AudioSource>();
    intro.getAudioSource.clip = new AudioClip("pickup", 0.5f);
    intro.delay = 8f;
});

// A line is taken when the box clears it or starts typing the next one over it.
var shown = new List<string>();
string last = "";
void Watch()
{
    if (last.Length > 0 && !line.text.StartsWith(last)) shown.Add(last);
    last = line.text;
}

bool Until(Func<bool> done)
{
    for (int frame = 0; frame < 5000 && !done(); frame++) { EngineHost.Frame(); Watch(); }
    return done();
}

Until(() => shown.Count == 3 && !intro.dialogueMgr.openCloseAnim.GetBool("IsOpen"));
EngineHost.Click(intro.diary);
Until(() => EngineHost.LoadedScenes.Contains("Main"));

foreach (string s in shown) Console.WriteLine(s);
Console.WriteLine("Scene: " + string.Join(", ", EngineHost.LoadedScenes));
