/*
 * Implements an on-screen debug console. OnGUI draws a text field and a run button; processCmd
 * splits the input at the first space into a command and an operand, looks the command up in a
 * dictionary of delegates, and shows the returned string or the exception's message. The component
 * keeps one instance across scene loads and destroys later copies. DelegateCMDProcessor holds the
 * commands themselves as static methods that read or change pet item, experience and status data,
 * and one that loads a scene.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using DAL;

//调试控制台
public class Test_DAL : MonoBehaviour
{

    /// <summary>
    /// Set by the first instance to run Start; T_help reads the command table through it.
    /// </summary>
    static Test_DAL s_singleton = null;
    public static Test_DAL GetSingleton()
    {
        return s_singleton;
    }

    //按指令分发执行
    delegate string DelgateCMD(string cmd, string operand);
    private Dictionary<string, DelgateCMD> m_scDict;
    private string m_lastLog = string.Empty;
    /// <summary>
    /// The text field starts with "M", so pressing run at once lists the processor's methods.
    /// </summary>
    private string m_lastCmd = "M";

    /// <summary>
    /// Echoes the input and lists every registered command key; the empty key shows up as an extra
    /// space.
    /// </summary>
    public string T_help(string cmd, string operand)
    {
        string result = "<" + cmd + "> [" + operand + "]\n";
        foreach (string c in GetSingleton().m_scDict.Keys)
        {
            result += c + " ";
        }
        return result;
    }

    void Start()
    {
        // A later copy destroys only this component, leaving its GameObject in place, so the first
        // instance stays the only console.
        if (s_singleton != null)
        {
            UnityEngine.Object.Destroy(this); //销毁引用
            return;
        }

        UnityEngine.Object.DontDestroyOnLoad(gameObject);
        s_singleton = this;
        this.enabled = true;
        // The rename marks the surviving object as the initialized singleton.
        this.name = "_Singleton_" + this.GetType().Name + "_Inited";

        InitDict();
    }

    /// <summary>
    /// Clears any existing table before filling it, because Dictionary.Add throws on a key that is
    /// already present.
    /// </summary>
    private void InitDict()
    {
        if (s_singleton == null)
        {
            s_singleton = this;
        }
        if (m_scDict == null)
        {
            m_scDict = new Dictionary<string, DelgateCMD>();
        }
        else
        {
            m_scDict.Clear();
        }
        // The empty key maps to help, so running a blank field prints the command list.
        m_scDict.Add(string.Empty, new DelgateCMD(T_help));
        m_scDict.Add("list", new DelgateCMD(T_help));
        m_scDict.Add("?", new DelgateCMD(T_help));
        m_scDict.Add("help", new DelgateCMD(T_help));
        m_scDict.Add("M", new DelgateCMD(DelegateCMDProcessor.M));
        m_scDict.Add("ex", new DelgateCMD(DelegateCMDProcessor.ex));

        m_scDict.Add("Pet", new DelgateCMD(DelegateCMDProcessor.Pet));
        m_scDict.Add("ListItem", new DelgateCMD(DelegateCMDProcessor.ListItem));
        m_scDict.Add("BuyItem", new DelgateCMD(DelegateCMDProcessor.BuyItem));
        m_scDict.Add("EatItem", new DelgateCMD(DelegateCMDProcessor.EatItem));
        m_scDict.Add("ActiveItem", new DelgateCMD(DelegateCMDProcessor.ActiveItem));
        m_scDict.Add("DASM", new DelgateCMD(DelegateCMDProcessor.DASM));
        m_scDict.Add("USED", new DelgateCMD(DelegateCMDProcessor.USED));
        m_scDict.Add("LoadLevel", new DelgateCMD(DelegateCMDProcessor.LoadLevel));
    }

    void OnGUI()
    {
        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
        GUILayout.BeginHorizontal();
        m_lastCmd = GUILayout.TextField(m_lastCmd);
        if (GUILayout.Button("run", GUILayout.Width(100)))
        {
            m_lastLog = processCmd(m_lastCmd);
        }
        GUILayout.EndHorizontal();
        GUILayout.Label(m_lastLog);
        GUILayout.EndArea();
    }

    /// <summary>
    /// For example, "BuyItem dress101" becomes the command "BuyItem" and the operand "dress101",
    /// and the operand keeps any further spaces; input with no space is all command, with an empty
    /// operand.
    /// </summary>
    private string processCmd(string allCmd)
    {
        int space1 = m_lastCmd.IndexOf(' ');
        string cmd = string.Empty;
        string operand = string.Empty;
        if (space1 == -1)
        {
            cmd = allCmd;
        }
        else
        {
            cmd = allCmd.Substring(0, space1);
            operand = allCmd.Substring(space1 + 1);
        }

        // If the table was never built, it is built here and the same input is processed again.
        if (m_scDict == null)
        {
            InitDict();
            return processCmd(allCmd);
        }
        if (!m_scDict.ContainsKey(cmd))
        {
            return "!not found cmd '" + cmd + "'";
        }
        // Any exception from a command becomes the output text; for example, "ex" shows "test
        // Exception" instead of breaking the GUI.
        try
        {
            return m_scDict[cmd].Invoke(cmd, operand);
        }
        catch (Exception e)
        {
            return e.Message;
        }
    }

}

/// <summary>
/// Each public static method here takes the command name and operand and returns a report that
/// starts with "&lt;cmd&gt; [operand]".
/// </summary>
public class DelegateCMDProcessor
{

    //调用该类的M方法，参数是cmd operand
    public static string M(string cmd, string operand)
    {
        string result = "<" + cmd + "> [" + operand + "]\n";
        Type type = typeof(DelegateCMDProcessor);
        MethodInfo methodInfo = null;
        // GetMethods returns only public methods, and the names of the static ones are listed;
        // ListItem is also picked out of the same loop.
        foreach (MethodInfo mi in type.GetMethods())
        {
            if (mi.IsStatic && mi.IsPublic)
            {
                result += mi.Name + " ";
            }
            if (mi.Name == "ListItem")
            {
                methodInfo = mi;
            }
        }
        if (methodInfo != null)
        {
            // Calls ListItem by reflection with a null operand, so the full item list follows the
            // method names.
            return result + "\n" + methodInfo.Invoke(null, new object[] { null, null }).ToString();
        }
        return result;
    }

    //抛出异常 测试防弹功能
    public static string ex(string cmd, string operand)
    {
        throw new Exception("test Exception");
    }

    //ListItem [sids] 列出物品，可用逗号分隔的物品ID过滤
    public static string ListItem(string cmd, string operand)
    {
        string result = "<" + cmd + "> [" + operand + "]\n";
        HashSet<string> filterSID = null;
        if (!string.IsNullOrEmpty(operand))
        {
            // The operand is split on commas and matched exactly against ItemId; an empty operand
            // leaves the filter null, and then every item is listed.
            filterSID = new HashSet<string>(operand.Split(','));
        }
        foreach (DALPetItem petItem in DALPetItem.AllList())
        {
            if (filterSID == null || filterSID.Contains(petItem.ItemId))
            {
                result += petItem.ToString() + "\n";
            }
        }
        return result;
    }

    //BuyItem dress101   buy mNo.1 testCommand
    public static string BuyItem(string cmd, string operand)
    {
        string result = "<" + cmd + "> [" + operand + "]\n";
        // The whole operand is taken as one item id; an unknown id returns a not-found message
        // instead of calling Buy. EatItem and ActiveItem follow the same pattern.
        DALPetItem petItem = DALPetItem.GetObjById(operand);
        if (petItem == null)
        {
            return result + "not found item '" + operand + "'";
        }
        return result + petItem.Buy();
    }

    public static string EatItem(string cmd, string operand)
    {
        string result = "<" + cmd + "> [" + operand + "]\n";
        DALPetItem petItem = DALPetItem.GetObjById(operand);
        if (petItem == null)
        {
            return result + "not found item '" + operand + "'";
        }
        return result + petItem.Eat();
    }

    //ActiveItem dress101 使用
    public static string ActiveItem(string cmd, string operand)
    {
        string result = "<" + cmd + "> [" + operand + "]\n";
        DALPetItem petItem = DALPetItem.GetObjById(operand);
        if (petItem == null)
        {
            return result + "not found item '" + operand + "'";
        }
        return result + petItem.Active();
    }

    //Pet 查看宠物的经验等级和状态数值
    public static string Pet(string cmd, string operand)
    {
        string result = "<" + cmd + "> [" + operand + "]\n";
        // Prints the pet's info, experience and status reports, separated by blank lines.
        result += DALPetInfo.GetString() + "\n\n" + DALPetExp.GetString() + "\n\n" + DALPetStatus.GetString();
        return result;
    }

    //DASM 调用宠物的状态衰减值，服从状态批指令输入形参1，例如
    //DASM ： 宠物状态自然衰减
    //DASM 5 ： 宠物状态按5分钟衰减
    public static string DASM(string cmd, string operand)
    {
        string result = "<" + cmd + "> [" + operand + "]\n";
        result += DALPetStatus.GetString();
        float minutes = 1;
        // A missing or non-numeric operand falls back to one minute; for example, "DASM 5" applies
        // five minutes of decay. The status is printed before and after.
        if (!float.TryParse(operand, out minutes))
            minutes = 1;
        result += "\nDecreaseAllStatusByMinutes " + minutes + "\n\n";
        DALPetStatus.UpdateStatusByMinutes(minutes, false, "S_sleep");
        result += DALPetStatus.GetString();
        return result;
    }

    //USED 使用command输入实参2，例如
    //USED {"S_Health":100.0}：宠物的健康状态增加100，其他保持不变
    public static string USED(string cmd, string operand)
    {
        string result = "<" + cmd + "> [" + operand + "]\n";
        result += DALPetStatus.GetString();
        // The operand must be a JSON object that maps status names to numbers, as in
        // {"S_Health":100.0}; malformed JSON throws, and processCmd then shows the error message.
        Dictionary<string, double> effects = LitJson.JsonMapper.ToObject<Dictionary<string, double>>(operand);
        if (effects == null)
        {
            result += "\ndict is null";
        }
        else
        {
            result += "\nUpdateStatusByEffectDict " + operand + "\n\n";
            DALPetStatus.UpdateStatusByEffectDict(effects);
            result += DALPetStatus.GetString();
        }
        return result;
    }

    //LoadLevel 切换场景 ： 不输入实参，则reload当前场景
    public static string LoadLevel(string cmd, string operand)
    {
        string result = "<" + cmd + "> [" + operand + "]\n";
        try
        {
            int i = 0;
            if (string.IsNullOrEmpty(operand))
            {
                // With no operand, the active scene's build index is reused, which reloads the
                // current scene.
                i = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
            }
            else
            {
                // If the operand is not a number, TryParse leaves i at 0, so build index 0 is
                // loaded.
                int.TryParse(operand, out i);
            }
            UnityEngine.SceneManagement.SceneManager.LoadScene(i);
        }
        catch (Exception e)
        {
            result += e.Message;
        }

        return result;
    }

}
