/*
 * Once a frame, Update checks three DALPetStatus values against LowValue and keeps the first that
 * falls short in _CurrentStatus, so a pet that is both hungry and sleepy reads as WANTEAT, and
 * GetSingleton finds this component for other scripts.
 */
using UnityEngine;
using DAL;

/// <summary>
/// The pet's need of the moment, from its statuses: hunger first, then sleep, then happiness.
/// </summary>
public class StatusController : MonoBehaviour
{
    public enum EnumStatus
    {
        NORMAL,
        WANTEAT,
        WANTSLEEP,
        NOTHAPPY
    }

    public EnumStatus _CurrentStatus = EnumStatus.NORMAL;
    /// <summary>
    /// The checks use strict less-than, so a value of exactly 30 counts as fine.
    /// </summary>
    const float LowValue = 30;
    static StatusController s_Singleton;

    public static StatusController GetSingleton()
    {
        // After the cached component is destroyed, Unity's null check makes the next call search
        // the scene again.
        if (!s_Singleton)
        {
            s_Singleton = FindObjectOfType<StatusController>();
        }
        return s_Singleton;
    }

    void Update()
    {
        if (DALPetStatus.GetStatusObj("S_hunger").GetValue() < LowValue)
        {
            _CurrentStatus = EnumStatus.WANTEAT;
        }
        else if (DALPetStatus.GetStatusObj("S_sleep").GetValue() < LowValue)
        {
            _CurrentStatus = EnumStatus.WANTSLEEP;
        }
        else if (DALPetStatus.GetStatusObj("S_happy").GetValue() < LowValue)
        {
            _CurrentStatus = EnumStatus.NOTHAPPY;
        }
        else
        {
            _CurrentStatus = EnumStatus.NORMAL;
        }
    }
}
