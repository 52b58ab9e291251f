/*
 * Keeps the sibling AspectRatioFitter's ratio equal to the child count, at least 1, and refits
 * whenever children change, including in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(AspectRatioFitter))]
public class IconsFitter : MonoBehaviour
{
    private AspectRatioFitter _aspectRatioFitter;

    private void Awake()
    {
        this._aspectRatioFitter = this.GetComponent<AspectRatioFitter>();
    }

    public void Fit()
    {
        this._aspectRatioFitter.aspectRatio = Mathf.Max(1, this.transform.childCount);
    }

    private void OnTransformChildrenChanged()
    {
        Fit();
    }
}
