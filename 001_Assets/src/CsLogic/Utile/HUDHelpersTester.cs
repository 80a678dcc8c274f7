/*
 * Inspector-driven test: Test restarts a loop that spawns the configured floating text above this
 * object's Creature once a second until coroutines are stopped.
 */
using System.Collections;
using UnityEngine;
using AdvancedInspector;

namespace Helpers
{
public class HUDHelpersTester : MonoBehaviour
{
    public int which;
    public string text="123456";
    public Vector3 direction = Vector3.zero;

    [Inspect]
    void Test()
    {
        // Stopping first keeps only one loop running when Test is pressed again.
        StopAllCoroutines();
        StartCoroutine(DoTest());
    }

    IEnumerator DoTest()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            HUDHelpers.SimpleFloatTextEntity(which, this.gameObject.GetComponent<GameLogic.Creature>(), text,direction);
        }
    }
}
}
