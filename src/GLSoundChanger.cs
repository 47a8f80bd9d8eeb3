using UnityEngine;

public class GLSoundChanger : MonoBehaviour
{

    public GLSoundChanger()
    {

    }


    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// 采用抽点法变声。会损失音频信息，对外就是给人一种冲击的感觉。
    /// 即所谓的“变声”。 
    /// </summary>
    /// <param name="d"></param>
    /// <param name="frequency"></param>
    /// <returns></returns>
    public static int ChangeVoice(float[] d, int frequency)
    {
        int i = 0;

        //代码依据压缩率进行抽点

        //录产生的声音时间 变成4/5的时间.

        //取原始频率的5分之4的频率
        i = 0;
        // Drops every 5th source sample (indices 4, 9, ...), compacting 4/5 of the length in
        // place. Because i*5/4 >= i, no read is behind the write. Samples past the returned count
        // are left unchanged.
        while (i < d.Length * 4 / 5)
        {

            // For example, i=3 reads index 3, and i=4 reads index 5.
            d[i] = d[i * 5 / 4];

            i++;
        }

        return (i);
    }
}
