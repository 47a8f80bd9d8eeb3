/*
 * Drives a microphone through a listen, record and play cycle on the attached AudioSource, and
 * measures the sound level each frame. MStartListen opens a looping microphone clip, and while
 * listening Update tracks its write position. MStartRecord keeps recording from half a second
 * before that position. MStartPlay ends the microphone, unrolls the wrapped take to the start of
 * the clip and plays it. CalAvgVol, called from Update, stores the peak sample of the latest
 * window, which the three Is... checks compare with thresholds and timers so a caller can decide
 * when to switch state; an OnGUI panel shows the state, edits settings and logs events.
 */
using UnityEngine;
using System;


[RequireComponent(typeof(AudioSource))]
public class GLMicController : MonoBehaviour
{
    /// <summary>
    /// Current phase of the cycle; each MStart... method sets it, and Update and CalAvgVol branch
    /// on it.
    /// </summary>
    public enum StatusEnum : int
    {
        NONE,
        LISTEN,
        RECORD,
        PLAY,
    }

    /// <summary>
    /// _AvgVol is the peak absolute sample of the most recent window, not a mean; _AvgVol_Dragged
    /// follows it upward at once and falls back at one unit per second.
    /// </summary>
    public float _AvgVol;
    public float _AvgVol_Dragged;
    /// <summary>
    /// Seconds of quiet left before a recording counts as finished; MStartRecord and every loud
    /// RECORD frame reset it to _AvgVol_DurationStart, and quiet frames count it down.
    /// </summary>
    public float _AvgVol_Duration = 1;
    public float _AvgVol_DurationStart = 0.8f;
    /// <summary>
    /// Only _TalkMaxBound gets the 0.1 initializer; the other two start at 0. MStartRecord lowers
    /// the max to the min bound and RECORD frames raise it to the loudest peak, giving the range
    /// _TalkValNormal is scaled over.
    /// </summary>
    public float _TalkValNormal, _TalkMinBound, _TalkMaxBound = 0.1f;
    /// <summary>
    /// A peak at or above _RecStaThre ends listening; peaks at or below _RecEndThre let the quiet
    /// timer run.
    /// </summary>
    public float _RecEndThre = 0.02f, _RecStaThre = 0.05f;

    /// <summary>
    /// Sample rate and clip length passed to Microphone.Start; at 10000 Hz and 15 s a clip holds
    /// 150000 samples. Changes only take effect at the next Microphone.Start.
    /// </summary>
    public int _Mic_Rec_Freq = 10000;
    public int _Mic_Max_Rec_Sec = 15;
    public float _Had_Lis_Secs = 0, _Had_Rec_Secs = 0, _Had_Ply_Secs = 0;

    public StatusEnum _Status = StatusEnum.NONE;
    /// <summary>
    /// Shared 256-sample window that CalAvgVol fills either from the playing output or from the
    /// microphone clip.
    /// </summary>
    private float[] m_dataForCalAvgVol = new float[256];         // AudioSource.GetOutputData()
    /// <summary>
    /// Seconds left before listening starts measuring; while positive, Update skips everything
    /// else.
    /// </summary>
    private float m_delay_listen = 0;
    /// <summary>
    /// Sample indices of the take inside the microphone clip; the start can be greater than the end
    /// once the looping clip has wrapped.
    /// </summary>
    private int m_rec_start_pos, m_rec_end_pos;



