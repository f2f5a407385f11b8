/*
 * Plays one-shot clips through its own AudioSource, loading each clip from Resources/Sound by the
 * enum name on every call. Nothing plays when sound is off or the clip is missing.
 */
using UnityEngine;

//音效
public class Manater_Sound : MonoBehaviour
{
    private static Manater_Sound _meInstance;
    public static Manater_Sound _Instance
    {
        get { return _meInstance; }
    }

    public bool bSoundOn = true;
    AudioSource m_Source;

    void Awake()
    {
        _meInstance = this;
        m_Source = gameObject.AddComponent<AudioSource>();
    }

    public void PlaySound(Type_Sound SoundType)
    {
        if (!bSoundOn)
            return;

        AudioClip clip = Resources.Load("Sound/" + SoundType) as AudioClip;
        if (clip != null)
            m_Source.PlayOneShot(clip);
    }
}
