/*
 * Records the active scene's name, which LoadingGameScene later loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DAL;

public class SaveGameInfor : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        DALPetInfo.SetCurrentSence(SceneManager.GetActiveScene().name);
    }
    
}