    /// <summary>
    /// Fills the window for the current state, takes the largest absolute sample over the first
    /// dlen entries and updates the dragged level. In NONE both levels are zeroed and nothing is
    /// read. With an empty microphone list the window keeps its previous contents.
    /// </summary>
    private float CalAvgVol()
    {
        int dlen = this.m_dataForCalAvgVol.Length;
        switch (this._Status)
        {
            case StatusEnum.NONE:
                {
                    _AvgVol = 0;
                    _AvgVol_Dragged = 0;
                    return this._AvgVol;
                }
            case StatusEnum.PLAY:
                {
                    GetComponent<AudioSource>().GetOutputData(this.m_dataForCalAvgVol, 0);
                }
                break;
            case StatusEnum.LISTEN:
            case StatusEnum.RECORD:
                {
                    // The window ends at the microphone write position and is shortened near the
                    // clip start: position 150 gives st = -106, so dlen becomes 150 and st becomes
                    // 0.
                    int st = Microphone.GetPosition(null) - dlen;
                    if (st < 0)
                    {
                        dlen += st;
                        st = 0;
                    }
                    if (Microphone.devices.Length != 0)
                    {
                        GetComponent<AudioSource>().clip.GetData(m_dataForCalAvgVol, st);
                    }
                }
                break;
        }

        float value = 0;
        // Windows of 100 samples or fewer are not scanned and yield a peak of 0, e.g. a write
        // position of 50 in LISTEN or RECORD.
        if (dlen > 100)//采样几乎为0时，那么就终止，不处理了。
        {
            for (int i = 0; i < dlen; i++)//找最大的值
            {
                if (value < Mathf.Abs(this.m_dataForCalAvgVol[i]))
                {
                    value = Mathf.Abs(this.m_dataForCalAvgVol[i]);
                }
            }
        }

        // 声音渐渐
        if (_AvgVol_Dragged > value)
        {
            // The dragged level drops by Time.deltaTime per frame, so from 0.5 with a 0.02 s frame
            // and a quieter peak it becomes 0.48; a louder peak replaces it at once.
            _AvgVol_Dragged -= Time.deltaTime;
        }
        else
        {
            _AvgVol_Dragged = value;
        }
        if (_AvgVol_Dragged < 0) { _AvgVol_Dragged = 0; }  //平滑回0。
        _AvgVol = value;
        return _AvgVol;
    }
    /// <summary>
    /// Does nothing when already in NONE, so it can be called repeatedly.
    /// </summary>
    public void MStop()
    {
        if (_Status != StatusEnum.NONE)
        {
            MStartNone();
        }
    }
    /// <summary>
    /// 开始无话动作
    /// </summary>
    public void MStartNone()
    {
        _Status = StatusEnum.NONE;
        _AvgVol = 0;
        // Stops playback and the microphone, then destroys the clip; any exception from the
        // destroy is swallowed so the state change still completes and is logged.
        GetComponent<AudioSource>().Stop();
        Microphone.End(null);
        try { Destroy(GetComponent<AudioSource>().clip); }
        catch { };
        dbg_log("Mic None");
    }
    /// <summary>
    /// 开始聆听动作
    /// </summary>
    public void MStartListen(float delay = 0.3f)
    {
        // Update will not measure or track positions until this delay has elapsed.
        this.m_delay_listen = delay;
        _Status = StatusEnum.LISTEN;
        _Had_Lis_Secs = 0;
        _AvgVol = 0;
        GetComponent<AudioSource>().Stop();
        // Ending any running capture and destroying the old clip before Microphone.Start means
        // each listen begins on a newly started looping clip.
        if (Microphone.IsRecording(null)) { Microphone.End(null); }
        try { Destroy(GetComponent<AudioSource>().clip); }
        catch { };
        Debug.Log("Microphone.devices:   " + Microphone.devices.Length);
        // Without a microphone no clip is started, but the state is still LISTEN.
        if (Microphone.devices.Length != 0)
        {
            // The listen clip loops, so the write head wraps every _Mic_Max_Rec_Sec seconds.
            // The record start and end positions are therefore kept as ring-buffer indices.
            GetComponent<AudioSource>().clip = Microphone.Start(null, true, this._Mic_Max_Rec_Sec, this._Mic_Rec_Freq);
        }
        dbg_log("Mic Listen Started");
    }
    /// <summary>
    /// 开始录制动作
    /// </summary>
    public void MStartRecord()
    {
        _Status = StatusEnum.RECORD;
        // Resets the loudness range for this take, so _TalkValNormal is scaled only by its own
        // peaks.
        _TalkMaxBound = _TalkMinBound;
        _Had_Rec_Secs = 0;
        _AvgVol = 0;
        _AvgVol_Duration = _AvgVol_DurationStart;

        GetComponent<AudioSource>().Stop();
        // When not coming from listening, a non-looping clip is started and the take begins at
        // sample 0.
        if (!Microphone.IsRecording(null))
        {
            GetComponent<AudioSource>().clip = Microphone.Start(null, false, _Mic_Max_Rec_Sec, _Mic_Rec_Freq);    // 注意 调用MicePhoneStart时会清空clip内容
            m_rec_start_pos = 0;
            m_rec_end_pos = 0;
        }
        else
        {
            // Continuing from listening, the take starts half a second (_Mic_Rec_Freq / 2 samples)
            // before the write position so the sound that crossed the threshold is kept, and
            // _Had_Rec_Secs starts at 0.5 to count it. The end holds the last tracked listen
            // position until the next RECORD frame overwrites it.
            m_rec_end_pos = m_rec_start_pos;
            m_rec_start_pos = Microphone.GetPosition(null) - (_Mic_Rec_Freq / 2);
            _Had_Rec_Secs = 0.5f;
        }
        // Wraps a negative start into the ring: at 10000 Hz with a 150000-sample clip, position
        // 3000 gives 3000 - 5000 = -2000, so the start becomes 148000.
        if (m_rec_start_pos < 0)
        {
            m_rec_start_pos = GetComponent<AudioSource>().clip.samples + m_rec_start_pos;
        }
        dbg_log("Mic Record Started");
    }

