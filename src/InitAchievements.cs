/*
 * Connects the user to AchievementManager at scene start, then loads the menu.
 */
using UnityEngine;

public class InitAchievements : MonoBehaviour
{

    void Start()
    {
        AchievementManager.Instance.ConnectUser();

        SceneManager.Instance.LoadMenu();
    }

}
