/*
 * A MonoBehaviour with an empty constructor and empty Start and Update.
 */
using UnityEngine;

public class PlayerInfoGeniusItem : MonoBehaviour
{
    public PlayerInfoGeniusItem() 
    {
        
    }

    void Start () {
        
    }

    void Update () {
        
    }
}