    /// <summary>
    /// 开始播放动作
    /// </summary>
    public void MStartPlay()
    {
        _Status = StatusEnum.PLAY;

        _AvgVol = 0;
        _Had_Ply_Secs = 0;
        GetComponent<AudioSource>().Stop();
        // Turns off looping so the clip plays once.
        GetComponent<AudioSource>().loop = false;
        GetComponent<AudioSource>().mute = false;

        // Only a running capture is cut and reordered; otherwise the current clip plays as it
        // stands.
        if (Microphone.IsRecording(null))
        {
            Microphone.End(null);

            //如果剪头在前面开始的话将声音进行剪裁操作
            int len_rec = m_rec_end_pos - m_rec_start_pos;
            // Unrolls the ring. With start 148000, end 20000 and 150000 samples, len_rec = -128000
            // + 150000 = 22000, part1 is the 2000 samples up to the clip end and part2 the 20000
            // from sample 0. Without a wrap, start 0 and end 30000 give part1 = 30000 and part2 =
            // 0.
            if (len_rec < 0) { len_rec += GetComponent<AudioSource>().clip.samples; }
            int len_audio_clip = GetComponent<AudioSource>().clip.samples - m_rec_start_pos;
            int len_part1 = (len_rec > len_audio_clip) ? (len_audio_clip) : (len_rec);
            int len_part2 = (len_rec - len_part1);
            // 这样的代码看上去有点啰嗦，但是效率确是很高的，调用数组copy就是这个原理。
            float[] data = new float[len_rec];
            float[] data_part1 = new float[len_part1];
            GetComponent<AudioSource>().clip.GetData(data_part1, m_rec_start_pos);
            data_part1.CopyTo(data, 0);
            if (len_part2 != 0)
            {
                float[] data_part2 = new float[len_part2];
                GetComponent<AudioSource>().clip.GetData(data_part2, 0);
                data_part2.CopyTo(data, data_part1.Length);
            }
            // Writes the joined take at the clip start, so playback from time 0 begins with the
            // recording; samples after len_rec keep their old contents.
            GetComponent<AudioSource>().clip.SetData(data, 0);
        }
        GetComponent<AudioSource>().Play();
        dbg_log("Mic Play Started");
    }

    // 声音是不是结束了录音。
    public bool IsFromRecordToPlay()
    {
        // True once the quiet timer has run out or within 0.6 s of the clip length, e.g. from 14.4
        // s of a 15 s clip.
        if ((_Status == StatusEnum.RECORD) && (_AvgVol_Duration <= 0 || _Had_Rec_Secs + 0.6f >= _Mic_Max_Rec_Sec)) { return true; }
        return false;
    }
    // 是不是完成了听的过程，开始录音。
    public bool IsFromListenToRecord()
    {
        // True as soon as one measured peak reaches the start threshold; during the listen delay
        // _AvgVol stays at the 0 set by MStartListen because Update skips measuring.
        if ((_Status == StatusEnum.LISTEN) && (_AvgVol >= this._RecStaThre)) { return true; }
        return false;
    }
    // 是不是播放到重头了。
    public bool IsFromPlayToListen()
    {
        // Playback counts as done a third of the quiet timeout before the recorded length: with
        // 0.8 s and a 5 s take, at 4.733 s.
        if ((this._Status == StatusEnum.PLAY) && (this._Had_Ply_Secs >= _Had_Rec_Secs - (_AvgVol_DurationStart / 3.0f))) { return true; }
        return false;
    }

