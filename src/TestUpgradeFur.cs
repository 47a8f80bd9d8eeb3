/*
 * Runs a countdown that starts at CountTotal seconds and ticks once per elapsed second of
 * Time.time. Each tick shows the time left as hours, minutes and seconds on a label and fills a
 * progress bar; at zero, it plays an effect and hides the parent object.
 */
using UnityEngine;

public class TestUpgradeFur : MonoBehaviour
{

    //外观升级倒计时
    public UILabel L_TimeCountShow;
    public UIProgressBar P_TimeProgressBar;
    public int CountTotal = 1800;
    public ParticleSystem UpgradeEffect;
    private float StartTime, NowTime;
    private int Total;
    private bool start;

    // Use this for initialization
    void Start()
    {
        // Total keeps the starting count as the fixed denominator for the progress bar, while
        // CountTotal itself counts down.
        Total = CountTotal;
    }

    public void StartCount()
    {
        StartTime = Time.time;
        // Each call flips the running flag and resets the tick clock, so calling it a second time
        // pauses the countdown.
        start = !start;
    }

    void CountDown()
    {
        CountTotal--;
        if (0 < CountTotal)
        {
            string countstr = string.Empty;
            // For example, 3725 seconds gives 1 hour, 2 minutes and 5 seconds; the hours and
            // minutes parts are left out when they are zero, but seconds always show.
            int hours = CountTotal / (60 * 60);
            int mins = (CountTotal % 3600) / 60;
            int sec = (CountTotal % 3600) % 60;
            if (hours > 0)
            {
                countstr += hours.ToString() + "小时";
            }
            if (mins > 0)
            {
                countstr += mins.ToString() + "分";
            }
            countstr += sec.ToString() + "秒";
            L_TimeCountShow.text = countstr;
            // The bar shows the fraction of time elapsed; with Total 1800 and 900 seconds left, it
            // reads 0.5.
            P_TimeProgressBar.value = 1 - (float)CountTotal / Total;
            print(P_TimeProgressBar.value);
        }
        else if (CountTotal == 0)
        {
            UpgradeEffect.Play(true);
            transform.parent.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        NowTime = Time.time;
        if (NowTime - StartTime >= 1 && start && CountTotal >= 0)
        {
            StartTime = NowTime;
            CountDown();
        }
    }
}
