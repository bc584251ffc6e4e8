/*
 * Pages through a ScrollPage on a loop. After each 5-second wait it moves to the next page, or
 * returns to page 0 from the last page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoRunPage : MonoBehaviour
{
    public ScrollPage scrollPage;
    float waitsecond = 5f;
    
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(AutoRun());
    }

    IEnumerator AutoRun()
    {
        while (true)
        {
            // The end-page check runs before the wait, so the page shown at the start of the wait
            // decides the action.
            if (scrollPage.IsEndPage)
            {
                yield return new WaitForSeconds(waitsecond);
                scrollPage.SelectPage(0);
            }
            else
            {
                yield return new WaitForSeconds(waitsecond);
                scrollPage.NextPage();
            }
            yield return 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