    void Update()
    {

        //还在延时的过程
        if (this._Status == StatusEnum.LISTEN && this.m_delay_listen > 0)
        {
            this.m_delay_listen -= Time.deltaTime;
            return;
        }
        // Measured every frame before the state switch, so the RECORD and PLAY branches use this
        // frame's peak.
        CalAvgVol();        // 取得振幅
        switch (_Status)
        {
            case StatusEnum.NONE:
                {
                    break;
                }
            case StatusEnum.LISTEN:
                {
                    _Had_Lis_Secs += Time.deltaTime;
                    // Keeps the start at the latest write position so MStartRecord can back off
                    // half a second from it.
                    this.m_rec_start_pos = Microphone.GetPosition(null);
                    break;
                }
            case StatusEnum.RECORD:
                {
                    // The end follows the write head so MStartPlay knows where the take stops.
                    this.m_rec_end_pos = Microphone.GetPosition(null);
                    _Had_Rec_Secs += Time.deltaTime;
                    if (_AvgVol > _TalkMaxBound) { _TalkMaxBound = _AvgVol; }
                    //声音衰减判断。
                    if (_AvgVol > this._RecEndThre)
                    {
                        // Any peak above the end threshold restores the full timeout, so only an
                        // unbroken quiet stretch of _AvgVol_DurationStart seconds (0.8 by default)
                        // brings it to 0.
                        _AvgVol_Duration = _AvgVol_DurationStart;
                    }
                    else
                    {
                        _AvgVol_Duration -= Time.deltaTime;
                    }
                    break;
                }
            case StatusEnum.PLAY:
                {
                    // Play position in seconds, which IsFromPlayToListen compares with
                    // _Had_Rec_Secs.
                    _Had_Ply_Secs = GetComponent<AudioSource>().time;
                    // This maps the decaying volume into 0..1 over the take's own range. If the
                    // max bound never rose above the min bound, the value stays 0.
                    _TalkValNormal = _TalkMaxBound > _TalkMinBound ? Mathf.Clamp01((_AvgVol_Dragged - _TalkMinBound) / (_TalkMaxBound - _TalkMinBound)) : 0;
                    break;
                }
        }
    }

