/*
 * Shows one toast icon per unit of ToastPower.currentPower. Start spawns them toastSpace apart to
 * the right of toastAnchor. GameEvent.消耗吐司 hides each icon whose index is at or above the current
 * power.
 */
using System.Collections.Generic;
using UnityEngine;
using Aya.Events;

public class ToastPanel : MonoListener
{
    [Space]
    public float toastSpace = 10f;
    public Transform toastAnchor;
    public GameObject toastPrefab;
    public List<GameObject> toastList;

    void Start()
    {
        SpawnToast();
    }

    void SpawnToast()
    {
        // The icon count is fixed here. Example: power 3 gives offsets 0, 10 and 20; when it drops
        // to 2, the third icon is hidden.
        for (var i = 0; i < ToastPower.currentPower; i++)
        {
            var go = Instantiate(toastPrefab, transform);
            go.transform.position = toastAnchor.position + i * Vector3.right * toastSpace;
            toastList.Add(go);
        }
    }

    [Listen(GameEvent.消耗吐司)]
    void UpdateVisibility()
    {
        for(var i = 0; i < toastList.Count; i++)
        {
            toastList[i].SetActive(i < ToastPower.currentPower);
        }
    }
}
