/*
 * Plays the dance minigame end to end by driving its components frame by frame. Build creates the
 * panels, bars, effects and sounds, links them to one another through their public fields and
 * steps one frame. The tests then choose settings in the set panel, wait out the countdown, enter
 * arrows read from the shown sprites and call Beat when the top bar reaches a chosen rating state.
 * Until and Play wrap Host.Step in a loop capped at 6000 frames, so a stalled game fails an
 * assertion instead of hanging.
 */
using UnityEngine;
using Xunit;
using Dir = DanceProgressControl.ArrowOrientation;
using S = TopProgress.TopProgressState;

public class DanceTests : TestBase
{
    DanceControl C;
    DancePanelSet Set;
    DancePanelReadyToDance Ready;
    DanceProgressControl Prog;
    DownProgress Down;
    TopProgress Top;
    DancePanelShowEffect Fx;
    DanceSoundManager Snd;
    DanceHowToPlay How;

    static UILabel L() => Add<UILabel>("label");
    /// <summary>
    /// A mono clip of s seconds: s * 1000 samples at 1000 Hz, so Clip(60) is the 60 s track Build
    /// uses.
    /// </summary>
    static AudioClip Clip(float s) => AudioClip.Create("clip", (int)(s * 1000), 1, 1000, false);
    static GameObject Off(GameObject go) { go.SetActive(false); return go; }

    /// <summary>
    /// The label is the popup's own UILabel, and the popup starts inactive, so activeSelf shows
    /// whether the effect was triggered.
    /// </summary>
    static DanceFontEffect Font()
    {
        DanceFontEffect f = Add<DanceFontEffect>("font", typeof(UILabel), typeof(TweenAlpha), typeof(TweenScale));
        f._label = f.GetComponent<UILabel>();
        Off(f.gameObject);
        return f;
    }

    static DanceMusic Music()
    {
        DanceMusic m = Add<DanceMusic>("music");
        m._musicname = L();
        m._select = new GameObject("select");
        return m;
    }

    // The dance scene as wired in the editor; tracks of 60 s.
    void Build(bool tutorial = false)
    {
        // A flag of 1 skips the tutorial; with tutorial true it stays unset, and
        // TutorialPausesBarUntilInput checks that it is still 0 until the last step.
        if (!tutorial)
        {
            PlayerPrefs.SetInt("DanceHowToPlayShown", 1);
        }
        Add<Camera>("Main").gameObject.tag = "MainCamera";
        Add<UICamera>("UI", typeof(Camera));
        C = Add<DanceControl>("Dance");
        Set = Add<DancePanelSet>("Set");
        Ready = Add<DancePanelReadyToDance>("Ready");
        Prog = Add<DanceProgressControl>("Prog");
        Down = Add<DownProgress>("Down");
        Top = Add<TopProgress>("Top");
        Fx = Add<DancePanelShowEffect>("Fx");
        Snd = Add<DanceSoundManager>("Snd");
        How = Add<DanceHowToPlay>("How");
        Set._dancecontrol = Ready._dancecontrol = Prog._dancecontrol = Top._dancecontrol = Fx._dancecontrol = Snd._dancecontrol = C;
        C._dancepanelset = Set;
        C._dancepanelready = Ready;
        C._danceprogresscontrol = Top._danceprogresscontrol = How._danceprogresscontrol = Prog;
        C._dancepanelshoweffect = Fx;
        C._dancesoundmanager = Snd;
        C._topprogress = Prog._topprogress = Top;
        C._dance_end = Off(new GameObject("End"));
        C._end_fraction = L();
        C._end_product = L();
        C._end_miss = L();
        Set._difficulty = L();
        Set._star1 = Add<UIButton>("1", typeof(UISprite));
        Set._star2 = Add<UIButton>("2", typeof(UISprite));
        Set._star3 = Add<UIButton>("3", typeof(UISprite));
        // Three entries to match the three clips at the end of Build; the chosen music tag indexes
        // both.
        Set._dancemuisc_list = new[] { Music(), Music(), Music() };
        Off(Set.gameObject);
        Ready._label = L();
        Off(Ready.gameObject);
        Prog._downprogress = How._downprogress = Down;
        Prog._dancehowtoplay = Top._dancehowtoplay = How;
        // Seven rows where row k holds k + 1 arrows, so the row Down._current_tag picks also fixes
        // the round's arrow count.
        Down._arrowcombination = Enumerable.Range(1, 7).Select(n =>
        {
            ArrowCombination row = Add<ArrowCombination>("row");
            row._arrows = Enumerable.Range(0, n).Select(i => Add<UISprite>("arrow")).ToArray();
            return row;
        }).ToArray();
        Top._slider = Add<UISlider>("bar");
        Top._musicpro = Add<UISlider>("music");
        Top._musicname = L();
        Top._muisctime = L();
        Top._fraction = L();
        Fx._effect_perfect = Font();
        Fx._effect_good = Font();
        Fx._effect_great = Font();
        Fx._effect_miss = Font();
        Fx._effect_combo = Font();
        Fx._head_position = Fx._head_combo_position = new GameObject("head");
        Fx._clipmiss = Snd._begingready = Snd._endready = Clip(1);
        Snd._musicsources = Add<AudioSource>("musicsource");
        Snd._soundsourece = Add<AudioSource>("soundsource");
        Snd._BgMusic = new[] { Clip(60), Clip(60), Clip(60) };
        How._step2 = new GameObject("step2");
        How._step3 = new GameObject("step3");
        // DanceGame's first check shows that the set panel, deactivated above, is active after
        // this one frame.
        Host.Step();
    }

