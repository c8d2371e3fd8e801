/*
 * Loads the named scene asynchronously and shows the load progress as text every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class changeScene : MonoBehaviour
{
    public static string changeSceneName = "sad";
    private AsyncOperation async;
    public tk2dTextMesh text;
    void Start ()
    {
        // The coroutine assigns async before its first yield, ahead of the first Update.
        StartCoroutine (loadScene());
    }
    
    IEnumerator loadScene ()
    {
        async = Application.LoadLevelAsync(changeSceneName);
        yield return async;
    }

    void Update()
    {
            text.text = async.progress.ToString();
            text.Commit();
            
    }
}