    void Start()
    {

    }
    public bool _dbgMode = true;
    private string m_dbg_log_str = string.Empty;
    private Vector2 m_dbg_gui_scrollPos = Vector2.zero;
    void OnGUI()
    {
        dbg_gui_info();
    }
    void dbg_log(string str)
    {
        if (!this._dbgMode) { return; }
        // Newest entries are prepended; past 4000 characters only the first 1000, which hold the
        // newest lines, are kept.
        this.m_dbg_log_str = Time.time + ":" + str + "\n" + this.m_dbg_log_str;
        if (this.m_dbg_log_str.Length > 4000)
        {
            this.m_dbg_log_str = this.m_dbg_log_str.Substring(0, 1000);
        }
    }
    void dbg_gui_info()
    {
        if (!this._dbgMode) { return; }
        int INFO_COL_W = 400;
        // Scales the GUI so a 400-unit column spans the screen width; a 1080-pixel-wide screen
        // gives a factor of 2.7.
        float gui_scaleA = (float)Screen.width / INFO_COL_W;
        GUI.matrix = Matrix4x4.TRS(Vector3.one, Quaternion.identity, new Vector3(gui_scaleA, gui_scaleA, 1));
        GUI.skin.box.alignment = TextAnchor.UpperLeft;
        m_dbg_gui_scrollPos = GUI.BeginScrollView(new Rect(10, 10, INFO_COL_W - 10, INFO_COL_W * 4 / 3 - 10), m_dbg_gui_scrollPos, new Rect(0, 0, INFO_COL_W - 30, INFO_COL_W * 2));
        GUILayout.BeginArea(new Rect(0, 0, INFO_COL_W - 30, INFO_COL_W * 2 - 20));
        GUILayout.BeginHorizontal();
        GUILayout.Label("RecFreq");
        // Text that does not parse as an integer leaves the current value unchanged.
        this._Mic_Rec_Freq = int.TryParse(GUILayout.TextArea(this._Mic_Rec_Freq.ToString()), out int freq) ? freq : this._Mic_Rec_Freq;
        GUILayout.Label("_Mic_Max_Rec_Sec");
        this._Mic_Max_Rec_Sec = int.TryParse(GUILayout.TextArea(this._Mic_Max_Rec_Sec.ToString()), out int secs) ? secs : this._Mic_Max_Rec_Sec;
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Box("_Rec_Freq: " + _Mic_Rec_Freq + " , _Max_Rec_Sec: " + _Mic_Max_Rec_Sec + " , " + _Status + "\n" +
            "m_rec_start_pos:" + m_rec_start_pos + " m_rec_end_pos:" + m_rec_end_pos + "\n" +
            "_Had_Lis_Secs: " + _Had_Lis_Secs + "\n_Had_Rec_Secs: " + _Had_Rec_Secs + "\n" +
            "_Had_Ply_Secs: " + _Had_Ply_Secs + "\n" +
            "MonoHeap:" + UnityEngine.Profiling.Profiler.GetMonoHeapSize() / 1024 + "K MonoUsed:" + UnityEngine.Profiling.Profiler.GetMonoUsedSize() / 1024 + "K " +
            "Total:" + UnityEngine.Profiling.Profiler.GetTotalAllocatedMemory() / 1024 + "K \nTotalReserve:" + UnityEngine.Profiling.Profiler.GetTotalReservedMemory() / 1024 +
            " UnusedReserved:" + UnityEngine.Profiling.Profiler.GetTotalUnusedReservedMemory() / 1024);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("_RecStaThre=" + _RecStaThre.ToString("f4"), GUILayout.Width(150));
        _RecStaThre = GUILayout.HorizontalSlider(_RecStaThre, 0, 1);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("_RecEndThre=" + _RecEndThre.ToString("F4"), GUILayout.Width(150));
        _RecEndThre = GUILayout.HorizontalSlider(_RecEndThre, 0, 1);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("_AvgVol= " + _AvgVol.ToString("f4"), GUILayout.Width(150));
        // This and the similar read-only sliders below discard their return value, so dragging
        // them changes nothing.
        GUILayout.HorizontalSlider(_AvgVol, 0, 1);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("_AvgVolDrg= " + _AvgVol_Dragged.ToString("f4"), GUILayout.Width(150));
        GUILayout.HorizontalSlider(_AvgVol_Dragged, 0, 1);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("_AvgVolDur= " + _AvgVol_Duration.ToString("f4"), GUILayout.Width(150));
        GUILayout.HorizontalSlider(_AvgVol_Duration, 0, _AvgVol_DurationStart);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("_TalkMinBound= " + _TalkMinBound.ToString("f4"), GUILayout.Width(150));
        _TalkMinBound = GUILayout.HorizontalSlider(_TalkMinBound, 0, 1);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("_TalkMaxBound= " + _TalkMaxBound.ToString("f4"), GUILayout.Width(150));
        _TalkMaxBound = GUILayout.HorizontalSlider(_TalkMaxBound, 0, 1);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("_TalkValNormal= " + _TalkValNormal.ToString("f4"), GUILayout.Width(150));
        GUILayout.HorizontalSlider(_TalkValNormal, 0, 1);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("audio.pitch= " + GetComponent<AudioSource>().pitch.ToString("f4"), GUILayout.Width(150));
        // Sets the AudioSource pitch between 0.2 and 3, which changes playback speed and tone
        // together.
        GetComponent<AudioSource>().pitch = GUILayout.HorizontalSlider(GetComponent<AudioSource>().pitch, 0.2f, 3);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("MicDevInfo"))
        {
            this.dbg_log("MicDevInfo");
            string[] devices = Microphone.devices;
            for (int i = 0; i < devices.Length; i++)
            {
                int freq_min = 0, freq_max = 0;
                Microphone.GetDeviceCaps(devices[i], out freq_min, out freq_max);
                this.dbg_log("dev" + i + ":" + devices[i] + ", \tfreq[ " + freq_min + " ~ " + freq_max + " ] ");
            }
            this.dbg_log("----------");
        }
        if (GUILayout.Button("StartListen"))
        {
            this.dbg_log("StartListen");
            MStartListen();
        }
        if (GUILayout.Button("StartRecord"))
        {
            this.dbg_log("StartRecord");
            MStartRecord();
        }
        if (GUILayout.Button("StartPlay"))
        {
            this.dbg_log("StartPlay");
            MStartPlay();
        }
        if (GUILayout.Button("Close"))
        {
            // Hides the panel and also stops dbg_log from recording anything.
            this._dbgMode = false;
        }
        GUILayout.EndHorizontal();
        GUILayout.Box(this.m_dbg_log_str);

        GUILayout.EndArea();
        GUI.EndScrollView();

    }
}
