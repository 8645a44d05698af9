/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class GuildBattleMainWindowReportBarUI : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
