/*
 * Holds the item prefab, which the host builds with a sprite and ItemScript.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemDetail
{
    public GameObject itemPrefab;
}
