using UnityEngine;

public class Test_FileIOUtility : MonoBehaviour
{

    void Start()
    {
        // Logs one generated name at startup so its format can be checked by eye.
        Debug.Log(
            FileIOUtility.GenerateFileName(
                "MyFile"    // file name prefix
                , 12  // file name suffix length
                , FileIOUtility.FileExtension.PNG // file extension 
            )
            );
    }

    // Update is called once per frame
    void Update()
    {

    }
}
