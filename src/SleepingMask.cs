/*
 * Shows the mask child while the pet sleeps. Start sets it, and after that it changes only on
 * frames where the sleep state differs from the previous frame's.
 */
using UnityEngine;
using DAL;

public class SleepingMask : MonoBehaviour
{
    public GameObject Mask;

    public bool isSleeping;
    // Use this for initialization
    void Start()
    {
        if (Mask == null)
        {
            Mask = transform.Find("SleepingMask - Control - Simple Button").gameObject;

        }

        Mask.SetActive(DALPetInfo.IsSleeping());
        isSleeping = DALPetInfo.IsSleeping();
    }

    // Update is called once per frame
    void Update()
    {
        if (isSleeping != DALPetInfo.IsSleeping())
        {
            Mask.SetActive(DALPetInfo.IsSleeping());
        }
        isSleeping = DALPetInfo.IsSleeping();
    }
   
}
