/*
 * Shows a floating score: ShowEffect sets the label's text and place, and a coroutine empties the
 * text one second later, which the host checks for.
 */
using System.Collections;
using UnityEngine;

public class ScoreText : MonoBehaviour
{
    private const float TIME_SHOW = 1f;

    public void ShowEffect(string text, Vector3 localPosition)
    {
        base.GetComponent<UILabel>().text = text;
        base.transform.localPosition = localPosition;
        base.StartCoroutine(this.Hide());
    }

    private IEnumerator Hide()
    {
        yield return new WaitForSeconds(TIME_SHOW);
        base.GetComponent<UILabel>().text = string.Empty;
    }
}
