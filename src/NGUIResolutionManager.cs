/*
 * Activates the required UIRoot's object on wake and fixes its manual height at 1133.
 */
using UnityEngine;

[RequireComponent(typeof(UIRoot))]
public class NGUIResolutionManager : MonoBehaviour
{
    private void Awake()
    {
        UIRoot root = GetComponent<UIRoot>();

        root.gameObject.SetActive(true);
        root.manualHeight = 1133;
    }
}
