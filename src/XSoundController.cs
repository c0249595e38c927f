/*
 * Plays and stops child AudioSources in answer to controller events, finding each source by its
 * clip name. Awake builds the index and registers handlers on the controller from
 * XGameFacade.Instance; OnDestroy removes them. PlayMusic and PlayEffect both play the source;
 * StopMusic stops it.
 */
using XFramework;
using System.Collections.Generic;
using UnityEngine;

public class XSoundController : MonoBehaviour {

    private Dictionary<string, AudioSource> m_audioMap;

    private void Awake()
    {
        AudioSource[] audios = GetComponentsInChildren<AudioSource>();
        m_audioMap = new Dictionary<string, AudioSource>();
        for (int i = 0; i < audios.Length; ++i)
        {
            AudioSource audio = audios[i];
            // Sources sharing a clip name keep the first one found.
            DictionaryExtension.TryAdd(m_audioMap, audio.clip.name, audio);
        }

        XController controller = XGameFacade.Instance.Controller;
        controller.RegisterEvent("PlayMusic", OnPlayMusic);
        controller.RegisterEvent("StopMusic", OnStopMusic);
        controller.RegisterEvent("PlayEffect", OnPlayEffect);
    }

    private void OnDestroy()
    {
        // The controller outlives the scene, so a destroyed component takes its handlers back.
        XController controller = XGameFacade.Instance.Controller;
        // New delegates for the same methods on this object compare equal, so these removals find
        // the handlers added in Awake.
        controller.RemoveEvent("PlayMusic", OnPlayMusic);
        controller.RemoveEvent("StopMusic", OnStopMusic);
        controller.RemoveEvent("PlayEffect", OnPlayEffect);
    }

    private void OnPlayMusic(XEventParams args)
    {
        OnPlay(args);
    }

    private void OnStopMusic(XEventParams args)
    {
        OnStop(args);
    }

    private void OnPlayEffect(XEventParams args)
    {
        OnPlay(args);
    }

    private void OnPlay(XEventParams args)
    {
        // The first event argument names the clip: SendEvent("PlayEffect", "click") plays the
        // source whose clip is named "click"; an unknown name does nothing.
        string audioName = args.GetArgv<string>(0);
        AudioSource audio = GetAudioSource(audioName);
        if (!audio.IsNull()) {
            audio.Play();
        }
    }

    private void OnStop(XEventParams args)
    {
        string audioName = args.GetArgv<string>(0);
        AudioSource audio = GetAudioSource(audioName);
        if (!audio.IsNull()) {
            audio.Stop();
        }
    }

    private AudioSource GetAudioSource(string audioName)
    {
        return m_audioMap.TryGet(audioName);
    }

}
