/*
 * Declares a MonoSingleton component with a serialized button texture; its Start, OnGUI, ShowKT
 * and Login bodies are empty.
 */
using IxdeZo.Data;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class KTManager  : MonoSingleton<KTManager>
{
    [SerializeField]
    Texture buttonTexture;

    void Start()
    {

    }

    void OnGUI()
    {
    }

    public void ShowKT()
    {
    }

    public void Login()
    {
    }
}
