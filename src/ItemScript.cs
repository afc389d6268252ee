/*
 * Drives one board item: it keeps the item's board position, reacts to a click by enlarging itself
 * and handing itself to GamePlay, and runs two alpha coroutines.
 */
using System.Collections;
using UnityEngine;

public class ItemScript : MonoBehaviour
{
    private const float TIME_APPEAR = 0.2f;
    private const float TIME_BLINK = 0.5f;
    private Vector2 pos;

    public void SetPos(Vector2 pos)
    {
        this.pos = pos;
    }

    public Vector2 GetPos()
    {
        return this.pos;
    }

    /// <summary>
    /// It is private, so only SendMessage by name reaches it, as the host's click does.
    /// </summary>
    private void OnClick()
    {
        this.ToggleSelected(true);
        GamePlay.instance.SelectOneItem(base.gameObject);
    }

    public void ToggleSelected(bool isSelected)
    {
        float scale = isSelected ? 1.2f : 1f;
        base.transform.localScale = new Vector3(scale, scale, 1f);
    }

    public void ShowEffects()
    {
        base.StartCoroutine(this.Appear());
    }

    public void StartBlink()
    {
        base.StartCoroutine(this.Blink());
    }

    public void DestroyMe()
    {
        UnityEngine.Object.Destroy(base.gameObject);
    }

    private IEnumerator Appear()
    {
        UISprite sprite = base.GetComponent<UISprite>();
        // Alpha rises by deltaTime/0.2 each frame, so with 0.05 s frames it takes about four
        // frames before being pinned to exactly 1.
        for (sprite.alpha = 0f; sprite.alpha < 1f; sprite.alpha += Time.deltaTime / TIME_APPEAR)
        {
            yield return null;
        }
        sprite.alpha = 1f;
    }

    private IEnumerator Blink()
    {
        UISprite sprite = base.GetComponent<UISprite>();
        for (int i = 0; i < 6; i++)
        {
            sprite.alpha = (i % 2 == 0) ? 0.3f : 1f;
            yield return new WaitForSeconds(TIME_BLINK);
        }
        sprite.alpha = 1f;
    }
}
