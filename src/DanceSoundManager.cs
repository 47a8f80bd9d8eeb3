/*
 * Plays the dance game's audio on two sources: a music source whose clip follows the DanceControl
 * state, and a sound source for one-shot effects. SetGirlDanceMusic maps the states in order: a
 * random background track at the opening, then stopping and loading the selected track when
 * getting ready, then starting it for the dance, then a cue plus stop near the end. Music length
 * and playback time read as 0 while no music source or clip is assigned.
 */
using UnityEngine;

public class DanceSoundManager : MonoBehaviour
{
    public DanceControl _dancecontrol;

    public AudioSource _musicsources;
    public AudioSource _soundsourece;

    public AudioClip[] _BgMusic;

    public AudioClip _begingready;
    public AudioClip _endready;

	// Use this for initialization
	void Start ()
    {
	}
	
    public float GetMusicLength()
    {
        float  length = 0f;
        if (_musicsources != null && _musicsources.clip != null)
            length = _musicsources.clip.length;
        return length;
    }

    public float GetCurrentMusicTime()
    {
        float time = 0f;
        if (_musicsources != null && _musicsources.clip != null)
            time = _musicsources.time;
        return time;
    }
    
    public void SetGirlDanceMusic(DanceControl.DanceState _currentstate)
    {
        switch (_currentstate)
        {
                //开始场景
            case DanceControl.DanceState.DanceBegin:
                PlayBegin();
                break;
                //开始加载
            case DanceControl.DanceState.DanceReady:
                PlayReady();
                break;
                //开始跳舞
            case DanceControl.DanceState.Dance:
                PlayDance();
                break;
                //跳舞准备结束
            case DanceControl.DanceState.DanceEndReady:
                PlayEndReady();
                break;
                //跳舞结束
            case DanceControl.DanceState.DanceEnd:
                PlayEnd();
                break;

            default:
                break;
        }
    }

    void PlayBegin()
    {
        // With integer bounds, Random.Range excludes the upper bound, so every index of _BgMusic
        // can be picked.
        _musicsources.clip = _BgMusic[Random.Range(0, _BgMusic.Length)];
        _musicsources.Play();
    }

    void PlayReady()
    {
        PlaySound(_begingready);
        _musicsources.Stop();
        // The selected track is only loaded here and PlayDance starts it, so DanceReady must come
        // before Dance for the chosen track to play.
        _musicsources.clip = _BgMusic[_dancecontrol.GetCurrentMusicTag()];
    }

    void PlayDance()
    {
        _musicsources.Play();
    }

    void PlayEndReady()
    {
        PlaySound(_endready);
        _musicsources.Stop();
    }

    void PlayEnd()
    {

    }

    public void  PlaySound(AudioClip _clip)
    {
        // PlayOneShot lets effects overlap without replacing the source's assigned clip.
        _soundsourece.PlayOneShot(_clip);
    }
}
