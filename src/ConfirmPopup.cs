using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConfirmPopup : MonoBehaviour
{
    public Canvas cv;
    private Coroutine appearRoutine;

    public void appear()
    {
        // stop any currently running appear coroutine 
        if (appearRoutine != null)
        {
            StopCoroutine(appearRoutine);
        }
        //start new appear coroutine
        appearRoutine = StartCoroutine(appearCR());
    }

    IEnumerator appearCR()
    {
        // The Canvas must carry a CanvasGroup, otherwise cg is null and setting alpha throws.
        CanvasGroup cg = cv.GetComponent<CanvasGroup>();
        //set alpha to true
        cg.alpha = 1f;
        yield return new WaitForSeconds(1f);
        //set alpha to false
        cg.alpha = 0f;
    }
}