    /// <summary>
    /// The condition is checked before each step; if it still fails after 6000 frames, the last
    /// Assert fails the test.
    /// </summary>
    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 6000 && !done(); i++)
        {
            Host.Step();
        }
        Assert.True(done());
    }

    ArrowCombination Row => Down._arrowcombination[Down._current_tag];

    // Waits for the round's arrows, enters all but the last `skip` of them as read from the row, beats when the bar is at `at`.
    void Play(S at, int skip = 0)
    {
        Until(Prog.GetArrowIsShow);
        Assert.True(Row.gameObject.activeSelf);
        // SkipLast leaves the last skip arrows unentered; a skip longer than the row, such as 99,
        // enters none.
        foreach (UISprite s in Row._arrows.SkipLast(skip))
        {
            // Substring(6) drops the six-character prefix, so "arrow_up" gives "up", which parses
            // case-insensitively to Dir.UP.
            Prog.SetCurrentArrow(Enum.Parse<Dir>(s.spriteName.Substring(6), true));
            // A correct entry renames that arrow's sprite to end in "_hide".
            Assert.EndsWith("_hide", s.spriteName);
        }
        Until(() => Top.GetCurrentProgressState() == at);
        // Hiding the miss effect before the beat means a later check sees only what this beat, or
        // a later frame, showed.
        Fx._effect_miss.gameObject.SetActive(false);
        Prog.Beat();
    }

    void Shown(DanceFontEffect effect, string num)
    {
        Assert.True(effect.gameObject.activeSelf);
        Assert.Equal(num, effect._label.text);
    }

    [Fact]
    public void DanceGame()
    {
        Build();
        Assert.True(Set.gameObject.activeSelf);
        Assert.Equal("Localization.Get [easy]", Set._difficulty.text);
        Assert.Equal("Sweet Candy", Set._dancemuisc_list[1]._musicname.text);
        Assert.True(Set._dancemuisc_list[0]._select.activeSelf);
        // The pressed object's name picks the option: "2" selects Normal and music tag 1, which
        // Sure applies before closing the panel.
        Set.SetDifficulty(new GameObject("2"));
        Set.SetMusic(new GameObject("2"));
        Set.Sure();
        Assert.Equal(DanceControl.DanceDifficulty.Normal, C.GetCurrentDifficulty());
        Assert.Equal(1, C.GetCurrentMusicTag());
        Assert.False(Set.gameObject.activeSelf);

        Set.Show();
        Assert.Equal(new[] { "star_1", "star_1", "star_2" }, new[] { Set._star1, Set._star2, Set._star3 }.Select(b => b.GetComponent<UISprite>().spriteName));
        Assert.True(Set._dancemuisc_list[1]._select.activeSelf);
        Set.SetDifficulty(new GameObject("3"));
        Set.SetMusic(new GameObject("3"));
        // Close keeps the settings that Sure applied and drops the "3" picks.
        Set.Close();
        Assert.Equal(DanceControl.DanceDifficulty.Normal, C.GetCurrentDifficulty());
        Assert.Equal(1, C.GetCurrentMusicTag());

        var seen = new List<string>();
        float t = Time.time;
        // The label is recorded every frame until the ready panel hides; it reads 3, 2, 1, Go over
        // about four seconds.
        Until(() => { seen.Add(Ready._label.text); return !Ready.gameObject.activeSelf; });
        Assert.Equal(new[] { "3", "2", "1", "Go" }, seen.Distinct());
        Assert.InRange(Time.time - t, 3.95f, 4.1f);
        // Music tag 1's track starts when the countdown ends, and the first arrows show about two
        // seconds later.
        Assert.Same(Snd._BgMusic[1], Snd._musicsources.clip);
        Assert.True(Snd._musicsources.isPlaying);
        t = Time.time;
        Until(Prog.GetArrowIsShow);
        Assert.InRange(Time.time - t, 1.95f, 2.05f);

        // Perfect is worth 30 and Great 20, giving the 50 on the bar; the combo count shows one
        // frame after each rating.
        Play(S.Perfect);
        Shown(Fx._effect_perfect, "30");
        Host.Step();
        Shown(Fx._effect_combo, "1");
        Play(S.Great);
        Shown(Fx._effect_great, "20");
        Assert.False(Fx._effect_perfect.gameObject.activeSelf);
        Host.Step();
        Shown(Fx._effect_combo, "2");
        Assert.Equal("50", Top._fraction.text);
        Assert.Equal("Sweet Candy", Top._musicname.text);

        // With no more input, the dance ends about 59 s after the countdown, with the music
        // stopped, arrows hidden and the end labels filled.
        Until(() => C._dance_end.activeSelf);
        Assert.InRange(Time.time - t, 58.95f, 59.05f);
        Assert.False(Snd._musicsources.isPlaying);
        Assert.False(Prog.GetArrowIsShow());
        Assert.Equal("50", C._end_fraction.text);
        Assert.Equal("9", C._end_product.text);
        Assert.Equal("7", C._end_miss.text);
    }

    [Fact]
    public void RatingWindowsAndMisses()
    {
        Build();
        Set.Sure();
        // Good is worth 10, so 10 + 20 + 30 = 60.
        Play(S.Good);
        Shown(Fx._effect_good, "10");
        Play(S.Great);
        Play(S.Perfect);
        Assert.Equal(60, C.GetCurrentFraction());

        // A beat while the bar is in the Normal state is a miss.
        Play(S.Normal);
        Assert.True(Fx._effect_miss.gameObject.activeSelf);
        Assert.False(Fx._effect_perfect.gameObject.activeSelf);

        Until(Prog.GetArrowIsShow);
        UISprite first = Row._arrows[0];
        string name = first.spriteName;
        // Adding 1 modulo 4 to the parsed direction gives a different direction, so the entry is
        // wrong and the sprite keeps its name.
        Prog.SetCurrentArrow((Dir)(((int)Enum.Parse<Dir>(name.Substring(6), true) + 1) % 4));
        Assert.Equal(name, first.spriteName);
        Play(S.Perfect, 99);
        Assert.True(Fx._effect_miss.gameObject.activeSelf);

        // Leaving only the last arrow unentered also misses, and misses score nothing, so the
        // total stays 60.
        Play(S.Perfect, 1);
        Assert.True(Fx._effect_miss.gameObject.activeSelf);
        Assert.Equal(60, C.GetCurrentFraction());

        // Without any beat, the round misses by itself: the miss effect appears with the bar at 0
        // and the arrows hidden.
        Until(Prog.GetArrowIsShow);
        Fx._effect_miss.gameObject.SetActive(false);
        Until(() => Fx._effect_miss.gameObject.activeSelf);
        Assert.Equal(0f, Top._slider.value);
        Assert.False(Prog.GetArrowIsShow());

        Play(S.Good);
        Host.Step();
        Shown(Fx._effect_combo, "1");
        // Forcing the end state fills the end labels; the 4 misses are the four missed rounds
        // above.
        C.SetCurrentState(DanceControl.DanceState.DanceEndReady);
        Assert.Equal("9", C._end_product.text);
        Assert.Equal("4", C._end_miss.text);
    }

    [Fact]
    public void TutorialPausesBarUntilInput()
    {
        Build(tutorial: true);
        Set.Sure();
        // In step two, the bar stays still until the arrows are entered.
        Until(How.GetIsStep2);
        float v = Top._slider.value;
        Host.Run(2);
        Assert.Equal(v, Top._slider.value);
        // Tutorial rows show only up arrows; entering UP for each one lets the bar move again
        // within three frames.
        foreach (UISprite s in Row._arrows)
        {
            Assert.Equal("arrow_up", s.spriteName);
            Prog.SetCurrentArrow(Dir.UP);
        }
        Host.Step(3);
        Assert.False(How.GetIsStep2());
        Assert.True(Top._slider.value > v);

        // Step three holds the bar until Beat, which scores 30 and only then sets the shown flag
        // to 1.
        Until(How.GetIsStep3);
        v = Top._slider.value;
        Host.Run(2);
        Assert.Equal(v, Top._slider.value);
        Assert.Equal(0, PlayerPrefs.GetInt("DanceHowToPlayShown"));
        Prog.Beat();
        Host.Step();
        Assert.False(How.GetIsStep3());
        Assert.Equal(30, C.GetCurrentFraction());
        Assert.Equal(1, PlayerPrefs.GetInt("DanceHowToPlayShown"));
    }
}
