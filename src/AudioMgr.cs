/*
 * Plays sound clips by an AudioName group and an AudioKey. Each Audios entry set in the inspector
 * binds one AudioSource to its keyed clips, and PlayAudio swaps the matching clip onto that
 * source. With isTest set at Awake, Test replays the chosen test sound every half second without
 * end.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Linq;

// Audio의 Key 항목
public enum AudioKey {
    Select, Next, Foot_Grass, Foot_Ground, NumLockBtnClick, LockerOpen
}
// Audio 필드 정렬을 위한 Class
// FirstOrDefault로 사용할 수 있도록 key와 매칭 되는 audioClip을 인스펙터에서 관리하기 위함
[Serializable]
public class Audios {
    public AudioName audioName;
    public AudioSource audioSource;
    public Audio[] audio;
}
// AudioKey와 Audio를 매칭하기 위한 클래스
[Serializable]
public class Audio {
    public AudioKey key;
    public AudioClip audioClip;
}

public class AudioMgr : Singleton<AudioMgr> {


    public bool isTest;
    public AudioName testAudioName;
    public AudioKey testKey;

    public AudioSource backgroundAudioSource;

    public Audios[] audiosArray;

    IEnumerator Test() {
        while (true) {
            yield return new WaitForSeconds(0.5f);
            PlayAudio(testAudioName, testKey);
        }
    }

    void Awake() {

        if (isTest) {
            StartCoroutine(Test());
        }
    }

    public void PlayAudio(AudioName audioName, AudioKey key) {

        // The first matching entry wins when names or keys repeat; a missing group, key or clip
        // returns silently.
        Audios audios = audiosArray.FirstOrDefault(x => x.audioName == audioName);
        if (audios == null) {
            return;
        }

        AudioSource audioSource = audios.audioSource;
        Audio audio = audios.audio.FirstOrDefault(x => x.key == key);
        if (audio == null || audio.audioClip == null) {
            // 예외 처리
            return;
        }
        audioSource.clip = audio.audioClip;

        // Stopping first means a new request cuts off whatever that group's source was playing.
        if (audioSource.isPlaying) {
            audioSource.Stop();
        }

        audioSource.Play();
    }
}
