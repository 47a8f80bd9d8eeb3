/*
 * Fades out a full-screen loading overlay. StartFadeIn or SceneFadeIn activates the canvas at full
 * opacity and records an end time. OnGUI then lowers the alpha of the image and the tip text
 * linearly to zero over the given duration. While the fade runs, a random tip from the array is
 * swapped in at a fixed wall-clock interval. When the fade completes the canvas is hidden and,
 * with AutoDestroy set, the component removes itself.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
public class FadeIn : MonoBehaviour
{
	public Texture BackGround;
    public Text tipsLabel;
    public Image loadImg;
    public GameObject canvas;
    public string[] tips;
    public bool Done;
    
    float EndTime;//标记结束时间
    long m_lastShowTime;//正在提示的Tips停留的开始时间
    bool m_show;//标记是否显示
    public bool AutoDestroy = true;
	public Color BaseColor = Color.black;

    //每次更换Tip提示(0-timeTransParaTwiceSec)
    public long timeTransParaTwiceSec = 20000000;//两秒

    public float Duration=2f;//渐隐时长
	// Use this for initialization
    void Awake()
    {
            
    }
	void Start () 
    {
		// Only BaseColor is used after this. It keeps its set value (black by default) when no
		// texture is assigned and becomes white when one is.
		if(BackGround == null)
			BackGround = Texture2D.whiteTexture;
		else
			BaseColor = Color.white;
	}
	
	void OnGUI () 
    {
        if (Done)//显示完后什么都不要做了
        {
            if (m_show)//显示过的话先不再显示
            {
                m_show = false;
                canvas.SetActive(false);
            }
            if (AutoDestroy)
                Destroy(this);
            return;
        }

        // For example, a 2 s duration with 1 s left gives alpha 0.5. If no fade was started before
        // the first OnGUI call, EndTime is 0, so alpha is at or below zero at once and the
        // component finishes immediately.
        float alpha = (EndTime - Time.time) / Duration;
        

        if (alpha <= 0.0f)//透明度小于零的时候结束
        {
            alpha = 0.00f;
            Done = true;
        }


        //根据时间来切换
        ShowTips();

		loadImg.color = new Color(BaseColor.r, BaseColor.g, BaseColor.b, alpha);
        tipsLabel.color = new Color(0, 0, 0, alpha);
	}

    public void StartFadeIn(float duration)
    {
        
        canvas.SetActive(true);
        tipsLabel.gameObject.SetActive(true);
        m_show = true;//一次性标记
        m_lastShowTime = DateTime.Now.Ticks;
        int tipIndex = UnityEngine.Random.Range(0, tips.Length);//随机播放一种提示
        loadImg.color = new Color(BaseColor.r, BaseColor.g, BaseColor.b, 1);
        tipsLabel.color = new Color(0, 0, 0, 1);
        tipsLabel.text = tips[tipIndex];
        // The fade runs on game time (Time.time) while tip swaps run on DateTime ticks, so pausing
        // time scale stops the fade but not the tip changes.
        EndTime = Time.time + duration;
        Duration = duration;
        Done = false;
    }

	public void SceneFadeIn(float duration)
	{
		canvas.SetActive(true);
		// Same as StartFadeIn, but the tip label is hidden and its text and color are left
		// untouched.
		tipsLabel.gameObject.SetActive(false);
		m_show = true;//一次性标记
		m_lastShowTime = DateTime.Now.Ticks;
		int tipIndex = UnityEngine.Random.Range(0, tips.Length);//随机播放一种提示
		loadImg.color = new Color(BaseColor.r, BaseColor.g, BaseColor.b, 1);
		EndTime = Time.time + duration;
		Duration = duration;
		Done = false;
	}

    void OnDestroy()
    {
    }

    //按间隔换一次Tip
    void ShowTips()
    {
        long nowTime = DateTime.Now.Ticks;
        // The interval is doubled here. With the default of 20,000,000 ticks of 100 ns each, a new
        // tip appears about every 4 s.
        if (m_lastShowTime + timeTransParaTwiceSec * 2 < nowTime)
        {
            m_lastShowTime = nowTime;
            int tipIndex = UnityEngine.Random.Range(0, tips.Length);//随机播放一种提示
            tipsLabel.text = tips[tipIndex];
        }
    }
}
