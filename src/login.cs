using UnityEngine;
using System.Collections;
using TMPro;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;

public class login : MonoBehaviour
{
    public TMP_InputField passwordText;
    public TMP_InputField usernameText;
    public TMP_Text loading;
    public GameObject loginButOBJ;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void loginBut()
    {

        Debug.Log(usernameText.text);
        // Hiding the button blocks repeat clicks while scene 1 loads in the background; this
        // scene stays until then, so LoadCoroutine shows the message if that takes over 3 seconds.
        loginButOBJ.SetActive(false);

        StartCoroutine(LoadCoroutine());
        SceneManager.LoadSceneAsync(1);
    }

    IEnumerator LoadCoroutine()
    {
        yield return new WaitForSeconds(3f);
        loading.text = "Please wait, I'm boosting the software...";

    }
}
